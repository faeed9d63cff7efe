/*
 * Runs a start-up check: a static entry point decides whether the user must first accept the
 * current terms or pick a wireless carrier, and if either is needed it shows this form modally in
 * the matching view. The form holds one rendered control per view, both filled in the Load
 * handler, and SetViewType makes one visible and focused at a time. The Closing handler confirms
 * the step. After terms are accepted it saves them, and if a carrier is still missing it cancels
 * the close and switches to the carrier view, so one dialog can cover both steps. Keys go to
 * whichever control is active.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Forms
{
	public class UpgradeForm : System.Windows.Forms.Form

	{
		/// <summary>
		/// NONE means no step is needed; CheckUpgrade returns before showing the form in that case.
		/// </summary>
		public enum ViewTypes
		{
			NONE,
			TermsAndConditions,
			Carrier
		};

		private System.Windows.Forms.MainMenu mainMenu1;

		protected ISupportTabbing		activeControl;

		System.ComponentModel.IContainer components;
        
		/// <summary>
		/// Set by CheckUpgrade before ShowDialog; Load applies it through SetViewType, and the
		/// Closing handler reads it to know which step is being confirmed.
		/// </summary>
		public ViewTypes ViewType = ViewTypes.TermsAndConditions;
		private RenderedControl rcTermsAndConditions;
		private RenderedControl rcCarrier;
		private RalleNix.Controls.DataEntry.RenderedField rfCarrier;
		private TuxedoTitleBar tuxedoTitleBar;

		/// <summary>
		/// Returns true when no step is needed or the user finishes with OK, and false when the
		/// dialog ends any other way. The terms test comes first: with an outdated terms version
		/// the terms view opens even if the carrier is also missing, and the Closing handler then
		/// moves on to the carrier view.
		/// </summary>
		public static bool CheckUpgrade()
		{
			ViewTypes vt = ViewTypes.NONE;

			if (ExpressSettings.TermsVersion != Constants.CurrentVersion)
			{
				vt = ViewTypes.TermsAndConditions;
			}
			else if (ExpressSettings.CarrierID == string.Empty &&
				!ExpressSettings.IsWiFiAccount)
			{
				// A carrier is asked for only on accounts that are not WiFi, and only when none is
				// stored yet.
				vt = ViewTypes.Carrier;
			}
			else
			{
				return true;
			}

			if (vt != ViewTypes.NONE)
			{
				UpgradeForm form = new UpgradeForm (); 
				form.ViewType = vt;
				form.ShowDialog();
				// Exit, or any close that does not end in OK, is reported to the caller as
				// failure.
				if (form.DialogResult != DialogResult.OK)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Focus hand-off between the two rendered controls: LoseFocus on the old one, then
		/// SetFocus on the new one.
		/// </summary>
		protected ISupportTabbing ActiveControl
		{
			get { return activeControl; }
			set  
			{
				if(activeControl != null)
				{
					activeControl.LoseFocus();
				}

				activeControl = value;
				activeControl.SetFocus();
			}
		}
		private System.Windows.Forms.MenuItem menuOK;
		private System.Windows.Forms.MenuItem menuItemExit;

		/// <summary>
		/// Maps ViewType to the control that should have focus; NONE leaves the current focus as it
		/// is.
		/// </summary>
		private void SetActiveControlByViewType()
		{
			switch (ViewType)
			{
				case ViewTypes.TermsAndConditions:
					ActiveControl = rcTermsAndConditions;
					break;

				case ViewTypes.Carrier:
					ActiveControl = rcCarrier;
					break;
			}
		}

		/// <summary>
		/// Hides both views first so that at most one is visible afterwards, then records vt so the
		/// Closing handler confirms the right step. In the carrier view the left menu changes from
		/// the agree label to OK.
		/// </summary>
		private void SetViewType(ViewTypes vt)
		{
			rcTermsAndConditions.Visible = false;
			rcCarrier.Visible = false;

			this.ViewType = vt;

			switch (vt)
			{
				case ViewTypes.TermsAndConditions:
					ActiveControl = rcTermsAndConditions;
					rcTermsAndConditions.Visible = true;
					break;

				case ViewTypes.Carrier:
					ActiveControl = rcCarrier;
					rcCarrier.Visible = true;
					menuOK.Text = SharedStrings.OK;
					break;

				// NONE leaves both views hidden and focus unchanged.
				default:
					break;
			}
		}

		public UpgradeForm()
		{
			InitializeComponent();

			LocalizeForm();

			Utility.InitializeTitleBarCommandBar(tuxedoTitleBar, null, 
				this);
		}

		private void LocalizeForm()
		{
			menuOK.Text = SharedStrings.IAgree;
			menuItemExit.Text = SharedStrings.Exit;
		}

		/// <summary>
		/// Content is built here rather than in the constructor, after CheckUpgrade has set
		/// ViewType; the closing SetViewType call needs both controls and rfCarrier to exist.
		/// </summary>
		private void TermsConditionsForm_Load(object sender, System.EventArgs e)
		{
			StringFormat centerStringFormat = new StringFormat();
			centerStringFormat.LineAlignment = StringAlignment.Center;
			centerStringFormat.Alignment = StringAlignment.Center;

			rcTermsAndConditions.AddStatic
				(new RenderedStatic(SharedStrings.TermsStatic1, centerStringFormat, 
				true, Color.Black));

			rcTermsAndConditions.AddBlankLine();
			
			rcTermsAndConditions.AddLinkLabel
				(new RenderedLinkLabel
				(SharedStrings.TermsAndConditions, centerStringFormat, 
				false, Color.Blue));

			rcTermsAndConditions.AddBlankLine();

			rcTermsAndConditions.AddStatic
				(new RenderedStatic(SharedStrings.TermsStatic2, centerStringFormat, 
				true, Color.Black));

			rcTermsAndConditions.AddStatic
				(new RenderedStatic(SharedStrings.TermsAndConditions + "?", 
				centerStringFormat, 
				true, Color.Black));

			// A button click reported by the terms control opens the full terms document in the
			// browser.
			rcTermsAndConditions.CustomFormButtonClicked += new 
				CustomFormButtonClicked(rcTermsAndConditions_CustomFormButtonClicked);

			// The name "carrier" is the key rcCarrier_CustomFormActivateItem switches on to fill
			// this list; the value starts empty, which the Closing handler treats as no selection.
			rfCarrier = new RenderedField(RenderedField.FieldType.typeList, 
				"carrier",
				"", 
				-1, 
				SharedStrings.SelectCarrier + ":");
			rcCarrier.AddField(rfCarrier);
			rcCarrier.CustomFormActivateItem += new CustomFormActivateItem(rcCarrier_CustomFormActivateItem);
            
			SetViewType (ViewType);
		}

		/// <summary>
		/// Fills the carrier list when the field's editing control is activated; an editing control
		/// that is not an ExpressComboBox gets no items.
		/// </summary>
		private void rcCarrier_CustomFormActivateItem(object sender, CustomFormEventArgs e)
		{
			ExpressComboBox ecbCarrier = null;
			switch (e.Item.Name)
			{
				case "carrier":
					ecbCarrier = e.EditableControl as ExpressComboBox;
					if (ecbCarrier != null)
					{
						ecbCarrier.Items.Add (SharedStrings.Alltel);
						ecbCarrier.Items.Add (SharedStrings.ATTWireless);
						ecbCarrier.Items.Add (SharedStrings.ATTCingular);
						ecbCarrier.Items.Add (SharedStrings.Earthlink);
						ecbCarrier.Items.Add (SharedStrings.Nextel);
						ecbCarrier.Items.Add (SharedStrings.RogersWireless);
						ecbCarrier.Items.Add (SharedStrings.Sprint);
						ecbCarrier.Items.Add (SharedStrings.TMobile);
						ecbCarrier.Items.Add (SharedStrings.Verizon);
						ecbCarrier.Items.Add (SharedStrings.VirginMobile);
						ecbCarrier.Items.Add (SharedStrings.Other);
					}
					break;
			}
		}

		private void menuOK_Click(object sender, System.EventArgs e)
		{
			base.DialogResult = DialogResult.OK;
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
		}

		private void rcTermsAndConditions_CustomFormButtonClicked(object sender, CustomFormEventArgs e)
		{
			string termsConditionsURL = "http://express.example/eula/eula.html";
			Utility.BrowseToURL (termsConditionsURL);
		}

		/// <summary>
		/// The else pairs only with the Return test, so arrow keys are both handled as moves and
		/// passed to HandleKey, while Return goes only to Action.
		/// </summary>
		private void TermsConditionsForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
            if (e.KeyCode == Keys.Up)
            {
                ActiveControl.MoveUp();
            }

            if (e.KeyCode == Keys.Down)
            {
                ActiveControl.MoveDown();
            }

            if (e.KeyCode == Keys.Left)
            {
                ActiveControl.MoveLeft(false);
            }

            if (e.KeyCode == Keys.Right)
            {
                ActiveControl.MoveRight(false);
            }

            if (e.KeyCode == Keys.Return)
            {
                ActiveControl.Action();
            }
            else
            {
                ActiveControl.HandleKey(e);
            }
		}

        /// <summary>
        /// Runs on every close; any result other than OK closes without saving anything.
        /// </summary>
        private void UpgradeForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
			if (DialogResult != DialogResult.OK)
				return;

			if (ViewType == ViewTypes.TermsAndConditions)
			{
				// Acceptance is saved at once, so if the user then exits the carrier step, the
				// next CheckUpgrade skips the terms and opens the carrier view directly.
				ExpressSettings.TermsVersion = Constants.CurrentVersion;
				ExpressSettings.SaveToCache();

				if (!ExpressSettings.IsWiFiAccount &&
					ExpressSettings.CarrierID == string.Empty)
				{
					// Keeps the same dialog open, now showing the carrier list instead of the
					// terms.
					e.Cancel = true;
					SetViewType(ViewTypes.Carrier);
				}
			}
			else if (ViewType == ViewTypes.Carrier)
			{
				// Commits the list's current edit so StrFieldValue reflects the selection.
				rcCarrier.EndEditMode();

				if (rfCarrier.StrFieldValue == string.Empty)
				{
					MessageBox.Show(SharedStrings.CarrierRequiredMsg, 
						string.Empty, 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Exclamation, 
						MessageBoxDefaultButton.Button1);

					e.Cancel = true;
					return;
				}

				// Stores the carrier derived from the chosen label, then persists the settings.
				ExpressSettings.ConvertCarrierToID (rfCarrier.StrFieldValue); 
				ExpressSettings.SaveToCache ();
			}
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			
			base.Dispose(disposing);
		}

		
		/// <summary>
		/// Both rendered controls fill the same area below the title bar, and SetViewType decides
		/// which is visible. KeyPreview lets the form's KeyDown handler see keys before the
		/// controls do.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuOK = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.rcCarrier = new RalleNix.Controls.DataEntry.RenderedControl();
            this.rcTermsAndConditions = new RalleNix.Controls.DataEntry.RenderedControl();
            this.tuxedoTitleBar = new RalleNix.Controls.TuxedoTitleBar();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuOK);
            this.mainMenu1.MenuItems.Add(this.menuItemExit);
            // 
            // menuOK
            // 
            this.menuOK.Click += new System.EventHandler(this.menuOK_Click);
            // 
            // menuItemExit
            // 
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // rcCarrier
            // 
            this.rcCarrier.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rcCarrier.Location = new System.Drawing.Point(0, 30);
            this.rcCarrier.Name = "rcCarrier";
            this.rcCarrier.Size = new System.Drawing.Size(240, 264);
            this.rcCarrier.TabIndex = 2;
            // 
            // rcTermsAndConditions
            // 
            this.rcTermsAndConditions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rcTermsAndConditions.Location = new System.Drawing.Point(0, 30);
            this.rcTermsAndConditions.Name = "rcTermsAndConditions";
            this.rcTermsAndConditions.Size = new System.Drawing.Size(240, 264);
            this.rcTermsAndConditions.TabIndex = 1;
            // 
            // tuxedoTitleBar
            // 
            this.tuxedoTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.tuxedoTitleBar.Location = new System.Drawing.Point(0, 0);
            this.tuxedoTitleBar.Name = "tuxedoTitleBar";
            this.tuxedoTitleBar.Size = new System.Drawing.Size(240, 30);
            this.tuxedoTitleBar.TabIndex = 0;
            // 
            // UpgradeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.rcCarrier);
            this.Controls.Add(this.rcTermsAndConditions);
            this.Controls.Add(this.tuxedoTitleBar);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mainMenu1;
            this.Name = "UpgradeForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.TermsConditionsForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.UpgradeForm_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TermsConditionsForm_KeyDown);
            this.ResumeLayout(false);

		}
	}
}
