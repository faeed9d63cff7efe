/*
 * Shows the about text full screen under a title bar, with a single Done item that closes the
 * form. KeyPreview lets the form see Up and Down before the child control does, and passes them to
 * the control's paging methods.
 */
using System;
using System.Windows.Forms;
using RalleNix.Controls;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace RalleNix.Forms
{
	/// <summary>
	/// The About screen every channel opens from its menu: the scrolling AboutControl under the
	/// title bar, with Done to close it. Up and Down page through the text.
	/// </summary>
	public class AboutForm : BaseForm
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemDone;
		private RalleNix.Controls.TuxedoTitleBar TuxedoTitleBar;
		private RalleNix.Controls.AboutControl aboutControl;

		public AboutForm()
		{
			InitializeComponent();
			LocalizeForm();

			// Must follow InitializeComponent, which creates the title bar passed here.
			Utility.InitializeTitleBarCommandBar(TuxedoTitleBar, null, this, SharedStrings.AboutExpress);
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
			this.menuItemDone = new System.Windows.Forms.MenuItem();
			this.TuxedoTitleBar = new RalleNix.Controls.TuxedoTitleBar();
			this.aboutControl = new RalleNix.Controls.AboutControl();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItemDone);
			// 
			// menuItemDone
			// 
			this.menuItemDone.Click += new System.EventHandler(this.menuItemDone_Click);
			// 
			// TuxedoTitleBar
			// 
			this.TuxedoTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.TuxedoTitleBar.Location = new System.Drawing.Point(0, 0);
			this.TuxedoTitleBar.Name = "TuxedoTitleBar";
			this.TuxedoTitleBar.Size = new System.Drawing.Size(240, 30);
			this.TuxedoTitleBar.TabIndex = 1;
			// 
			// aboutControl
			// 
			this.aboutControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.aboutControl.Location = new System.Drawing.Point(0, 30);
			this.aboutControl.Name = "aboutControl";
			this.aboutControl.Size = new System.Drawing.Size(240, 264);
			this.aboutControl.TabIndex = 0;
			// 
			// AboutForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.aboutControl);
			this.Controls.Add(this.TuxedoTitleBar);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.mainMenu1;
			this.Name = "AboutForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AboutForm_KeyDown);
			this.ResumeLayout(false);
		}

		private void LocalizeForm()
		{
			this.menuItemDone.Text = SharedStrings.Done;
		}

		private void menuItemDone_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Any other key is left to default handling.
		/// </summary>
		private void AboutForm_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Up)
			{
				aboutControl.MoveUp();
			}
			else if (e.KeyCode == Keys.Down)
			{
				aboutControl.MoveDown();
			}
		}
	}
}
