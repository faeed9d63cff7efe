/*
 * Collects a recipient phone number and a sender name, then sends the recipient an SMS invitation
 * built from them and the stored own number. Loading the form makes the field control active and
 * starts editing its first field. Arrow keys, Return and other keys are passed to that active
 * control through ISupportTabbing. The Share menu checks the number, builds and sends the message,
 * reports the result and clears the number.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Miscellaneous;
using RalleNix.Data;
using RalleNix.Controls;
using RalleNix.Interfaces;

namespace PageOne.Forms
{
	public class ShareForm : RalleNix.Forms.BaseForm
	{
		#region Construction

		public ShareForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			LocalizeForm();
			Utility.InitializeTitleBarCommandBar(null, null, this, "Share Pocket Express");
		}

		#endregion

		#region Vars

		protected ISupportTabbing activeControl;
		/// <summary>
		/// The setter releases focus from the old control before giving focus to the new one. The
		/// new value must not be null, because SetFocus is called on it.
		/// </summary>
		protected ISupportTabbing ActiveControl
		{
			get { return activeControl; }
			set
			{
				if (activeControl != null) activeControl.LoseFocus();
				activeControl = value;
				activeControl.SetFocus();
			}
		}

		#endregion

		#region Localization

		private void LocalizeForm()
		{
			menuItemBack.Text = RalleNix.Data.SharedStrings.Back;
			menuItemShare.Text = PageOne.Data.Strings.Share;
		}

		#endregion

		#region Form events

		private void ShareForm_Load(object sender, System.EventArgs e)
		{
			// The active control must be set before BeginEditMode, so focus and editing start on
			// the same field list.
			ActiveControl = ctrlShareFENBENIX.rfData;
			ctrlShareFENBENIX.Visible = true;
			Menu = this.mainMenuShare;
			// Editing starts on field 0.
			ctrlShareFENBENIX.rfData.BeginEditMode(0);

			Utility.AddMenuHack(this);
		}

		private void ShareForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			
		}
		
		#region Key handling

		private void ShareForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview is set, so the form sees every key first and routes it. Arrows go to the
			// Move methods, Return goes to Action, and any other key goes to HandleKey.
			if (e.KeyCode == System.Windows.Forms.Keys.Up)
			{
				if (!ActiveControl.MoveUp()) return;
			}
			else if (e.KeyCode == System.Windows.Forms.Keys.Down)
			{
				if (!ActiveControl.MoveDown()) return;
			}
			else if (e.KeyCode == System.Windows.Forms.Keys.Left)
			{
				if (!ActiveControl.MoveLeft(false)) return;
			}
			else if (e.KeyCode == System.Windows.Forms.Keys.Right)
			{
				if (!ActiveControl.MoveRight(false)) return;
			}
			else if (e.KeyCode == System.Windows.Forms.Keys.Return)
				ActiveControl.Action();
			else
				ActiveControl.HandleKey(e);
		}

		#endregion

		#endregion

		#region Menu events

		private void menuItemBack_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void menuItemShare_Click(object sender, System.EventArgs e)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Editing is ended before the field values are read below.
			ctrlShareFENBENIX.rfData.EndEditMode();

			// A blank or whitespace-only number shows a message, returns the user to editing field
			// 0 and sends nothing.
			if (ctrlShareFENBENIX.rfPhoneNumber.StrFieldValue.Trim().Length == 0)
			{
				MessageBox.Show(PageOne.Data.Strings.PhoneNumeberMsg, SharedStrings.AppName);
				ctrlShareFENBENIX.rfData.SelectedNdx = 0;	
				ctrlShareFENBENIX.rfData.BeginEditMode(0);
				ctrlShareFENBENIX.rfData.Invalidate();
				return;			
			}
					    
		    // From
		    String strFrom = ctrlShareFENBENIX.rfFrom.StrFieldValue;
		    // An empty sender name is replaced with a default.
		    if ( strFrom.Equals(string.Empty) )
		        strFrom = "A Friend";
		    sb.Append( strFrom );
			// Body
			sb.Append( " has given you " );
			sb.Append( RalleNix.Data.SharedStrings.AppName );
			sb.Append( " news & sports.  Select link below.\r" );
			// The link carries the recipient's number and the user's own number, both in raw form.
			sb.Append( "http://share.example/gp.php?t=" );
			sb.Append( Utility.FormatPhoneNumberRaw(ctrlShareFENBENIX.rfPhoneNumber.StrFieldValue));
			sb.Append( "&f=" );
			sb.Append(Utility.FormatPhoneNumberRaw(ExpressSettings.Phone));
			// The wait cursor is shown only while the synchronous send runs.
			Cursor.Current = Cursors.WaitCursor;

			bool bResult = Utility.SendSMSMessage(Utility.FormatPhoneNumberRaw(ctrlShareFENBENIX.rfPhoneNumber.StrFieldValue), sb.ToString() );
			
			Cursor.Current = Cursors.Default;

			if (bResult)
				MessageBox.Show(PageOne.Data.Strings.MessageSentTo + Utility.FormatPhoneNumberDisplay(ctrlShareFENBENIX.rfPhoneNumber.StrFieldValue),SharedStrings.AppName);
			else
				MessageBox.Show(PageOne.Data.Strings.CannotDeliverSMS,SharedStrings.AppName);

			// The number is cleared after success and after failure alike.
			this.ctrlShareFENBENIX.rfPhoneNumber.StrFieldValue = string.Empty;
			ctrlShareFENBENIX.Invalidate();
			return;
		}

		#endregion

		#region Dispose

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

		#endregion

		#region Windows Form Designer generated code

		public PageOne.Controls.ShareFENBENIXControl ctrlShareFENBENIX;
		private System.Windows.Forms.MainMenu mainMenuShare;
		private System.Windows.Forms.MenuItem menuItemBack;
		private System.Windows.Forms.MenuItem menuItemShare;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenuShare = new System.Windows.Forms.MainMenu();
			this.menuItemBack = new System.Windows.Forms.MenuItem();
			this.menuItemShare = new System.Windows.Forms.MenuItem();
			this.ctrlShareFENBENIX = new PageOne.Controls.ShareFENBENIXControl();
			this.SuspendLayout();
			// 
			// mainMenuShare
			// 
			this.mainMenuShare.MenuItems.Add(this.menuItemBack);
			this.mainMenuShare.MenuItems.Add(this.menuItemShare);
			// 
			// menuItemBack
			// 
			this.menuItemBack.Text = "";
			this.menuItemBack.Click += new System.EventHandler(this.menuItemBack_Click);
			// 
			// menuItemShare
			// 
			this.menuItemShare.Text = "";
			this.menuItemShare.Click += new System.EventHandler(this.menuItemShare_Click);
			// 
			// ctrlShareFENBENIX
			// 
			this.ctrlShareFENBENIX.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctrlShareFENBENIX.Location = new System.Drawing.Point(0, 0);
			this.ctrlShareFENBENIX.Name = "ctrlShareFENBENIX";
			this.ctrlShareFENBENIX.Size = new System.Drawing.Size(240, 294);
			this.ctrlShareFENBENIX.TabIndex = 0;
			// 
			// Form
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.ctrlShareFENBENIX);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.mainMenuShare;
			this.MinimizeBox = false;
			this.Name = "ShareForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ShareForm_KeyDown);
			this.Load += new System.EventHandler(this.ShareForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ShareForm_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
