/*
 * Builds a movie search form inside rcSearchMovies and exposes the entered values through
 * read-only properties. Field initializers run before the constructor body, so every rf field
 * exists when the constructor adds fields, statics and half lines to the form. When the form
 * activates a list item, rcSearch_CustomFormActivateItem fills that combo box by item name and
 * restores the stored selection. For the two type lists it also hooks handlers that hide or show
 * dependent fields and repaint. UpdateZipCodeField sets the postal code input rules from
 * ExpressSettings and is public so it can be run again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Miscellaneous;
using Showbiz.Data;

namespace Showbiz.Controls
{
	/// <summary>
	/// Summary description for SearchMoviesControl.
	/// </summary>
	public class SearchMoviesControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public RenderedControl rcSearchMovies;
		private RalleNix.Controls.TitleBar titleBar1;
		/// <summary>
		/// These statics are created in the constructor, not in InitializeComponent, and are
		/// switched by the selection handlers.
		/// </summary>
		protected RenderedStatic rsStatic0;
		protected RenderedStatic rsStatic1;
		protected RenderedStatic rsStatic2;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.rcSearchMovies = new RalleNix.Controls.DataEntry.RenderedControl();
			this.titleBar1 = new RalleNix.Controls.TitleBar();
			this.SuspendLayout();
			// 
			// rcSearchMovies
			// 
			this.rcSearchMovies.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rcSearchMovies.Location = new System.Drawing.Point(0, 23);
			this.rcSearchMovies.Name = "rcSearchMovies";
			this.rcSearchMovies.Size = new System.Drawing.Size(150, 127);
			this.rcSearchMovies.TabIndex = 4;
			// 
			// titleBar1
			// 
			this.titleBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.titleBar1.Location = new System.Drawing.Point(0, 0);
			this.titleBar1.Name = "titleBar1";
			this.titleBar1.Size = new System.Drawing.Size(150, 23);
			this.titleBar1.TabIndex = 3;
			// 
			// SearchMoviesControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.rcSearchMovies);
			this.Controls.Add(this.titleBar1);
			this.Name = "SearchMoviesControl";
			this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// Each property reads straight from its rendered field, so it reflects the form's current
		/// entry.
		/// </summary>
		public int MovieType{ get { return rfMovieType.IntFieldValue; }}
		public int TheaterType{ get { return rfTheaterType.IntFieldValue; }}
		public string MovieName{ get { return rfMovieName.StrFieldValue; }}
		public string TheaterName{ get { return rfTheaterName.StrFieldValue; }}
		public string City{ get { return rfCity.StrFieldValue; }}
		public string State{ get { return rfState.StrFieldValue; }}
		public string ZIP{ get { return rfZIP.StrFieldValue; }}
		/// <summary>
		/// The name strings given here must match the cases in rcSearch_CustomFormActivateItem, or
		/// the list is never filled.
		/// </summary>
		protected RenderedField rfMovieType = new RenderedField(RenderedBase.FieldType.typeList, "movietype", "By Name", 1, Strings.Movie + ":");
		protected RenderedField rfMovieName = new RenderedField(RenderedBase.FieldType.typeEdit, "moviename", "", -1, RalleNix.Data.SharedStrings.Name + ":");
		protected RenderedField rfTheaterType = new RenderedField(RenderedBase.FieldType.typeList, "theatertype", "By Location", 1, Strings.Theater + ":");
		protected RenderedField rfTheaterName = new RenderedField(RenderedBase.FieldType.typeEdit, "theatername", "", -1, RalleNix.Data.SharedStrings.Name + ":");
		protected RenderedField rfCity = new RenderedField(RenderedBase.FieldType.typeEdit, "city", "", -1, RalleNix.Data.SharedStrings.City + ":");
		protected RenderedField rfState = new RenderedField(RenderedBase.FieldType.typeList, "state", "", -1, RalleNix.Data.SharedStrings.State + ":");
		/// <summary>
		/// Starts with the postal code stored in ExpressSettings.
		/// </summary>
		protected RenderedField rfZIP = new RenderedField(RenderedBase.FieldType.typeEdit, "zip", RalleNix.Data.ExpressSettings.ZIP, -1, RalleNix.Data.SharedStrings.ZIP + ":");
		public SearchMoviesControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			titleBar1.Title = Strings.MovieSearch;

			StringFormat sf = new StringFormat();

			rcSearchMovies.AddField(rfMovieType);
			rcSearchMovies.AddField(rfMovieName);
			// Empty placeholder after the name field. It starts hidden, and
			// MovieType_SelectedIndexChanged shows it when the name field is hidden.
			rsStatic0 = new RenderedStatic("", sf, false, Color.Black);
			rcSearchMovies.AddStatic(rsStatic0);
			hide_control(rsStatic0, true);
			rcSearchMovies.AddField(rfTheaterType);
			rcSearchMovies.AddField(rfTheaterName);
			rcSearchMovies.AddField(rfCity);
			rcSearchMovies.AddField(rfState);
			rcSearchMovies.AddHalfLine();
			// Center alignment is set here, before rsStatic1 and rsStatic2 are created with this
			// same StringFormat.
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			rsStatic1 = new RenderedStatic(Strings.or, sf, true, Color.Black);
			rcSearchMovies.AddStatic(rsStatic1);
			rcSearchMovies.AddHalfLine();
			rcSearchMovies.AddField(rfZIP);
            rsStatic2 = new RenderedStatic(Strings.PostalCodeRequired, sf, true, Color.Red);
			rcSearchMovies.AddStatic(rsStatic2);
			rcSearchMovies.CustomFormActivateItem += new CustomFormActivateItem(rcSearch_CustomFormActivateItem);
			// Applies the current postal code rules once at construction.
			UpdateZipCodeField();
		}

		public void UpdateZipCodeField()
		{
			// Alphanumeric codes allow up to 10 characters of any kind. Otherwise input is limited
			// to 5 digits.
			if (RalleNix.Data.ExpressSettings.AllowAlphaNumericPostalCodes)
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

		private void hide_control(RenderedBase control, bool bHide)
		{
			control.Hidden = bHide;
		}

		private void MovieType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ExpressComboBox cbox = (ExpressComboBox)sender;
			// Index 0 is the first item added, Strings.AllMovies, so the name field is hidden and
			// rsStatic0 takes its place. Index 1 reverses both.
			bool hide = cbox.SelectedIndex==0;
			hide_control(rfMovieName, hide);
			hide_control(rsStatic0, !hide);
			// Repaints the form so the changed hidden states show.
			rcSearchMovies.Invalidate();
		}

		private void TheaterType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ExpressComboBox cbox = (ExpressComboBox)sender;
			// Index 0 is Strings.MyTheaters. It hides every location input, the "or" separator and
			// the postal code notice, and index 1 shows them all again.
			bool hide = cbox.SelectedIndex==0;
			hide_control(rfTheaterName, hide);
			hide_control(rfCity, hide);
			hide_control(rfState, hide);
			hide_control(rfZIP, hide);
			hide_control(rsStatic1, hide);
			hide_control(rsStatic2, hide);
			rcSearchMovies.Invalidate();
		}

		private void rcSearch_CustomFormActivateItem(object sender, CustomFormEventArgs e)
		{
			ExpressComboBox cbox = null;

			switch (e.Item.Name)
			{
				case "movietype":
					cbox = (ExpressComboBox)e.EditableControl;
					cbox.Items.Add(Strings.AllMovies);
					cbox.Items.Add(Strings.ByName);
					// A stored value of -1 leaves the selection unset. The handler is attached
					// after the selection is restored, so restoring it does not run the hide
					// logic.
					if (rfMovieType.IntFieldValue != -1)
						cbox.SelectedIndex = rfMovieType.IntFieldValue;
					cbox.SelectedIndexChanged+=new System.EventHandler(this.MovieType_SelectedIndexChanged);
					break;
				case "theatertype":
					cbox = (ExpressComboBox)e.EditableControl;
					cbox.Items.Add(Strings.MyTheaters);
					cbox.Items.Add(Strings.ByLocation);
					if (rfTheaterType.IntFieldValue != -1)
						cbox.SelectedIndex = rfTheaterType.IntFieldValue;
					cbox.SelectedIndexChanged+=new System.EventHandler(this.TheaterType_SelectedIndexChanged);
					break;
				case "state":
					cbox = (ExpressComboBox)e.EditableControl;
					foreach (StateIdentifier si in Utility.States)
						 {
							// Only US and CA entries are listed, so the stored state index refers
							// to positions in this filtered list, not in Utility.States.
							if (si.Country.Equals("US") || si.Country.Equals("CA"))
								cbox.Items.Add(si);
						}
					if (rfState.IntFieldValue != -1)
						cbox.SelectedIndex = rfState.IntFieldValue;
					break;
				// Other items, such as the edit fields, need no setup here.
				default:
					break;
			}
		}
	}
}
