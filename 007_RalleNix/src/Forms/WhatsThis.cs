/*
 * Shows a maximized form with a title bar and a label holding the localized security-code
 * explanation. Its single Done menu item closes the form.
 */
using System;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace RalleNix.Forms
{
	public class WhatsThis : BaseForm
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if(disposing)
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
			this.label1 = new System.Windows.Forms.Label();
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
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 61);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(190, 195);
			// 
			// WhatsThis
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.TuxedoTitleBar);
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.mainMenu1;
			this.Name = "WhatsThis";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.MainMenu mainMenu1;
		private RalleNix.Controls.TuxedoTitleBar TuxedoTitleBar;
		private System.Windows.Forms.MenuItem menuItemDone;
		private System.Windows.Forms.Label label1;

		public WhatsThis()
		{
			InitializeComponent();
			// Must run after InitializeComponent, because it sets text on controls created there.
			LocalizeForm();

			Utility.InitializeTitleBarCommandBar(TuxedoTitleBar, null, this);
		}

		private void LocalizeForm()
		{
			this.menuItemDone.Text = SharedStrings.Done;

			label1.Text = SharedStrings.SecurityCodeText;
		}

		private void menuItemDone_Click(object sender, EventArgs e)
		{
			this.Close();
		}
	}
}
