/*
 * Hosts the astrology feature in one form with three views: the horoscope list (Entry), the
 * birthday page, and a single-horoscope viewer. SetViewType hides all three, rebuilds the command
 * bar, and shows and focuses one of them; the selector, list selection, closing and update
 * completion all go through it. Arrow keys first go to the focused ISupportTabbing control, and
 * focus only moves between the selector, the current view and the command bar when that control
 * declines the key. An update adds a progress control whose completion handler removes it, applies
 * the response and redraws the current view. While that control exists, a second update is ignored
 * and the form will not close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Forms;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Server.Supercall;
using RalleNix.Server;
using RalleNix.Controls;
using Extras.Controls;
using RalleNix.Interfaces;
using Extras.Handler_Support;

namespace Extras.Forms
{
	public class AstrologyMainForm : BaseForm
	{
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.MainMenu mainMenu1;
      /// <summary>
      /// Entry is the horoscope list; Horoscope is the detail view for one list item.
      /// </summary>
      public enum ViewTypes { Entry, Birthdays, Horoscope};
      private RalleNix.Controls.TuxedoTitleBar tuxedoTitleBar1;
      private RalleNix.Controls.TuxedoCommandBar CommandBar;
      private System.Windows.Forms.Label labelLastUpdated;
      private System.Windows.Forms.Panel panel1;
      private RalleNix.Controls.RenderedListControl rlHoroscopes;
      private RalleNix.Controls.SimpleSelector simpleSelector1;
      private System.Windows.Forms.MenuItem menuUpdate;
      private System.Windows.Forms.MenuItem menuItem2;
      private System.Windows.Forms.MenuItem menuPageOne;
      private System.Windows.Forms.MenuItem menuAbout;
      private Extras.Controls.HoroscopeViewerControl horoscopeViewer;
      private Extras.Controls.BirthdayViewerControl birthdayViewer;
      /// <summary>
      /// These IDs are given to command bar items in SetViewType and mapped back to actions in
      /// CommandBar_CommandBarItemClicked.
      /// </summary>
      private const int CMDBAR_PAGEONE = 1;
      private const int CMDBAR_UPDATE = 2;
      private const int CMDBAR_SETTINGS = 3;
      private const int CMDBAR_BACK = 4;
      /// <summary>
      /// Shared by the list and the detail view: the list selects through it, and SelectedItem is
      /// read after a selection and again after an update.
      /// </summary>
      private AstrologyListHandler handler = new Extras.Handler_Support.AstrologyListHandler();
      /// <summary>
      /// Null until the first SetViewType call in Load assigns it.
      /// </summary>
      protected RalleNix.Interfaces.ISupportTabbing activeControl;
      public ViewTypes ViewType;
      private System.Windows.Forms.MenuItem menuHelp_Astrology;
      private System.Windows.Forms.MenuItem menuItemToggle;
      private System.Windows.Forms.MenuItem menuItem3;
      /// <summary>
      /// Non-null exactly while an update is running, so it also serves as the in-progress flag for
      /// updating and closing.
      /// </summary>
      private RalleNix.Server.ProxyServerProgressControl ProxyControl; //Controls connection to the proxy

		public AstrologyMainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Utility.InitializeImageManager("extras");
         this.menuAbout.Text = "About Express";
         // Has to run before handler.Items is assigned below, which reads the same instance.
         _ = AstrologySettings.Instance; // loads the settings from the cache

         // The order matters: indexes 0 and 1 match the cases in
         // simpleSelector1_SelectorIndexChanged.
         simpleSelector1.Items.Add("Horoscopes");
         simpleSelector1.Items.Add("Birthdays");
         simpleSelector1.SelectorIndexChanged += new SelectorIndexChanged(simpleSelector1_SelectorIndexChanged);
         handler.Items = RalleNix.Data.AstrologySettings.Instance.Items;
         rlHoroscopes.SupportRenderedListHandler = handler;
         rlHoroscopes.ListItemSelected += new ListItemSelected(rlHoroscopes_ListItemSelected);
         rlHoroscopes.Dock = DockStyle.Fill;
         horoscopeViewer.Dock = DockStyle.Fill;
         birthdayViewer.Dock = DockStyle.Fill;
         this.CommandBar.CommandBarItemClicked += new CommandBarItemClicked(CommandBar_CommandBarItemClicked);
         // Zero ticks means no update has been recorded, and the label keeps its designer text
         // "Update to continue".
         if (RalleNix.Data.AstrologySettings.DateLastUpdated.Ticks > 0)
            this.labelLastUpdated.Text = "Last Updated: " + RalleNix.Data.AstrologySettings.DateLastUpdated.ToString("M/d hh:mm tt");
         Utility.InitializeTitleBarCommandBar(this.tuxedoTitleBar1, this.CommandBar, this, "Astrology");
      }
		

		private void AstrologyMainForm_Load(object sender, EventArgs e)
		{
         // Waits on the "extras" image load before the first view is built.
         Utility.WaitForImageLoadThread("extras");

         this.SetViewType(ViewTypes.Entry);
         Utility.AddMenuHack(this);
      }

      /// <summary>
      /// The ViewType checks avoid rebuilding a view already shown; choosing Horoscopes while a
      /// single horoscope is open returns to the list.
      /// </summary>
      private void simpleSelector1_SelectorIndexChanged(object sender, int newIndex)
      {
         switch (newIndex)
         {
            case 0: //Horoscopes
               if (this.ViewType != ViewTypes.Entry)
                  this.SetViewType(ViewTypes.Entry);
               break;
            case 1: //Birthday
               if (this.ViewType != ViewTypes.Birthdays)
                  this.SetViewType(ViewTypes.Birthdays);
               break;
         }
      }
      /// <summary>
      /// The viewer gets its item before the switch, so the item is in place when the view first
      /// shows.
      /// </summary>
      private void rlHoroscopes_ListItemSelected(object sender, RenderedListEventArgs e)
      {
         this.horoscopeViewer.Item = handler.SelectedItem;
         this.SetViewType(ViewTypes.Horoscope);
      }

#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
      /// <summary>
      /// Hides the Form's own ActiveControl with a different type; inside this form, every
      /// ActiveControl use means this property. The setter calls LoseFocus on the old control, then
      /// SetFocus on the new one, so the value must not be null.
      /// </summary>
      protected ISupportTabbing ActiveControl
      {
         get {return activeControl;}
         set 
         {
            if (activeControl != null)
               activeControl.LoseFocus();
            activeControl = value;
            activeControl.SetFocus();
         }
      }
      private void CommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e)
      {
         switch (e.Item.ID)
         {
            case CMDBAR_PAGEONE:
               this.menuPageOne_Click(this, new EventArgs());
               break;
            case CMDBAR_UPDATE:
               this.menuUpdate_Click(this, new EventArgs());
               break;
            case CMDBAR_SETTINGS:
               this.menuExpressSettings_Click(this, new EventArgs());
               break;
            case CMDBAR_BACK:
               this.Close();
               break;
         }
      }
      /// <summary>
      /// Used when focus leaves the selector or the command bar, to return focus to the control of
      /// the view on screen.
      /// </summary>
      public void SetActiveControlByViewType()
      {
         switch (this.ViewType)
         {
            case ViewTypes.Entry:
               ActiveControl = this.rlHoroscopes;
               break;
            case ViewTypes.Birthdays:
               ActiveControl = this.birthdayViewer;
               break;
            case ViewTypes.Horoscope:
               ActiveControl = this.horoscopeViewer;
               break;
         }
      }
      public void SetViewType(ViewTypes NewLocation)
      {
         rlHoroscopes.Visible = false;
         horoscopeViewer.Visible = false;
         birthdayViewer.Visible = false;
         CommandBar.Visible = false;

         // Items are cleared on every call so repeated switches don't keep adding buttons.
         CommandBar.CmdBarItems.Clear();

         if (NewLocation == ViewTypes.Entry)
         {
            this.Menu = mainMenu1;
            this.menuItemToggle.Text = "Birthdays";
            CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Extras", CMDBAR_PAGEONE));
            CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Update", CMDBAR_UPDATE));
            CommandBar.Visible = ExpressSettings.ShowToolbar;
            // Focus is assigned before the view is made visible, in each branch.
            ActiveControl = this.rlHoroscopes;
            rlHoroscopes.Visible = true;
         }
         else if (NewLocation == ViewTypes.Birthdays)
         {
            this.Menu = mainMenu1;
            this.menuItemToggle.Text = "Horoscopes";
            CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Extras", CMDBAR_PAGEONE));
            CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Update", CMDBAR_UPDATE));
            CommandBar.Visible = ExpressSettings.ShowToolbar;
            ActiveControl = this.birthdayViewer;
            birthdayViewer.Visible = true;
         }
         else if (NewLocation == ViewTypes.Horoscope)
         {
            this.Menu = mainMenu1;
            this.menuItemToggle.Text = "Birthdays";
            // The detail view puts Back first; Back calls Close, which the Closing handler turns
            // into a return to the list.
            CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Back", CMDBAR_BACK));
            CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Update", CMDBAR_UPDATE));
            CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem("Extras", CMDBAR_PAGEONE));
            CommandBar.Visible = ExpressSettings.ShowToolbar;
            ActiveControl = this.horoscopeViewer;
            horoscopeViewer.Visible = true;
         }
         ViewType = NewLocation;
      }
      /// <summary>
      /// Builds one astrology request and shows its progress docked at the bottom; results arrive
      /// in control_ProxyRequestCompleted.
      /// </summary>
      private void menuUpdate_Click(object sender, System.EventArgs e)
      {
         if (ProxyControl != null) //already updating
            return;

         SupercallProxyServer prox = new SupercallProxyServer(); //create the supercall server
         
         if (prox != null)
         {
            prox.Items.Add(new SupercallAstrology());  //add updates we wish to perform
            if (prox.Items.Count > 0)
            {
               ProxyControl = new ProxyServerProgressControl(prox);  //create the progress bar
               if (ProxyControl != null)
               {
                  this.ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(control_ProxyRequestCompleted);
                  this.ProxyControl.Dock = DockStyle.Bottom;
                  this.Controls.Add(this.ProxyControl);
               }
            }
         }
      }
      /// <summary>
      /// The server is read from ProxyControl before that control is disposed and cleared. Clearing
      /// it ends the in-progress state, so updating and closing work again.
      /// </summary>
      private void control_ProxyRequestCompleted(object sender)
      {
         SupercallProxyServer prox = (SupercallProxyServer)ProxyControl.ProxyServer;

         this.Controls.Remove(this.ProxyControl); //destroy the proxy control
         this.ProxyControl.Dispose();
         this.ProxyControl = null;

         // After the data is updated, the detail view is given the selected item again, and the
         // current view is rebuilt so it shows the new data.
         prox.ProcessResponse(); //update the applications data
         switch (this.ViewType)
         {
            case ViewTypes.Horoscope:
               this.horoscopeViewer.Item = handler.SelectedItem;
               break;
            case ViewTypes.Entry:
               break;
            case ViewTypes.Birthdays:
               break;
         }
         if (RalleNix.Data.AstrologySettings.DateLastUpdated.Ticks > 0)
            this.labelLastUpdated.Text = "Last Updated: " + RalleNix.Data.AstrologySettings.DateLastUpdated.ToString("M/d hh:mm tt");
         
         SetViewType(this.ViewType);
      }
		/// <summary>
		/// Resetting to Entry first means Closing will not turn this into a return to the list; the
		/// close itself still waits if an update is running.
		/// </summary>
		private void menuPageOne_Click(object sender, System.EventArgs e)
		{
         this.SetViewType(ViewTypes.Entry);
         this.Close();
		}

		private void menuExpressSettings_Click(object sender, System.EventArgs e)
		{
			ExpressSettingsForm frm = new ExpressSettingsForm();
			frm.ShowDialog();
         // The settings dialog may have changed the toolbar option, so the command bar visibility
         // is read again.
         this.CommandBar.Visible = ExpressSettings.ShowToolbar;
			this.Activate();
		}

      /// <summary>
      /// KeyPreview lets the form see keys before child controls. Up from the command bar returns
      /// to the view, and Up from the view goes to the selector. Down does the reverse. Left only
      /// leads back from the command bar, and Right moves any control that declines it to the
      /// command bar. These comparisons test reference equality between the ISupportTabbing field
      /// and the controls.
      /// </summary>
      private void AstrologyMainForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {
         if (e.KeyCode == Keys.Up)
         {
            bool bResult = ActiveControl.MoveUp();
            if (!bResult)
            {
               if (this.ActiveControl == this.CommandBar)
               {
                  SetActiveControlByViewType();
               }
               else if (this.ActiveControl != this.simpleSelector1)
               {
                  ActiveControl = this.simpleSelector1;
               }
            }
         }
         if (e.KeyCode == Keys.Down)
         {
            bool bResult = ActiveControl.MoveDown();
            if (!bResult)
            {
               if (this.ActiveControl == this.simpleSelector1)
               {
                  SetActiveControlByViewType();
               }
               else if (this.ActiveControl != this.CommandBar)
               {
                  ActiveControl = this.CommandBar; //guaranteed never null
               }
            }
            
         }
         if (e.KeyCode == Keys.Left)
         {
            if (!ActiveControl.MoveLeft(false))
            {
               if (this.ActiveControl == this.CommandBar)
               {
                  SetActiveControlByViewType();
               }
            }
         }
         if (e.KeyCode == Keys.Right)
         {
            if (!ActiveControl.MoveRight(false))
            {
               if (this.ActiveControl != this.CommandBar)
               {
                  ActiveControl = this.CommandBar;
               }
            }
               
         }
         if (e.KeyCode == Keys.Return)
         {
            ActiveControl.Action();
         }      
      }

      private void menuAbout_Click(object sender, System.EventArgs e)
      {
         AboutForm frm = new AboutForm();
         frm.ShowDialog();
         this.Activate();
      }

      /// <summary>
      /// Resets to Entry before the base close, so the Closing handler doesn't cancel it as a Back
      /// from the detail view.
      /// </summary>
      public override void CloseEx()
      {
         this.SetViewType(ViewTypes.Entry);
         base.CloseEx ();
      }

		/// <summary>
		/// The close is cancelled by default. In the list or birthday views it goes ahead only when
		/// no update is running, and the settings are saved to the cache first. In the detail view,
		/// closing goes back to the list instead.
		/// </summary>
		private void AstrologyMainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
         e.Cancel = true;
         switch (this.ViewType)
         {
            case (ViewTypes.Entry):
            case (ViewTypes.Birthdays):
               if (ProxyControl == null) //don't quit while we are updating
               {
                  e.Cancel = false;
                  AstrologySettings.SaveToCache();
               }
               break;
            case (ViewTypes.Horoscope):
               SetViewType(ViewTypes.Entry);
               break;
         }
		}

      private void menuHelp_Astrology_Click(object sender, System.EventArgs e)
      {
         Utility.ShowHelp("astrology.htm");
      }
      /// <summary>
      /// Besides layout, it wires the Load, Closing and KeyDown handlers and turns on KeyPreview,
      /// which the keyboard navigation depends on.
      /// </summary>
      private void InitializeComponent()
      {
         this.mainMenu1 = new System.Windows.Forms.MainMenu();
         this.menuUpdate = new System.Windows.Forms.MenuItem();
         this.menuItem2 = new System.Windows.Forms.MenuItem();
         this.menuItemToggle = new System.Windows.Forms.MenuItem();
         this.menuItem3 = new System.Windows.Forms.MenuItem();
         this.menuPageOne = new System.Windows.Forms.MenuItem();
         this.menuAbout = new System.Windows.Forms.MenuItem();
         this.menuHelp_Astrology = new System.Windows.Forms.MenuItem();
         this.labelLastUpdated = new System.Windows.Forms.Label();
         this.panel1 = new System.Windows.Forms.Panel();
         this.birthdayViewer = new Extras.Controls.BirthdayViewerControl();
         this.horoscopeViewer = new Extras.Controls.HoroscopeViewerControl();
         this.rlHoroscopes = new RalleNix.Controls.RenderedListControl();
         this.simpleSelector1 = new RalleNix.Controls.SimpleSelector();
         this.CommandBar = new RalleNix.Controls.TuxedoCommandBar();
         this.tuxedoTitleBar1 = new RalleNix.Controls.TuxedoTitleBar();
         this.panel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // mainMenu1
         // 
         this.mainMenu1.MenuItems.Add(this.menuUpdate);
         this.mainMenu1.MenuItems.Add(this.menuItem2);
         // 
         // menuUpdate
         // 
         this.menuUpdate.Text = "Update";
         this.menuUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
         // 
         // menuItem2
         // 
         this.menuItem2.MenuItems.Add(this.menuItemToggle);
         this.menuItem2.MenuItems.Add(this.menuItem3);
         this.menuItem2.MenuItems.Add(this.menuPageOne);
         this.menuItem2.MenuItems.Add(this.menuAbout);
         this.menuItem2.MenuItems.Add(this.menuHelp_Astrology);
         this.menuItem2.Text = "Menu";
         // 
         // menuItemToggle
         // 
         this.menuItemToggle.Text = "Birthdays";
         this.menuItemToggle.Click += new System.EventHandler(this.menuItemToggle_Click);
         // 
         // menuItem3
         // 
         this.menuItem3.Text = "-";
         // 
         // menuPageOne
         // 
         this.menuPageOne.Text = "Extras";
         this.menuPageOne.Click += new System.EventHandler(this.menuPageOne_Click);
         // 
         // menuAbout
         // 
         this.menuAbout.Text = "About Express";
         this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
         // 
         // menuHelp_Astrology
         // 
         this.menuHelp_Astrology.Text = "Help";
         this.menuHelp_Astrology.Click += new System.EventHandler(this.menuHelp_Astrology_Click);
         // 
         // labelLastUpdated
         // 
         this.labelLastUpdated.Dock = System.Windows.Forms.DockStyle.Top;
         this.labelLastUpdated.Location = new System.Drawing.Point(0, 30);
         this.labelLastUpdated.Name = "labelLastUpdated";
         this.labelLastUpdated.Size = new System.Drawing.Size(240, 17);
         this.labelLastUpdated.Text = "Update to continue";
         this.labelLastUpdated.TextAlign = System.Drawing.ContentAlignment.TopCenter;
         // 
         // panel1
         // 
         this.panel1.Controls.Add(this.birthdayViewer);
         this.panel1.Controls.Add(this.horoscopeViewer);
         this.panel1.Controls.Add(this.rlHoroscopes);
         this.panel1.Controls.Add(this.simpleSelector1);
         this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.panel1.Location = new System.Drawing.Point(0, 47);
         this.panel1.Name = "panel1";
         this.panel1.Size = new System.Drawing.Size(240, 223);
         // 
         // birthdayViewer
         // 
         this.birthdayViewer.Location = new System.Drawing.Point(100, 90);
         this.birthdayViewer.Name = "birthdayViewer";
         this.birthdayViewer.Size = new System.Drawing.Size(150, 150);
         this.birthdayViewer.TabIndex = 0;
         // 
         // horoscopeViewer
         // 
         this.horoscopeViewer.Location = new System.Drawing.Point(100, 30);
         this.horoscopeViewer.Name = "horoscopeViewer";
         this.horoscopeViewer.Size = new System.Drawing.Size(66, 53);
         this.horoscopeViewer.TabIndex = 2;
         // 
         // rlHoroscopes
         // 
         this.rlHoroscopes.Location = new System.Drawing.Point(3, 30);
         this.rlHoroscopes.Name = "rlHoroscopes";
         this.rlHoroscopes.Size = new System.Drawing.Size(66, 53);
         this.rlHoroscopes.TabIndex = 1;
         // 
         // simpleSelector1
         // 
         this.simpleSelector1.Dock = System.Windows.Forms.DockStyle.Top;
         this.simpleSelector1.Location = new System.Drawing.Point(0, 0);
         this.simpleSelector1.Name = "simpleSelector1";
         this.simpleSelector1.Size = new System.Drawing.Size(240, 24);
         this.simpleSelector1.TabIndex = 0;
         // 
         // CommandBar
         // 
         this.CommandBar.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.CommandBar.Location = new System.Drawing.Point(0, 270);
         this.CommandBar.Name = "CommandBar";
         this.CommandBar.Size = new System.Drawing.Size(240, 24);
         this.CommandBar.TabIndex = 1;
         this.CommandBar.Text = "tuxedoCommandBar1";
         // 
         // tuxedoTitleBar1
         // 
         this.tuxedoTitleBar1.Dock = System.Windows.Forms.DockStyle.Top;
         this.tuxedoTitleBar1.Location = new System.Drawing.Point(0, 0);
         this.tuxedoTitleBar1.Name = "tuxedoTitleBar1";
         this.tuxedoTitleBar1.Size = new System.Drawing.Size(240, 30);
         this.tuxedoTitleBar1.TabIndex = 0;
         // 
         // AstrologyMainForm
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.AutoScroll = true;
         this.ClientSize = new System.Drawing.Size(240, 294);
         this.Controls.Add(this.panel1);
         this.Controls.Add(this.labelLastUpdated);
         this.Controls.Add(this.CommandBar);
         this.Controls.Add(this.tuxedoTitleBar1);
         this.KeyPreview = true;
         this.Location = new System.Drawing.Point(0, 0);
         this.Menu = this.mainMenu1;
         this.MinimizeBox = false;
         this.Name = "AstrologyMainForm";
         this.Text = "Astrology";
         this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
         this.Closing += new System.ComponentModel.CancelEventHandler(this.AstrologyMainForm_Closing);
         this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AstrologyMainForm_KeyDown);
         this.Load += new System.EventHandler(this.AstrologyMainForm_Load);
         this.panel1.ResumeLayout(false);
         this.ResumeLayout(false);

      }

      /// <summary>
      /// Focuses the selector, then sends a synthetic Left in the birthday view or Right otherwise
      /// through the form's key handler. After that it calls Action on whichever control is active,
      /// so the selector's own response to the key decides the result.
      /// </summary>
      private void menuItemToggle_Click(object sender, System.EventArgs e)
      {
         this.ActiveControl = this.simpleSelector1;
         if (this.ViewType == ViewTypes.Birthdays)
         {            
            KeyEventArgs keyargsLeft = new KeyEventArgs(Keys.Left);
            AstrologyMainForm_KeyDown(this, keyargsLeft);
         }
         else
         {
            KeyEventArgs keyargsRight = new KeyEventArgs(Keys.Right);
            AstrologyMainForm_KeyDown(this, keyargsRight);
         }
         ActiveControl.Action();
      }

#endregion

   }
}
