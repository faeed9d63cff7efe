/*
 * Shows a 15-second countdown prompt before an auto-update. A one-second timer decrements the
 * remaining count, rewrites the top label, and turns it red at five seconds. At zero it stops
 * itself and sets DialogResult to OK, the same result as Continue; Cancel sets DialogResult to
 * Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AutoUpdate
{
	public class ExpressRunningForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Starts at 15 to match label2's initial text, so the first tick shows 14 and the
		/// twentieth would never come.
		/// </summary>
		int secondsRemaining = 15;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Timer timer1;

		public ExpressRunningForm()
		{
			InitializeComponent();
		}

        protected override void Dispose(bool disposing)
		{
            if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer();
            this.SuspendLayout();
			// 
            // mainMenu1
			// 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
            // menuItem1
			// 
            this.menuItem1.Text = "Continue";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
            // menuItem2
			// 
            this.menuItem2.Text = "Cancel";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
            // label1
			// 
            this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label1.Location = new System.Drawing.Point(0, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(240, 220);
            this.label1.Text = "An auto update is scheduled to run at this time. Select Continue to close PageOne and proceed with the Auto-Update.";
			// 
            // label2
			// 
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Font = new System.Drawing.Font("Tahoma", 9.0F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(240, 48);
            this.label2.Text = "Auto-Update automatically launches in 15 seconds.";
			// 
            // timer1
			// 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
            // ExpressRunningForm
			// 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Menu = this.mainMenu1;
            this.Name = "ExpressRunningForm";
            this.Text = "Auto-Updates";
            this.ResumeLayout(false);

		}
		#endregion

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			secondsRemaining--;
            label2.Text = "Auto-Update automatically launches in " + secondsRemaining.ToString() + " seconds.";

			if (secondsRemaining == 5)
			{
                label2.ForeColor = Color.Red;
			}
			// Disabling and disposing the timer at zero keeps further ticks from driving the count
			// negative and setting DialogResult again.
			if (secondsRemaining == 0)
			{
				timer1.Enabled = false;
				timer1.Dispose();
                this.DialogResult = DialogResult.OK;
            }
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
            this.DialogResult = DialogResult.OK;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
            this.DialogResult = DialogResult.Cancel;
		}
	}
}
