/*
 * A dialog that lists email accounts in rlEMailAccounts, with the list driven by an
 * OutlookAccountHandler. Choosing an item or pressing OK sets DialogResult.OK, and Cancel sets
 * DialogResult.Cancel. The caller then reads AccountName from the handler's selected item. Arrow
 * keys and Return are forwarded to the active control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Controls;
using RalleNix.Handler_Support;
using RalleNix.Interfaces;

namespace RalleNix.Forms {
	public class OutlookAccountsForm : RalleNix.Forms.BaseForm {
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuOK;
		private System.Windows.Forms.MenuItem menuCancel;
		private RalleNix.Controls.TuxedoTitleBar tuxedoTitleBar1;
		private System.Windows.Forms.Panel panel1;
		private RalleNix.Controls.TitleBar titleBar1;
		private RalleNix.Controls.RenderedListControl rlEMailAccounts;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public OutlookAccountsForm() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			LocalizeForm();

			// The handler is attached here, once; assigning a new Handler afterwards does not
			// reach the list.
			rlEMailAccounts.SupportRenderedListHandler = Handler;
			rlEMailAccounts.SetFocus();
			// activeControl is still null, so the setter only calls SetFocus, a second time, on
			// the list.
			ActiveControl = rlEMailAccounts;

			rlEMailAccounts.ListItemSelected += new ListItemSelected(rlEMailAccounts_ListItemSelected);

			// Passes titleBar1.Title, which LocalizeForm has just set, so LocalizeForm must run
			// first.
			Utility.InitializeTitleBarCommandBar(tuxedoTitleBar1, null, this, titleBar1.Title);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuOK = new System.Windows.Forms.MenuItem();
			this.menuCancel = new System.Windows.Forms.MenuItem();
			this.tuxedoTitleBar1 = new RalleNix.Controls.TuxedoTitleBar();
			this.panel1 = new System.Windows.Forms.Panel();
			this.titleBar1 = new RalleNix.Controls.TitleBar();
			this.rlEMailAccounts = new RalleNix.Controls.RenderedListControl();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuOK);
			this.mainMenu1.MenuItems.Add(this.menuCancel);
			// 
			// menuOK
			// 
			this.menuOK.Click += new System.EventHandler(this.menuOK_Click);
			// 
			// menuCancel
			// 
			this.menuCancel.Click += new System.EventHandler(this.menuCancel_Click);
			// 
			// tuxedoTitleBar1
			// 
			this.tuxedoTitleBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.tuxedoTitleBar1.Location = new System.Drawing.Point(0, 0);
			this.tuxedoTitleBar1.Name = "tuxedoTitleBar1";
			this.tuxedoTitleBar1.Size = new System.Drawing.Size(240, 30);
			this.tuxedoTitleBar1.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.rlEMailAccounts);
			this.panel1.Controls.Add(this.titleBar1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 30);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(240, 264);
			// 
			// titleBar1
			// 
			this.titleBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.titleBar1.Location = new System.Drawing.Point(0, 0);
			this.titleBar1.Name = "titleBar1";
			this.titleBar1.Size = new System.Drawing.Size(240, 24);
			this.titleBar1.TabIndex = 0;
			// 
			// rlEMailAccounts
			// 
			this.rlEMailAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rlEMailAccounts.Location = new System.Drawing.Point(0, 24);
			this.rlEMailAccounts.Name = "rlEMailAccounts";
			this.rlEMailAccounts.Size = new System.Drawing.Size(240, 240);
			this.rlEMailAccounts.TabIndex = 1;
			// 
			// OutlookAccountsForm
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
			this.Name = "OutlookAccountsForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OutlookAccountsForm_KeyDown);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void LocalizeForm() {
			titleBar1.Title = SharedStrings.EMailAccounts;
			menuOK.Text = SharedStrings.OK;
			menuCancel.Text = SharedStrings.Cancel;
		}

		/// <summary>
		/// Setter calls LoseFocus on the previous control and SetFocus on the new one; the value
		/// must not be null.
		/// </summary>
		protected ISupportTabbing ActiveControl {
			get {
				return activeControl;
			}
			set {
				if (activeControl != null) {
					activeControl.LoseFocus();
				}
				activeControl = value;
				activeControl.SetFocus();
			}
		}
		protected ISupportTabbing activeControl;

		public OutlookAccountHandler Handler = new OutlookAccountHandler();

		void rlEMailAccounts_ListItemSelected(object sender, RenderedListEventArgs e) {
			// Setting DialogResult on a modal form closes it, so selecting an item acts like OK.
			DialogResult = DialogResult.OK;
		}

		public string AccountName {
			get {
				// Only meaningful after the dialog returns OK, when the handler has a selected
				// item.
				return Handler.SelectedItem.Name;
			}
		}

		private void menuOK_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.OK;
		}

		private void menuCancel_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.Cancel;
		}

		private void OutlookAccountsForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			// Return values are ignored, so focus never leaves the list, and other keys are not
			// forwarded.
			if (e.KeyCode == System.Windows.Forms.Keys.Up) {
				ActiveControl.MoveUp();
			}
			if (e.KeyCode == System.Windows.Forms.Keys.Down) {
				ActiveControl.MoveDown();
			}
			if (e.KeyCode == System.Windows.Forms.Keys.Left) {
				ActiveControl.MoveLeft(false);
			}
			if (e.KeyCode == System.Windows.Forms.Keys.Right) {
				ActiveControl.MoveRight(false);
			}
			if (e.KeyCode == System.Windows.Forms.Keys.Return) {
				ActiveControl.Action();
			}
		}
	}
}
