/*
 * A small user control that pairs a link, whose click passes a fixed license address to
 * Utility.BrowseToURL, with an "Accept" checkbox below it, and keeps both horizontally centred
 * whenever the control is resized. It implements ISupportTabbing. SetFocus puts focus on the link,
 * MoveDown/MoveRight pass it to the checkbox through the checkbox's CtrlFocused flag, and
 * MoveUp/MoveLeft bring it back. Action and the Return key toggle the checkbox when it has focus
 * and otherwise run the link's click handler.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using RalleNix.Controls.DataEntry;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls
{
	/// <summary>
	/// Summary description for LicenseAcceptanceControl.
	/// </summary>
	public class LicenseAcceptanceControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.LinkLabel linkLicense;
		public RalleNix.Controls.DataEntry.ExpressCheckBox checkBoxAccept;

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
			this.linkLicense = new System.Windows.Forms.LinkLabel();
			this.checkBoxAccept = new RalleNix.Controls.DataEntry.ExpressCheckBox();
			this.SuspendLayout();
			// 
			// linkLicense
			// 
			this.linkLicense.Location = new System.Drawing.Point(0, 0);
			this.linkLicense.Name = "linkLicense";
			this.linkLicense.Size = new System.Drawing.Size(124, 16);
			this.linkLicense.TabIndex = 0;
			this.linkLicense.Text = "Terms && Conditions";
			this.linkLicense.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.linkLicense.Click += new System.EventHandler(this.linkLicense_Click);
			// 
			// checkBoxAccept
			// 
			this.checkBoxAccept.Location = new System.Drawing.Point(27, 18);
			this.checkBoxAccept.Name = "checkBoxAccept";
			this.checkBoxAccept.Size = new System.Drawing.Size(70, 20);
			this.checkBoxAccept.TabIndex = 1;
			this.checkBoxAccept.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkBoxAccept_MouseUp);
			// 
			// LicenseAcceptanceControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.checkBoxAccept);
			this.Controls.Add(this.linkLicense);
			this.Name = "LicenseAcceptanceControl";
			this.Size = new System.Drawing.Size(125, 38);
			this.Resize += new System.EventHandler(this.LicenseAcceptanceControl_Resize);
			this.ResumeLayout(false);
		}
		#endregion

		public LicenseAcceptanceControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
	
			checkBoxAccept.Message = "Accept";
		}

		#region Base Class Overrides

		private void LicenseAcceptanceControl_Resize(object sender, System.EventArgs e)
		{
			int x;

			// Centre point of the client area minus half the checkbox width. With the designer
			// width of 125 and a checkbox 70 wide this gives 0 + 62 - 35 = 27, the designer's x;
			// the y position is kept.
			x = this.ClientRectangle.Left
				+ (this.ClientRectangle.Width / 2) - (this.checkBoxAccept.Width / 2);

			checkBoxAccept.Location = new Point(x, checkBoxAccept.Location.Y);

			// Same centring for the link: 0 + 62 - 62 = 0 for the 124-wide link.
			x = this.ClientRectangle.Left
				+ (this.ClientRectangle.Width / 2) - (this.linkLicense.Width / 2);

			linkLicense.Location = new Point (x, linkLicense.Location.Y);
		}
		#endregion

		
		#region ISupportTabbing Members

		public bool MoveDown()	
		{
			// Focus moves only from the link to the checkbox. When the checkbox already has it,
			// false is returned.
			if (this.linkLicense.Focused)
			{
				this.checkBoxAccept.CtrlFocused		= true;
				return true;
			}

			return false;
		}
		public bool MoveUp()		
		{
			// Mirror of MoveDown: only the checkbox hands focus back to the link, and its
			// CtrlFocused flag is cleared.
			if (this.checkBoxAccept.Focused)
			{
				this.linkLicense.Focus();
				this.checkBoxAccept.CtrlFocused		= false;
				return true;
			}

			return false;
		}
		/// <summary>
		/// The rocker flag is ignored, so left and right behave exactly like up and down.
		/// </summary>
		public bool MoveLeft(bool bRocker)	{ return MoveUp(); }
		public bool MoveRight(bool bRocker)	{ return MoveDown(); }
		
		public bool Action()
		{
			if (this.checkBoxAccept.Focused)
			{
				this.checkBoxAccept.Checked		= !this.checkBoxAccept.Checked;
			}
			else
			{
				// Runs the click handler directly, so keyboard activation opens the same address
				// as a mouse click.
				linkLicense_Click (this, new EventArgs());
			}

			return true;
		}
		
		public bool SetFocus()
		{
			this.linkLicense.Focus();
			return true;
		}
		public bool LoseFocus()
		{
			this.checkBoxAccept.CtrlFocused		= false;
			return true;
		}

		public bool HandleKey(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				if (this.checkBoxAccept.Focused)
				{
					this.checkBoxAccept.Checked		= !this.checkBoxAccept.Checked;
				}
				else
				{
					linkLicense_Click (this, new EventArgs());
				}
			}

			// Every key is marked handled and true is returned, including keys other than Return,
			// so none of them reaches later handlers.
			e.Handled = true;
			return true;
		}

		#endregion

		private void linkLicense_Click(object sender, System.EventArgs e)
		{
			Utility.BrowseToURL("http://express.vendor.example/eula/eula.html");
		}

		private void checkBoxAccept_MouseUp(object sender, MouseEventArgs e)
		{
			// opposite of what it was before
			checkBoxAccept.Checked = !checkBoxAccept.Checked;
		}
	}
}
