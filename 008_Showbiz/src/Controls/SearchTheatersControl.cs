/*
 * Builds a theater search form with name, city, state and postal code fields. The postal code
 * field is set apart by an "or" line and followed by a red note that city and state or a postal
 * code are required. The state drop-down is filled with US and Canadian states when it is
 * activated, and the four read-only properties return the values entered. The postal field's
 * length and numeric limit follow ExpressSettings and can be applied again with
 * UpdateZipCodeField.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using RalleNix.Data;
using Showbiz.Data;
using RalleNix.Controls.DataEntry;
using RalleNix.Controls;
using RalleNix.Miscellaneous;
namespace Showbiz.Controls
{
	public class SearchTheatersControl : UserControl
	{
		#region fields (4) 

		/// <summary>
		/// rfName, rfCity and rfZIP are free-text edits; rfState is a list field whose choices come
		/// from the activation handler.
		/// </summary>
		protected RenderedField rfName = new RenderedField(RenderedBase.FieldType.typeEdit, "name", string.Empty, -1, SharedStrings.Name + ":");
		protected RenderedField rfCity = new RenderedField(RenderedBase.FieldType.typeEdit, "city", string.Empty, -1, SharedStrings.City + ":");
		protected RenderedField rfState = new RenderedField(RenderedBase.FieldType.typeList, "state", string.Empty, -1, SharedStrings.State + ":");
		protected RenderedField rfZIP = new RenderedField(RenderedBase.FieldType.typeEdit, "zip", string.Empty, -1, SharedStrings.ZIP + ":");

		#endregion fields 

		#region Constructors (1) 

		public SearchTheatersControl()
		{
			InitializeComponent();
			titleBar1.Title = Strings.TheaterSearch;
			// This StringFormat is centered for the "or" label, then replaced with a default one
			// for the required-fields note.
			StringFormat sf = new StringFormat();

			rcSearchTheaters.AddField(rfName);
			rcSearchTheaters.AddField(rfCity);
			rcSearchTheaters.AddField(rfState);
			rcSearchTheaters.AddHalfLine();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			rcSearchTheaters.AddStatic(new RenderedStatic("or", sf, true, Color.Black));
			rcSearchTheaters.AddHalfLine();
			rcSearchTheaters.AddField(rfZIP);
			sf = new StringFormat();
			rcSearchTheaters.AddStatic(new RenderedStatic(Strings.CityStateOrPostalRequired, sf, true, Color.Red));

			rcSearchTheaters.CustomFormActivateItem += new CustomFormActivateItem(rcSearch_CustomFormActivateItem);
			// Applies the postal code limits once at construction; call it again after
			// ExpressSettings changes.
			UpdateZipCodeField();
		}

		#endregion Constructors 

		#region Properties (4) 

		public string TheaterName
		{
			get
			{
				// Each property returns the field's current text.
				return rfName.StrFieldValue;
			}
		}

		public string City
		{
			get
			{
				return rfCity.StrFieldValue;
			}
		}

		public string State
		{
			get
			{
				return rfState.StrFieldValue;
			}
		}

		public string ZIP
		{
			get
			{
				return rfZIP.StrFieldValue;
			}
		}

		#endregion Properties 

		#region Methods (2) 

		// Public Methods (1) 

		public void UpdateZipCodeField()
		{
			// Alphanumeric postal codes allow up to 10 characters of any kind; otherwise only 5
			// digits are accepted.
			if (ExpressSettings.AllowAlphaNumericPostalCodes)
			{
				rfZIP.LimitText = 10;
				rfZIP.Numeric = false;
			}
			else
			{
				rfZIP.LimitText = 5;
				rfZIP.Numeric = true;
			}
		}
		// Private Methods (1) 

		private void rcSearch_CustomFormActivateItem(object sender, RalleNix.Controls.CustomFormEventArgs e)
		{
			ExpressComboBox ecb = null;
			// Index 2 is handled as the state field, the third field added; other indexes are
			// ignored here.
			switch (e.Item.Index)
			{
				case 2:
					ecb = e.EditableControl as ExpressComboBox;
					foreach (StateIdentifier stateId in Utility.States)
					{
						// Only entries whose Country is "US" or "CA" are offered.
						if (stateId.Country.Equals("US") || stateId.Country.Equals("CA"))
						{
							ecb.Items.Add(stateId);
						}
					}
					// A stored value of -1 means no state is chosen, so nothing is selected; any
					// other value is used as the combo index.
					if (rfState.IntFieldValue != -1)
					{
						ecb.SelectedIndex = rfState.IntFieldValue;
					}
					break;
			}
		}

		#endregion Methods 

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private TitleBar titleBar1;
		public RenderedControl rcSearchTheaters;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The title bar is added last, so it docks at the top before the search form fills the
		/// remaining space.
		/// </summary>
		private void InitializeComponent()
		{
			this.titleBar1 = new TitleBar();
			this.rcSearchTheaters = new RenderedControl();
			this.SuspendLayout();
			// 
			// titleBar1
			// 
			this.titleBar1.Dock = DockStyle.Top;
			this.titleBar1.Location = new Point(0, 0);
			this.titleBar1.Name = "titleBar1";
			this.titleBar1.Size = new Size(150, 23);
			this.titleBar1.TabIndex = 1;
			// 
			// rcSearchTheaters
			// 
			this.rcSearchTheaters.Dock = DockStyle.Fill;
			this.rcSearchTheaters.Location = new Point(0, 23);
			this.rcSearchTheaters.Name = "rcSearchTheaters";
			this.rcSearchTheaters.Size = new Size(150, 127);
			this.rcSearchTheaters.TabIndex = 2;
			// 
			// SearchTheatersControl
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(this.rcSearchTheaters);
			this.Controls.Add(this.titleBar1);
			this.Name = "SearchTheatersControl";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
