/*
 * Shows a list of alerts and, once one is picked, that alert's detail, with SetViewType swapping
 * the visible view, the menu, the command bar items and the focused control between the two.
 * Keyboard input is routed by hand: AlertsForm_KeyDown moves focus through ISupportTabbing among
 * the ad banner at the top, the current view and the command bar at the bottom, and passes other
 * keys to whichever control holds focus. Command bar clicks reuse the menu handlers. An update
 * request adds a progress control; while it exists the form refuses to close and ignores further
 * updates, and its completion handler removes it, processes the server response and reloads the
 * list. ViewType is public and is set to PageOne or Extras just before some Close calls, so it
 * records which destination was chosen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.WindowsMobile.PocketOutlook;
using Microsoft.WindowsCE.Forms;
using System.Reflection;
using Microsoft.Win32;

using PageOne.Handler_Support;

using RalleNix.Interfaces;
using RalleNix.Controls;
using RalleNix.Data;
using RalleNix.Forms;
using RalleNix.Miscellaneous;
using RalleNix.Server;
using RalleNix.Server.Supercall;

namespace PageOne.Forms
{
    public class AlertsForm : BaseForm
    {
        #region Fields

        /// <summary>
        /// IDs of command bar items; CommandBar_CommandBarItemClicked maps each one to a menu
        /// handler, and SetViewType decides which of them exist in each view.
        /// </summary>
        private const int CMDBAR_PAGEONE = 1;
        private const int CMDBAR_UPDATE = 2;
        private const int CMDBAR_VIEWPRODUCT = 3;
        private const int CMDBAR_VIEWCHANNEL = 4;
        private const int CMDBAR_BACK = 5;
        private const int CMDBAR_DELETE = 6;
        private const int CMDBAR_DIAL = 7;
        private const int CMDBAR_URL = 8;

        /// <summary>
        /// Supplies the rows of rlAlerts; Delete reads its selected item, and both Delete and
        /// update completion call Reload on it.
        /// </summary>
        private AlertsListHandler alertsHandler = new AlertsListHandler();
        /// <summary>
        /// Non-null only while an update request is running; AlertsForm_Closing cancels and
        /// menuItemUpdate_Click returns early while it is set.
        /// </summary>
        private ProxyServerProgressControl ProxyControl = null;
        /// <summary>
        /// The control that receives arrow, Return and other keys from AlertsForm_KeyDown.
        /// </summary>
        protected ISupportTabbing activeControl;

        /// <summary>
        /// Created here rather than in InitializeComponent, and docked and added to the form in the
        /// constructor.
        /// </summary>
        private VerticalTickerControl AdsBanner = new VerticalTickerControl();

        /// <summary>
        /// Reset to Alerts by SetViewType on load and in CloseEx; set to PageOne or Extras just
        /// before Close in some handlers.
        /// </summary>
        public ViewTypes ViewType = ViewTypes.Alerts;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem menuItemUpdate;
        /// <summary>
        /// Submenu of mainMenu for the list view, holding PageOne, Settings, About and Help.
        /// </summary>
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItemAbout;
        private System.Windows.Forms.MenuItem menuItemPageOne;
        private System.Windows.Forms.MenuItem menuItemSettings;
        public PageOne.Controls.AlertViewerControl ctrlAlertsViewer;
        private RenderedListControl rlAlerts;
        private System.Windows.Forms.MainMenu alertsMenu;
        private System.Windows.Forms.MenuItem menuItemBack;
        /// <summary>
        /// Submenu of alertsMenu for the detail view; SetViewType clears and rebuilds its items for
        /// each alert shown.
        /// </summary>
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItemDelete;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem menuItemPageOne1;
        private System.Windows.Forms.MenuItem menuItemSettings1;
        private System.Windows.Forms.MenuItem menuItemAbout1;
        private TuxedoTitleBar tuxedoTitleBar1;
        private TuxedoCommandBar CommandBar;
        private System.Windows.Forms.MenuItem menuItemViewChannel;
        /// <summary>
        /// menuItem6 and menuItem5 are separators, their text being "-".
        /// </summary>
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem menuItemViewProduct;
        private System.Windows.Forms.MenuItem menuItemHelp;
        private System.Windows.Forms.MenuItem menuItemDial;
        private System.Windows.Forms.MenuItem menuItemURL;

        #endregion

        #region Properties

        /// <summary>
        /// The setter makes the old control lose focus before the new one gains it, so only one
        /// control shows focus at a time; assigning the same control again calls LoseFocus and then
        /// SetFocus on it.
        /// </summary>
        protected ISupportTabbing ActiveControl
        {
            get
            {
                return this.activeControl;
            }
            set
            {
                if (this.activeControl != null)
                {
                    this.activeControl.LoseFocus();
                }

                this.activeControl = value;
                this.activeControl.SetFocus();
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first because LocalizeForm and the wiring below write to
        /// the controls it creates.
        /// </summary>
        public AlertsForm()
        {
            InitializeComponent();
            LocalizeForm();
            this.HelpURL = "inbox.htm";

            // The list draws its rows through alertsHandler and reports picks to
            // rlAlerts_ListItemSelected.
            this.rlAlerts.SupportRenderedListHandler = alertsHandler;
            this.rlAlerts.ListItemSelected += new RalleNix.Controls.ListItemSelected(rlAlerts_ListItemSelected);

            AdsBanner.EventTickerClicked += new EventTickerClicked(AdsBanner_EventTickerClicked);
            AdsBanner.EventTickerChanged += new EventTickerChanged(AdsBanner_EventTickerChanged);

            this.AdsBanner.Dock = DockStyle.Top;
            this.AdsBanner.Size = new System.Drawing.Size(240, 26);
            this.Controls.Add(this.AdsBanner);

            this.CommandBar.CommandBarItemClicked += new CommandBarItemClicked(CommandBar_CommandBarItemClicked);
            Utility.InitializeTitleBarCommandBar(this.tuxedoTitleBar1, this.CommandBar, this);
            // UpdateAdBanner is called only here, so the banner's ads and visibility are set once
            // per form instance.
            this.UpdateAdBanner();
        }

        /// <summary>
        /// The designer leaves every menu text blank, so all visible menu texts come from here; the
        /// View Product, View Channel, Dial and URL texts are overwritten again with each alert's
        /// label in SetViewType.
        /// </summary>
        private void LocalizeForm()
        {
            menuItemUpdate.Text = SharedStrings.Update;
            menuItem2.Text = SharedStrings.Menu;
            menuItemPageOne.Text = SharedStrings.PageOne;
            menuItemSettings.Text = SharedStrings.ExpressSettings;
            menuItemAbout.Text = SharedStrings.AboutExpress;
            menuItemHelp.Text = SharedStrings.Help;

            menuItemBack.Text = SharedStrings.Back;
            menuItem3.Text = SharedStrings.Menu;
            menuItemViewProduct.Text = Data.Strings.ViewProduct;
            menuItemViewChannel.Text = Data.Strings.ViewChannel;
            menuItemDial.Text = SharedStrings.Dial;
            menuItemURL.Text = SharedStrings.URL;
            menuItemDelete.Text = SharedStrings.Delete;
            menuItemPageOne1.Text = SharedStrings.PageOne;
            menuItemSettings1.Text = SharedStrings.ExpressSettings;
            menuItemAbout1.Text = SharedStrings.AboutExpress;

            this.Text = SharedStrings.AppName;
        }

        #endregion

        #region Base form control overrides

        private void AlertsForm_Load(object sender, EventArgs e)
        {
            // Enters the list view, which sets mainMenu, fills the command bar and gives focus to
            // rlAlerts.
            this.SetViewType(ViewTypes.Alerts);

            Utility.AddMenuHack(this);
        }

        /// <summary>
        /// Puts the form back into the list view, resetting ViewType and the menus, before
        /// base.CloseEx runs.
        /// </summary>
        public override void CloseEx()
        {
            SetViewType(ViewTypes.Alerts);
            base.CloseEx();
        }

        /// <summary>
        /// While an update runs, closing is always refused. A Close from the detail view becomes a
        /// return to the list: Back or Delete in an alert call Close, this handler switches to
        /// Alerts and cancels, so the form stays open. menuItemPageOne_Click sets ViewType to
        /// PageOne first, so the default case lets it close.
        /// </summary>
        private void AlertsForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.ProxyControl != null)
            {
                e.Cancel = true;
                return;
            }

            // Reset for events
            switch (this.ViewType)
            {
                case ViewTypes.Alert:
                    this.SetViewType(ViewTypes.Alerts);
                    e.Cancel = true;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Focus moves between three zones: banner, view and command bar. When the active control
        /// cannot move further, Up or Left go from the command bar to the view, and from anywhere
        /// else to the banner if it is visible; Down or Right go from the banner to the view, and
        /// from the view to the command bar. For example, Up on the list's top row focuses the
        /// banner, and Down from there returns to the list. Down at the command bar's end does
        /// nothing. KeyPreview lets this handler see keys before the focused control does.
        /// </summary>
        private void AlertsForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                if (!this.ActiveControl.MoveUp())
                {
                    if (this.ActiveControl == this.CommandBar)
                    {
                        this.SetActiveControlByViewType();
                    }
                    else if (this.AdsBanner.Visible)
                    {
                        this.ActiveControl = this.AdsBanner;
                    }
                }
            }
            else if (e.KeyCode == Keys.Down)
            {
                if (!this.ActiveControl.MoveDown())
                {
                    if (this.ActiveControl == this.AdsBanner)
                    {
                        this.SetActiveControlByViewType();
                    }
                    else if (this.ActiveControl != this.CommandBar)
                    {
                        this.ActiveControl = this.CommandBar;
                    }
                }
            }
            else if (e.KeyCode == Keys.Left)
            {
                if (!this.ActiveControl.MoveLeft(false))
                {
                    if (this.ActiveControl == this.CommandBar)
                    {
                        this.SetActiveControlByViewType();
                    }
                    else if (this.AdsBanner.Visible)
                    {
                        this.ActiveControl = this.AdsBanner;
                    }
                }
            }
            else if (e.KeyCode == Keys.Right)
            {
                if (!this.ActiveControl.MoveRight(false))
                {
                    if (this.ActiveControl == this.AdsBanner)
                    {
                        this.SetActiveControlByViewType();

                    }
                    else if (this.ActiveControl != this.CommandBar)
                    {
                        this.ActiveControl = this.CommandBar;
                    }
                }
            }
            else if (e.KeyCode == Keys.Return)
            {
                this.ActiveControl.Action();
            }
            else
            {
                this.ActiveControl.HandleKey(e);
            }
        }

        #endregion

        #region controls events

        /// <summary>
        /// A click also moves keyboard focus to the command bar, then dispatches by ID to the
        /// matching menu handler with null EventArgs, which none of those handlers read.
        /// CMDBAR_PAGEONE calls Close directly and leaves ViewType unchanged.
        /// </summary>
        private void CommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e)
        {
            if (this.ActiveControl != this.CommandBar)
            {
                this.ActiveControl = this.CommandBar;
            }

            switch (e.Item.ID)
            {
                case CMDBAR_PAGEONE:
                    this.Close();
                    break;

                case CMDBAR_UPDATE:
                    this.menuItemUpdate_Click(this, null);
                    break;

                case CMDBAR_BACK:
                    this.menuItemBack_Click(this, null);
                    break;

                case CMDBAR_DELETE:
                    this.menuItemDelete_Click(this, null);
                    break;

                case CMDBAR_VIEWPRODUCT:
                    this.menuItemViewProduct_Click(this, null);
                    break;

                case CMDBAR_VIEWCHANNEL:
                    this.menuItemViewChannel_Click(this, null);
                    break;

                case CMDBAR_DIAL:
                    this.menuItemDial_Click(this, null);
                    break;

                case CMDBAR_URL:
                    this.menuItemURL_Click(this, null);
                    break;
            }
        }

        #endregion

        #region events

        /// <summary>
        /// Only AlertItem rows open the detail view. Item is assigned before SetViewType because
        /// SetViewType reads its UrlType, Url and UrlLabel.
        /// </summary>
        private void rlAlerts_ListItemSelected(object sender, RalleNix.Controls.RenderedListEventArgs e)
        {
            AlertItem alertItem = e.Item as AlertItem;
            if (alertItem != null)
            {
                this.ctrlAlertsViewer.Item = alertItem;
                this.SetViewType(ViewTypes.Alert);
            }
        }

        /// <summary>
        /// Ignored while a request is running. DailyLastUpdated is reset to force an update: to
        /// MinValue normally, or to three days before today when the "logusertracking"
        /// configuration value is "1". The progress control docks at the bottom, and its completion
        /// event leads to ProxyControl_RequestCompleted.
        /// </summary>
        private void menuItemUpdate_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null)
            {
                return;
            }

            SupercallProxyServer server = new SupercallProxyServer(true);
            if (server != null)
            {
                // force update
                ExpressSettings.DailyLastUpdated = DateTime.MinValue;
                if (Configuration.GetProperty("logusertracking").Equals("1"))
                {
                    ExpressSettings.DailyLastUpdated = DateTime.Today.AddDays(-3);
                }

                this.ProxyControl = new ProxyServerProgressControl(server);
                if (this.ProxyControl != null)
                {
                    this.ProxyControl.Dock = DockStyle.Bottom;
                    this.ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(ProxyControl_RequestCompleted);
                    this.Controls.Add(this.ProxyControl);
                }
            }
        }

        /// <summary>
        /// Setting PageOne before Close lets AlertsForm_Closing allow the close even from the
        /// detail view.
        /// </summary>
        private void menuItemPageOne_Click(object sender, EventArgs e)
        {
            this.ViewType = ViewTypes.PageOne;
            this.Close();
        }

        private void menuItemViewChannel_Click(object sender, EventArgs e)
        {
            string ChannelID = this.ctrlAlertsViewer.Item.Url;
            ChannelID = ChannelID.Replace("channel://", string.Empty);
            MainForm.Instance.RequestChannelFormOnClose(ChannelID);
            (this).menuItemPageOne_Click(this, null);
        }

        private void menuItemViewProduct_Click(object sender, EventArgs e)
        {
            CatalogItem item = null;

            string url = this.ctrlAlertsViewer.Item.Url;
            url = url.Replace("product://", string.Empty);

            for (int i = 0; i < CatalogSettings.Instance.Items.Count; i++)
            {
                if (CatalogSettings.Instance.Items[i].ID == url)
                {
                    item = CatalogSettings.Instance.Items[i];
                    break;
                }
            }

            if (item != null)
            {
                MainForm.Instance.RequestProductFormOnClose(url);
                (this).menuItemPageOne_Click(this, null);
            }
            else
            {
                MessageBox.Show(Data.Strings.ProductNotAvailable);
            }
        }

        /// <summary>
        /// The settings dialog may change ShowToolbar, so the command bar's visibility is applied
        /// again afterwards. Activate brings this form back to the front.
        /// </summary>
        private void menuItemSettings_Click(object sender, EventArgs e)
        {
            ExpressSettingsForm settingsForm = new ExpressSettingsForm();
            settingsForm.ShowDialog();

            this.CommandBar.Visible = RalleNix.Data.ExpressSettings.ShowToolbar;

            this.Activate();
        }

        private void menuItemAbout_Click(object sender, EventArgs e)
        {
            
            AboutForm aboutForm = new AboutForm();
            aboutForm.ShowDialog();

            this.Activate();
        }

        private void menuItemDial_Click(object sender, EventArgs e)
        {
            string number = this.ctrlAlertsViewer.Item.Url;
            number = number.Replace("phone://", string.Empty);
            Utility.Dial(number);
        }

        /// <summary>
        /// The whole URL, including its scheme, is passed on unchanged.
        /// </summary>
        private void menuItemURL_Click(object sender, EventArgs e)
        {
            Utility.BrowseToURL(this.ctrlAlertsViewer.Item.Url);
        }

        /// <summary>
        /// Does nothing when the handler has no selected AlertItem. Otherwise it removes the alert
        /// from AlertSettings and reloads the list, and the Close that follows is turned by
        /// AlertsForm_Closing into a return to the list view.
        /// </summary>
        private void menuItemDelete_Click(object sender, EventArgs e)
        {
            AlertItem selectedAlert = this.alertsHandler.GetSelectedItem() as AlertItem;
            if (selectedAlert == null)
            {
                return;
            }

            AlertSettings.Instance.Items.Remove(selectedAlert);
            this.alertsHandler.Reload();

            this.Close();
        }

        private void menuItemBack_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The server is read from the progress control before that control is disposed.
        /// ProxyControl is cleared before ProcessResponse, so closing and new updates are possible
        /// again. The list is refreshed only when it is visible; the detail view is left as it is.
        /// </summary>
        private void ProxyControl_RequestCompleted(object sender)
        {
            SupercallProxyServer server = (SupercallProxyServer)this.ProxyControl.ProxyServer;
            
            this.Controls.Remove(this.ProxyControl);
            this.ProxyControl.Dispose();
            this.ProxyControl = null;
            
            server.ProcessResponse();

            if (this.rlAlerts.Visible)
            {
                this.alertsHandler.Reload();
                this.rlAlerts.Invalidate();
                this.rlAlerts.Update();
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Gives focus to whichever view is visible; if neither is, ActiveControl is unchanged.
        /// </summary>
        private void SetActiveControlByViewType()
        {
            if (this.rlAlerts.Visible)
            {
                this.ActiveControl = this.rlAlerts;
            }
            else if (this.ctrlAlertsViewer.Visible)
            {
                this.ActiveControl = this.ctrlAlertsViewer;
            }
        }

        /// <summary>
        /// Hides both views and clears the command bar first, then rebuilds for vt. For an alert,
        /// menuItem3 gets the link action and a separator, then Delete, a separator, PageOne,
        /// Settings, About and Help. For example, a Phone alert labelled "Call us" gets command bar
        /// items Call us, Back and Delete. A Product or Channel alert whose Url does not start with
        /// its expected prefix gets no link action. The command bar shows only when ShowToolbar is
        /// set.
        /// </summary>
        private void SetViewType(ViewTypes vt)
        {
            rlAlerts.Visible = false;
            ctrlAlertsViewer.Visible = false;

            this.CommandBar.CmdBarItems.Clear();
            this.CommandBar.Visible = false;

            switch (vt)
            {
                case ViewTypes.Alerts:
                    this.Menu = this.mainMenu;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;

                    this.ActiveControl = this.rlAlerts;
                    rlAlerts.Visible = true;
                    break;

                case ViewTypes.Alert:
                    this.Menu = this.alertsMenu;
                    menuItem3.MenuItems.Clear();
                    if (this.ctrlAlertsViewer.Item.UrlType == AlertItem.AlertUrlType.Product)
                    {
                        if (this.ctrlAlertsViewer.Item.Url.IndexOf("product://") == 0)
                        {
                            this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(this.ctrlAlertsViewer.Item.UrlLabel, CMDBAR_VIEWPRODUCT));
                            this.menuItemViewProduct.Text = this.ctrlAlertsViewer.Item.UrlLabel;
                            this.menuItem3.MenuItems.Add(this.menuItemViewProduct);
                            this.menuItem3.MenuItems.Add(this.menuItem6);
                        }
                    }
                    else if (this.ctrlAlertsViewer.Item.UrlType == AlertItem.AlertUrlType.Channel)
                    {
                        if (this.ctrlAlertsViewer.Item.Url.IndexOf("channel://") == 0)
                        {
                            this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(this.ctrlAlertsViewer.Item.UrlLabel, CMDBAR_VIEWCHANNEL));
                            this.menuItemViewChannel.Text = this.ctrlAlertsViewer.Item.UrlLabel;
                            this.menuItem3.MenuItems.Add(this.menuItemViewChannel);
                            this.menuItem3.MenuItems.Add(this.menuItem6);
                        }
                    }
                    else if (this.ctrlAlertsViewer.Item.UrlType == AlertItem.AlertUrlType.Phone)
                    {
                        this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(this.ctrlAlertsViewer.Item.UrlLabel, CMDBAR_DIAL));
                        this.menuItemDial.Text = this.ctrlAlertsViewer.Item.UrlLabel;
                        this.menuItem3.MenuItems.Add(this.menuItemDial);
                        this.menuItem3.MenuItems.Add(this.menuItem6);
                    }
                    else if (this.ctrlAlertsViewer.Item.UrlType == AlertItem.AlertUrlType.Url)
                    {
                        this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(this.ctrlAlertsViewer.Item.UrlLabel, CMDBAR_URL));
                        this.menuItemURL.Text = this.ctrlAlertsViewer.Item.UrlLabel;
                        this.menuItem3.MenuItems.Add(this.menuItemURL);
                        this.menuItem3.MenuItems.Add(this.menuItem6);
                    }

                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Delete, CMDBAR_DELETE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;

                    menuItem3.MenuItems.Add(menuItemDelete);
                    menuItem3.MenuItems.Add(menuItem5);
                    menuItem3.MenuItems.Add(menuItemPageOne1);
                    menuItem3.MenuItems.Add(menuItemSettings1);
                    menuItem3.MenuItems.Add(menuItemAbout1);
                    menuItem3.MenuItems.Add(menuItemHelp);

                    this.ActiveControl = this.ctrlAlertsViewer;
                    ctrlAlertsViewer.Visible = true;
                    break;
            }

            this.ViewType = vt;
        }

        #endregion

        #region Ad Banner

        /// <summary>
        /// Resets the ad cache's position, then gathers ads from GetNextBannerAd until it returns
        /// null. The banner starts and shows only if at least one ad was found; when ShowBannerAds
        /// is off, nothing is changed.
        /// </summary>
        private void UpdateAdBanner()
        {
            if (ExpressSettings.ShowBannerAds)
            {
                List<ISupportGetTickerText> AdList = new List<ISupportGetTickerText>();

                AdvertisingItem ad = new AdvertisingItem();
                AdvertisingCache.ResetBannerAds();
                while ((ad = AdvertisingCache.GetNextBannerAd()) != null)
                {
                    AdList.Add(ad);
                }

                if (AdList.Count > 0)
                {
                    this.AdsBanner.LoadMessageList(AdList, true);
                    this.AdsBanner.Start();
                    this.AdsBanner.Visible = true;
                }
                else
                {
                    this.AdsBanner.Visible = false;
                }
            }
        }

        /// <summary>
        /// The ad's Action reports through done whether to leave this form: if so, ViewType becomes
        /// Extras and the form closes; otherwise the form is activated again.
        /// </summary>
        private void AdsBanner_EventTickerClicked(object sender, object key)
        {
            AdvertisingItem ad = key as AdvertisingItem;
            if (ad != null)
            {
                bool done = false;
                ad.Action(out done);
                if (done)
                {
                    this.ViewType = ViewTypes.Extras;
                    this.Close();
                }
                else
                {
                    this.Activate();
                }
            }
        }

        /// <summary>
        /// Records an impression each time the ticker moves to an ad.
        /// </summary>
        private void AdsBanner_EventTickerChanged(object sender, object key)
        {
            AdvertisingItem ad = key as AdvertisingItem;
            if (ad != null)
            {
                ad.Impression();
            }
        }

        #endregion

        private void menuItemHelp_Click(object sender, EventArgs e)
        {
            Utility.ShowHelp("inbox.htm");
        }
        #region enums
        /// <summary>
        /// SetViewType builds only Alerts and Alert; PageOne and Extras are assigned to ViewType
        /// only just before Close.
        /// </summary>
        public enum ViewTypes
        {
            PageOne,
            Alerts,
            Alert,
            Extras
        }
        #endregion

        /// <summary>
        /// Activated and Deactivate keep Configuration.IsAppActive in step with whether this form
        /// is in the foreground.
        /// </summary>
        private void AlertsForm_Activated(object sender, EventArgs e)
        {
            Configuration.IsAppActive = true;
        }

        private void AlertsForm_Deactivate(object sender, EventArgs e)
        {
            Configuration.IsAppActive = false;
        }

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both views are docked to Fill in the same place, and SetViewType keeps only one of them
        /// visible. Menu texts are blank here and filled by LocalizeForm, and menuItem3's starting
        /// items are replaced on each switch to the detail view.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuItemUpdate = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemPageOne = new System.Windows.Forms.MenuItem();
            this.menuItemSettings = new System.Windows.Forms.MenuItem();
            this.menuItemAbout = new System.Windows.Forms.MenuItem();
            this.menuItemHelp = new System.Windows.Forms.MenuItem();
            this.ctrlAlertsViewer = new PageOne.Controls.AlertViewerControl();
            this.rlAlerts = new RenderedListControl();
            this.alertsMenu = new System.Windows.Forms.MainMenu();
            this.menuItemBack = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItemViewProduct = new System.Windows.Forms.MenuItem();
            this.menuItemViewChannel = new System.Windows.Forms.MenuItem();
            this.menuItemDial = new System.Windows.Forms.MenuItem();
            this.menuItemURL = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItemPageOne1 = new System.Windows.Forms.MenuItem();
            this.menuItemSettings1 = new System.Windows.Forms.MenuItem();
            this.menuItemAbout1 = new System.Windows.Forms.MenuItem();
            this.tuxedoTitleBar1 = new TuxedoTitleBar();
            this.CommandBar = new TuxedoCommandBar();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemUpdate);
            this.mainMenu.MenuItems.Add(this.menuItem2);
            // 
            // menuItemUpdate
            // 
            this.menuItemUpdate.Text = "";
            this.menuItemUpdate.Click += new System.EventHandler(this.menuItemUpdate_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.MenuItems.Add(this.menuItemPageOne);
            this.menuItem2.MenuItems.Add(this.menuItemSettings);
            this.menuItem2.MenuItems.Add(this.menuItemAbout);
            this.menuItem2.MenuItems.Add(this.menuItemHelp);
            this.menuItem2.Text = "";
            // 
            // menuItemPageOne
            // 
            this.menuItemPageOne.Text = "";
            this.menuItemPageOne.Click += new System.EventHandler(this.menuItemPageOne_Click);
            // 
            // menuItemSettings
            // 
            this.menuItemSettings.Text = "";
            this.menuItemSettings.Click += new System.EventHandler(this.menuItemSettings_Click);
            // 
            // menuItemAbout
            // 
            this.menuItemAbout.Text = "";
            this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // menuItemHelp
            // 
            this.menuItemHelp.Text = "";
            this.menuItemHelp.Click += new System.EventHandler(this.menuItemHelp_Click);
            // 
            // ctrlAlertsViewer
            // 
            this.ctrlAlertsViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlAlertsViewer.Location = new System.Drawing.Point(0, 30);
            this.ctrlAlertsViewer.Name = "ctrlAlertsViewer";
            this.ctrlAlertsViewer.Size = new System.Drawing.Size(240, 240);
            this.ctrlAlertsViewer.TabIndex = 0;
            // 
            // rlAlerts
            // 
            this.rlAlerts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rlAlerts.Location = new System.Drawing.Point(0, 30);
            this.rlAlerts.Name = "rlAlerts";
            this.rlAlerts.Size = new System.Drawing.Size(240, 240);
            this.rlAlerts.TabIndex = 1;
            this.rlAlerts.Visible = false;
            // 
            // alertsMenu
            // 
            this.alertsMenu.MenuItems.Add(this.menuItemBack);
            this.alertsMenu.MenuItems.Add(this.menuItem3);
            // 
            // menuItemBack
            // 
            this.menuItemBack.Text = "";
            this.menuItemBack.Click += new System.EventHandler(this.menuItemBack_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.MenuItems.Add(this.menuItemViewProduct);
            this.menuItem3.MenuItems.Add(this.menuItemViewChannel);
            this.menuItem3.MenuItems.Add(this.menuItemDial);
            this.menuItem3.MenuItems.Add(this.menuItemURL);
            this.menuItem3.MenuItems.Add(this.menuItem6);
            this.menuItem3.MenuItems.Add(this.menuItemDelete);
            this.menuItem3.MenuItems.Add(this.menuItem5);
            this.menuItem3.MenuItems.Add(this.menuItemPageOne1);
            this.menuItem3.MenuItems.Add(this.menuItemSettings1);
            this.menuItem3.MenuItems.Add(this.menuItemAbout1);
            this.menuItem3.Text = "";
            // 
            // menuItemViewProduct
            // 
            this.menuItemViewProduct.Text = "";
            this.menuItemViewProduct.Click += new System.EventHandler(this.menuItemViewProduct_Click);
            // 
            // menuItemViewChannel
            // 
            this.menuItemViewChannel.Text = "";
            this.menuItemViewChannel.Click += new System.EventHandler(this.menuItemViewChannel_Click);
            // 
            // menuItemDial
            // 
            this.menuItemDial.Text = "";
            this.menuItemDial.Click += new System.EventHandler(this.menuItemDial_Click);
            // 
            // menuItemURL
            // 
            this.menuItemURL.Text = "";
            this.menuItemURL.Click += new System.EventHandler(this.menuItemURL_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Text = "-";
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Text = "";
            this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Text = "-";
            // 
            // menuItemPageOne1
            // 
            this.menuItemPageOne1.Text = "";
            this.menuItemPageOne1.Click += new System.EventHandler(this.menuItemPageOne_Click);
            // 
            // menuItemSettings1
            // 
            this.menuItemSettings1.Text = "";
            this.menuItemSettings1.Click += new System.EventHandler(this.menuItemSettings_Click);
            // 
            // menuItemAbout1
            // 
            this.menuItemAbout1.Text = "";
            this.menuItemAbout1.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // tuxedoTitleBar1
            // 
            this.tuxedoTitleBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tuxedoTitleBar1.Location = new System.Drawing.Point(0, 0);
            this.tuxedoTitleBar1.Name = "tuxedoTitleBar1";
            this.tuxedoTitleBar1.Size = new System.Drawing.Size(240, 30);
            this.tuxedoTitleBar1.TabIndex = 2;
            // 
            // CommandBar
            // 
            this.CommandBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.CommandBar.Location = new System.Drawing.Point(0, 270);
            this.CommandBar.Name = "CommandBar";
            this.CommandBar.Size = new System.Drawing.Size(240, 24);
            this.CommandBar.TabIndex = 3;
            // 
            // AlertsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.rlAlerts);
            this.Controls.Add(this.ctrlAlertsViewer);
            this.Controls.Add(this.CommandBar);
            this.Controls.Add(this.tuxedoTitleBar1);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "AlertsForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.AlertsForm_Activated);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AlertsForm_KeyDown);
            this.Load += new System.EventHandler(this.AlertsForm_Load);
            this.Deactivate += new System.EventHandler(this.AlertsForm_Deactivate);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.AlertsForm_Closing);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
