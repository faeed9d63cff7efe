/*
 * Collects the recipient list for an outgoing e-mail in a single required "To:" field, pre-filled
 * from the default address in settings and drawn by a rendered data-entry control. The form's key
 * handler passes arrow and Return keys to that control. The user can type addresses or append one
 * from the device contact picker. Done sets DialogResult to OK, and the Closing handler then
 * commits any open edit and keeps the form open while the field is blank; Cancel and CloseEx skip
 * that check. Callers read the result from the public rfTo field after the dialog returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.WindowsMobile.Forms;
using Microsoft.WindowsMobile.PocketOutlook;

using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Forms
{
	public class OutlookEMailForm : BaseForm
	{
		protected ISupportTabbing	activeControl;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuSend;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuCancel;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuFromContacts;
		private RalleNix.Controls.TuxedoTitleBar tuxedoTitleBar1;
		private System.Windows.Forms.Panel panel1;
		private RalleNix.Controls.TitleBar titleBar1;
		private RenderedControl rcForm;
        
		/// <summary>
		/// Public so the caller can read the entered recipients after the dialog closes; the
		/// constructor marks it required and adds it to rcForm.
		/// </summary>
		public RenderedField rfTo = new RenderedField(RenderedField.FieldType.typeEdit, "email", ExpressSettings.DefaultEMail, 0, "To:");

		/// <summary>
		/// Setting hands focus over: the previous control gets LoseFocus before the new one gets
		/// SetFocus, so key input routed through this property reaches only the newly set control.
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
		
		public OutlookEMailForm()
		{
			InitializeComponent();

			LocalizeForm();

			rfTo.Required = true;
			rcForm.AddField(rfTo);

			Utility.InitializeTitleBarCommandBar(tuxedoTitleBar1, null, 
				this, titleBar1.Title);

			// Gives the only data-entry control focus so the key handler has a target from the
			// start.
			ActiveControl = rcForm;
		}

		private void LocalizeForm()
		{
			titleBar1.Title = SharedStrings.EMailStory;
			menuSend.Text = SharedStrings.Done;
			menuItem2.Text = SharedStrings.Menu;
			menuCancel.Text = SharedStrings.Cancel;
			menuFromContacts.Text = SharedStrings.FromContacts;
		}

		private void menuSend_Click(object sender, System.EventArgs e)
		{
			base.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void menuCancel_Click(object sender, System.EventArgs e)
		{
			base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		/// <summary>
		/// Forces a Cancel result before closing so the Closing handler skips the recipient check.
		/// </summary>
		public override void CloseEx()
		{
			base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			base.CloseEx ();
		}

		private void OutlookEMailForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Commits any edit still in progress so StrFieldValue holds what the user typed before
			// it is tested.
			rcForm.EndEditMode();

			if (base.DialogResult == DialogResult.OK)
			{
				// Whitespace-only counts as empty: "  " trims to length 0, so the message shows
				// and e.Cancel keeps the form open.
				if (rfTo.StrFieldValue.Trim().Length == 0)
				{

					MessageBox.Show(SharedStrings.RecipientMsg, "Express");
					e.Cancel = true;	
					return;
				}
			}
		}

		/// <summary>
		/// Works because KeyPreview is set in InitializeComponent, so the form sees keys first;
		/// arrows and Return become navigation or Action calls on the focused control, and other
		/// keys are not forwarded.
		/// </summary>
		private void OutlookEMailForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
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
		}

		private void menuFromContacts_Click(object sender, System.EventArgs e)
		{
			rcForm.EndEditMode ();
			rcForm.EndEditMode ();

			ChooseContactDialog dlgEmail = new ChooseContactDialog();
			dlgEmail.Title = SharedStrings.SelectRecipient;
			// Limits the picker to contacts that have a first e-mail address, the property whose
			// value is appended below.
			dlgEmail.RequiredProperties = new
				ContactProperty[]{ContactProperty.Email1Address};

			if (dlgEmail.ShowDialog() == DialogResult.OK)
			{
				if (dlgEmail.SelectedContact != null)
				{
					// Joins with a semicolon when the field already has text: "a@x" plus a pick of
					// "b@y" gives "a@x;b@y", while an empty field just takes "b@y".
					if (rfTo.StrFieldValue.Length > 0)
					{
						rfTo.StrFieldValue += ";" + dlgEmail.SelectedPropertyValue;
					}
					else
					{
						rfTo.StrFieldValue += dlgEmail.SelectedPropertyValue;
					}

					// Redraws the rendered control so the new value shows.
					rcForm.Invalidate();
				}
			}

			// Brings this form back to the front after the modal picker closes.
			Activate ();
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

		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuSend = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuCancel = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuFromContacts = new System.Windows.Forms.MenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rcForm = new RalleNix.Controls.DataEntry.RenderedControl();
            this.titleBar1 = new RalleNix.Controls.TitleBar();
            this.tuxedoTitleBar1 = new RalleNix.Controls.TuxedoTitleBar();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuSend);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            // 
            // menuSend
            // 
            this.menuSend.Click += new System.EventHandler(this.menuSend_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.MenuItems.Add(this.menuCancel);
            this.menuItem2.MenuItems.Add(this.menuItem4);
            this.menuItem2.MenuItems.Add(this.menuFromContacts);
            // 
            // menuCancel
            // 
            this.menuCancel.Click += new System.EventHandler(this.menuCancel_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "-";
            // 
            // menuFromContacts
            // 
            this.menuFromContacts.Click += new System.EventHandler(this.menuFromContacts_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rcForm);
            this.panel1.Controls.Add(this.titleBar1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 264);
            // 
            // rcForm
            // 
            this.rcForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rcForm.Location = new System.Drawing.Point(0, 24);
            this.rcForm.Name = "rcForm";
            this.rcForm.Size = new System.Drawing.Size(240, 240);
            this.rcForm.TabIndex = 1;
            // 
            // titleBar1
            // 
            this.titleBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.titleBar1.Location = new System.Drawing.Point(0, 0);
            this.titleBar1.Name = "titleBar1";
            this.titleBar1.Size = new System.Drawing.Size(240, 24);
            this.titleBar1.TabIndex = 0;
            // 
            // tuxedoTitleBar1
            // 
            this.tuxedoTitleBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tuxedoTitleBar1.Location = new System.Drawing.Point(0, 0);
            this.tuxedoTitleBar1.Name = "tuxedoTitleBar1";
            this.tuxedoTitleBar1.Size = new System.Drawing.Size(240, 30);
            this.tuxedoTitleBar1.TabIndex = 0;
            // 
            // OutlookEMailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tuxedoTitleBar1);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "OutlookEMailForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OutlookEMailForm_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OutlookEMailForm_KeyDown);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
	}
}
