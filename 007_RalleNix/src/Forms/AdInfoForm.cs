/*
 * Shows one AdvertisingItem in ctrlAdInfo as two views: InfoItem, in About mode, and MoreInfo, in
 * Info mode. SetViewType rebuilds the bottom command bar and swaps the menu for each view, and
 * command bar clicks are routed to the same handlers as the menu items. Closing from MoreInfo is
 * cancelled and returns to InfoItem, so Back steps back one level. Arrow keys move focus between
 * ctrlAdInfo and the command bar through ISupportTabbing. ViewType stays readable after the form
 * closes, so the caller can tell whether PageOne was chosen.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Controls;
using RalleNix.Handler_Support;
using RalleNix.Interfaces;

namespace RalleNix.Forms {
	public class AdInfoForm : System.Windows.Forms.Form {
		/// <summary>
		/// IDs stored in each TuxedoCommandBarItem and matched in CommandBar_CommandBarItemClicked;
		/// values start at 1, so Back is 3, MoreInfo is 4 and Dial is 5.
		/// </summary>
		enum CmdBarItem : int {
			PageOne = 1,
			Settings,
			Back,
			MoreInfo,
			Dial
		};

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItemBack;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItemCall;
		private System.Windows.Forms.MenuItem menuItemMoreInfo;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItemPageOne;
		/// <summary>
		/// Smaller menu with only Back and Call, used by the MoreInfo view.
		/// </summary>
		private System.Windows.Forms.MainMenu mainMenuInfo;
		private System.Windows.Forms.MenuItem menuItemBack2;
		private System.Windows.Forms.MenuItem menuItemCall2;
		private System.Windows.Forms.MenuItem menuItemSettings;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private RalleNix.Controls.TuxedoCommandBar CommandBar;
		private RalleNix.Controls.AdInfoControl ctrlAdInfo;

		public AdInfoForm() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			LocalizeForm();
			CommandBar.CommandBarItemClicked += new CommandBarItemClicked(CommandBar_CommandBarItemClicked);

			Utility.InitializeTitleBarCommandBar(null, CommandBar, this);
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
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItemBack = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemCall = new System.Windows.Forms.MenuItem();
			this.menuItemMoreInfo = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemPageOne = new System.Windows.Forms.MenuItem();
			this.menuItemSettings = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.mainMenuInfo = new System.Windows.Forms.MainMenu();
			this.menuItemBack2 = new System.Windows.Forms.MenuItem();
			this.menuItemCall2 = new System.Windows.Forms.MenuItem();
			this.CommandBar = new RalleNix.Controls.TuxedoCommandBar();
			this.ctrlAdInfo = new RalleNix.Controls.AdInfoControl();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.menuItemBack);
			this.mainMenu.MenuItems.Add(this.menuItem2);
			// 
			// menuItemBack
			// 
			this.menuItemBack.Click += new System.EventHandler(this.menuItemBack_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.MenuItems.Add(this.menuItemCall);
			this.menuItem2.MenuItems.Add(this.menuItemMoreInfo);
			this.menuItem2.MenuItems.Add(this.menuItem4);
			this.menuItem2.MenuItems.Add(this.menuItemPageOne);
			this.menuItem2.MenuItems.Add(this.menuItemSettings);
			this.menuItem2.MenuItems.Add(this.menuItemAbout);
			// 
			// menuItemCall
			// 
			this.menuItemCall.Click += new System.EventHandler(this.menuItemCall_Click);
			// 
			// menuItemMoreInfo
			// 
			this.menuItemMoreInfo.Click += new System.EventHandler(this.menuItemMoreInfo_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "-";
			// 
			// menuItemPageOne
			// 
			this.menuItemPageOne.Click += new System.EventHandler(this.menuItemPageOne_Click);
			// 
			// menuItemSettings
			// 
			this.menuItemSettings.Click += new System.EventHandler(this.menuItemSettings_Click);
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// mainMenuInfo
			// 
			this.mainMenuInfo.MenuItems.Add(this.menuItemBack2);
			this.mainMenuInfo.MenuItems.Add(this.menuItemCall2);
			// 
			// menuItemBack2
			// 
			this.menuItemBack2.Click += new System.EventHandler(this.menuItemBack_Click);
			// 
			// menuItemCall2
			// 
			this.menuItemCall2.Click += new System.EventHandler(this.menuItemCall_Click);
			// 
			// CommandBar
			// 
			this.CommandBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.CommandBar.Location = new System.Drawing.Point(0, 270);
			this.CommandBar.Name = "CommandBar";
			this.CommandBar.Size = new System.Drawing.Size(240, 24);
			this.CommandBar.TabIndex = 4;
			// 
			// ctrlAdInfo
			// 
			this.ctrlAdInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctrlAdInfo.Location = new System.Drawing.Point(0, 0);
			this.ctrlAdInfo.Name = "ctrlAdInfo";
			this.ctrlAdInfo.Size = new System.Drawing.Size(240, 270);
			this.ctrlAdInfo.TabIndex = 5;
			// 
			// AdInfoForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.ControlBox = false;
			this.Controls.Add(this.ctrlAdInfo);
			this.Controls.Add(this.CommandBar);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "AdInfoForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AdInfoForm_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AdInfoForm_KeyDown);
			this.Load += new System.EventHandler(this.AdInfoForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Local View/Control Management
		public enum ViewTypes {
			None,
			PageOne,
			InfoItem,
			MoreInfo
		}
		/// <summary>
		/// Public so the owner can read it after Close; menuItemPageOne_Click sets PageOne just
		/// before closing.
		/// </summary>
		public ViewTypes ViewType = ViewTypes.InfoItem;

		private void LocalizeForm() {
			menuItemBack.Text = SharedStrings.Back;
			menuItem2.Text = SharedStrings.Menu;
			menuItemCall.Text = SharedStrings.Call;
			menuItemPageOne.Text = SharedStrings.PageOne;
			menuItemSettings.Text = SharedStrings.ExpressSettings;
			menuItemAbout.Text = SharedStrings.AboutExpress;
			menuItemBack2.Text = SharedStrings.Back;
			menuItemCall2.Text = SharedStrings.Call;
			menuItemMoreInfo.Text = SharedStrings.MoreInfo;
		}

		private void AdInfoForm_Load(object sender, System.EventArgs e) {
			// Item must be assigned before the form loads, because SetViewType copies it into
			// ctrlAdInfo here.
			SetViewType(ViewTypes.InfoItem);
			Cursor.Current = Cursors.Default;
			Utility.AddMenuHack(this);
		}
		private void AdInfoForm_Closing(object sender, CancelEventArgs e) {
			// PageOne, InfoItem and None let the form close; MoreInfo cancels the close and goes
			// back to InfoItem.
			switch (ViewType) {
				case ViewTypes.PageOne:
				case ViewTypes.InfoItem:
					break;
				case ViewTypes.MoreInfo:
					SetViewType(ViewTypes.InfoItem);
					e.Cancel = true;
					break;
			}
		}

		/// <summary>
		/// Setter calls LoseFocus on the old control and SetFocus on the new one, so the value must
		/// not be null.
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
		/// <summary>
		/// First set when Load calls SetViewType.
		/// </summary>
		protected ISupportTabbing activeControl;

		private void AdInfoForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == Keys.Up) {
				// Each arrow key first lets the active control move within itself; only when it
				// returns false does focus jump. Up and Left go to ctrlAdInfo, Down and Right go
				// to the command bar.
				if (!ActiveControl.MoveUp()) {
					if (ActiveControl == CommandBar) {
						ActiveControl = ctrlAdInfo;
					}
				}
			}
			else if (e.KeyCode == Keys.Down) {
				if (!ActiveControl.MoveDown()) {
					if (ActiveControl != CommandBar) {
						ActiveControl = CommandBar;
					}
				}
			}
			else if (e.KeyCode == Keys.Left) {
				if (!ActiveControl.MoveLeft(false)) {
					if (ActiveControl == CommandBar) {
						ActiveControl = ctrlAdInfo;
					}
				}
			}
			else if (e.KeyCode == Keys.Right) {
				if (!ActiveControl.MoveRight(false)) {
					if (ActiveControl != CommandBar) {
						ActiveControl = CommandBar;
					}
				}
			}
			else if (e.KeyCode == Keys.Return) {
				ActiveControl.Action();
			}
			else {
				// Keys other than arrows and Return go to the active control unchanged.
				ActiveControl.HandleKey(e);
			}
		}

		private void SetViewType(ViewTypes vt) {
			// Both controls are hidden and the bar emptied before rebuilding; for None or PageOne
			// nothing is rebuilt, so both stay hidden while ViewType still changes.
			CommandBar.CmdBarItems.Clear();
			CommandBar.Visible = false;
			ctrlAdInfo.Visible = false;

			ViewType = vt;
			switch (ViewType) {
				case ViewTypes.InfoItem:
					Menu = mainMenu;
					CommandBar.CmdBarItems.Add(
						new TuxedoCommandBarItem(SharedStrings.Back, (int) CmdBarItem.Back));
					CommandBar.CmdBarItems.Add(
						new TuxedoCommandBarItem(SharedStrings.MoreInfo, (int) CmdBarItem.MoreInfo));
					CommandBar.CmdBarItems.Add(
						new TuxedoCommandBarItem(SharedStrings.Call, (int) CmdBarItem.Dial));
					// The bar's visibility follows the user setting, even though its items are
					// always added.
					CommandBar.Visible = ExpressSettings.ShowToolbar;

					ActiveControl = ctrlAdInfo;
					ctrlAdInfo.Mode = AdInfoControl.ControlMode.About;
					// Mode is set before Item, so the control gets its mode before the data.
					ctrlAdInfo.Item = Item;
					ctrlAdInfo.Visible = true;
					break;

				case ViewTypes.MoreInfo:
					Menu = mainMenuInfo;
					CommandBar.CmdBarItems.Add(
						new TuxedoCommandBarItem(SharedStrings.Back, (int) CmdBarItem.Back));
					CommandBar.CmdBarItems.Add(
						new TuxedoCommandBarItem(SharedStrings.Call, (int) CmdBarItem.Dial));
					CommandBar.Visible = ExpressSettings.ShowToolbar;

					ActiveControl = ctrlAdInfo;
					ctrlAdInfo.Mode = AdInfoControl.ControlMode.Info;
					ctrlAdInfo.Item = Item;
					ctrlAdInfo.Visible = true;
					break;
			}
		}

		private void CommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e) {
			// A click moves focus to the bar, so later arrow keys start from there.
			if (ActiveControl != CommandBar) {
				ActiveControl = CommandBar;
			}

			// Passes null EventArgs; the handlers it calls don't read it.
			switch (e.Item.ID) {
				case (int) CmdBarItem.PageOne:
					menuItemPageOne_Click(this, null);
					break;

				case (int) CmdBarItem.Back:
					menuItemBack_Click(this, null);
					break;

				case (int) CmdBarItem.MoreInfo:
					menuItemMoreInfo_Click(this, null);
					break;

				case (int) CmdBarItem.Dial:
					menuItemCall_Click(this, null);
					break;
			}
		}
		#endregion

		#region Local Controls
		public AdvertisingItem Item;
		#endregion

		#region Local Imports
		#endregion

		#region Local Event Handlers
		private void menuItemCall_Click(object sender, System.EventArgs e) {
			if (Item != null) {
				// Does nothing when no item has been assigned.
				Utility.Dial(Item.adUrl);
			}
		}

		private void menuItemMoreInfo_Click(object sender, System.EventArgs e) {
			SetViewType(ViewTypes.MoreInfo);
		}

		private void menuItemBack_Click(object sender, System.EventArgs e) {
			// In the MoreInfo view the Closing handler cancels this and shows InfoItem instead.
			Close();
		}
		private void menuItemPageOne_Click(object sender , System.EventArgs e) {
			// Set before Close so the Closing handler lets the form close and the owner can read
			// PageOne.
			ViewType = ViewTypes.PageOne;
			Close();
		}

		private void menuItemSettings_Click(object sender, System.EventArgs e) {
			ExpressSettingsForm frm;
			frm = new ExpressSettingsForm();
			frm.ShowDialog();

			// Re-reads the toolbar setting, which the settings dialog may have changed.
			CommandBar.Visible = ExpressSettings.ShowToolbar;
			Activate();
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e) {
			AboutForm frm = new AboutForm();
			frm.ShowDialog();
			Activate();
		}
		#endregion
	}
}
