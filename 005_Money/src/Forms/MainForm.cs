/*
 * Hosts every Money view on one form and switches between them. SetViewType hides all views, then
 * shows one view, builds its command bar and menu, and moves focus to it. Forward moves go through
 * vType, which pushes the current view on CallStack. Back closes the form, and MainForm_Closing
 * pops the previous view and cancels the close until it pops PageOne. HandleUpdate runs one
 * request at a time through a progress control; when it completes, the response is processed, the
 * banner rebuilt and the views refreshed. Arrow keys pass focus between the banner, the current
 * view and the command bar.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using RalleNix.Controls;
using RalleNix.Data;
using RalleNix.Server.Supercall;
using RalleNix.Miscellaneous;
using RalleNix.Forms;
using RalleNix.Server;
using RalleNix.Interfaces;
using RalleNix.Handler_Support;
using Money.Data;
using Money.Handler_Support;
using Money.UserControls;

namespace Money.Forms
{
    /// <summary>
    /// The Money channel: the entry list, the portfolio with its index ticker, a stock's detail, the
    /// symbol entry, the market, business and Scott Burns story lists and the story viewer. Every
    /// view sits directly on the form, because the views find the form as their Parent.
    /// </summary>
    public class MainForm : RalleNix.Forms.BaseForm
    {
        public static string ChannelTitle = "Express Money";

        /// <summary>
        /// Each value from ENTRY to STORY has its own case in SetViewType. PageOne and Extras have
        /// none: they are markers that MainForm_Closing tests to let the form really close. NONE is
        /// the value before the first view is set.
        /// </summary>
        public enum ViewTypes
        {
            ENTRY,
            STOCK_MAIN,
            STOCK_DETAIL,
            ADD_EDIT_STOCK,
            MKT_NEWS,
            BUSINESS_NEWS,
            SCOTT_BURNS,
            STORY,
            PageOne,
            Extras,
            NONE
        };

        /// <summary>
        /// Assigned at the end of SetViewType. menuPageOne_Click and AdsBanner_EventTickerClicked
        /// assign it directly, only to steer MainForm_Closing.
        /// </summary>
        public ViewTypes ViewType = ViewTypes.NONE;

        /// <summary>
        /// Set before the form is shown (PageOne passes one of MoneySettings.Instance.Items): the
        /// form then opens on that stock's detail.
        /// </summary>
        public StockItem InitialStock = null;

        /// <summary>
        /// Non-null while an update runs; every action that starts a request returns early while it
        /// is set.
        /// </summary>
        private ProxyServerProgressControl ProxyControl = null;
        /// <summary>
        /// The view the running update was asked for.
        /// </summary>
        private ViewTypes UpdateView = ViewTypes.NONE;
        /// <summary>
        /// True while the symbol entry adds symbols, false while it edits the selected one.
        /// </summary>
        private bool AddingStock = true;

        /// <summary>
        /// Its items are rebuilt by SetViewType for each view. A click goes through
        /// CommandBar_CommandBarItemClicked to the same handlers the menu items use.
        /// </summary>
        private TuxedoCommandBar CommandBar = new TuxedoCommandBar();
        private TuxedoTitleBar TitleBar = new TuxedoTitleBar();
        /// <summary>
        /// The top stop of the arrow-key focus ring. UpdateAdBanner decides whether it is visible.
        /// </summary>
        private VerticalTickerControl AdsBanner = new VerticalTickerControl();

        /// <summary>
        /// Views to step back to. vType pushes the view being left, and MainForm_Closing pops one
        /// per Back. MainForm_Load puts PageOne at the bottom.
        /// </summary>
        private Stack<ViewTypes> CallStack = new Stack<ViewTypes>();

        private EntryControl Entry = new EntryControl();
        private StockMainView StockView = new StockMainView();
        private TickerControl Ticker = new TickerControl();
        private StockTickerHandler TickerHandler = new StockTickerHandler();
        /// <summary>
        /// A story viewer used for the stock detail; StockDetailHandler supplies its content.
        /// </summary>
        private StoryViewerControl StockDetail = new StoryViewerControl();
        /// <summary>
        /// ShowSelectedStock sets its Stock from the portfolio's selected item.
        /// </summary>
        private StockDetailHandler StockDetailHandler = new StockDetailHandler();
        private AddEditStock AddEdit = new AddEditStock();

        /// <summary>
        /// Created in the constructor because it needs the list. The three news views share this
        /// one list; SetViewType swaps its CategoryItem and Stories.
        /// </summary>
        private StoryListHandler StoryListHandler;
        private RenderedListControl StoryList = new RenderedListControl();
        private StoryViewerControl StoryViewer = new StoryViewerControl();
        private StoryHandler StoryViewerHandler = new StoryHandler();

        /// <summary>
        /// Command bar ids, mapped to menu handlers in CommandBar_CommandBarItemClicked.
        /// CMDBAR_CANCEL goes to the same handler as CMDBAR_BACK.
        /// </summary>
        private const int CMDBAR_PAGEONE = 1;
        private const int CMDBAR_UPDATE = 2;
        private const int CMDBAR_SETTINGS = 3;
        private const int CMDBAR_BACK = 4;
        private const int CMDBAR_ADD = 5;
        private const int CMDBAR_DELETE = 6;
        private const int CMDBAR_SAVE = 7;
        private const int CMDBAR_CANCEL = 8;

        /// <summary>
        /// The control that receives arrow keys, Enter and other keys in MainForm_KeyDown. The form
        /// tracks it itself, apart from WinForms focus.
        /// </summary>
        protected ISupportTabbing activeControl = null;

        /// <summary>
        /// The previous control loses focus before the new one gets it. The value must not be null.
        /// </summary>
        protected new ISupportTabbing ActiveControl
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

        /// <summary>
        /// mainMenuBack is shared by the stock detail, the three news lists and the story view.
        /// mainMenuEdit has only Save and Cancel.
        /// </summary>
        private System.Windows.Forms.MainMenu mainMenuEntry;
        private System.Windows.Forms.MainMenu mainMenuPortfolio;
        private System.Windows.Forms.MainMenu mainMenuBack;
        private System.Windows.Forms.MainMenu mainMenuEdit;

        /// <summary>
        /// The views are added before the bars because WinForms docks the last added control first:
        /// the title bar sits on top, then the banner, then the ticker, and the Fill views take the
        /// rest above the command bar.
        /// </summary>
        public MainForm()
        {
            // Builds the four menus and hooks the form events before any view exists.
            InitializeComponent();

            HelpURL = Constants.MoneyHelp;

            // The portfolio and settings come from the cache here. They are written back only in
            // MainForm_Closing, when the form really closes.
            MoneySettings.Instance.LoadFromCache();
            // The entry rows were built at field initialisation, before the settings were read.
            this.Entry.UpdateAvailableItems();

            this.Entry.Dock = DockStyle.Fill;
            this.Controls.Add(this.Entry);

            this.StockView.Dock = DockStyle.Fill;
            this.Controls.Add(this.StockView);

            this.StockDetail.Dock = DockStyle.Fill;
            this.Controls.Add(this.StockDetail);

            this.AddEdit.Dock = DockStyle.Fill;
            // Taps in the symbol editor's fields report here, so OnCustomFormChangeFocus can make
            // the tapped control the active one.
            this.AddEdit.rcEditStock.CustomFormChangeFocus += new CustomFormChangeFocus(this.OnCustomFormChangeFocus);
            this.Controls.Add(this.AddEdit);

            this.StoryListHandler = new StoryListHandler(this.StoryList);
            this.StoryList.Dock = DockStyle.Fill;
            this.StoryList.SupportRenderedListHandler = this.StoryListHandler;
            // Picking a story opens it in the STORY view; see StoryList_ListItemSelected.
            this.StoryList.ListItemSelected += new ListItemSelected(this.StoryList_ListItemSelected);
            this.Controls.Add(this.StoryList);

            this.StoryViewer.Dock = DockStyle.Fill;
            this.Controls.Add(this.StoryViewer);

            this.CommandBar.Dock = DockStyle.Bottom;
            this.Controls.Add(this.CommandBar);

            // The index ticker of the portfolio view; it scrolls from here on and is shown with
            // the portfolio only.
            this.Ticker.Dock = DockStyle.Top;
            this.Ticker.Size = new Size(240, 18);
            this.Ticker.SupportTickerHandler = this.TickerHandler;
            this.Controls.Add(this.Ticker);
            this.Ticker.StartTicker();

            // A click runs the ad's action; a change of the shown message records an impression.
            this.AdsBanner.EventTickerClicked += new EventTickerClicked(AdsBanner_EventTickerClicked);
            this.AdsBanner.EventTickerChanged += new EventTickerChanged(AdsBanner_EventTickerChanged);
            this.AdsBanner.Dock = DockStyle.Top;
            this.AdsBanner.Size = new Size(240, 26);
            this.Controls.Add(this.AdsBanner);

            this.TitleBar.Dock = DockStyle.Top;
            this.Controls.Add(this.TitleBar);
            Utility.InitializeTitleBarCommandBar(TitleBar, CommandBar, this, Strings.ExpressStocks);
            this.CommandBar.CommandBarItemClicked += new CommandBarItemClicked(CommandBar_CommandBarItemClicked);

            ChannelManagement.TrackAction("MONEY", "OPEN_CHANNEL");
        }

        /// <summary>
        /// The forward-navigation path: the current view is pushed, so Back returns to it.
        /// MainForm_Load, MainForm_Closing and CloseEx call SetViewType directly, so they add no
        /// history.
        /// </summary>
        public ViewTypes vType
        {
            set
            {
                this.CallStack.Push(this.ViewType);
                this.SetViewType(value);
            }
        }

        /// <summary>
        /// Starts the update of quotes and money news (MoneySettings.UpdateAll) unless one is
        /// running. updateView is the view it was asked for: when that is the stock detail, the
        /// selected stock opens once it has data.
        /// </summary>
        public void HandleUpdate(ViewTypes updateView)
        {
            // Only one update at a time. A second call while one runs is ignored, and UpdateView
            // keeps the first request's view.
            if (this.ProxyControl != null) return;

            SupercallProxyServer ps = new SupercallProxyServer();
            // The server is handed to MoneySettings.UpdateAll before the progress control takes
            // it.
            MoneySettings.Instance.UpdateAll(ps);
            this.UpdateView = updateView;

            this.ProxyControl = new ProxyServerProgressControl(ps);
            this.ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(this.ProxyControl_ProxyRequestCompleted);
            this.ProxyControl.Dock = DockStyle.Bottom;
            // Added last, so it docks first and takes the bottom edge, with the command bar above
            // it.
            this.Controls.Add(this.ProxyControl);
        }

        private void ProxyControl_ProxyRequestCompleted(object sender)
        {
            // The server is read from the progress control before the control is disposed.
            SupercallProxyServer ps = (SupercallProxyServer)this.ProxyControl.ProxyServer;

            // Clearing ProxyControl allows updates, the settings dialog, PageOne and a real close
            // again.
            this.Controls.Remove(this.ProxyControl);
            this.ProxyControl.Dispose();
            this.ProxyControl = null;

            // A null stream means no response arrived; the views stay as they were.
            if (ps.dataStream != null)
            {
                ps.ProcessResponse();
                this.UpdateAdBanner();
                this.InvalidateAll();

                // The detail opens only if the form is now on the portfolio and the selected stock
                // has data. If the user is elsewhere, nothing opens. vType pushes STOCK_MAIN, so
                // Back returns to the portfolio.
                if (this.UpdateView == ViewTypes.STOCK_DETAIL && this.ViewType == ViewTypes.STOCK_MAIN)
                {
                    StockItem item = this.StockView.StockListHandler.GetSelectedItem() as StockItem;
                    if (item != null && item.HasData())
                    {
                        this.vType = ViewTypes.STOCK_DETAIL;
                    }
                }
            }
        }

        /// <summary>
        /// An update replaces the quotes and stories, so the views take them again.
        /// </summary>
        private void InvalidateAll()
        {
            this.Entry.Refresh();
            this.StockView.Refresh();
            // The ticker's image is rebuilt before it is invalidated, so the repaint shows the new
            // values.
            this.Ticker.RefreshImage();
            this.Ticker.Invalidate();

            // Reassigning the handler makes the open detail view take the new quote.
            if (this.ViewType == ViewTypes.STOCK_DETAIL)
            {
                this.ShowSelectedStock();
            }

            // Only a visible list fetches its stories again. A hidden news view gets them from
            // SetViewType when it is next shown.
            if (this.StoryList.Visible)
            {
                this.StoryListHandler.Stories = GetStories(this.StoryListHandler.CategoryItem);
                this.StoryList.Invalidate();
            }
        }

        private void ShowSelectedStock()
        {
            this.StockDetailHandler.Stock = this.StockView.StockListHandler.GetSelectedItem() as StockItem;
            this.StockDetail.SupportStoryViewer = this.StockDetailHandler;
            this.StockDetail.Invalidate();
        }

        /// <summary>
        /// The category of a news view; the ids are the ones the feeds deliver (MARKETS and BUSINESS
        /// in ProxyAP, BURNS in ProxyUClick).
        /// </summary>
        private static CategoryItem GetCategory(ViewTypes viewType)
        {
            // The default branch serves SCOTT_BURNS and any other value. Example: BUSINESS_NEWS
            // gives the id "BUSINESS", which GetStories reads from ProxyAP.
            switch (viewType)
            {
                case ViewTypes.MKT_NEWS:
                    return new CategoryItem(Strings.MarketNews, "ExpressResources.Money.marketnews_small.png",
                        "ExpressResources.Money.marketnews_small.png", "MARKETS");
                case ViewTypes.BUSINESS_NEWS:
                    return new CategoryItem(Strings.BusinessFinancialNews, "ExpressResources.Money.business_small.png",
                        "ExpressResources.Money.business_small.png", "BUSINESS");
                default:
                    return new CategoryItem(Strings.ScottBurnsColumns, "ExpressResources.Money.scottburns_small.png",
                        "ExpressResources.Money.scottburns_small.png", "BURNS");
            }
        }

        private static List<NewsItem> GetStories(CategoryItem category)
        {
            // "BURNS" is the only id read from ProxyUClick; every other id is read from ProxyAP.
            if (category.CategoryID == "BURNS")
            {
                return MoneySettings.Instance.ProxyUClick.GetItemsForCategory(category.CategoryID);
            }
            return MoneySettings.Instance.ProxyAP.GetItemsForCategory(category.CategoryID);
        }

        private void StoryList_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            // A row that is not a NewsItem opens nothing.
            NewsItem item = e.Item as NewsItem;

            if (item != null)
            {
                this.StoryViewerHandler.Story = item;
                // The viewer gets the list's category as well as the story.
                this.StoryViewerHandler.Category = this.StoryListHandler.CategoryItem;
                this.StoryViewer.SupportStoryViewer = this.StoryViewerHandler;
                // vType pushes the news view, so Back returns to the same list.
                this.vType = ViewTypes.STORY;
            }
        }

        private void OnCustomFormChangeFocus(object sender, CustomFormChangeFocusArgs e)
        {
            // A null item is skipped, because the ActiveControl setter calls SetFocus on the
            // value.
            if (e.Item != null)
                this.ActiveControl = e.Item;
        }

        /// <summary>
        /// Every view and the command bar are hidden first, and each case shows only its own.
        /// PageOne has no case, so it leaves everything hidden. ViewType is assigned after the
        /// switch.
        /// </summary>
        private void SetViewType(ViewTypes viewType)
        {
            this.Entry.Visible = false;
            // The ticker is hidden here, so only the STOCK_MAIN case shows it. The title bar and
            // ads banner are left as they are.
            this.Ticker.Visible = false;
            this.StockView.Visible = false;
            this.StockDetail.Visible = false;
            this.AddEdit.Visible = false;
            this.StoryList.Visible = false;
            this.StoryViewer.Visible = false;
            this.CommandBar.Visible = false;
            // Each case adds its own items. A view without a case (PageOne, Extras, NONE) ends
            // with an empty, hidden bar.
            this.CommandBar.CmdBarItems.Clear();

            switch (viewType)
            {
                case ViewTypes.ENTRY:
                    base.Menu = this.mainMenuEntry;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Settings, CMDBAR_SETTINGS));
                    // The bar follows the toolbar setting. When it is off, MainForm_KeyDown never
                    // moves focus to it, because it checks Visible.
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    this.Entry.Visible = true;
                    this.ActiveControl = this.Entry;
                    break;

                case ViewTypes.STOCK_MAIN:
                    base.Menu = this.mainMenuPortfolio;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.New, CMDBAR_ADD));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Delete, CMDBAR_DELETE));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    this.Ticker.Visible = true;
                    this.StockView.Visible = true;
                    this.ActiveControl = this.StockView;
                    break;

                case ViewTypes.STOCK_DETAIL:
                    base.Menu = this.mainMenuBack;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    // The detail handler is set before the view becomes visible, so the first
                    // paint shows the selected stock.
                    this.ShowSelectedStock();
                    this.StockDetail.Visible = true;
                    this.ActiveControl = this.StockDetail;
                    break;

                case ViewTypes.ADD_EDIT_STOCK:
                    base.Menu = this.mainMenuEdit;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Save, CMDBAR_SAVE));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Cancel, CMDBAR_CANCEL));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    this.AddEdit.Visible = true;
                    // Focus goes to the edit control inside AddEdit, which takes the arrow keys.
                    this.ActiveControl = this.AddEdit.rcEditStock;
                    break;

                case ViewTypes.MKT_NEWS:
                case ViewTypes.BUSINESS_NEWS:
                case ViewTypes.SCOTT_BURNS:
                    base.Menu = this.mainMenuBack;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    // A new CategoryItem is built each time, and its stories are read when the
                    // view is entered.
                    this.StoryListHandler.CategoryItem = GetCategory(viewType);
                    this.StoryListHandler.Stories = GetStories(this.StoryListHandler.CategoryItem);
                    this.StoryList.Visible = true;
                    this.ActiveControl = this.StoryList;
                    break;

                case ViewTypes.STORY:
                    base.Menu = this.mainMenuBack;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                    this.StoryViewer.Visible = true;
                    this.ActiveControl = this.StoryViewer;
                    break;
            }

            this.ViewType = viewType;
            // Re-activates the form after the switch.
            base.Activate();
        }

        /// <summary>
        /// Gives focus back to the current view without rebuilding it. It is used after dialogs and
        /// when focus leaves the banner or command bar. Views without a case leave focus unchanged.
        /// </summary>
        private void SetActiveControlByViewType()
        {
            switch (this.ViewType)
            {
                case ViewTypes.ENTRY:
                    this.ActiveControl = this.Entry;
                    break;
                case ViewTypes.STOCK_MAIN:
                    this.ActiveControl = this.StockView;
                    break;
                case ViewTypes.STOCK_DETAIL:
                    this.ActiveControl = this.StockDetail;
                    break;
                case ViewTypes.ADD_EDIT_STOCK:
                    this.ActiveControl = this.AddEdit.rcEditStock;
                    break;
                case ViewTypes.MKT_NEWS:
                case ViewTypes.BUSINESS_NEWS:
                case ViewTypes.SCOTT_BURNS:
                    this.ActiveControl = this.StoryList;
                    break;
                case ViewTypes.STORY:
                    this.ActiveControl = this.StoryViewer;
                    break;
            }
        }

        /// <summary>
        /// Arrow keys move focus around a ring: the banner at the top, the current view in the
        /// middle and the command bar at the bottom, when the focused control cannot move any
        /// further itself. KeyPreview lets the form see keys before the child controls do.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Computed before any move: true while focus is in the view rather than on a bar.
            bool bView = (this.ActiveControl != CommandBar && this.ActiveControl != AdsBanner);

            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Left)
            {
                // The focused control tries to move first. Example: the portfolio at its top row
                // returns false for Up, so the banner takes focus if it is visible. On the banner,
                // Up fails and bView is false, so focus stays put.
                bool moved = (e.KeyCode == Keys.Up) ? this.ActiveControl.MoveUp() : this.ActiveControl.MoveLeft(false);
                if (!moved)
                {
                    if (this.ActiveControl == CommandBar)
                        this.SetActiveControlByViewType();
                    else if (bView && this.AdsBanner.Visible)
                        this.ActiveControl = AdsBanner;
                }
            }
            else if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Right)
            {
                bool moved = (e.KeyCode == Keys.Down) ? this.ActiveControl.MoveDown() : this.ActiveControl.MoveRight(false);
                if (!moved)
                {
                    // The mirror of the Up case: from the banner, Down returns focus to the view;
                    // from the view, it goes to the command bar if that is visible.
                    if (this.ActiveControl == AdsBanner)
                        this.SetActiveControlByViewType();
                    else if (bView && this.CommandBar.Visible)
                        this.ActiveControl = CommandBar;
                }
            }
            else if (e.KeyCode == Keys.Enter)
            {
                // Action's result is not used.
                this.ActiveControl.Action();
            }
            else
            {
                // Other keys go to the focused control; e.Handled is not set here.
                this.ActiveControl.HandleKey(e);
            }
        }

        private void CommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e)
        {
            // A tap on the bar moves focus to it first, so the arrow keys continue from there.
            if (this.ActiveControl != CommandBar) this.ActiveControl = CommandBar;

            switch (e.Item.ID)
            {
                case CMDBAR_PAGEONE:
                    this.menuPageOne_Click(this, null);
                    break;
                case CMDBAR_UPDATE:
                    this.menuUpdate_Click(this, null);
                    break;
                case CMDBAR_SETTINGS:
                    this.menuSettings_Click(this, null);
                    break;
                case CMDBAR_BACK:
                    this.menuBack_Click(this, null);
                    break;
                case CMDBAR_ADD:
                    this.menuAddSymbol_Click(this, null);
                    break;
                case CMDBAR_DELETE:
                    this.menuDeleteSymbol_Click(this, null);
                    break;
                case CMDBAR_SAVE:
                    this.menuSave_Click(this, null);
                    break;
                case CMDBAR_CANCEL:
                    // Cancel closes like Back. MainForm_Closing steps back to the previous view,
                    // and AddEdit.Save is never called.
                    this.menuBack_Click(this, null);
                    break;
            }
        }

        #region Banner

        /// <summary>
        /// The update status line first, then every cached banner ad. The banner is shown only when
        /// there is at least one ad besides the status line.
        /// </summary>
        private void UpdateAdBanner()
        {
            // With banner ads off, the banner is left untouched.
            if (ExpressSettings.ShowBannerAds)
            {
                List<ISupportGetTickerText> messages = new List<ISupportGetTickerText>();

                AdvertisingItem ad = new AdvertisingItem();
                AdvertisingCache.ResetBannerAds();

                // DateLastUpdated at MinValue means the data has never been updated.
                if (MoneySettings.Instance.DateLastUpdated == DateTime.MinValue)
                {
                    ad.adText = Strings.UpdateToGetLastest;
                }
                else
                {
                    // Month and day without leading zeros, then the 12-hour time with its AM/PM
                    // designator.
                    ad.adText = String.Format(Strings.UpdateFormat, MoneySettings.Instance.DateLastUpdated.ToString("M/d, hh:mm tt"));
                }

                messages.Add(ad);

                while ((ad = AdvertisingCache.GetNextBannerAd()) != null)
                {
                    messages.Add(ad);
                }

                // Example: the status line plus two cached ads gives 3 messages, so the banner is
                // shown. With no ads there is 1 message, and the banner is hidden.
                if (messages.Count > 1)
                {
                    this.AdsBanner.LoadMessageList(messages, true);
                    this.AdsBanner.Start();
                    this.AdsBanner.Visible = true;
                }
                else
                {
                    this.AdsBanner.Visible = false;
                }
            }
        }

        private void AdsBanner_EventTickerClicked(object sender, object key)
        {
            AdvertisingItem item = key as AdvertisingItem;

            if (item != null)
            {
                bool fClose = false;
                // The ad's action reports through fClose whether the form should close.
                item.Action(out fClose);

                if (fClose)
                {
                    // Extras makes Closing let the form close instead of stepping back.
                    this.ViewType = ViewTypes.Extras;
                    this.Close();
                }
                else
                {
                    base.Activate();
                }
            }
        }

        private void AdsBanner_EventTickerChanged(object sender, object key)
        {
            AdvertisingItem item = key as AdvertisingItem;

            if (item != null)
            {
                item.Impression();
            }
        }

        #endregion

        #region Form events

        private void MainForm_Load(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.Default;

            ViewTypes startupView = ViewTypes.ENTRY;
            if (this.InitialStock != null)
            {
                // The stock is selected in the portfolio list because ShowSelectedStock reads it
                // from that selection.
                this.StockView.StockListHandler.SetSelectedItem(this.InitialStock);
                startupView = ViewTypes.STOCK_DETAIL;
            }

            // The banner is built before the first view is shown.
            this.UpdateAdBanner();

            // PageOne sits at the bottom of the history as the exit marker; the startup view is
            // not pushed, so Back from a stock opened by PageOne leaves the form.
            this.CallStack.Push(ViewTypes.PageOne);
            this.SetViewType(startupView);

            Utility.AddMenuHack(this);
        }

        public override void CloseEx()
        {
            // Switching to PageOne hides every view and makes MainForm_Closing let the close
            // through instead of popping a view.
            this.SetViewType(ViewTypes.PageOne);
            base.CloseEx();
        }

        /// <summary>
        /// Back is done by closing the form: the previous view is popped and the close cancelled,
        /// until the popped entry is PageOne. The settings are saved only when the form really
        /// closes.
        /// </summary>
        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            bool fSave = true;

            switch (this.ViewType)
            {
                case ViewTypes.PageOne:
                case ViewTypes.Extras:
                    // While an update runs, exiting is refused and nothing is saved.
                    if (this.ProxyControl != null)
                    {
                        e.Cancel = true;
                        fSave = false;
                    }
                    break;

                default:
                    ViewTypes type = ViewTypes.PageOne;

                    // An empty stack counts as PageOne, so the form closes. Example: ENTRY, then
                    // the portfolio, then a detail leaves [PageOne, ENTRY, STOCK_MAIN]. Three
                    // Backs pop STOCK_MAIN, then ENTRY, then PageOne, which closes the form.
                    if (this.CallStack.Count > 0) type = this.CallStack.Pop();

                    // A running update does not stop a step back. The view is switched with
                    // SetViewType, so nothing is pushed again.
                    if (type != ViewTypes.PageOne)
                    {
                        this.SetViewType(type);
                        e.Cancel = true;
                        fSave = false;
                    }
                    break;
            }

            if (fSave)
            {
                this.AdsBanner.Stop();
                MoneySettings.Instance.SaveToCache();
            }
        }

        private void MainForm_Activated(object sender, System.EventArgs e)
        {
            // Configuration.IsAppActive follows the form's activation.
            Configuration.IsAppActive = true;
        }

        private void MainForm_Deactivate(object sender, System.EventArgs e)
        {
            Configuration.IsAppActive = false;
        }

        #endregion

        #region Menu Events

        private void menuUpdate_Click(object sender, EventArgs e)
        {
            this.HandleUpdate(this.ViewType);
        }

        /// <summary>
        /// After OK the entry rows follow the news settings.
        /// </summary>
        private void menuSettings_Click(object sender, EventArgs e)
        {
            // The settings dialog is not opened while an update runs.
            if (this.ProxyControl != null) return;

            MoneySettingsForm settingsForm = new MoneySettingsForm();
            if (settingsForm.ShowDialog() == DialogResult.OK)
            {
                this.Entry.UpdateAvailableItems();
            }
            // Focus returns to the current view after the modal dialog, whichever button closed
            // it.
            this.SetActiveControlByViewType();
            base.Activate();
        }

        private void menuAddSymbol_Click(object sender, EventArgs e)
        {
            // A null EditItem means a new symbol. AddingStock is read again when menuSave_Click
            // validates.
            this.AddingStock = true;
            this.AddEdit.EditItem = null;
            this.vType = ViewTypes.ADD_EDIT_STOCK;
        }

        private void menuEditSymbol_Click(object sender, EventArgs e)
        {
            StockItem item = this.StockView.StockListHandler.GetSelectedItem() as StockItem;
            // With no stock selected, there is nothing to edit.
            if (item == null) return;

            this.AddingStock = false;
            this.AddEdit.EditItem = item;
            this.vType = ViewTypes.ADD_EDIT_STOCK;
        }

        private void menuDeleteSymbol_Click(object sender, EventArgs e)
        {
            this.StockView.DeleteStock();
            this.Ticker.Invalidate();
        }

        /// <summary>
        /// New symbols must not be in the portfolio yet; an edited symbol may stay as it was. After
        /// saving, the form steps back to the portfolio and updates it.
        /// </summary>
        private void menuSave_Click(object sender, EventArgs e)
        {
            if (!this.AddEdit.Validate(this.AddingStock)) return;

            this.AddEdit.Save();
            // Close steps back through MainForm_Closing to the view pushed when the editor opened.
            // The update then asks for STOCK_MAIN, so completion opens no detail. If an update is
            // already running, HandleUpdate ignores this one.
            this.Close();
            this.HandleUpdate(ViewTypes.STOCK_MAIN);
        }

        private void menuBack_Click(object sender, EventArgs e)
        {
            // Back is a close; MainForm_Closing either steps back or lets the form close.
            base.Close();
        }

        private void menuPageOne_Click(object sender, EventArgs e)
        {
            // Refused while an update runs; MainForm_Closing would also cancel the exit.
            if (this.ProxyControl != null) return;

            // Set directly, so that Closing lets the form close instead of popping a view.
            this.ViewType = ViewTypes.PageOne;
            base.Close();
        }

        private void menuExpressSettings_Click(object sender, EventArgs e)
        {
            ExpressSettingsForm settingsForm = new ExpressSettingsForm();
            settingsForm.ShowDialog();
            // The toolbar setting is applied to the current bar at once.
            this.CommandBar.Visible = ExpressSettings.ShowToolbar;
            base.Activate();
        }

        private void menuAbout_Click(object sender, EventArgs e)
        {
            AboutForm about = new AboutForm();
            about.ShowDialog();
            base.Activate();
        }

        private void menuHelp_Click(object sender, EventArgs e)
        {
            Utility.ShowHelp(Constants.MoneyHelp);
        }

        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// A null click is used for separators ("-") and submenu headers.
        /// </summary>
        private static MenuItem NewMenuItem(string text, EventHandler click)
        {
            MenuItem item = new MenuItem();
            item.Text = text;
            if (click != null) item.Click += click;
            return item;
        }

        /// <summary>
        /// The Menu submenu shared by the views: the view's own items first, then PageOne, Express
        /// settings, About and Help.
        /// </summary>
        private MenuItem NewMainMenuItem(params MenuItem[] items)
        {
            MenuItem menu = NewMenuItem(SharedStrings.Menu, null);
            foreach (MenuItem item in items)
                menu.MenuItems.Add(item);
            // A separator between the view's own items and the shared ones.
            menu.MenuItems.Add(NewMenuItem("-", null));
            menu.MenuItems.Add(NewMenuItem(SharedStrings.PageOne, new EventHandler(this.menuPageOne_Click)));
            menu.MenuItems.Add(NewMenuItem(SharedStrings.ExpressSettings, new EventHandler(this.menuExpressSettings_Click)));
            menu.MenuItems.Add(NewMenuItem(SharedStrings.AboutExpress, new EventHandler(this.menuAbout_Click)));
            menu.MenuItems.Add(NewMenuItem(SharedStrings.Help, new EventHandler(this.menuHelp_Click)));
            return menu;
        }

        /// <summary>
        /// Builds the four soft-key menus and sets KeyPreview, so MainForm_KeyDown sees keys before
        /// the child controls. The form opens with mainMenuEntry until SetViewType sets the view's
        /// menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenuEntry = new System.Windows.Forms.MainMenu();
            this.mainMenuPortfolio = new System.Windows.Forms.MainMenu();
            this.mainMenuBack = new System.Windows.Forms.MainMenu();
            this.mainMenuEdit = new System.Windows.Forms.MainMenu();
            this.SuspendLayout();
            // 
            // mainMenuEntry
            // 
            this.mainMenuEntry.MenuItems.Add(NewMenuItem(SharedStrings.Update, new EventHandler(this.menuUpdate_Click)));
            this.mainMenuEntry.MenuItems.Add(NewMainMenuItem(
                NewMenuItem(Strings.StocksSettings, new EventHandler(this.menuSettings_Click))));
            // 
            // mainMenuPortfolio
            // 
            this.mainMenuPortfolio.MenuItems.Add(NewMenuItem(SharedStrings.Back, new EventHandler(this.menuBack_Click)));
            this.mainMenuPortfolio.MenuItems.Add(NewMainMenuItem(
                NewMenuItem(Strings.AddSymbol, new EventHandler(this.menuAddSymbol_Click)),
                NewMenuItem(Strings.EditSymbol, new EventHandler(this.menuEditSymbol_Click)),
                NewMenuItem(Strings.DeleteSymbol, new EventHandler(this.menuDeleteSymbol_Click)),
                NewMenuItem("-", null),
                NewMenuItem(SharedStrings.Update, new EventHandler(this.menuUpdate_Click)),
                NewMenuItem(Strings.StocksSettings, new EventHandler(this.menuSettings_Click))));
            // 
            // mainMenuBack
            // 
            this.mainMenuBack.MenuItems.Add(NewMenuItem(SharedStrings.Back, new EventHandler(this.menuBack_Click)));
            this.mainMenuBack.MenuItems.Add(NewMainMenuItem(
                NewMenuItem(SharedStrings.Update, new EventHandler(this.menuUpdate_Click))));
            // 
            // mainMenuEdit
            // 
            this.mainMenuEdit.MenuItems.Add(NewMenuItem(SharedStrings.Save, new EventHandler(this.menuSave_Click)));
            this.mainMenuEdit.MenuItems.Add(NewMenuItem(SharedStrings.Cancel, new EventHandler(this.menuBack_Click)));
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mainMenuEntry;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
