/*
 * Runs the app's home screen: a tabbed grid of channel tiles, a headline ticker and a command bar,
 * from which channel forms are opened modally. Grid clicks, key presses, menu items and shell
 * launch messages all lead into the Load*Form methods, which go through ShowDialog; ShowDialog
 * tracks the open child in curForm and replays any launch request that arrived while the child was
 * open. Data refreshes run through a single ProxyControl at a time, and its completion handlers
 * dispose it, apply the response and write caches, or close the form if shutdown was asked for
 * meanwhile. Timed tasks registered in MainForm_Load check for due auto-updates and stale
 * headlines and hand the work back to the form with Invoke. The form also serves
 * IProvideCommonService calls so other forms can ask it to search, map or show catalog items.
 */
using PageOne.Forms;
using RalleNix.Data;
using RalleNix.Debug;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace PageOne.Forms
{
    public class MainForm : Form, IProvideCommonService
    {
        /// <summary>
        /// Command IDs carried by grid tiles and command bar items and matched in the click
        /// handlers. The values have gaps, so a new command needs an unused value, and 50 to 55
        /// stay free for featured items.
        /// </summary>
        public const int CMD_PAGEONE = 0;
        public const int CMD_NEWS = 1;
        public const int CMD_SPORTS = 2;
        public const int CMD_WEATHER = 3;
        public const int CMD_MONEY = 4;
        public const int CMD_SHOWBIZ = 5;
        public const int CMD_INFO = 6;
        public const int CMD_MAPS = 7;
        public const int CMD_DICTIONARY = 8;
        public const int CMD_UPDATE = 9;
        public const int CMD_ALERTS = 10;
        public const int CMD_SHARE = 11;
        public const int CMD_EXIT = 12;
        public const int CMD_SETTINGS = 18;
        public const int CMD_TILE1 = 19;
        public const int CMD_TILE2 = 20;
        public const int CMD_TILE3 = 21;
        public const int CMD_ABOUT = 23;
        public const int CMD_411 = 25;
        public const int CMD_HELP = 26;
        public const int CMD_CALLNOW = 27;
        public const int CMD_TRAVEL = 29;
        /// <summary>
        /// Featured catalog items in the Extras grid get IDs from CMD_FEATUREITEM1 upward in list
        /// order; Grid_GridItemClicked turns an ID back into a list index by subtracting
        /// CMD_FEATUREITEM1, so ID 53 gives index 3.
        /// </summary>
        private const int CMD_FEATUREITEM1 = 50;
        private const int CMD_FEATUREITEM2 = 51;
        private const int CMD_FEATUREITEM3 = 52;
        private const int CMD_FEATUREITEM4 = 53;
        private const int CMD_FEATUREITEM5 = 54;
        private const int CMD_FEATUREITEM6 = 55;
        /// <summary>
        /// Same value that Form1_KeyDown checks as the literal 131 to mark the next Up or Down
        /// key-up as a rocker move.
        /// </summary>
        private const int VK_ROCKER = 131;

        /// <summary>
        /// Same text that MainForm_Load writes as a literal when it names the HomeScreenMessage
        /// window.
        /// </summary>
        private const string strMsgWnd = "FENBENIXMsgWnd";

        /// <summary>
        /// Message number HomeScreenMessage.WndProc reacts to; its WParam picks a LaunchChannel and
        /// its LParam an item index.
        /// </summary>
        private const int WM_CUSTOMMSG = 1024;

        /// <summary>
        /// Which grid the tab control last filled. Its numeric value doubles as a tab index when
        /// ProxyControl_ProxyRequestCompleted reselects Extras, and MobileDevice_Hibernate keeps
        /// the catalog loaded only while it is ExtrasGrid.
        /// </summary>
        private PageOne.Forms.MainForm.GridTypes GridType;

        protected ISupportTabbing activeControl;

        /// <summary>
        /// The one running server request and its progress bar. While it is non-null the update,
        /// upgrade and ticker refresh paths return early and grid clicks are ignored; each
        /// completion handler removes, disposes and nulls it first.
        /// </summary>
        private RalleNix.Server.ProxyServerProgressControl ProxyControl;

        /// <summary>
        /// The modal child form ShowDialog is showing, or null on the home screen; OnResize,
        /// HomeScreenMessage and MobileDevice_Hibernate branch on it.
        /// </summary>
        private RalleNix.Forms.BaseForm curForm;

        /// <summary>
        /// Set when closing starts; a completion handler that finds it true calls Close again
        /// instead of applying the response.
        /// </summary>
        private bool bShutDown;

        /// <summary>
        /// True from a rocker key-down until the next key-up, during which Up and Down act as
        /// rocker Left and Right.
        /// </summary>
        private bool bRocker;

        /// <summary>
        /// Bound once in the constructor and passed to Invoke by the timed tasks, so the refresh
        /// work runs on the form's thread.
        /// </summary>
        private PageOne.Forms.MainForm.DelegateUpdateAll delegateUpdateAll;

        private PageOne.Forms.MainForm.DelegateUpdateAll delegateCheckNews;

        /// <summary>
        /// Read from the logautoupdate configuration property in MainForm_Load; when true,
        /// AutoUpdate logs every check and not only the ones it acts on.
        /// </summary>
        private bool LogAutoUpdateCheck;

        /// <summary>
        /// ID of the grid tile whose form is open, reset to 0 when that form returns.
        /// </summary>
        public static int ActiveFormID;

        /// <summary>
        /// Held in a field so the message window stays alive as long as the form.
        /// </summary>
        private PageOne.Forms.MainForm.HomeScreenMessage msgHomeScreen;

        /// <summary>
        /// Lock object that keeps two background SaveToCache runs from writing the caches at the
        /// same time.
        /// </summary>
        private object csSave = new object();

        /// <summary>
        /// Launch request parked by HomeScreenMessage while a child form was open; ShowDialog
        /// replays it after the child closes and resets both to zero, and a zero WParam means
        /// nothing is parked.
        /// </summary>
        protected nint WParam = IntPtr.Zero;

        protected nint LParam = IntPtr.Zero;

        /// <summary>
        /// Pending channel alias and product ID set by RequestChannelFormOnClose and
        /// RequestProductFormOnClose; LoadAlertsForm opens them after the alerts form closes and
        /// resets them to empty.
        /// </summary>
        private string ChannelAlias = string.Empty;

        private string ProductId = string.Empty;

        /// <summary>
        /// Set by the constructor; HomeScreenMessage reaches the form only through this.
        /// </summary>
        private static PageOne.Forms.MainForm _Instance;

        private IContainer components;

        private MainMenu mainMenu1;

        private RalleNix.Controls.TuxedoCommandBar CommandBar;

        private System.Windows.Forms.Panel panel1;

        private PageOne.Controls.PageOneTabControl TabControl;

        private MenuItem menuItemUpdate;

        private MenuItem menuItemMenu;

        private MenuItem menuItemAbout;

        private MenuItem menuSettings;

        private MenuItem menuItemHelp;

        private MenuItem menuShare;

        private MenuItem menuShareSeparator;

        private MenuItem menuItem6;

        private MenuItem menuExit;

        private MenuItem menuItemBlog;

        private RalleNix.Controls.TuxedoGrid Grid;

        private RalleNix.Controls.TuxedoTitleBar TitleBar;

        private RalleNix.Controls.VerticalTickerControl NewsTicker;

        private MenuItem menuItemUpgradeCheck;

        /// <summary>
        /// Focus owner for keyboard navigation. The setter takes focus from the old control before
        /// giving it to the new one, so focus moves rather than being shared.
        /// </summary>
        protected ISupportTabbing ActiveControl
        {
            get
            {
                return activeControl;
            }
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

        /// <summary>
        /// Opens the channel named by a shell message. WParam 1, 2 or 3 selects News, Weather or
        /// Stocks through LaunchChannel and any other value does nothing; LParam indexes that
        /// channel's list, and an index past the end opens the channel with nothing preselected.
        /// </summary>
        protected void HandleShellMessage(nint WParam, nint LParam)
        {
            int lParam = (int)LParam;
            switch ((PageOne.Forms.MainForm.LaunchChannel)(int)WParam)
            {
                case PageOne.Forms.MainForm.LaunchChannel.Channel_News:
                    {
                        // For News, LParam 2 picks the third story of the top-news category when
                        // the proxy has at least three items for it.
                        CategoryItem topNewsCategoryItem = NewsSettings.GetTopNewsCategoryItem();
                        List<NewsItem> itemsForCategory = NewsSettings.proxy.GetItemsForCategory(topNewsCategoryItem.CategoryID);
                        NewsItem item = null;
                        if (itemsForCategory != null && lParam < itemsForCategory.Count)
                        {
                            item = itemsForCategory[lParam];
                        }
                        Utility.FreeProgramMemory();
                        LoadNewsForm(item);
                        return;
                    }
                case PageOne.Forms.MainForm.LaunchChannel.Channel_Stocks:
                    {
                        StockItem stockItem = null;
                        // Stock items are read from cache only when the MONEY channel may be
                        // updated; otherwise the money form opens with no stock preselected.
                        bool canUpdate = ChannelManagement.CanUpdate("MONEY");
                        if (canUpdate)
                        {
                            MoneySettings.Instance.LoadFromCache();
                            List<StockItem> items = MoneySettings.Instance.Items;
                            if (items != null && lParam < items.Count)
                            {
                                stockItem = items[lParam];
                            }
                        }
                        Utility.FreeProgramMemory();
                        LoadMoneyForm(stockItem);
                        return;
                    }
                case PageOne.Forms.MainForm.LaunchChannel.Channel_Weather:
                    {
                        RalleNix.Handler_Support.LocationListHandler instance = RalleNix.Handler_Support.LocationListHandler.Instance;
                        LocationItem item = null;
                        // Weather ignores LParam and picks the first city or weather-station
                        // location whose description equals the home weather location.
                        for (int i = 0; i < instance.GetNumItems(); i++)
                        {
                            LocationItem location = instance.GetItem(i);
                            if (location != null && location.LocationDesc == HomeSettings.WeatherLocation && (location.LocType == LocationItem.LocationTypeEnum.City || location.LocType == LocationItem.LocationTypeEnum.WeatherStation))
                            {
                                item = location;
                                break;
                            }
                        }
                        Utility.FreeProgramMemory();
                        LoadWeatherForm(item);
                        return;
                    }
            }
        }

        public static PageOne.Forms.MainForm Instance => _Instance;

        /// <summary>
        /// Wires the grid, ticker, command bar and tab events and adds the two tabs; the order of
        /// the Add calls makes PageOne tab 0 and Extras tab 1, which TabControl_TabItemSelected and
        /// GridTypes rely on. The controls stay hidden until MainForm_Load shows them.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            LocalizeForm();

            delegateUpdateAll = DoUpdateAll;
            delegateCheckNews = DoCheckExpiredNews;

            Grid.GridItemClicked += Grid_GridItemClicked;                // Grid Item Click Event
            Grid.Dock = DockStyle.Fill;

            NewsTicker.EventTickerClicked += NewsTicker_EventTickerClicked;
            NewsTicker.Dock = DockStyle.Top;
            NewsTicker.Size = new Size(240, 26);

            CommandBar.CommandBarItemClicked += CommandBar_CommandBarItemClicked;
            CommandBar.Dock = DockStyle.Bottom;

            TabControl.Items.Add(new PageOne.Controls.PageOneTabItem(SharedStrings.PageOne, "ExpressResources.Shared.PageOne_tab_sel.png", "ExpressResources.Shared.PageOne_tab.png", "ExpressResources.Shared.PageOne_tab_foc.png"));
            TabControl.Items.Add(new PageOne.Controls.PageOneTabItem("Extras", "ExpressResources.Shared.EXTRAS_tab_sel.png", "ExpressResources.Shared.EXTRAS_tab.png", "ExpressResources.Shared.EXTRAS_tab_foc.png"));
            TabControl.TabItemSelected += TabControl_TabItemSelected;

            // Makes this form the service object other forms reach through Utility for the search,
            // map and catalog calls further down.
            Utility.CommonService = this;

            // Keeps Configuration.IsAppActive in step with whether the form is in front.
            Activated += MainForm_Activated;      // App active activated
            Deactivate += MainForm_Deactivate;    // App active dactivated

            _Instance = this;

            Profiler.AddItem("exited PageOne.MainForm constructor");
        }

        private void MainForm_Deactivate(object sender, EventArgs e)
        {
            Configuration.IsAppActive = false;
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            Configuration.IsAppActive = true;
        }

        /// <summary>
        /// Lays out the title and command bars only while the home screen itself is visible; while
        /// a child form is open or the form is hidden the resize is dropped, base handler included.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (Visible && curForm == null)
            {
                Utility.InitializeTitleBarCommandBar(TitleBar, CommandBar, this);
                base.OnResize(e);
            }
        }

        /// <summary>
        /// Sets menu captions from the shared and PageOne string tables; MainForm_Load may retitle
        /// menuItemUpgradeCheck afterwards when an upgrade URL is known.
        /// </summary>
        protected void LocalizeForm()
        {
            menuItemUpdate.Text = SharedStrings.Update;
            menuItemMenu.Text = SharedStrings.Menu;
            menuShare.Text = PageOne.Data.Strings.Share;
            menuItemUpgradeCheck.Text = PageOne.Data.Strings.CheckForUpgrades;
            menuSettings.Text = SharedStrings.ExpressSettings;
            menuItemAbout.Text = SharedStrings.AboutExpress;
            menuItemHelp.Text = SharedStrings.Help;
            menuExit.Text = PageOne.Data.Strings.Exit;
        }

        /// <summary>
        /// Tiles for the PageOne tab in display order, each pairing a plugin alias with its
        /// command; a tile appears only if ExpressSettings has a plugin registered under that
        /// alias.
        /// </summary>
        private PageOne.Forms.MainForm.GRIDITEM[] PageOneGridItems()
        {
            return new PageOne.Forms.MainForm.GRIDITEM[9]
            {
            new PageOne.Forms.MainForm.GRIDITEM("NEWS", CMD_NEWS),
            new PageOne.Forms.MainForm.GRIDITEM("SPORTS", CMD_SPORTS),
            new PageOne.Forms.MainForm.GRIDITEM("WEATHER", CMD_WEATHER),
            new PageOne.Forms.MainForm.GRIDITEM("STOCKS", CMD_MONEY),
            new PageOne.Forms.MainForm.GRIDITEM("SHOWBIZ", CMD_SHOWBIZ),
            new PageOne.Forms.MainForm.GRIDITEM("INFO", CMD_INFO),
            new PageOne.Forms.MainForm.GRIDITEM("TRAVEL", CMD_TRAVEL),
            new PageOne.Forms.MainForm.GRIDITEM("MAPS", CMD_MAPS),
            new PageOne.Forms.MainForm.GRIDITEM("CNOW", CMD_CALLNOW)
            };
        }

        /// <summary>
        /// Fixed tiles for the Extras tab; UpdateExtrasGrid appends featured catalog items after
        /// them.
        /// </summary>
        private PageOne.Forms.MainForm.GRIDITEM[] ExtrasGridItems()
        {
            return new PageOne.Forms.MainForm.GRIDITEM[3]
            {
            new PageOne.Forms.MainForm.GRIDITEM("TILE1", CMD_TILE1),
            new PageOne.Forms.MainForm.GRIDITEM("TILE2", CMD_TILE2),
            new PageOne.Forms.MainForm.GRIDITEM("TILE3", CMD_TILE3)
            };
        }

        /// <summary>
        /// Rebuilds the Extras grid with plugin tiles first and featured items after, then puts
        /// back the previous selection index so a refresh does not move the cursor.
        /// </summary>
        public void UpdateExtrasGrid()
        {
            int selectedIndex = Grid.GetSelectedIndex();
            Grid.Initialize();
            RegisteredPlugin plugin;
            foreach (PageOne.Forms.MainForm.GRIDITEM gridItem in ExtrasGridItems())
            {
                plugin = ExpressSettings.Instance.GetPlugin(gridItem.alias);
                if (plugin != null)
                {
                    Grid.GridItems.Add(new RalleNix.Controls.TuxedoCommandBarItem(plugin.Shortdesc, gridItem.cmd, this, plugin.Longdesc1, plugin.Longdesc2, Color.Black, useTxtColor: false, Utility.LoadImage(plugin.LargeImage), Utility.LoadImage(plugin.SmallImage)));
                }
            }
            // Featured item i gets command CMD_FEATUREITEM1 + i and the loop stops once i passes
            // 5, so with eight featured items only the first six appear, as IDs 50 to 55.
            List<CatalogItem> featuredItems = CatalogSettings.Instance.GetFeaturedItems();
            for (int i = 0; i < featuredItems.Count; i++)
            {
                if (i > 5)
                {
                    break;
                }
                CatalogItem catalogItem = featuredItems[i];
                Grid.GridItems.Add(new RalleNix.Controls.TuxedoCommandBarItem(catalogItem.ShortName, CMD_FEATUREITEM1 + i, this, "FEATURED", catalogItem.ShortName, Color.Black, useTxtColor: false, catalogItem.Icon, catalogItem.Icon));
            }
            // Selection is restored by index, so after the grid shrinks or grows the same index
            // can land on a different tile.
            Grid.SetSeletedIndex(selectedIndex);
            Grid.DrawBitmap = true;
            Grid.Invalidate();
        }

        /// <summary>
        /// An ordinary ticker entry opens the news form at that story. The expired placeholder
        /// entries instead start a refresh that schedules only news, built the same way as in
        /// menuItemUpdate_Click, and do nothing while another request is running.
        /// </summary>
        private void NewsTicker_EventTickerClicked(object sender, object key)
        {
            if (!(key is ExpiredTickerNewsItem))
            {
                LoadNewsForm(key);
            }
            else
            {
                if (ProxyControl != null)
                {
                    return;
                }

                RalleNix.Server.Supercall.SupercallProxyServer supercallProxyServer = new RalleNix.Server.Supercall.SupercallProxyServer();
                if (supercallProxyServer != null)
                {
                    ScheduleUpdate_News(supercallProxyServer);
                    ProxyControl = new RalleNix.Server.ProxyServerProgressControl(supercallProxyServer);
                    if (ProxyControl != null)
                    {
                        // Turned on for the duration of the request;
                        // ProxyControl_ProxyRequestCompleted turns it off.
                        Grid.OverrideDeviceCheck = true;
                        // With a child form open the progress bar starts hidden; ShowDialog makes
                        // it visible again when the child closes.
                        if (curForm != null)
                        {
                            ProxyControl.ParentVisible = false;
                        }
                        ProxyControl.Dock = DockStyle.Bottom;
                        ProxyControl.ProxyRequestCompleted += ProxyControl_ProxyRequestCompleted;
                        Controls.Add(ProxyControl);
                        TabControl.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Moves focus to the tab control and refills the grid for tab 0 or 1; any other tab ID
        /// leaves the grid empty after Initialize.
        /// </summary>
        private void TabControl_TabItemSelected(object sender, int tabID)
        {
            ActiveControl = TabControl;
            Grid.Initialize();
            switch (tabID)
            {
                case 0:
                    {
                        GridType = PageOne.Forms.MainForm.GridTypes.PageOneGrid;
                        foreach (PageOne.Forms.MainForm.GRIDITEM pageOneItem in PageOneGridItems())
                        {
                            // Tiles whose plugin is not registered are skipped, so the grid can
                            // hold fewer than nine items.
                            RegisteredPlugin pageOnePlugin = ExpressSettings.Instance.GetPlugin(pageOneItem.alias);
                            if (pageOnePlugin != null)
                            {
                                string largeImageReged = pageOnePlugin.LargeImage;
                                string smallImageReged = pageOnePlugin.SmallImage;
                                Grid.GridItems.Add(new RalleNix.Controls.TuxedoCommandBarItem(pageOnePlugin.Shortdesc, pageOneItem.cmd, this, pageOnePlugin.Longdesc1, pageOnePlugin.Longdesc2, Color.Black, useTxtColor: false, Utility.LoadImage(largeImageReged), Utility.LoadImage(smallImageReged)));
                            }
                        }
                        break;
                    }
                case 1:
                    // Opening Extras is reported as a channel action before its grid is built.
                    ChannelManagement.TrackAction("EXTRAS", "OPEN_CHANNEL");
                    GridType = PageOne.Forms.MainForm.GridTypes.ExtrasGrid;
                    UpdateExtrasGrid();
                    break;
            }
            // DrawBitmap is set either way, but the grid is invalidated only when visible, so the
            // call from MainForm_Load before ShowControls just fills the items.
            Grid.DrawBitmap = true;
            if (Grid.Visible)
            {
                Grid.Invalidate();
            }
        }

        /// <summary>
        /// Ignored while a server request runs. Otherwise focus goes to the grid, the ticker stops
        /// and memory is freed before the tile's form opens modally; the method resumes only after
        /// that form closes.
        /// </summary>
        private void Grid_GridItemClicked(object sender, RalleNix.Controls.TuxedoCommandBarEventArgs e)
        {
            if (ProxyControl == null)
            {
                ActiveFormID = e.Item.ID;
                ActiveControl = Grid;
                NewsTicker.Stop();
                Utility.FreeProgramMemory();
                switch (e.Item.ID)
                {
                    case CMD_NEWS:
                        LoadNewsForm(null);
                        break;
                    case CMD_WEATHER:
                        LoadWeatherForm(null);
                        break;
                    case CMD_MONEY:
                        LoadMoneyForm(null);
                        break;
                    case CMD_SPORTS:
                        LoadSportsForm();
                        break;
                    case CMD_MAPS:
                        LoadMapsForm();
                        break;
                    case CMD_SHOWBIZ:
                        LoadShowbizForm();
                        break;
                    case CMD_ALERTS:
                        LoadAlertsForm();
                        break;
                    case CMD_CALLNOW:
                        LoadCallNowForm();
                        break;
                    case CMD_TRAVEL:
                        LoadTravelForm();
                        break;
                    case CMD_INFO:
                    case CMD_DICTIONARY:
                    case CMD_411:
                        LoadAnswersForm(e.Item.ID);
                        break;
                    case CMD_TILE1:
                    case CMD_TILE2:
                    case CMD_TILE3:
                        LoadCatalogForm(e.Item.ID);
                        break;
                    default:
                        {
                            // Featured IDs map back to list positions, so ID 51 gives index 1; the
                            // list is fetched again here, and an index beyond its current length
                            // opens nothing.
                            int index = e.Item.ID - CMD_FEATUREITEM1;
                            List<CatalogItem> featuredItems = CatalogSettings.Instance.GetFeaturedItems();
                            if (index < featuredItems.Count)
                            {
                                LoadProductForm(featuredItems[index], true);
                            }
                            break;
                        }
                }
                // After the form returns, the toolbar setting is reapplied, ActiveFormID cleared
                // and the ticker restarted unless it holds focus.
                CommandBar.Visible = ExpressSettings.ShowToolbar;
                ActiveFormID = 0;
                if (ActiveControl != NewsTicker)
                {
                    NewsTicker.Start();
                }
            }
        }

        /// <summary>
        /// Command bar buttons call the same handlers as the menu entries, so both behave alike; an
        /// ID without a case only moves focus.
        /// </summary>
        private void CommandBar_CommandBarItemClicked(object sender, RalleNix.Controls.TuxedoCommandBarEventArgs e)
        {
            if (ActiveControl != CommandBar)
            {
                ActiveControl = CommandBar;
            }
            switch (e.Item.ID)
            {
                case CMD_UPDATE:
                    menuItemUpdate_Click(this, new EventArgs());
                    break;
                case CMD_ABOUT:
                    menuItemAbout_Click(this, new EventArgs());
                    break;
                case CMD_SHARE:
                    menuShare_Click(this, new EventArgs());
                    break;
                case CMD_EXIT:
                    menuExit_Click(this, new EventArgs());
                    break;
                case CMD_SETTINGS:
                    menuSettings_Click(this, new EventArgs());
                    break;
                case CMD_HELP:
                    menuItemHelp_Click(this, new EventArgs());
                    break;
                case CMD_ALERTS:
                    LoadAlertsForm();
                    break;
            }
        }

        /// <summary>
        /// Completion of the upgrade-status request from menuItemUpgradeCheck_Click; once the
        /// response is applied and settings saved, HandleUpgrade prompts for whatever upgrade the
        /// server reported, and its return value is not used here.
        /// </summary>
        private void ProxyControl_ProxyRequestUpgradeStatusCompleted(object sender)
        {
            // The server object is read before ProxyControl is disposed and nulled, since that
            // field is the only path to it.
            RalleNix.Server.Supercall.SupercallProxyServer supercallProxyServer = (RalleNix.Server.Supercall.SupercallProxyServer)ProxyControl.ProxyServer;
            Controls.Remove(ProxyControl);
            ProxyControl.Dispose();
            ProxyControl = null;
            if (bShutDown)
            {
                Close();
                return;
            }
            supercallProxyServer.ProcessResponse();
            TabControl.Invalidate();
            Grid.Invalidate();
            ExpressSettings.SaveToCache();
            HandleUpgrade();
        }

        /// <summary>
        /// Completion of a data refresh. The progress control is removed and nulled first so a new
        /// request can start from the steps below; if closing was asked for during the request, the
        /// form closes and the response is not applied.
        /// </summary>
        private void ProxyControl_ProxyRequestCompleted(object sender)
        {
            RalleNix.Server.Supercall.SupercallProxyServer supercallProxyServer = (RalleNix.Server.Supercall.SupercallProxyServer)ProxyControl.ProxyServer;
            Controls.Remove(ProxyControl);
            ProxyControl.Dispose();
            ProxyControl = null;
            if (bShutDown)
            {
                Close();
                return;
            }
            Grid.OverrideDeviceCheck = false;
            // The response is applied before alerts, grid and ticker are refreshed, so they read
            // the new data.
            supercallProxyServer.ProcessResponse();
            HandleUpdateAlerts(AlertSettings.UnreadAlertsExist);
            // If Extras is showing, its grid is rebuilt by reselecting tab (int)ExtrasGrid, which
            // is 1 and equals the Extras tab index.
            if (GridType == PageOne.Forms.MainForm.GridTypes.ExtrasGrid)
            {
                TabControl_TabItemSelected(null, (int)GridType);
            }
            Cursor.Current = Cursors.Default;
            TabControl.Invalidate();
            Grid.Invalidate();
            UpdateNewsTicker();
            // Caches are written on a new thread so the UI keeps running; csSave keeps overlapping
            // runs apart.
            Thread thread = new Thread(SaveToCache);
            thread.Start();
        }

        /// <summary>
        /// Writes each channel's cache in a fixed order while holding csSave; started on its own
        /// thread by ProxyControl_ProxyRequestCompleted.
        /// </summary>
        private void SaveToCache()
        {
            lock (csSave)
            {
                MoneySettings.Instance.SaveToCache();
                NewsSettings.Instance.SaveToCache();
                NewsSettings.proxy.SaveToCache();
                RalleNix.Handler_Support.LocationListHandler.Instance.SaveToCache();
                AlertSettings.Instance.SaveToCache();
                SportsSettings.Instance.SaveToCache();
                SportsCache.Instance.SaveToCache();
                ShowbizSettings.SaveToCache();
                TravelSettings.Instance.SaveToCache();
            }
        }

        /// <summary>
        /// Up and Down act on key-up. If a rocker key-down came first, Up becomes rocker Left and
        /// Down rocker Right; bRocker is cleared after any key-up.
        /// </summary>
        private void MainForm_KeyUp(object sender, KeyEventArgs e)
        {
            Keys keyCode = e.KeyCode;
            if (keyCode == Keys.Up)
            {
                if (bRocker)
                {
                    HandleRockerKeys(Keys.Left);
                }
                else
                {
                    HandleKeys(keyCode);
                }
            }
            else if (keyCode == Keys.Down)
            {
                if (bRocker)
                {
                    HandleRockerKeys(Keys.Right);
                }
                else
                {
                    HandleKeys(keyCode);
                }
            }
            bRocker = false;
        }

        /// <summary>
        /// Left, Right and Enter act on key-down, while key value 131 only marks the next key-up as
        /// a rocker move.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == 131)
            {
                bRocker = true;
                return;
            }
            switch (e.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Return:
                    HandleKeys(e.KeyCode);
                    break;
            }
        }

        /// <summary>
        /// Moves focus among TabControl, Grid, CommandBar and NewsTicker. Each arrow first asks the
        /// focused control to move within itself, and only when that returns false does focus jump
        /// to a neighbour, usually skipping a hidden ticker or command bar. Enter runs the focused
        /// control's Action.
        /// </summary>
        private void HandleKeys(Keys KeyCode)
        {
            if (KeyCode == Keys.Up)
            {
                if (ActiveControl.MoveUp())
                {
                    return;
                }
                // Up from the command bar lands on the grid's last tile.
                if (ActiveControl == CommandBar)
                {
                    ActiveControl = Grid;
                    Grid.SetSelectedIndexToEnd();
                    return;
                }
                if (ActiveControl == Grid)
                {
                    if (NewsTicker.Visible)
                    {
                        ActiveControl = NewsTicker;
                        return;
                    }
                    ActiveControl = CommandBar;
                    CommandBar.SetSelectedIndexToStart();
                    return;
                }
                // From the tab control, Up prefers the ticker, then the command bar's first item,
                // then the grid's last tile.
                if (ActiveControl == TabControl)
                {
                    if (NewsTicker.Visible)
                    {
                        ActiveControl = NewsTicker;
                        return;
                    }
                    if (CommandBar.Visible)
                    {
                        ActiveControl = CommandBar;
                        CommandBar.SetSelectedIndexToStart();
                        return;
                    }
                    ActiveControl = Grid;
                    Grid.SetSelectedIndexToEnd();
                    return;
                }
                if (ActiveControl == NewsTicker)
                {
                    ActiveControl = CommandBar;
                    CommandBar.SetSelectedIndexToStart();
                }
            }
            else if (KeyCode == Keys.Down)
            {
                if (ActiveControl.MoveDown())
                {
                    return;
                }
                // Down from the tab control goes to the command bar's first item, with no
                // visibility check.
                if (ActiveControl == TabControl)
                {
                    ActiveControl = CommandBar;
                    CommandBar.SetSelectedIndexToStart();
                    return;
                }
                if (ActiveControl == Grid)
                {
                    if (CommandBar.Visible)
                    {
                        ActiveControl = CommandBar;
                        CommandBar.SetSelectedIndexToStart();
                        return;
                    }
                    if (NewsTicker.Visible)
                    {
                        ActiveControl = NewsTicker;
                        return;
                    }
                    // With neither bar nor ticker visible, Down past the grid's end wraps to its
                    // first tile.
                    ActiveControl = Grid;
                    Grid.SetSelectedIndexToStart();
                    return;
                }
                if (ActiveControl == CommandBar)
                {
                    if (NewsTicker.Visible)
                    {
                        ActiveControl = NewsTicker;
                        return;
                    }
                    ActiveControl = Grid;
                    Grid.SetSelectedIndexToStart();
                    return;
                }
                if (ActiveControl == NewsTicker)
                {
                    ActiveControl = Grid;
                    Grid.SetSelectedIndexToStart();
                }
            }
            else if (KeyCode == Keys.Left)
            {
                if (ActiveControl.MoveLeft(bRocker: false))
                {
                    return;
                }
                // Left out of the grid lands on the tab matching the grid shown; bAction is false
                // here, unlike the channel-switch paths that pass true.
                if (ActiveControl == Grid)
                {
                    ActiveControl = TabControl;
                    if (GridType == PageOne.Forms.MainForm.GridTypes.PageOneGrid)
                    {
                        TabControl.SetSelectedIndexToStart(bAction: false);
                    }
                    else
                    {
                        TabControl.SetSelectedIndexToEnd(bAction: false);
                    }
                }
                else if (ActiveControl == TabControl)
                {
                    if (CommandBar.Visible)
                    {
                        ActiveControl = CommandBar;
                        CommandBar.SetSelectedIndexToEnd();
                        return;
                    }
                    ActiveControl = Grid;
                    Grid.SetSelectedIndexToEnd();
                }
                else if (ActiveControl == CommandBar)
                {
                    ActiveControl = Grid;
                    Grid.SetSelectedIndexToEnd();
                }
                else if (ActiveControl == NewsTicker)
                {
                    ActiveControl = TabControl;
                }
            }
            else if (KeyCode == Keys.Right)
            {
                if (ActiveControl.MoveRight(bRocker: false))
                {
                    return;
                }
                // Right from the tab control enters the grid at its first tile.
                if (ActiveControl == TabControl)
                {
                    ActiveControl = Grid;
                    Grid.SetSelectedIndexToStart();
                }
                else if (ActiveControl == Grid)
                {
                    if (CommandBar.Visible)
                    {
                        ActiveControl = CommandBar;
                        CommandBar.SetSelectedIndexToStart();
                        return;
                    }
                    ActiveControl = TabControl;
                    if (GridType == PageOne.Forms.MainForm.GridTypes.PageOneGrid)
                    {
                        TabControl.SetSelectedIndexToStart(bAction: false);
                    }
                    else
                    {
                        TabControl.SetSelectedIndexToEnd(bAction: false);
                    }
                }
                else if (ActiveControl == CommandBar)
                {
                    ActiveControl = TabControl;
                    if (GridType == PageOne.Forms.MainForm.GridTypes.PageOneGrid)
                    {
                        TabControl.SetSelectedIndexToStart(bAction: false);
                    }
                    else
                    {
                        TabControl.SetSelectedIndexToEnd(bAction: false);
                    }
                }
                else if (ActiveControl == NewsTicker)
                {
                    ActiveControl = Grid;
                    Grid.SetSelectedIndexToStart();
                }
            }
            else if (KeyCode == Keys.Return)
            {
                ActiveControl.Action();
            }
        }

        /// <summary>
        /// Rocker moves walk a single ring. Rocker Left goes tab 0, tab 1, command bar end (or grid
        /// end when the bar is hidden), grid end, ticker if visible, back to tab 0; rocker Right
        /// walks the same ring the other way. Each move is tried inside the focused control first.
        /// </summary>
        private void HandleRockerKeys(Keys KeyCode)
        {
            if (KeyCode == Keys.Left)
            {
                if (ActiveControl.MoveLeft(bRocker: true))
                {
                    return;
                }
                if (ActiveControl == TabControl)
                {
                    if (TabControl.IndexSelected == 0)
                    {
                        TabControl.SetSelectedIndexToEnd(bAction: false);
                    }
                    else if (TabControl.IndexSelected == 1)
                    {
                        if (CommandBar.Visible)
                        {
                            ActiveControl = CommandBar;
                            CommandBar.SetSelectedIndexToEnd();
                        }
                        else
                        {
                            ActiveControl = Grid;
                            Grid.SetSelectedIndexToEnd();
                        }
                    }
                }
                else if (ActiveControl == CommandBar)
                {
                    ActiveControl = Grid;
                    Grid.SetSelectedIndexToEnd();
                }
                else if (ActiveControl == Grid)
                {
                    if (NewsTicker.Visible)
                    {
                        ActiveControl = NewsTicker;
                        return;
                    }
                    ActiveControl = TabControl;
                    TabControl.SetSelectedIndexToStart(bAction: false);
                }
                else if (ActiveControl == NewsTicker)
                {
                    ActiveControl = TabControl;
                    TabControl.SetSelectedIndexToStart(bAction: false);
                }
            }
            else if (KeyCode == Keys.Right && !ActiveControl.MoveRight(bRocker: true))
            {
                if (ActiveControl == Grid)
                {
                    if (CommandBar.Visible)
                    {
                        ActiveControl = CommandBar;
                        CommandBar.SetSelectedIndexToStart();
                        return;
                    }
                    ActiveControl = TabControl;
                    TabControl.SetSelectedIndexToEnd(bAction: false);
                }
                else if (ActiveControl == CommandBar)
                {
                    ActiveControl = TabControl;
                    TabControl.SetSelectedIndexToEnd(bAction: false);
                }
                else if (ActiveControl == TabControl)
                {
                    if (TabControl.IndexSelected == 0)
                    {
                        if (NewsTicker.Visible)
                        {
                            ActiveControl = NewsTicker;
                            return;
                        }
                        ActiveControl = Grid;
                        Grid.SetSelectedIndexToStart();
                    }
                    else if (TabControl.IndexSelected == 1)
                    {
                        TabControl.SetSelectedIndexToStart(bAction: false);
                    }
                }
                else if (ActiveControl == NewsTicker)
                {
                    ActiveControl = Grid;
                    Grid.SetSelectedIndexToStart();
                }
            }
        }

        /// <summary>
        /// Shows the tab control and grid, focuses the grid and appends four fixed command bar
        /// items; it is called once from MainForm_Load, and a second call would append them again.
        /// </summary>
        private void ShowControls()
        {
            TabControl.Visible = true;
            ActiveControl = Grid;
            Grid.Visible = true;
            Menu = mainMenu1;
            CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem(SharedStrings.Update, CMD_UPDATE));
            CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem(PageOne.Data.Strings.Share, CMD_SHARE));
            CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem(PageOne.Data.Strings.Inbox, CMD_ALERTS));
            CommandBar.CmdBarItems.Add(new RalleNix.Controls.TuxedoCommandBarItem(PageOne.Data.Strings.Exit, CMD_EXIT));
            // After the four adds the count is positive, so the toolbar setting decides
            // visibility.
            if (CommandBar.CmdBarItems.Count > 0)
            {
                CommandBar.Visible = ExpressSettings.ShowToolbar;
            }
        }

        /// <summary>
        /// Startup order matters: application and settings are initialized, a declined required
        /// upgrade or an init result of -1 closes the form, then the PageOne grid is filled and
        /// controls shown. A newer version or an init result of 1 starts a refresh, and alerts,
        /// ticker, timed tasks, caches and the message window are set up after that.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            Profiler.AddItem("begin MainForm_Load");
            Utility.InitializeApplication(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
            int initResult = Utility.InitializeExpress(false);
            // HandleUpgrade returns true only when a required or critical upgrade was offered and
            // declined, and it runs before the init result is checked.
            if (HandleUpgrade())
            {
                if (ExpressSettings.LogGeneral)
                {
                    Logging.Log("HandleUpgrade returned true.  Closing PageOne.");
                }
                Close();
                return;
            }
            if (initResult == -1)
            {
                if (ExpressSettings.LogGeneral)
                {
                    Logging.Log("InitializeExpress returned -1.  Closing PageOne.");
                }
                Cursor.Current = Cursors.Default;
                Close();
                return;
            }
            TabControl_TabItemSelected(this, 0);
            ShowControls();
            bool isNewerVersion = ExpressSettings.IsNewerVersion();
            // After a version change the daily and monthly last-update times are reset to MinValue
            // and the new version stored, so timestamps from the older version do not carry over.
            if (isNewerVersion)
            {
                ExpressSettings.DailyLastUpdated = DateTime.MinValue;
                ExpressSettings.MonthlyLastUpdated = DateTime.MinValue;
                ExpressSettings.FileVersion = Constants.CurrentVersion;
                ExpressSettings.SaveToCache();
            }
            // This refresh passes null as EventArgs, so it is flagged as an auto-update.
            if (initResult == 1 || isNewerVersion)
            {
                menuItemUpdate_Click(this, null);
            }
            LogAutoUpdateCheck = Configuration.GetProperty("logautoupdate").Equals("1");
            if (ExpressSettings.LogGeneral)
            {
                Logging.Log("\tcalling HandleUpdateAlerts()...");
            }
            HandleUpdateAlerts(AlertSettings.UnreadAlertsExist);
            if (ExpressSettings.LogGeneral)
            {
                Logging.Log("\tcalling UpdateNewsTicker()...");
            }
            UpdateNewsTicker();
            if (ExpressSettings.LogGeneral)
            {
                Logging.Log("\tadding tasks...");
            }
            // Registers the two periodic checks with TaskManager using 60000.0 and 300000.0 as
            // their interval values; both reach the UI through Invoke.
            TaskManager.AddTask(AutoUpdate, 60000.0, "AutoUpdate");
            TaskManager.AddTask(CheckExpiredNews, 300000.0, "CheckExpiredNews");
            if (ExpressSettings.LogGeneral)
            {
                Logging.Log("\tloading AdvertisingCache...");
            }
            AdvertisingCache.Instance.LoadFromCache(isNewerVersion);
            if (ExpressSettings.LogGeneral)
            {
                Logging.Log("\tloading CallNowCache...");
            }
            CallNowCache.Instance.LoadFromCache(isNewerVersion);
            if (isNewerVersion)
            {
                if (ExpressSettings.LogGeneral)
                {
                    Logging.Log("\tloading CatalogSettings...");
                }
                CatalogSettings.Instance.LoadFromCache(bForceUpdate: true);
            }
            // With an upgrade URL known, the menu item is retitled and its click downloads
            // directly.
            if (ExpressSettings.UpgradeURL.Length != 0)
            {
                menuItemUpgradeCheck.Text = PageOne.Data.Strings.UpgradeSoftware;
            }
            if (ExpressSettings.LogGeneral)
            {
                Logging.Log("\tcalling CalcNextAutoUpdateTime...");
            }
            Utility.CalcNextAutoUpdateTime(bSetNotifyHandler: false);
            msgHomeScreen = new PageOne.Forms.MainForm.HomeScreenMessage();
            msgHomeScreen.Text = "FENBENIXMsgWnd";
            // AppRunning is set to 1 in the shared registry key here and back to 0 in
            // MainForm_Closing; a missing key is skipped.
            Microsoft.Win32.RegistryKey expressKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Dranerel\\Express", true);
            if (expressKey != null)
            {
                expressKey.SetValue("AppRunning", 1);
                expressKey.Close();
            }
            // On hibernation, cached channel data the open child form does not use is released.
            Microsoft.WindowsCE.Forms.MobileDevice.Hibernate += MobileDevice_Hibernate;
            if (ExpressSettings.LogGeneral)
            {
                Logging.Log("\tcalling CleanupExpressCabFile...");
            }
            Configuration.CleanupExpressCabFile();
            if (ExpressSettings.LogGeneral)
            {
                Logging.Log("PageOne MainForm_Load completed.");
            }
            Profiler.AddItem("exited MainForm_Load");
        }

        /// <summary>
        /// Unloads each channel's settings unless the open child form, compared by full type name,
        /// belongs to that channel; the catalog stays only while the Extras grid is shown. With the
        /// Sports form open, for example, SportsSettings and SportsCache stay loaded and the rest
        /// are unloaded.
        /// </summary>
        private void MobileDevice_Hibernate(object sender, EventArgs e)
        {
            Logging.Log("MobileDevice_Hibernate");
            string activeFormType = string.Empty;
            if (curForm != null)
            {
                activeFormType = curForm.GetType().FullName;
            }
            if (!activeFormType.Equals("PageOne.Forms.AlertsForm"))
            {
                AlertSettings.Unload();
            }
            if (!activeFormType.Equals("PageOne.Forms.CallNowForm"))
            {
                CallNowCache.Unload();
            }
            if (GridType != PageOne.Forms.MainForm.GridTypes.ExtrasGrid)
            {
                CatalogSettings.Unload();
            }
            if (!activeFormType.Equals("Money.Forms.MainForm"))
            {
                MoneySettings.Unload();
            }
            if (!activeFormType.Equals("News.Forms.MainForm"))
            {
                NewsSettings.Unload();
            }
            if (!activeFormType.Equals("Showbiz.Forms.MainForm"))
            {
                ShowbizSettings.Unload();
                DearAbbySettings.Unload();
                WeirdNewsSettings.Unload();
                AstrologySettings.Unload();
            }
            if (!activeFormType.Equals("Sports.Forms.MainForm"))
            {
                SportsSettings.Unload();
                SportsCache.Unload();
            }
            if (!activeFormType.Equals("Travel.Forms.MainForm"))
            {
                TravelSettings.Unload();
            }
            Logging.Log("\tHibernate finished");
        }

        /// <summary>
        /// Every child form goes through here. The progress bar is hidden while the child is up,
        /// the child is disposed and curForm cleared after it closes, and a launch request parked
        /// meanwhile is replayed once the home screen is back.
        /// </summary>
        private void ShowDialog(RalleNix.Forms.BaseForm form)
        {
            if (ProxyControl != null)
            {
                ProxyControl.ParentVisible = false;
            }
            curForm = form;
            form.ShowDialog();
            // A request still running after the child closes gets the wait cursor back.
            if (ProxyControl != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                ProxyControl.ParentVisible = true;
            }
            else
            {
                Cursor.Current = Cursors.Default;
            }
            if (curForm != null)
            {
                curForm.Dispose();
            }
            curForm = null;
            Activate();
            // HomeScreenMessage parked this request when it closed the child; BeginInvoke runs it
            // after this call returns, and zeroing WParam stops a second replay.
            if (WParam != IntPtr.Zero)
            {
                object[] args = new object[2]
                {
                WParam,
                LParam
                };
                BeginInvoke(new ShellMessageDelegate(HandleShellMessage), args);
                WParam = IntPtr.Zero;
                LParam = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Closing during a request asks the user. Yes cancels this close, cancels the request and
        /// hides the form; the completion handler then sees bShutDown and calls Close again, which
        /// finds ProxyControl null and goes through. No cancels the close and clears bShutDown.
        /// </summary>
        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            bShutDown = true;
            if (ProxyControl != null)
            {
                string message = PageOne.Data.Strings.UpdateRunning;
                // The string holds backslash-n pairs, turned here into real line breaks.
                message = message.Replace("\\n", "\n");
                DialogResult dialogResult = MessageBox.Show(message, string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (dialogResult == DialogResult.Yes)
                {
                    Cursor.Current = Cursors.Default;
                    if (ProxyControl != null)
                    {
                        e.Cancel = true;
                        ProxyControl.CancelRequest();
                        Visible = false;
                    }
                }
                else
                {
                    bShutDown = false;
                    e.Cancel = true;
                }
            }
            // Timed tasks and the ticker stop whenever shutdown is under way, including a close
            // cancelled to wait for the request.
            if (bShutDown)
            {
                TaskManager.Stop();
                NewsTicker.Stop();
            }
            // Only a close that goes through saves state: the next auto-update time is set with
            // its notify handler, caches written, logs flushed and AppRunning set to 0.
            if (!e.Cancel)
            {
                Utility.CalcNextAutoUpdateTime(bSetNotifyHandler: true);
                ChannelManagement.SaveToCache();
                AlertSettings.Instance.SaveToCache();
                PremiumSettings.Instance.SaveToCache();
                AdvertisingCache.Instance.SaveToCache();
                AnythingCache.Instance.SaveToCache();
                RalleNix.Controls.DataEntry.RenderedFieldCache.Instance.SaveToCache();
                RalleNix.Controls.DataEntry.RenderedControl.SaveCache();
                Profiler.DumpLog();
                Logging.Close();
                Microsoft.Win32.RegistryKey expressKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Dranerel\\Express", true);
                if (expressKey != null)
                {
                    expressKey.SetValue("AppRunning", 0);
                    expressKey.Close();
                }
            }
        }

        /// <summary>
        /// Queues the five PageOne channels on one server object; each helper adds nothing when its
        /// plugin is missing or has Update off.
        /// </summary>
        private void ScheduleUpdate_PageOne(RalleNix.Server.Supercall.SupercallProxyServer ps)
        {
            ScheduleUpdate_News(ps);
            ScheduleUpdate_Weather(ps);
            ScheduleUpdate_Money(ps);
            ScheduleUpdate_Showbiz(ps);
            ScheduleUpdate_Travel(ps);
        }

        /// <summary>
        /// Each ScheduleUpdate helper looks up its plugin by alias and, when it is registered with
        /// Update set, has that channel add its requests to ps.
        /// </summary>
        private void ScheduleUpdate_Money(RalleNix.Server.Supercall.SupercallProxyServer ps)
        {
            RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin("STOCKS");
            if (plugin != null && plugin.Update)
            {
                MoneySettings.Instance.UpdateAll(ps);
            }
        }

        private void ScheduleUpdate_News(RalleNix.Server.Supercall.SupercallProxyServer ps)
        {
            RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin("NEWS");
            if (plugin != null && plugin.Update)
            {
                NewsSettings.Instance.UpdateAll(ps);
            }
        }

        private void ScheduleUpdate_Showbiz(RalleNix.Server.Supercall.SupercallProxyServer ps)
        {
            RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin("SHOWBIZ");
            if (plugin != null && plugin.Update)
            {
                ShowbizSettings.Instance.UpdateAll(ps);
            }
        }

        private void ScheduleUpdate_Weather(RalleNix.Server.Supercall.SupercallProxyServer ps)
        {
            RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin("WEATHER");
            if (plugin != null && plugin.Update)
            {
                RalleNix.Handler_Support.LocationListHandler.Instance.UpdateAll(ps);
            }
        }

        private void ScheduleUpdate_Sports(RalleNix.Server.Supercall.SupercallProxyServer ps)
        {
            RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin("SPORTS");
            if (plugin != null && plugin.Update)
            {
                SportsSettings.Instance.UpdateAll(ps);
            }
        }

        private void ScheduleUpdate_Travel(RalleNix.Server.Supercall.SupercallProxyServer ps)
        {
            RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin("TRAVEL");
            if (plugin != null && plugin.Update)
            {
                TravelSettings.Instance.UpdateAll(ps);
            }
        }

        /// <summary>
        /// TV guide data is refreshed by starting TVGuide.exe from the install folder with
        /// AppUpdateAll and the ZIP setting as arguments, not through ps; a failure to start it is
        /// swallowed.
        /// </summary>
        private void ScheduleUpdate_TVGuide(RalleNix.Server.Supercall.SupercallProxyServer ps)
        {
            RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin("TVGUIDE");
            if (plugin != null && plugin.Update && ChannelManagement.CanUpdate("TVGUIDE"))
            {
                string tvGuidePath = Utility.GetInstallLocation() + "\\TVGuide.exe";
                try
                {
                    System.Diagnostics.Process process = new System.Diagnostics.Process();
                    process.StartInfo.UseShellExecute = true;
                    process.StartInfo.Verb = "open";
                    process.StartInfo.FileName = tvGuidePath;
                    process.StartInfo.Arguments = "AppUpdateAll ZIP:" + ExpressSettings.ZIP;
                    process.Start();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Starts a full refresh unless one is running. A null EventArgs comes from MainForm_Load
        /// or DoUpdateAll and sets AutoUpdate on the server object; the menu and command bar pass
        /// real args.
        /// </summary>
        private void menuItemUpdate_Click(object sender, EventArgs e)
        {
            if (ProxyControl != null)
            {
                return;
            }

            Utility.FreeProgramMemory();
            RalleNix.Server.Supercall.SupercallProxyServer supercallProxyServer = new RalleNix.Server.Supercall.SupercallProxyServer();
            if (supercallProxyServer != null)
            {
                if (e == null)
                {
                    supercallProxyServer.AutoUpdate = true;
                }
                Cursor.Current = Cursors.WaitCursor;
                // Every channel is queued on the same server object, and the progress control
                // below is built around it.
                ScheduleUpdate_News(supercallProxyServer);
                ScheduleUpdate_Weather(supercallProxyServer);
                ScheduleUpdate_Money(supercallProxyServer);
                ScheduleUpdate_TVGuide(supercallProxyServer);
                ScheduleUpdate_Showbiz(supercallProxyServer);
                ScheduleUpdate_Travel(supercallProxyServer);
                ScheduleUpdate_Sports(supercallProxyServer);
                // When done, the control raises ProxyRequestCompleted, handled by
                // ProxyControl_ProxyRequestCompleted.
                ProxyControl = new RalleNix.Server.ProxyServerProgressControl(supercallProxyServer);
                if (ProxyControl != null)
                {
                    Grid.OverrideDeviceCheck = true;
                    if (curForm != null)
                    {
                        ProxyControl.ParentVisible = false;
                    }
                    ProxyControl.Dock = DockStyle.Bottom;
                    ProxyControl.ProxyRequestCompleted += ProxyControl_ProxyRequestCompleted;
                    Controls.Add(ProxyControl);
                    TabControl.Invalidate();
                }
            }
        }

        private void menuShare_Click(object sender, EventArgs e)
        {
            LoadShareForm();
        }

        /// <summary>
        /// This menu item opens the alerts inbox; HandleUpdateAlerts sets its caption.
        /// </summary>
        private void menuItemBlog_Click(object sender, EventArgs e)
        {
            LoadAlertsForm();
        }

        private void menuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void menuItemHelp_Click(object sender, EventArgs e)
        {
            Utility.ShowHelp("pageone.htm");
        }

        private void menuItemAbout_Click(object sender, EventArgs e)
        {
            RalleNix.Forms.AboutForm form = new RalleNix.Forms.AboutForm();
            ShowDialog(form);
        }

        /// <summary>
        /// The tab dock style is read before the settings form opens so the tabs move only if it
        /// changed.
        /// </summary>
        private void menuSettings_Click(object sender, EventArgs e)
        {
            DockStyle tabDockStyle = ExpressSettings.TabDockStyle;
            RalleNix.Forms.ExpressSettingsForm form = new RalleNix.Forms.ExpressSettingsForm();
            ShowDialog(form);
            CommandBar.Visible = ExpressSettings.ShowToolbar;
            if (tabDockStyle != ExpressSettings.TabDockStyle)
            {
                SetTabLocation();
            }
        }

        /// <summary>
        /// With an upgrade URL already known this downloads at once; otherwise it asks for upgrade
        /// status through a server object built with acctmgmt set, answered in
        /// ProxyControl_ProxyRequestUpgradeStatusCompleted.
        /// </summary>
        private void menuItemUpgradeCheck_Click(object sender, EventArgs e)
        {
            if (ProxyControl != null)
            {
                return;
            }
            if (ExpressSettings.UpgradeURL.Length != 0)
            {
                StartUpgrade();
                return;
            }
            RalleNix.Server.Supercall.SupercallProxyServer supercallProxyServer = new RalleNix.Server.Supercall.SupercallProxyServer(acctmgmt: true);
            if (supercallProxyServer != null)
            {
                supercallProxyServer.Items.Add(new RalleNix.Server.Supercall.SupercallUpgradeStatus());
                ProxyControl = new RalleNix.Server.ProxyServerProgressControl(supercallProxyServer);
                if (ProxyControl != null)
                {
                    Grid.OverrideDeviceCheck = true;
                    if (curForm != null)
                    {
                        ProxyControl.ParentVisible = false;
                    }
                    ProxyControl.Dock = DockStyle.Bottom;
                    ProxyControl.ProxyRequestCompleted += ProxyControl_ProxyRequestUpgradeStatusCompleted;
                    Controls.Add(ProxyControl);
                    TabControl.Invalidate();
                }
            }
        }

        /// <summary>
        /// Lets a child form ask for a channel to open after it closes; LoadAlertsForm is where the
        /// request is acted on.
        /// </summary>
        public void RequestChannelFormOnClose(string alias)
        {
            ChannelAlias = alias;
        }

        public void RequestProductFormOnClose(string id)
        {
            ProductId = id;
        }

        /// <summary>
        /// Opens the channel for alias, then selects its tab with bAction true. Several aliases
        /// share a form, so FLIGHT opens the travel form and selects tab 0; PAGEONE and EXTRAS only
        /// select their tab, and an unknown alias leaves INVALID and changes nothing.
        /// </summary>
        private void LoadChannelForm(string alias)
        {
            PageOne.Forms.MainForm.GridTypes gridTypes = PageOne.Forms.MainForm.GridTypes.INVALID;
            Utility.FreeProgramMemory();
            switch (alias)
            {
                case "PAGEONE":
                    gridTypes = PageOne.Forms.MainForm.GridTypes.PageOneGrid;
                    break;
                case "EXTRAS":
                    gridTypes = PageOne.Forms.MainForm.GridTypes.ExtrasGrid;
                    break;
                case "CALLNOW":
                case "ASSIST":
                    gridTypes = PageOne.Forms.MainForm.GridTypes.PageOneGrid;
                    LoadCallNowForm();
                    break;
                case "TRAVEL":
                case "FLIGHT":
                    gridTypes = PageOne.Forms.MainForm.GridTypes.PageOneGrid;
                    LoadTravelForm();
                    break;
                case "WEATHER":
                    gridTypes = PageOne.Forms.MainForm.GridTypes.PageOneGrid;
                    LoadWeatherForm(null);
                    break;
                case "NEWS":
                    gridTypes = PageOne.Forms.MainForm.GridTypes.PageOneGrid;
                    LoadNewsForm(null);
                    break;
                case "STOCKS":
                case "MONEY":
                    gridTypes = PageOne.Forms.MainForm.GridTypes.PageOneGrid;
                    LoadMoneyForm(null);
                    break;
                case "SPORTS":
                    gridTypes = PageOne.Forms.MainForm.GridTypes.PageOneGrid;
                    LoadSportsForm();
                    break;
                case "MAPS":
                    gridTypes = PageOne.Forms.MainForm.GridTypes.PageOneGrid;
                    LoadMapsForm();
                    break;
                case "SHOWBIZ":
                case "ENTERTAIN":
                case "TVGUIDE":
                case "MOVIES":
                case "HWOOD":
                    gridTypes = PageOne.Forms.MainForm.GridTypes.PageOneGrid;
                    LoadShowbizForm();
                    break;
                case "DICTIONARY":
                case "NOAD":
                    gridTypes = PageOne.Forms.MainForm.GridTypes.PageOneGrid;
                    LoadAnswersForm(CMD_DICTIONARY);
                    break;
                case "411":
                    gridTypes = PageOne.Forms.MainForm.GridTypes.PageOneGrid;
                    LoadAnswersForm(CMD_411);
                    break;
                case "INFO":
                    gridTypes = PageOne.Forms.MainForm.GridTypes.PageOneGrid;
                    LoadAnswersForm(CMD_INFO);
                    break;
            }
            switch (gridTypes)
            {
                case PageOne.Forms.MainForm.GridTypes.PageOneGrid:
                    TabControl.SetSelectedIndexToStart(bAction: true);
                    break;
                case PageOne.Forms.MainForm.GridTypes.ExtrasGrid:
                    TabControl.SetSelectedIndexToEnd(bAction: true);
                    break;
            }
        }

        /// <summary>
        /// Shows a catalog item in detail view. From the Extras grid it returns to the Extras tab
        /// and gives false; otherwise it gives true when the catalog form closed in Extras or
        /// PageOne view. A null item gives false.
        /// </summary>
        private bool LoadProductForm(CatalogItem item, bool bCalledFromExtras)
        {
            bool result = false;
            if (item != null)
            {
                RalleNix.Forms.CatalogForm form = new RalleNix.Forms.CatalogForm(RalleNix.Forms.CatalogForm.ViewTypes.Detail, item);
                ShowDialog(form);
                if (bCalledFromExtras)
                {
                    TabControl.SetSelectedIndexToEnd(bAction: true);
                }
                else if (form.ViewType == RalleNix.Forms.CatalogForm.ViewTypes.Extras || form.ViewType == RalleNix.Forms.CatalogForm.ViewTypes.PageOne)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Looks up the first catalog item with this ID; with no match it shows a not-available
        /// message and returns false.
        /// </summary>
        private bool LoadProductForm(string pID)
        {
            bool result = false;
            CatalogItem catalogItem = null;
            for (int i = 0; i < CatalogSettings.Instance.Items.Count; i++)
            {
                if (CatalogSettings.Instance.Items[i].ID == pID)
                {
                    catalogItem = CatalogSettings.Instance.Items[i];
                    break;
                }
            }
            if (catalogItem != null)
            {
                result = LoadProductForm(catalogItem, bCalledFromExtras: false);
            }
            else
            {
                MessageBox.Show(PageOne.Data.Strings.ProductNotAvailable);
            }
            return result;
        }

        /// <summary>
        /// Each channel loader shows its form modally and, if the form closed in its Extras view,
        /// selects the Extras tab afterwards; this one also reloads the ticker from cache once the
        /// news form closes.
        /// </summary>
        private void LoadNewsForm(object story)
        {
            Cursor.Current = Cursors.WaitCursor;
            News.Forms.MainForm form = new News.Forms.MainForm();
            form.TopNewsStory = story;
            ShowDialog(form);
            UpdateNewsTicker();
            if (form.ViewType == News.Forms.MainForm.ViewTypes.Extras)
            {
                TabControl.SetSelectedIndexToEnd(bAction: true);
            }
        }

        private void LoadWeatherForm(LocationItem item)
        {
            Cursor.Current = Cursors.WaitCursor;
            Weather.Forms.MainForm form = new Weather.Forms.MainForm();
            form.InitialLocation = item;
            ShowDialog(form);
            if (form.ViewType == Weather.Forms.MainForm.ViewTypes.Extras)
            {
                TabControl.SetSelectedIndexToEnd(bAction: true);
            }
        }

        private void LoadMoneyForm(StockItem item)
        {
            Cursor.Current = Cursors.WaitCursor;
            Money.Forms.MainForm form = new Money.Forms.MainForm();
            form.InitialStock = item;
            ShowDialog(form);
            if (form.ViewType == Money.Forms.MainForm.ViewTypes.Extras)
            {
                TabControl.SetSelectedIndexToEnd(bAction: true);
            }
        }

        private void LoadSportsForm()
        {
            Cursor.Current = Cursors.WaitCursor;
            Sports.Forms.MainForm form = new Sports.Forms.MainForm();
            ShowDialog(form);
            if (form.ViewType == Sports.Forms.MainForm.ViewTypes.Extras)
            {
                TabControl.SetSelectedIndexToEnd(bAction: true);
            }
        }

        /// <summary>
        /// Maps open only if ChannelManagement allows it, and the form is activated before that
        /// decision either way.
        /// </summary>
        private void LoadMapsForm()
        {
            bool canLaunch = ChannelManagement.CanLaunch("MAPS");
            Activate();
            if (canLaunch)
            {
                Cursor.Current = Cursors.WaitCursor;
                RalleNix.Forms.MapRouteForm form = new RalleNix.Forms.MapRouteForm();
                ShowDialog(form);
                if (form.ViewType == RalleNix.Forms.MapRouteForm.ViewTypes.Extras)
                {
                    TabControl.SetSelectedIndexToEnd(bAction: true);
                }
            }
        }

        private void LoadShowbizForm()
        {
            Cursor.Current = Cursors.WaitCursor;
            Showbiz.Forms.MainForm form = new Showbiz.Forms.MainForm();
            ShowDialog(form);
            if (form.ViewType == Showbiz.Forms.MainForm.ViewTypes.Extras)
            {
                TabControl.SetSelectedIndexToEnd(bAction: true);
            }
        }

        /// <summary>
        /// Maps the command to an Answers form mode: 411 gives 0, dictionary 1 and info 2. 411 and
        /// dictionary need CanLaunch approval under 411 and NOAD, info does not, and any other ID
        /// shows nothing.
        /// </summary>
        private void LoadAnswersForm(int formID)
        {
            Answers.Forms.MainForm form = null;
            bool canLaunch = false;
            switch (formID)
            {
                case CMD_411:
                    {
                        canLaunch = ChannelManagement.CanLaunch("411");
                        Activate();
                        if (canLaunch)
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            form = new Answers.Forms.MainForm(0);
                        }
                        break;
                    }
                case CMD_DICTIONARY:
                    {
                        canLaunch = ChannelManagement.CanLaunch("NOAD");
                        Activate();
                        if (canLaunch)
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            form = new Answers.Forms.MainForm(1);
                        }
                        break;
                    }
                case CMD_INFO:
                    Cursor.Current = Cursors.WaitCursor;
                    form = new Answers.Forms.MainForm(2);
                    break;
            }
            if (form != null)
            {
                ShowDialog(form);
                if (form.ViewType == Answers.Forms.MainForm.ViewTypes.Extras)
                {
                    TabControl.SetSelectedIndexToEnd(bAction: true);
                }
            }
        }

        /// <summary>
        /// Unread state is compared before and after the alerts form so the indicators are redrawn
        /// only on change. Closing to Extras returns early and leaves any channel or product
        /// requested meanwhile pending until the next time this runs.
        /// </summary>
        private void LoadAlertsForm()
        {
            bool unreadBefore = AlertSettings.UnreadAlertsExist;
            AlertsForm alertsForm = new AlertsForm();
            ShowDialog(alertsForm);
            if (alertsForm.ViewType == AlertsForm.ViewTypes.Extras)
            {
                TabControl.SetSelectedIndexToEnd(bAction: true);
                return;
            }
            bool unreadAfter = AlertSettings.UnreadAlertsExist;
            if (unreadBefore != unreadAfter)
            {
                HandleUpdateAlerts(unreadAfter);
            }
            if (ChannelAlias != string.Empty)
            {
                LoadChannelForm(ChannelAlias);
                ChannelAlias = string.Empty;
            }
            if (ProductId != string.Empty)
            {
                LoadProductForm(ProductId);
                ProductId = string.Empty;
            }
        }

        private void LoadShareForm()
        {
            RalleNix.Forms.BaseForm form = new ShareForm();
            ShowDialog(form);
        }

        private void LoadCallNowForm()
        {
            Cursor.Current = Cursors.WaitCursor;
            CallNowForm callNowForm = new CallNowForm();
            ShowDialog(callNowForm);
            if (callNowForm.ViewType == CallNowForm.ViewTypes.Extras)
            {
                TabControl.SetSelectedIndexToEnd(bAction: true);
            }
        }

        private void LoadTravelForm()
        {
            Cursor.Current = Cursors.WaitCursor;
            Travel.Forms.MainForm form = new Travel.Forms.MainForm();
            ShowDialog(form);
            if (form.ViewType == Travel.Forms.MainForm.ViewTypes.Extras)
            {
                TabControl.SetSelectedIndexToEnd(bAction: true);
            }
        }

        /// <summary>
        /// Opens one of the three catalog tiles, then rebuilds the Extras grid so changes made in
        /// the catalog show up.
        /// </summary>
        private void LoadCatalogForm(int formID)
        {
            RalleNix.Forms.BaseForm form = null;
            switch (formID)
            {
                case CMD_TILE1:
                    form = new RalleNix.Forms.CatalogForm(RalleNix.Forms.CatalogForm.ViewTypes.Tile1);
                    break;
                case CMD_TILE2:
                    form = new RalleNix.Forms.CatalogForm(RalleNix.Forms.CatalogForm.ViewTypes.Tile2);
                    break;
                case CMD_TILE3:
                    form = new RalleNix.Forms.CatalogForm(RalleNix.Forms.CatalogForm.ViewTypes.Tile3);
                    break;
            }
            if (form != null)
            {
                ShowDialog(form);
                UpdateExtrasGrid();
            }
        }

        /// <summary>
        /// Docks the tab strip where the settings say and reloads its images; Top gives a 240 by 18
        /// strip, Left 18 by 240, and any other dock keeps the current size.
        /// </summary>
        private void SetTabLocation()
        {
            TabControl.Dock = ExpressSettings.TabDockStyle;
            TabControl.LoadImages();
            if (TabControl.Dock == DockStyle.Top)
            {
                TabControl.Size = new Size(240, 18);
            }
            else if (TabControl.Dock == DockStyle.Left)
            {
                TabControl.Size = new Size(18, 240);
            }
            Invalidate();
        }

        /// <summary>
        /// Refills the ticker from cached top news. If the last update is over 12 hours old, say
        /// 08:00 with now at 20:01, two expired entries invite a refresh; otherwise a heading entry
        /// precedes every TOP story, so five stories give six entries. A feed never updated
        /// (MinValue) is not treated as expired.
        /// </summary>
        private void UpdateNewsTicker()
        {
            // With the ticker setting off, the method returns without touching the ticker's
            // visibility or running state.
            if (!ExpressSettings.ShowTopNewsTicker)
            {
                return;
            }
            NewsSettings.NewsType = NewsSettings.NewsTypes.CatalogNews;
            NewsSettings.Instance.LoadFromCache();
            if (NewsSettings.TopNews)
            {
                NewsSettings.proxy.LoadFromCache();
                List<NewsItem> itemsForCategory = NewsSettings.proxy.GetItemsForCategory("TOP");
                List<ISupportGetTickerText> tickerItems = null;
                DateTime staleAfter = NewsSettings.DateLastUpdated.AddHours(12.0);
                if (DateTime.Now > staleAfter && NewsSettings.DateLastUpdated != DateTime.MinValue)
                {
                    tickerItems = new List<ISupportGetTickerText>(2);
                    tickerItems.Add(new ExpiredTickerNewsItem(PageOne.Data.Strings.UpdateHeadlines));
                    tickerItems.Add(new ExpiredTickerNewsItem(PageOne.Data.Strings.SelectHere));
                }
                else
                {
                    NewsItem headline = new NewsItem();
                    // With no stories the heading shows a placeholder title; otherwise it shows
                    // the last update time in M/d, hh:mm tt form.
                    if (itemsForCategory.Count == 0)
                    {
                        headline.Title = PageOne.Data.Strings.FakeTitle;
                    }
                    else
                    {
                        headline.Title = string.Format(PageOne.Data.Strings.TopStoriesFormat, NewsSettings.DateLastUpdated.ToString("M/d, hh:mm tt"));
                    }
                    tickerItems = new List<ISupportGetTickerText>(itemsForCategory.Count + 1);
                    tickerItems.Add(headline);
                    foreach (NewsItem item in itemsForCategory)
                    {
                        tickerItems.Add(item);
                    }
                }
                // When the ticker has focus the list loads at once without a restart; otherwise
                // loading is deferred and the ticker restarted.
                if (ActiveControl != NewsTicker)
                {
                    NewsTicker.LoadMessageList(tickerItems, bDeferLoad: true);
                    NewsTicker.Start();
                }
                else
                {
                    NewsTicker.LoadMessageList(tickerItems, bDeferLoad: false);
                }
                NewsTicker.Visible = true;
            }
            else
            {
                // With TopNews off the ticker is hidden and stopped.
                NewsTicker.Visible = false;
                NewsTicker.Stop();
            }
        }

        /// <summary>
        /// Returns true only when a required or critical upgrade was offered and declined, which
        /// makes MainForm_Load close the app; accepting any upgrade starts the download. Optional
        /// upgrades prompt at most once per 3 days: last checked 09:00 on day 1, a check at 08:59
        /// on day 4 stays silent, one at 09:00 prompts and resets the clock whatever the answer.
        /// </summary>
        public bool HandleUpgrade()
        {
            if (ExpressSettings.LogGeneral)
            {
                Logging.Log("starting HandleUpgrade()");
            }
            bool result = false;
            if (ExpressSettings.UpgradeURL.Length != 0)
            {
                string message = ExpressSettings.UpgradeMessage;
                bool upgradeAccepted = false;
                if (ExpressSettings.UpgradeRequired || ExpressSettings.UpgradeCritical)
                {
                    if (message == string.Empty)
                    {
                        message = PageOne.Data.Strings.RequiredUpgradeMsg;
                    }
                    if (MessageBox.Show(message, SharedStrings.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        upgradeAccepted = true;
                    }
                    else
                    {
                        result = true;
                    }
                }
                else if (ExpressSettings.UpgradeOptional)
                {
                    DateTime nextReminder = ExpressSettings.UpgradeLastChecked.AddDays(3.0);
                    DateTime now = DateTime.Now;
                    if (now >= nextReminder)
                    {
                        if (message == string.Empty)
                        {
                            message = PageOne.Data.Strings.OptionalUpgradeMsg;
                        }
                        if (MessageBox.Show(message, SharedStrings.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        {
                            upgradeAccepted = true;
                        }
                        ExpressSettings.UpgradeLastChecked = now;
                        ExpressSettings.SaveToCache();
                    }
                }
                else
                {
                    // A URL with no upgrade flag set is dropped, so later checks see no upgrade
                    // pending.
                    ExpressSettings.UpgradeURL = string.Empty;
                }
                if (upgradeAccepted)
                {
                    StartUpgrade();
                }
            }
            if (ExpressSettings.LogGeneral)
            {
                Logging.Log($"HandleUpgrade() returned {result}");
            }
            return result;
        }

        /// <summary>
        /// Completion of the upgrade download. The file counts only if the request succeeded and
        /// the local file exists and is non-empty; then the installer starts and the form closes,
        /// otherwise a failure message is shown and the app keeps running.
        /// </summary>
        private void ProxyControl_UpgradeRequestCompleted(object sender)
        {
            RalleNix.Server.ProxyServerBase proxyServer = ProxyControl.ProxyServer;
            string localFile = ProxyControl.LocalFile;
            Controls.Remove(ProxyControl);
            ProxyControl.Dispose();
            ProxyControl = null;
            if (bShutDown)
            {
                Close();
                return;
            }
            FileInfo fileInfo = new FileInfo(localFile);
            bool installStarted = false;
            if (proxyServer.Success && fileInfo.Exists && fileInfo.Length > 0)
            {
                string fileName = Path.GetFileName(ExpressSettings.UpgradeURL);
                MessageBox.Show(PageOne.Data.Strings.DownloadCompleteMsg + fileName, SharedStrings.AppName, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                PageOne.Upgrades.UpgradeManager.StartInstallUpgrade(localFile);
                installStarted = true;
            }
            else
            {
                MessageBox.Show(PageOne.Data.Strings.DownladFailedMsg);
            }
            if (installStarted)
            {
                Close();
            }
        }

        /// <summary>
        /// Marks or clears unread alerts on the first grid tile and the first command bar item with
        /// the alerts ID, in red text, and retitles the inbox menu item to match.
        /// </summary>
        private void HandleUpdateAlerts(bool bNewAlerts)
        {
            foreach (RalleNix.Controls.TuxedoCommandBarItem gridItem in Grid.GridItems)
            {
                if (gridItem.ID == CMD_ALERTS)
                {
                    if (bNewAlerts)
                    {
                        gridItem.TextColor = Color.Red;
                        gridItem.UseTextColor = true;
                        Grid.DrawBitmap = true;
                    }
                    else
                    {
                        gridItem.UseTextColor = false;
                        Grid.DrawBitmap = true;
                    }
                    break;
                }
            }
            foreach (RalleNix.Controls.TuxedoCommandBarItem cmdBarItem in CommandBar.CmdBarItems)
            {
                if (cmdBarItem.ID != CMD_ALERTS)
                {
                    continue;
                }
                if (bNewAlerts)
                {
                    cmdBarItem.Text = PageOne.Data.Strings.InboxBANG;
                    cmdBarItem.TextColor = Color.Red;
                    cmdBarItem.UseTextColor = true;
                    menuItemBlog.Text = PageOne.Data.Strings.InboxBANG;
                }
                else
                {
                    cmdBarItem.Text = PageOne.Data.Strings.Inbox;
                    cmdBarItem.UseTextColor = false;
                    menuItemBlog.Text = PageOne.Data.Strings.Inbox;
                }
                CommandBar.Invalidate();
                break;
            }
        }

        /// <summary>
        /// Downloads UpgradeURL silently; the URL's file name, setup.cab for a URL ending in
        /// /setup.cab, is passed to UpgradeManager to get the local path, and
        /// ProxyControl_UpgradeRequestCompleted handles the result.
        /// </summary>
        private void StartUpgrade()
        {
            RalleNix.Server.ProxyServerBase proxyServerBase = new RalleNix.Server.ProxyServerBase();
            ProxyControl = new RalleNix.Server.ProxyServerProgressControl(proxyServerBase, checkDailyMonthly: false, RalleNix.Server.ProxyServerProgressControl.ProxyTypes.DownloadFile);
            if (ProxyControl != null)
            {
                proxyServerBase.Silent = true;
                string fileName = Path.GetFileName(ExpressSettings.UpgradeURL);
                ProxyControl.LocalFile = PageOne.Upgrades.UpgradeManager.CalcUpgradeFilePathName(fileName);
                ProxyControl.RemoteFile = ExpressSettings.UpgradeURL;

                ProxyControl.Dock = DockStyle.Bottom;
                ProxyControl.ProxyRequestCompleted += ProxyControl_UpgradeRequestCompleted;
                ProxyControl.StartThread();
                Controls.Add(ProxyControl);
            }
        }

        /// <summary>
        /// Runs on the form's thread, reached through Invoke from CheckExpiredNews.
        /// </summary>
        private void DoCheckExpiredNews()
        {
            UpdateNewsTicker();
        }

        /// <summary>
        /// Timed task: once headlines are over 12 hours old it refreshes the ticker on the form's
        /// thread, with Invoke waiting until that is done, and does so on every run while they stay
        /// stale.
        /// </summary>
        private void CheckExpiredNews()
        {
            DateTime staleAfter = NewsSettings.DateLastUpdated.AddHours(12.0);
            if (DateTime.Now > staleAfter && NewsSettings.DateLastUpdated != DateTime.MinValue)
            {
                Invoke(delegateCheckNews);
            }
        }

        /// <summary>
        /// Invoke target for AutoUpdate; the null EventArgs flags the refresh as automatic.
        /// </summary>
        private void DoUpdateAll()
        {
            menuItemUpdate_Click(this, null);
        }

        /// <summary>
        /// Timed task. Skipped when auto-update is off, and on a Pocket PC during the first 30
        /// seconds after midnight. The next run time comes from NextAutoUpdate in the shared
        /// registry key; an empty, unparsable or matching placeholder value leaves MinValue and
        /// nothing runs.
        /// </summary>
        private void AutoUpdate()
        {
            if (ExpressSettings.AutoUpdateType == ExpressSettings.AutoUpdateTypes.None)
            {
                return;
            }
            DateTime now = DateTime.Now;
            if (Configuration.IsPocketPC && now.Hour == 0 && now.Minute == 0 && now.Second < 30)
            {
                return;
            }
            DateTime nextAutoUpdate = DateTime.MinValue;
            Microsoft.Win32.RegistryKey expressKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Dranerel\\Express");
            if (expressKey != null)
            {
                string nextRunText = (string)expressKey.GetValue("NextAutoUpdate", string.Empty);
                expressKey.Close();
                try
                {
                    if (nextRunText != string.Empty)
                    {
                        nextAutoUpdate = DateTime.Parse(nextRunText);
                    }
                    // The parsed time is compared as text against this fixed string and treated as
                    // unset when it matches.
                    if (nextAutoUpdate.ToString().Equals("1/1/01 12:00:00 AM"))
                    {
                        nextAutoUpdate = DateTime.MinValue;
                    }
                }
                catch
                {
                }
            }
            if (!nextAutoUpdate.Equals(DateTime.MinValue) && DateTime.Now > nextAutoUpdate)
            {
                if (LogAutoUpdateCheck)
                {
                    Logging.Log($"Begin AutoUpdate... nxtrun={nextAutoUpdate}, Now={DateTime.Now}");
                }
                // Once the stored time has passed, say 10:00 checked at 10:01, the next time is
                // computed before the refresh runs, so the following check compares against the
                // new value.
                Utility.CalcNextAutoUpdateTime(bSetNotifyHandler: false);
                Invoke(delegateUpdateAll);
            }
            else if (LogAutoUpdateCheck)
            {
                Logging.Log($"autoupdate check, nxtrun={nextAutoUpdate}, Now={DateTime.Now}");
            }
        }

        /// <summary>
        /// Search service: when 411 may launch, runs the Answers search in mode 0 without
        /// ShowDialog and returns true if it ended in the PageOne view; otherwise result stays
        /// empty and false is returned.
        /// </summary>
        public bool Search(out string result)
        {
            bool result2 = false;
            result = string.Empty;
            if (ChannelManagement.CanLaunch("411"))
            {
                Answers.Forms.MainForm form = new Answers.Forms.MainForm(0);
                result = form.Search();
                result2 = (form.ViewType == Answers.Forms.MainForm.ViewTypes.PageOne);
            }
            return result2;
        }

        /// <summary>
        /// The map services share one pattern: with MAPS allowed, a new map form handles the
        /// request and true means it ended in the PageOne view.
        /// </summary>
        public bool MapAll(RalleNix.Server.MapAllData data)
        {
            bool result = false;
            if (ChannelManagement.CanLaunch("MAPS"))
            {
                RalleNix.Forms.MapRouteForm mapRouteForm = new RalleNix.Forms.MapRouteForm();
                RalleNix.Forms.MapRouteForm.ViewTypes viewTypes = mapRouteForm.MapAll(data);
                result = (viewTypes == RalleNix.Forms.MapRouteForm.ViewTypes.PageOne);
            }
            return result;
        }

        public bool MapLocation(string location, string cc)
        {
            bool result = false;
            if (ChannelManagement.CanLaunch("MAPS"))
            {
                RalleNix.Forms.MapRouteForm mapRouteForm = new RalleNix.Forms.MapRouteForm();
                RalleNix.Forms.MapRouteForm.ViewTypes viewTypes = mapRouteForm.MapAddress(location, cc);
                result = (viewTypes == RalleNix.Forms.MapRouteForm.ViewTypes.PageOne);
            }
            return result;
        }

        public bool DirectionsTo(string location, string cc)
        {
            bool result = false;
            if (ChannelManagement.CanLaunch("MAPS"))
            {
                RalleNix.Forms.MapRouteForm mapRouteForm = new RalleNix.Forms.MapRouteForm();
                RalleNix.Forms.MapRouteForm.ViewTypes viewTypes = mapRouteForm.RouteAddress(location, cc, isDest: true);
                result = (viewTypes == RalleNix.Forms.MapRouteForm.ViewTypes.PageOne);
            }
            return result;
        }

        public bool DirectionsFrom(string location, string cc)
        {
            bool result = false;
            if (ChannelManagement.CanLaunch("MAPS"))
            {
                RalleNix.Forms.MapRouteForm mapRouteForm = new RalleNix.Forms.MapRouteForm();
                RalleNix.Forms.MapRouteForm.ViewTypes viewTypes = mapRouteForm.RouteAddress(location, cc, isDest: false);
                result = (viewTypes == RalleNix.Forms.MapRouteForm.ViewTypes.PageOne);
            }
            return result;
        }

        public bool DisplayProduct(string ProductId)
        {
            return LoadProductForm(ProductId);
        }

        /// <summary>
        /// Opens the first category with a matching ID and returns true when the form closed in
        /// Extras or PageOne view, copying the form's Purchased flag; an unknown ID returns false
        /// with bPurchased false.
        /// </summary>
        public bool DisplayCategory(string CategoryId, out bool bPurchased)
        {
            bool result = false;
            bPurchased = false;
            CatalogCategory catalogCategory = null;
            foreach (CatalogCategory category in CatalogSettings.Instance.Categories)
            {
                if (category.ID.Equals(CategoryId))
                {
                    catalogCategory = category;
                    break;
                }
            }
            if (catalogCategory != null)
            {
                RalleNix.Forms.CatalogForm catalogForm = new RalleNix.Forms.CatalogForm(catalogCategory);
                ShowDialog(catalogForm);
                if (catalogForm.ViewType == RalleNix.Forms.CatalogForm.ViewTypes.Extras || catalogForm.ViewType == RalleNix.Forms.CatalogForm.ViewTypes.PageOne)
                {
                    result = true;
                }
                bPurchased = catalogForm.Purchased;
            }
            return result;
        }

        /// <summary>
        /// Shows the not-available notice once per expired alert in the list, then opens the alerts
        /// form; always returns false.
        /// </summary>
        public bool DisplayAlert(string messageId)
        {
            List<AlertItem> items = AlertSettings.Instance.Items;
            foreach (AlertItem alertItem in items)
            {
                if (alertItem.IsExpired())
                {
                    MessageBox.Show(PageOne.Data.Strings.AlertNotAvailable);
                }
            }
            AlertsForm form = new AlertsForm();
            ShowDialog(form);
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout with every control hidden; MainForm_Load reveals them through
        /// TabControl_TabItemSelected and ShowControls. KeyPreview lets the form's key handlers see
        /// keys before the focused control does.
        /// </summary>
        private void InitializeComponent()
        {
            mainMenu1 = new MainMenu();
            menuItemUpdate = new MenuItem();
            menuItemMenu = new MenuItem();
            menuItemBlog = new MenuItem();
            menuShare = new MenuItem();
            menuItemUpgradeCheck = new MenuItem();
            menuShareSeparator = new MenuItem();
            menuSettings = new MenuItem();
            menuItemAbout = new MenuItem();
            menuItemHelp = new MenuItem();
            menuItem6 = new MenuItem();
            menuExit = new MenuItem();
            panel1 = new System.Windows.Forms.Panel();
            Grid = new RalleNix.Controls.TuxedoGrid();
            TabControl = new PageOne.Controls.PageOneTabControl();
            CommandBar = new RalleNix.Controls.TuxedoCommandBar();
            TitleBar = new RalleNix.Controls.TuxedoTitleBar();
            NewsTicker = new RalleNix.Controls.VerticalTickerControl();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // CommandBar
            // 
            CommandBar.Dock = DockStyle.Bottom;
            CommandBar.Location = new Point(0, 248);
            CommandBar.Name = "CommandBar";
            CommandBar.Size = new Size(240, 20);
            CommandBar.TabIndex = 1;
            CommandBar.Visible = false;
            // 
            // mainMenu1
            // 
            mainMenu1.MenuItems.Add(menuItemUpdate);
            mainMenu1.MenuItems.Add(menuItemMenu);
            // 
            // menuItemUpdate
            // 
            menuItemUpdate.Click += new EventHandler(menuItemUpdate_Click);
            // 
            // menuItemMenu
            // 
            menuItemMenu.MenuItems.Add(menuItemBlog);
            menuItemMenu.MenuItems.Add(menuShare);
            menuItemMenu.MenuItems.Add(menuItemUpgradeCheck);
            menuItemMenu.MenuItems.Add(menuShareSeparator);
            menuItemMenu.MenuItems.Add(menuSettings);
            menuItemMenu.MenuItems.Add(menuItemAbout);
            menuItemMenu.MenuItems.Add(menuItemHelp);
            menuItemMenu.MenuItems.Add(menuItem6);
            menuItemMenu.MenuItems.Add(menuExit);
            // 
            // menuItemBlog
            // 
            menuItemBlog.Click += new EventHandler(menuItemBlog_Click);
            // 
            // menuShare
            // 
            menuShare.Click += new EventHandler(menuShare_Click);
            // 
            // menuItemUpgradeCheck
            // 
            menuItemUpgradeCheck.Click += new EventHandler(menuItemUpgradeCheck_Click);
            // 
            // menuShareSeparator
            // 
            menuShareSeparator.Text = "-";
            // 
            // menuSettings
            // 
            menuSettings.Click += new EventHandler(menuSettings_Click);
            // 
            // menuItemAbout
            // 
            menuItemAbout.Click += new EventHandler(menuItemAbout_Click);
            // 
            // menuItemHelp
            // 
            menuItemHelp.Click += new EventHandler(menuItemHelp_Click);
            // 
            // menuItem6
            // 
            menuItem6.Text = "-";
            // 
            // menuExit
            // 
            menuExit.Click += new EventHandler(menuExit_Click);
            // 
            // panel1
            // 
            panel1.Controls.Add(Grid);
            panel1.Controls.Add(TabControl);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 56);
            panel1.Name = "panel1";
            panel1.Size = new Size(240, 192);
            // 
            // Grid
            // 
            Grid.Dock = DockStyle.Fill;
            Grid.Location = new Point(18, 0);
            Grid.Name = "Grid";
            Grid.Size = new Size(222, 192);
            Grid.TabIndex = 1;
            Grid.Visible = false;
            // 
            // TabControl
            // 
            TabControl.Dock = DockStyle.Left;
            TabControl.Location = new Point(0, 0);
            TabControl.Name = "TabControl";
            TabControl.Size = new Size(18, 192);
            TabControl.TabIndex = 0;
            TabControl.Visible = false;
            // 
            // TitleBar
            // 
            TitleBar.Dock = DockStyle.Top;
            TitleBar.Location = new Point(0, 0);
            TitleBar.Name = "TitleBar";
            TitleBar.Size = new Size(240, 30);
            TitleBar.TabIndex = 0;
            TitleBar.Visible = false;
            // 
            // NewsTicker
            // 
            NewsTicker.Dock = DockStyle.Top;
            NewsTicker.Location = new Point(0, 30);
            NewsTicker.Name = "NewsTicker";
            NewsTicker.Size = new Size(240, 26);
            NewsTicker.TabIndex = 0;
            NewsTicker.Visible = false;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScroll = true;
            ClientSize = new Size(240, 268);
            Controls.Add(panel1);
            Controls.Add(CommandBar);
            Controls.Add(NewsTicker);
            Controls.Add(TitleBar);
            KeyPreview = true;
            Menu = mainMenu1;
            Name = "MainForm";
            Closing += new CancelEventHandler(MainForm_Closing);
            KeyUp += new KeyEventHandler(MainForm_KeyUp);
            KeyDown += new KeyEventHandler(Form1_KeyDown);
            Load += new EventHandler(MainForm_Load);
            panel1.ResumeLayout(false);
            ResumeLayout(false);

        }

        /// <summary>
        /// Signature HandleShellMessage is called through when ShowDialog or HomeScreenMessage
        /// queue it with BeginInvoke.
        /// </summary>
        public delegate void ShellMessageDelegate(nint WParam, nint LParam);

        /// <summary>
        /// PageOneGrid is 0 and ExtrasGrid 1, matching the tab indices, because
        /// ProxyControl_ProxyRequestCompleted passes the value as a tab ID; INVALID marks an alias
        /// LoadChannelForm does not know.
        /// </summary>
        private enum GridTypes
        {
            PageOneGrid,
            ExtrasGrid,
            INVALID
        }

        /// <summary>
        /// Pairs a plugin alias, used to look up the registered plugin, with the command its tile
        /// sends.
        /// </summary>
        private struct GRIDITEM
        {
            public string alias;

            public int cmd;

            public GRIDITEM(string alias, int cmd)
            {
                this.alias = alias;
                this.cmd = cmd;
            }
        }

        /// <summary>
        /// Parameterless delegate used for both the auto-update and the expired-news callbacks.
        /// </summary>
        private delegate void DelegateUpdateAll();

        /// <summary>
        /// Shell message WParam values, starting at 1: News 1, Weather 2, Stocks 3.
        /// </summary>
        private enum LaunchChannel
        {
            Channel_News = 1,
            Channel_Weather,
            Channel_Stocks
        }

        /// <summary>
        /// Hidden message window that receives launch requests. With a child form open it parks
        /// WParam and LParam on the form and closes all child forms, so ShowDialog replays the
        /// request on return; on the home screen it activates the form and queues
        /// HandleShellMessage straight away.
        /// </summary>
        private class HomeScreenMessage : Microsoft.WindowsCE.Forms.MessageWindow
        {

            protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg)
            {
                switch (msg.Msg)
                {
                    case MainForm.WM_CUSTOMMSG:
                        if (PageOne.Forms.MainForm.Instance.curForm != null)
                        {
                            PageOne.Forms.MainForm.Instance.WParam = msg.WParam;
                            PageOne.Forms.MainForm.Instance.LParam = msg.LParam;
                            // Closing the child lets its ShowDialog call return, where the parked
                            // WParam is seen and replayed.
                            PageOne.Forms.MainForm.Instance.curForm.CloseAllForms();
                            PageOne.Forms.MainForm.Instance.Activate();
                        }
                        else
                        {
                            PageOne.Forms.MainForm.Instance.Activate();

                            object[] args = new object[2]
                            {
                                msg.WParam,
                                msg.LParam
                            };

                            PageOne.Forms.MainForm.Instance.BeginInvoke(new PageOne.Forms.MainForm.ShellMessageDelegate(PageOne.Forms.MainForm.Instance.HandleShellMessage), args);
                        }
                        break;
                }
                // Every message, handled or not, goes on to the base window procedure.
                base.WndProc(ref msg);
            }
        }
    }
}
