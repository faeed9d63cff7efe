/*
 * Windows Mobile form that shows a list of call-now items and switches between three views of it:
 * the list, one item's about page and that item's info page. SetViewType is the one place that
 * hides both content controls, rebuilds the command bar and menu, shows the control for the
 * requested view and records ViewType. The Closing handler reads ViewType, so Back steps to the
 * previous view instead of closing. Server fetches, either a list update or one item's details,
 * run through a single ProxyServerProgressControl; its completion handler processes the response
 * and switches to the view stored in VtOnReturn. Keyboard focus moves between the ad banner, the
 * visible content control and the command bar through ActiveControl.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsMobile;
using Microsoft.WindowsCE.Forms;
using Microsoft.WindowsMobile.Forms;

using RalleNix.Controls;
using RalleNix.Data;
using RalleNix.Forms;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Server;

using PageOne.Controls;
using PageOne.Handler_Support;


namespace PageOne.Forms
{
   public class CallNowForm : BaseForm
   {
      /// <summary>
      /// Ids of the command bar buttons. CommandBar_CommandBarItemClicked maps each id to the
      /// matching menu handler, so a button and its menu item run the same code.
      /// </summary>
      private const Int32
         CMDBAR_PAGEONE = 1,
         CMDBAR_UPDATE  = 2,
         CMDBAR_BACK    = 3,
         CMDBAR_MOREINFO= 4,
         CMDBAR_DIAL    = 5;

      /// <summary>
      /// Supplies the items and the selection for rlCallNow. Its GetSelectedItem is the source of
      /// the current item for the item view, the info view, fetching details and dialing.
      /// </summary>
      private CallNowListHandler
         listHandler = new CallNowListHandler();

      /// <summary>
      /// Non-null only while a server request is running. While set, a second request, leaving for
      /// PageOne and closing from the PageOne or Extras view are all refused.
      /// </summary>
      private ProxyServerProgressControl
         ProxyControl;
      private VerticalTickerControl
         AdsBanner = new VerticalTickerControl();

      /// <summary>
      /// View to switch to when the running request completes; the completion handler resets it to
      /// None after use.
      /// </summary>
      private ViewTypes VtOnReturn;
      /// <summary>
      /// Current view, read by the Closing handler. It is set to PageOne or Extras just before
      /// Close, so that closing saves the cache, or is cancelled if a request is running.
      /// </summary>
      public ViewTypes ViewType = ViewTypes.CallNowList;

      private System.ComponentModel.IContainer components = null;
      private MainMenu mainMenuList;
      private TuxedoCommandBar CommandBar;
      private TuxedoTitleBar TuxedoTitleBar;
      private RenderedListControl rlCallNow;
      private CallNowControl ctrlCallNow;
      private MenuItem menuItemUpate;
      private MenuItem menuItem2;
      private MenuItem menuItemPageOne;
      private MenuItem menuItemAbout;
      private MenuItem menuItemSettings;
      private MainMenu mainMenuItem;
      private MainMenu mainMenuInfo;
      private MenuItem menuItemDone;
      private MenuItem menuItemDone2;
      private MenuItem menuItem4;
      private MenuItem menuItemMoreInfo;
      private MenuItem menuItem6;
      private MenuItem menuItemPageOne1;
      private MenuItem menuItemSettings1;
      private MenuItem menuItemAbout1;
      private MenuItem menuItemCall;
      private MenuItem menuItemCall2;

      protected ISupportTabbing activeControl;
      /// <summary>
      /// Assigning moves focus: the previous control, if there is one, gets LoseFocus before the
      /// new one gets SetFocus. Assigning the control that already has focus repeats both calls.
      /// </summary>
      protected ISupportTabbing ActiveControl
      {
         get { return activeControl; }
         set
         {
            if (activeControl != null)
            {
               activeControl.LoseFocus();
            }

            activeControl = value;
            activeControl.SetFocus();
         }
      }
      public enum ViewTypes
      {
         None, PageOne, CallNowList, CallNowItem, CallNowInfo, Extras
      }

      /// <summary>
      /// Wires the list to its handler and hooks the ticker and command bar events. It then adds
      /// the ad banner docked at the top at 240x26, sets up the title bar, records the open action
      /// and loads the banner ads.
      /// </summary>
      public CallNowForm()
      {
         InitializeComponent();
         LocalizeForm();

         rlCallNow.SupportRenderedListHandler = listHandler;
         rlCallNow.ListItemSelected += new ListItemSelected(rlCallNow_ListItemSelected);

         AdsBanner.EventTickerClicked += new EventTickerClicked(AdsBanner_EventTickerClicked);
         AdsBanner.EventTickerChanged += new EventTickerChanged(AdsBanner_EventTickerChanged);
         AdsBanner.Dock = DockStyle.Top;
         AdsBanner.Size = new Size(240, 26);
         this.Controls.Add(AdsBanner);

         CommandBar.CommandBarItemClicked += new CommandBarItemClicked(CommandBar_CommandBarItemClicked);

         Utility.InitializeTitleBarCommandBar(
            TuxedoTitleBar, CommandBar, this, SharedStrings.AppNameShort + " " + SharedStrings.Assist
            );

         ChannelManagement.TrackAction("ASSIST", "OPEN_CHANNEL");
         // The banner this may show is hidden again when the Load handler calls SetViewType. It is
         // then made visible only if it holds messages.
         UpdateAdBanner();
      }

      /// <summary>
      /// Sets menu captions from SharedStrings at runtime; menuItem6 keeps its "-" text from
      /// initialization as a separator.
      /// </summary>
      private void LocalizeForm()
      {
         menuItemUpate.Text        = SharedStrings.Update;
         menuItem2.Text            = SharedStrings.Menu;
         menuItemPageOne.Text      = SharedStrings.PageOne;
         menuItemSettings.Text     = SharedStrings.ExpressSettings;
         menuItemAbout.Text        = SharedStrings.AboutExpress;
         menuItemDone.Text         = SharedStrings.Back;
         menuItem4.Text            = SharedStrings.Menu;
         menuItemCall.Text         = SharedStrings.Call;
         menuItemMoreInfo.Text     = SharedStrings.MoreInfo;
         menuItemPageOne1.Text     = SharedStrings.PageOne;
         menuItemSettings1.Text    = SharedStrings.ExpressSettings;
         menuItemAbout1.Text       = SharedStrings.AboutExpress;
         menuItemDone2.Text        = SharedStrings.Back;
         menuItemCall2.Text        = SharedStrings.Call;
      }

      /// <summary>
      /// The form always opens on the list view, whatever ViewType held before.
      /// </summary>
      private void CallNowForm_Load(object sender, EventArgs e)
      {
         SetViewType(ViewTypes.CallNowList);

         Cursor.Current = Cursors.Default;

         Utility.AddMenuHack(this);
      }

      /// <summary>
      /// Resets to the list view before closing, so the Closing handler sees CallNowList and
      /// neither cancels the close nor saves the cache.
      /// </summary>
      public override void CloseEx()
      {
         SetViewType(ViewTypes.CallNowList);
         base.CloseEx();
      }

      /// <summary>
      /// Closing doubles as Back: from an item it returns to the list, from info it returns to the
      /// item, and both cancel the close. Leaving for PageOne or Extras is cancelled while a
      /// request runs; otherwise the call-now cache is saved. From the list view the close goes
      /// ahead with no save.
      /// </summary>
      private void CallNowForm_Closing(object sender, CancelEventArgs e)
      {
         switch (ViewType)
         {
            case ViewTypes.PageOne:
            case ViewTypes.Extras:
            {
               if (ProxyControl != null)
               {
                  e.Cancel = true;
               }
               else
               {
                  CallNowCache.Instance.SaveToCache();
               }
               break;
            }
            case ViewTypes.CallNowItem:
               {
                  SetViewType(ViewTypes.CallNowList);
                  e.Cancel = true;
                  break;
               }
            case ViewTypes.CallNowInfo:
               {
                  SetViewType(ViewTypes.CallNowItem);
                  e.Cancel = true;
                  break;
               }
         }
      }

      /// <summary>
      /// Focus moves to the command bar first, so the next arrow key continues from it. The button
      /// id then picks the same handler as the menu; unknown ids do nothing.
      /// </summary>
      private void CommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e)
      {
         if (ActiveControl != CommandBar)
         {
            ActiveControl = CommandBar;
         }

         switch (e.Item.ID)
         {
            case CMDBAR_PAGEONE:
            {
               menuItemPageOne_Click(this, null);
               break;
            }
            case CMDBAR_UPDATE:
            {
               menuItemUpdate_Click(this, null);
               break;
            }
            case CMDBAR_BACK:
            {
               menuItemBack_Click(this, null);
               break;
            }
            case CMDBAR_MOREINFO:
            {
               menuItemMoreInfo_Click(this, null);
               break;
            }
            case CMDBAR_DIAL:
            {
               menuItemCall_Click(this, null);
               break;
            }
            default:
               break;
         }
      }

      /// <summary>
      /// A selection that is not a CallNowItem only reactivates the form. Info opens the item view
      /// at once if details are already loaded; otherwise RequestInfo starts a fetch and the
      /// completion handler opens the view. Message and Product do nothing when no common service
      /// exists. A product the service reports as displayed leads to the PageOne exit.
      /// </summary>
      private void rlCallNow_ListItemSelected(object sender, RenderedListEventArgs e)
      {
         CallNowItem item = e.Item as CallNowItem;
         if (item == null)
         {
            Activate();
            return;
         }

         switch (item.Action)
         {
            case CallNowItem.ActionType.Info:
            {
               if (RequestInfo())
               {
                  ChannelManagement.TrackAction("ASSIST", "OPEN_CNINFO_" + item.ListID);
                  SetViewType(ViewTypes.CallNowItem);
               }
               break;
            }
            case CallNowItem.ActionType.Message:
            {
               // Get the common service
               IProvideCommonService cs = Utility.CommonService;

               // Is there one?
               if (cs == null)
                  break;

               ChannelManagement.TrackAction("ASSIST", "OPEN_CNMESSAGE_" + item.ListID);

               // Display
               cs.DisplayAlert(item.ActionInfo);
               break;
            }
            case CallNowItem.ActionType.Phone:
            {
               menuItemCall_Click(this, null);
               break;
            }
            case CallNowItem.ActionType.Product:
            {
               // Get the common service
               IProvideCommonService cs = Utility.CommonService;

               // Is there one?
               if (cs == null)
                  break;

               ChannelManagement.TrackAction("ASSIST", "OPEN_CNPRODUCT_" + item.ListID);

               // Display
               if (cs.DisplayProduct(item.ActionInfo))
                  menuItemPageOne_Click(this, null);

               break;
            }
            case CallNowItem.ActionType.Url:
            {
               ChannelManagement.TrackAction("ASSIST", "OPEN_CNURL_" + item.ListID);
               Utility.BrowseToURL(item.ActionInfo);
               break;
            }
            default:
            {
               break;
            }
         }
      }
      /// <summary>
      /// Returns true only when the selected item already has Detail, so the caller can switch
      /// views at once. It returns false when a request is running, nothing is selected, or
      /// HasDetails is "N". It also returns false when it starts a fetch for the item, and in that
      /// case it sets VtOnReturn to CallNowItem so the completion handler shows the item view.
      /// </summary>
      private bool RequestInfo()
      {
         if (ProxyControl != null)
            return false;

         CallNowItem dn = listHandler.GetSelectedItem() as CallNowItem;
         if (dn != null)
         {
            // Don't continue if this item might not have details.
            if (dn.HasDetails == "N")
               return false;

            if (dn.Detail != null)
               return true;

            ProxyServerBase psb = new CallNowProxyServer(dn);

            if (psb != null)
            {
               ProxyControl = new ProxyServerProgressControl(psb);

               if (ProxyControl != null)
               {
                  ProxyControl.Dock = DockStyle.Bottom;
                  ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted);
                  this.Controls.Add(ProxyControl);
                  VtOnReturn = ViewTypes.CallNowItem;
               }
            }
         }

         return false;
      }

      /// <summary>
      /// Resets the cache cursor, then collects every banner ad it returns until null. The ticker
      /// is loaded, started and shown when at least one ad exists, and hidden when none does. With
      /// ShowBannerAds off, the banner is left as it is.
      /// </summary>
      private void UpdateAdBanner()
      {
         if (ExpressSettings.ShowBannerAds)
         {
            List<ISupportGetTickerText> LAd = new List<ISupportGetTickerText>();
            AdvertisingItem ai = new AdvertisingItem();

            AdvertisingCache.ResetBannerAds();

            while ((ai = AdvertisingCache.GetNextBannerAd()) != null)
            {
               LAd.Add(ai);
            }

            if (LAd.Count > 0)
            {
               AdsBanner.LoadMessageList(LAd, true);
               AdsBanner.Start();
               AdsBanner.Visible = true;
            }
            else
               AdsBanner.Visible = false;
         }

      }      

      /// <summary>
      /// Runs the ad's action. If the action asks for extras, the form records Extras and closes;
      /// otherwise it regains activation.
      /// </summary>
      private void AdsBanner_EventTickerClicked(object sender, object key)
      {
         AdvertisingItem ai = key as AdvertisingItem;
         if (ai != null)
         {
            Boolean bShowExtras = false;
            ai.Action(out bShowExtras);
            if (bShowExtras == true)
            {
               this.ViewType = CallNowForm.ViewTypes.Extras;
               this.Close();
            }
            else
            {
               this.Activate();
            }
         }
      }

      /// <summary>
      /// Each ticker change counts one impression for the ad now shown.
      /// </summary>
      private void AdsBanner_EventTickerChanged(object sender, object key)
      {
         AdvertisingItem ai = key as AdvertisingItem;
         if (ai != null)
         {
            ai.Impression();
         }
      }

      /// <summary>
      /// Gives focus to whichever content control is visible, checking the list first. If neither
      /// is visible, focus is left unchanged.
      /// </summary>
      private void SetActiveControlByViewType()
      {
         if (rlCallNow.Visible)            
            ActiveControl = rlCallNow;
         else if (ctrlCallNow.Visible)
            ActiveControl = ctrlCallNow;
      }

      /// <summary>
      /// Each call starts from a blank state: the banner, both content controls and the command bar
      /// are hidden and the bar's buttons are cleared, so each case adds only what its view needs.
      /// None, PageOne and Extras match no case, so everything stays hidden, but ViewType is still
      /// stored.
      /// </summary>
      private void SetViewType(ViewTypes vt)
      {
         AdsBanner.Visible = false;

         rlCallNow.Visible = false;
         ctrlCallNow.Visible = false;

         CommandBar.CmdBarItems.Clear();
         CommandBar.Visible = false;

         switch(vt)
         {
            case ViewTypes.CallNowList:
            {
               Menu = this.mainMenuList;
               CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
               CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
               CommandBar.Visible = ExpressSettings.ShowToolbar;

               // Uses MessagesExist, so a banner with no ads stays hidden in the list view.
               AdsBanner.Visible = AdsBanner.MessagesExist;

               // Each entry into the list view counts an ad impression through the handler,
               // including each return from an item.
               listHandler.CountAdImpression();

               ActiveControl = rlCallNow;
               rlCallNow.Visible = true;
               break;
            }
            case ViewTypes.CallNowItem:
            {
               Menu = this.mainMenuItem;

               CallNowItem dn = listHandler.GetSelectedItem() as CallNowItem;
               Boolean moreInfo = false;

               // If there is a valid additional data, enable 'More Info' menu item
               if ((dn != null) &&
                  (dn.Detail != null) &&
                  (!dn.Detail.LongDesc.Equals("None")))
                  moreInfo = true;
               
               menuItemMoreInfo.Enabled = moreInfo;

               CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));

               if (moreInfo)
                  CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.MoreInfo, CMDBAR_MOREINFO));

               CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Call, CMDBAR_DIAL));
               CommandBar.Visible = ExpressSettings.ShowToolbar;

               ActiveControl = ctrlCallNow;

               ctrlCallNow.Mode = CallNowControl.ControlMode.About;
               ctrlCallNow.Item = listHandler.GetSelectedItem() as CallNowItem;
               ctrlCallNow.Visible = true;
               break;
            }
            case ViewTypes.CallNowInfo:
            {
               Menu = this.mainMenuInfo;

               CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
               CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Call, CMDBAR_DIAL));
               CommandBar.Visible = ExpressSettings.ShowToolbar;

               ActiveControl = ctrlCallNow;

               ctrlCallNow.Mode = CallNowControl.ControlMode.Info;
               ctrlCallNow.Item = listHandler.GetSelectedItem() as CallNowItem;
               ctrlCallNow.Visible = true;
               break;
            }
         }

         this.ViewType = vt;
      }

      /// <summary>
      /// Arrow keys go first to the focused control, and focus moves on only when that control
      /// cannot move further. Up or left goes from content to the banner if it is visible, and from
      /// the command bar back to content. Down or right goes from the banner to content, and from
      /// content to the command bar. Enter runs the focused control's action, and any other key is
      /// passed to that control.
      /// </summary>
      private void CallNowForm_KeyDown(object sender, KeyEventArgs e)
      {
         if (e.KeyCode == Keys.Up)
         {
            if (ActiveControl.MoveUp() == false)
            {
               if (ActiveControl == CommandBar)
                  SetActiveControlByViewType();
               else
               {
                  if (AdsBanner.Visible)
                     ActiveControl = AdsBanner;
               }
            }
         }
         else if (e.KeyCode == Keys.Down)
         {
            if (ActiveControl.MoveDown() == false)
            {
               if (ActiveControl == AdsBanner)
                  SetActiveControlByViewType();
               else if (ActiveControl != CommandBar)
                  ActiveControl = CommandBar;
            }
         }
         else if (e.KeyCode == Keys.Left)
         {
            if (ActiveControl.MoveLeft(false) == false)
            {
               if (ActiveControl == CommandBar)
                  SetActiveControlByViewType();
               else
                  if (AdsBanner.Visible)
                     ActiveControl = AdsBanner;
            }
         }
         else if (e.KeyCode == Keys.Right)
         {
            if (ActiveControl.MoveRight(false) == false)
            {
               if (ActiveControl == AdsBanner)
                  SetActiveControlByViewType();
               else if (ActiveControl != CommandBar)
                  ActiveControl = CommandBar;
            }
         }
         else if (e.KeyCode == Keys.Return)
         {
            ActiveControl.Action();
         }
         else
         {
            ActiveControl.HandleKey(e);
         }
      }
      /// <summary>
      /// Dials the selected item's ActionInfo. It works from any view because the selection stays
      /// in the list handler; with nothing selected it does nothing.
      /// </summary>
      private void menuItemCall_Click(object sender, EventArgs e)
      {
         CallNowItem dn = listHandler.GetSelectedItem() as CallNowItem;
         if (dn != null)
         {
            ChannelManagement.TrackAction("ASSIST", "OPEN_CNCALL_" + dn.ListID); 
            Utility.Dial(dn.ActionInfo);
         }
      }
      private void menuItemMoreInfo_Click(object sender, EventArgs e)
      {
         SetViewType(ViewTypes.CallNowInfo);
      }
      /// <summary>
      /// Starts a refresh of the whole list unless a request is already running. On completion the
      /// handler reloads the list and shows the list view.
      /// </summary>
      private void menuItemUpdate_Click(object sender, EventArgs e)
      {
         if (ProxyControl == null)
         {
            CallNowProxyServer psb = new CallNowProxyServer();

            if (psb != null)
            {
               ProxyControl = new ProxyServerProgressControl(psb);

               if (ProxyControl != null)
               {
                  ProxyControl.Dock = DockStyle.Bottom;
                  ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted);
                  this.Controls.Add(ProxyControl);
                  VtOnReturn = ViewTypes.CallNowList;
               }
            }
         }
      }
      
      /// <summary>
      /// The server is read from ProxyControl before the control is removed, disposed and cleared.
      /// The field is null before ProcessResponse and the view change, so new requests are possible
      /// from there on. The list is reloaded only after a full update; then VtOnReturn is applied
      /// and reset to None.
      /// </summary>
      private void ProxyControl_ProxyRequestCompleted(object sender)
      {
         CallNowProxyServer psb = (CallNowProxyServer)ProxyControl.ProxyServer;
         this.Controls.Remove(ProxyControl);
         
         ProxyControl.Dispose();
         ProxyControl = null;

         psb.ProcessResponse();

         if (VtOnReturn != ViewTypes.None)
         {
            if (VtOnReturn == ViewTypes.CallNowList)
               listHandler.Reload(); 
            
            SetViewType(VtOnReturn);
            VtOnReturn = ViewTypes.None;
         }

         this.Invalidate();
      }

      /// <summary>
      /// Closing is turned into a step back by the Closing handler while an item or info view is
      /// shown.
      /// </summary>
      private void menuItemBack_Click(object sender, EventArgs e)
      {
         this.Close();
      }
      /// <summary>
      /// Ignored while a request runs. Otherwise it marks PageOne and closes, and the Closing
      /// handler saves the cache.
      /// </summary>
      private void menuItemPageOne_Click(object sender, EventArgs e)
      {
         if (ProxyControl != null)
            return;

         ViewType = ViewTypes.PageOne;

this.Close();
      }
      /// <summary>
      /// After the modal settings dialog, the command bar's visibility follows the toolbar setting,
      /// which the dialog may have changed.
      /// </summary>
      private void menuItemSettings_Click(object sender, EventArgs e)
      {
         ExpressSettingsForm ExpSettingsForm = new ExpressSettingsForm();
         ExpSettingsForm.ShowDialog();

         CommandBar.Visible = ExpressSettings.ShowToolbar;

         Activate();
      }
      private void menuItemAbout_Click(object sender, EventArgs e)
      {
         AboutForm aboutForm = new AboutForm();
         aboutForm.ShowDialog();

         Activate();
      }
		/// <summary>
		/// Configuration.IsAppActive follows this form's activation state.
		/// </summary>
		private void CallNowForm_Activated(object sender, EventArgs e)
		{
			Configuration.IsAppActive = true;
		}

		private void CallNowForm_Deactivate(object sender, EventArgs e)
		{
			Configuration.IsAppActive = false;
		}

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Lays out a 240x294 client area: title bar at the top, command bar at the bottom, and the
      /// list and detail control both filling the middle. It builds three menus: mainMenuList for
      /// the list, mainMenuItem for an item and mainMenuInfo for info. KeyPreview lets the form's
      /// KeyDown handler see keys before the focused child control does.
      /// </summary>
      private void InitializeComponent()
      {
         this.mainMenuList = new MainMenu();
         this.menuItemUpate = new MenuItem();
         this.menuItem2 = new MenuItem();
         this.menuItemPageOne = new MenuItem();
         this.menuItemSettings = new MenuItem();
         this.menuItemAbout = new MenuItem();
         this.CommandBar = new TuxedoCommandBar();
         this.TuxedoTitleBar = new TuxedoTitleBar();
         this.rlCallNow = new RenderedListControl();
         this.ctrlCallNow = new CallNowControl();
         this.mainMenuItem = new MainMenu();
         this.menuItemDone = new MenuItem();
         this.menuItem4 = new MenuItem();
         this.menuItemCall = new MenuItem();
         this.menuItemMoreInfo = new MenuItem();
         this.menuItem6 = new MenuItem();
         this.menuItemPageOne1 = new MenuItem();
         this.menuItemSettings1 = new MenuItem();
         this.menuItemAbout1 = new MenuItem();
         this.mainMenuInfo = new MainMenu();
         this.menuItemDone2 = new MenuItem();
         this.menuItemCall2 = new MenuItem();
         this.SuspendLayout();
         // 
         // mainMenuList
         // 
         this.mainMenuList.MenuItems.Add(this.menuItemUpate);
         this.mainMenuList.MenuItems.Add(this.menuItem2);
         // 
         // menuItemUpate
         // 
         this.menuItemUpate.Click += new EventHandler(this.menuItemUpdate_Click);
         // 
         // menuItem2
         // 
         this.menuItem2.MenuItems.Add(this.menuItemPageOne);
         this.menuItem2.MenuItems.Add(this.menuItemSettings);
         this.menuItem2.MenuItems.Add(this.menuItemAbout);
         // 
         // menuItemPageOne
         // 
         this.menuItemPageOne.Click += new EventHandler(this.menuItemPageOne_Click);
         // 
         // menuItemSettings
         // 
         this.menuItemSettings.Click += new EventHandler(this.menuItemSettings_Click);
         // 
         // menuItemAbout
         // 
         this.menuItemAbout.Click += new EventHandler(this.menuItemAbout_Click);
         // 
         // CommandBar
         // 
         this.CommandBar.Dock = DockStyle.Bottom;
         this.CommandBar.Location = new Point(0, 270);
         this.CommandBar.Name = "CommandBar";
         this.CommandBar.Size = new Size(240, 24);
         this.CommandBar.TabIndex = 3;
         // 
         // TuxedoTitleBar
         // 
         this.TuxedoTitleBar.Dock = DockStyle.Top;
         this.TuxedoTitleBar.Location = new Point(0, 0);
         this.TuxedoTitleBar.Name = "TuxedoTitleBar";
         this.TuxedoTitleBar.Size = new Size(240, 30);
         this.TuxedoTitleBar.TabIndex = 2;
         // 
         // rlCallNow
         // 
         this.rlCallNow.Dock = DockStyle.Fill;
         this.rlCallNow.Location = new Point(0, 30);
         this.rlCallNow.Name = "rlCallNow";
         this.rlCallNow.Size = new Size(240, 240);
         this.rlCallNow.TabIndex = 4;
         // 
         // ctrlCallNow
         // 
         this.ctrlCallNow.Dock = DockStyle.Fill;
         this.ctrlCallNow.Location = new Point(0, 30);
         this.ctrlCallNow.Name = "ctrlCallNow";
         this.ctrlCallNow.Size = new Size(240, 240);
         this.ctrlCallNow.TabIndex = 5;
         // 
         // mainMenuItem
         // 
         this.mainMenuItem.MenuItems.Add(this.menuItemDone);
         this.mainMenuItem.MenuItems.Add(this.menuItem4);
         // 
         // menuItemDone
         // 
         this.menuItemDone.Click += new EventHandler(this.menuItemBack_Click);
         // 
         // menuItem4
         // 
         this.menuItem4.MenuItems.Add(this.menuItemCall);
         this.menuItem4.MenuItems.Add(this.menuItemMoreInfo);
         this.menuItem4.MenuItems.Add(this.menuItem6);
         this.menuItem4.MenuItems.Add(this.menuItemPageOne1);
         this.menuItem4.MenuItems.Add(this.menuItemSettings1);
         this.menuItem4.MenuItems.Add(this.menuItemAbout1);
         // 
         // menuItemCall
         // 
         this.menuItemCall.Click += new EventHandler(this.menuItemCall_Click);
         // 
         // menuItemMoreInfo
         // 
         this.menuItemMoreInfo.Click += new EventHandler(this.menuItemMoreInfo_Click);
         // 
         // menuItem6
         // 
         this.menuItem6.Text = "-";
         // 
         // menuItemPageOne1
         // 
         this.menuItemPageOne1.Click += new EventHandler(this.menuItemPageOne_Click);
         // 
         // menuItemSettings1
         // 
         this.menuItemSettings1.Click += new EventHandler(this.menuItemSettings_Click);
         // 
         // menuItemAbout1
         // 
         this.menuItemAbout1.Click += new EventHandler(this.menuItemAbout_Click);
         // 
         // mainMenuInfo
         // 
         this.mainMenuInfo.MenuItems.Add(this.menuItemDone2);
         this.mainMenuInfo.MenuItems.Add(this.menuItemCall2);
         // 
         // menuItemDone2
         // 
         this.menuItemDone2.Click += new EventHandler(this.menuItemBack_Click);
         // 
         // menuItemCall2
         // 
         this.menuItemCall2.Click += new EventHandler(this.menuItemCall_Click);
         // 
         // CallNowForm
         // 
         this.AutoScaleDimensions = new SizeF(96F, 96F);
         this.AutoScaleMode = AutoScaleMode.Dpi;
         this.AutoScroll = true;
         this.ClientSize = new Size(240, 294);
         this.Controls.Add(this.ctrlCallNow);
         this.Controls.Add(this.rlCallNow);
         this.Controls.Add(this.CommandBar);
         this.Controls.Add(this.TuxedoTitleBar);
         this.KeyPreview = true;
         this.Location = new Point(0, 0);
         this.Menu = this.mainMenuList;
         this.MinimizeBox = false;
         this.Name = "CallNowForm";
         this.WindowState = FormWindowState.Maximized;
         this.Activated += new EventHandler(this.CallNowForm_Activated);
         this.KeyDown += new KeyEventHandler(this.CallNowForm_KeyDown);
         this.Load += new EventHandler(this.CallNowForm_Load);
         this.Deactivate += new EventHandler(this.CallNowForm_Deactivate);
         this.Closing += new CancelEventHandler(this.CallNowForm_Closing);
         this.ResumeLayout(false);
      }
   }
}
