/*
 * Runs the Sports channel as one form that docks every view and shows one at a time. SetViewType
 * hides everything, then shows, reloads and builds the command bar for a single view. Forward
 * moves go through vType, which pushes the view being left onto CallStack. Back is a form close
 * that MainForm_Closing cancels after popping and restoring the previous view, until the PageOne
 * marker is reached. Server requests share one busy flag, ProxyControl: StartRequest sets it, and
 * each completion handler clears it through EndRequest (or inline for full stories), then reads
 * SportsCache or GameCache to decide what to show.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using RalleNix.Controls;
using RalleNix.Data;
using RalleNix.Forms;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Server;
using RalleNix.Server.Supercall;
using RalleNix.Handler_Support;
using Sports.Data;
using Sports.Handler_Support;
using Sports.UserControls;

namespace Sports.Forms
{
    /// <summary>
    /// The Sports channel. Every view is a control docked on this form and shown one at a time by
    /// SetViewType; moving forward pushes the view left behind, and closing the form steps back.
    /// </summary>
    public class MainForm : RalleNix.Forms.BaseForm
    {
        /// <summary>
        /// Every value except PageOne, Extras and NONE has a case in SetViewType that shows one
        /// view. PageOne and Extras act as exit markers that MainForm_Closing lets through. NONE is
        /// only the value before MainForm_Load shows ENTRY, and it is never pushed.
        /// </summary>
        public enum ViewTypes
        {
            ENTRY,
            SCOREBOARD,
            SCOREBOARDGAMES,
            SPORT,
            GAMEDETAILS,
            GAMESTORY,
            SPORTSNEWS,
            FEATURENEWS,
            STORY,
            RACINGENTRY,
            AUTORACINGNEWS,
            NASCARINSIDER,
            NASCARCUP,
            FORMULA1CUP,
            RACEDETAILS,
            DRIVERDETAILS,
            SETTINGS,
            PageOne,
            Extras,
            NONE
        };

        /// <summary>
        /// Normally changed through SetViewType. PageOne and Extras are assigned directly only to
        /// mark an intended close.
        /// </summary>
        public ViewTypes ViewType = ViewTypes.NONE;

        /// <summary>
        /// The league (or AUTO for racing) the entry view opened last; the league view, its game
        /// details and the league settings work on it.
        /// </summary>
        public SportsConstants.Sport _CurrentMode = SportsConstants.Sport.None;

        /// <summary>
        /// Non-null while a server request is in progress. Every action that starts a request
        /// returns early while it is set; each completion handler removes and clears it.
        /// </summary>
        private ProxyServerProgressControl ProxyControl = null;
        /// <summary>
        /// Its items are cleared and rebuilt on every SetViewType. Its visibility is reset from
        /// ExpressSettings.ShowToolbar each time a view is shown and after the express settings
        /// dialog closes.
        /// </summary>
        private TuxedoCommandBar CommandBar = new TuxedoCommandBar();
        private TuxedoTitleBar TitleBar = new TuxedoTitleBar();
        /// <summary>
        /// Filled only by UpdateAdBanner, at load and after an update that brings a reply.
        /// </summary>
        private VerticalTickerControl AdsBanner = new VerticalTickerControl();

        /// <summary>
        /// Back history of view types rather than views, so a popped entry is rebuilt from the
        /// caches by SetViewType. MainForm_Load seeds it with PageOne, vType pushes, and
        /// MainForm_Closing pops one entry per close.
        /// </summary>
        private Stack<ViewTypes> CallStack = new Stack<ViewTypes>();

        /// <summary>Built once the settings are loaded: its rows follow them.</summary>
        private EntryView EntryView;

        /// <summary>
        /// Lists the scoreboard categories. Picking one hands its sport to ScoreboardControl, which
        /// lists that category's games under SCOREBOARDGAMES.
        /// </summary>
        private RenderedListControl ScoreboardList = new RenderedListControl();
        private ScoreboardListHandler ScoreboardListHandler = new ScoreboardListHandler();
        private ScoreboardControl ScoreboardControl = new ScoreboardControl();

        private SportView SportView = new SportView();
        /// <summary>
        /// One control serves both GAMEDETAILS and GAMESTORY; the two view types differ only in
        /// their command bar buttons.
        /// </summary>
        private GameView GameView = new GameView();

        private RacingEntryView RacingEntryView = new RacingEntryView();
        /// <summary>
        /// Serves both NASCARCUP and FORMULA1CUP; SetViewType sets its NASCAR flag before Reload.
        /// </summary>
        private RacingCupView RacingCupView = new RacingCupView();
        /// <summary>
        /// Shows either series. LoadNascarRaceDetails or LoadFormulaRaceDetails sets its flag and
        /// event before it is shown.
        /// </summary>
        private RaceDetailsView RaceDetailsView = new RaceDetailsView();
        /// <summary>
        /// LoadNascarDriverDetails or LoadFormulaDriverDetails sets its series flag and driver
        /// index before showing it.
        /// </summary>
        private DriverProfileDetails DriverProfileDetails = new DriverProfileDetails();

        private RenderedListControl StoryList = new RenderedListControl();
        /// <summary>
        /// Created in the constructor rather than here, because it takes StoryList as an argument.
        /// </summary>
        private StoryListHandler StoryListHandler;
        private StoryViewerControl StoryViewer = new StoryViewerControl();
        /// <summary>
        /// Holds the selected story and its category. StoryList_ListItemSelected fills it, and the
        /// STORY case reads its Summary flag.
        /// </summary>
        private StoryHandler StoryViewerHandler = new StoryHandler();
        /// <summary>The news proxy the story list was filled from (ProxyAP or ProxyUCL).</summary>
        private NewsProxyServer StoryProxy = null;

        private SettingsView SettingsView = new SettingsView();

        /// <summary>
        /// These IDs are matched in CommandBar_CommandBarItemClicked and must stay distinct.
        /// </summary>
        private const int CMDBAR_PAGEONE = 1;
        private const int CMDBAR_UPDATE = 2;
        private const int CMDBAR_SETTINGS = 3;
        private const int CMDBAR_BACK = 4;
        private const int CMDBAR_STORY = 5;
        private const int CMDBAR_DETAILS = 6;
        private const int CMDBAR_FULLSTORY = 7;
        /// <summary>
        /// Offered only in the SETTINGS view, where it runs SaveSettings.
        /// </summary>
        private const int CMDBAR_SAVE = 8;

        /// <summary>
        /// Backing field. It is null until the first view is shown, and MainForm_KeyDown ignores
        /// keys until then.
        /// </summary>
        protected ISupportTabbing activeControl = null;

        /// <summary>
        /// Declared with new, so it hides Form.ActiveControl only where the static type is
        /// MainForm. Code reaching the form through the Control-typed base property does not see
        /// this value.
        /// </summary>
        protected new ISupportTabbing ActiveControl
        {
            get
            {
                return this.activeControl;
            }

            // The previous control loses focus before the new one gets it. The value must not be
            // null, since SetFocus is called on it.
            set
            {
                // Skipped on the first assignment, when nothing had focus yet.
                if (this.activeControl != null)
                {
                    this.activeControl.LoseFocus();
                }

                this.activeControl = value;
                this.activeControl.SetFocus();
            }
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenuSports;
        private System.Windows.Forms.MenuItem menuUpdate;
        private System.Windows.Forms.MenuItem menuMain;
        private System.Windows.Forms.MenuItem menuBack;
        private System.Windows.Forms.MenuItem menuSportsSettings;
        /// <summary>
        /// A separator: InitializeComponent sets its text to "-" and gives it no click handler.
        /// LocalizeForm leaves it alone.
        /// </summary>
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuPageOne;
        private System.Windows.Forms.MenuItem menuExpressSettings;
        private System.Windows.Forms.MenuItem menuAbout;
        private System.Windows.Forms.MenuItem menuHelp;

        /// <summary>
        /// The views are added before the bars because WinForms docks the last added control first.
        /// The Fill views take whatever space is left after the title bar, banner and command bar.
        /// </summary>
        public MainForm()
        {
            // Must come before LocalizeForm, which sets text on the menu items this creates.
            InitializeComponent();

            LocalizeForm();

            HelpURL = "sports.htm";

            // Only the SCOREBOARD part of SportsCache is loaded up front. The AUTO part is loaded
            // when a race is picked, and a league's part when one of its games is picked, in
            // ScoreboardControl_GameItemSelected.
            SportsSettings.Instance.LoadFromCache();
            SportsCache.Instance.LoadFromCache("SCOREBOARD");

            this.EntryView = new EntryView();
            AddView(this.EntryView);

            // The list draws and selects through its handler. Selections come back to
            // ScoreboardList_ListItemSelected, and only items that are ScoreboardCategory are
            // acted on.
            this.ScoreboardList.SupportRenderedListHandler = this.ScoreboardListHandler;
            this.ScoreboardList.ListItemSelected += new ListItemSelected(this.ScoreboardList_ListItemSelected);
            AddView(this.ScoreboardList);

            this.ScoreboardControl.GameItemSelected += new SBGameItemSelected(this.ScoreboardControl_GameItemSelected);
            AddView(this.ScoreboardControl);

            AddView(this.SportView);
            AddView(this.GameView);
            AddView(this.RacingEntryView);
            AddView(this.RacingCupView);
            AddView(this.RaceDetailsView);
            AddView(this.DriverProfileDetails);

            // The handler is bound both ways: it is built with the list, and the list is given the
            // handler.
            this.StoryListHandler = new StoryListHandler(this.StoryList);
            this.StoryList.SupportRenderedListHandler = this.StoryListHandler;
            this.StoryList.ListItemSelected += new ListItemSelected(this.StoryList_ListItemSelected);
            AddView(this.StoryList);
            AddView(this.StoryViewer);

            AddView(this.SettingsView);

            //
            // Command Bar
            //
            this.CommandBar.Dock = DockStyle.Bottom;
            // Added after all the views, so it is docked before them and the Fill views take only
            // what remains above it.
            this.Controls.Add(this.CommandBar);

            //
            // Banner at the top
            //
            this.AdsBanner.EventTickerClicked += new EventTickerClicked(AdsBanner_EventTickerClicked);
            // The Changed event counts an ad impression each time the ticker moves to an ad; the
            // Clicked event runs the ad's action.
            this.AdsBanner.EventTickerChanged += new EventTickerChanged(AdsBanner_EventTickerChanged);
            this.AdsBanner.Dock = DockStyle.Top;
            // With Dock set to Top, only the height of 26 takes effect; the width follows the
            // form.
            this.AdsBanner.Size = new Size(240, 26);
            this.Controls.Add(this.AdsBanner);

            //
            // Title Bar, added after the banner so it is docked first and sits above it.
            //
            this.TitleBar.Dock = DockStyle.Top;
            this.Controls.Add(this.TitleBar);
            Utility.InitializeTitleBarCommandBar(TitleBar, CommandBar, this, Strings.ExpressSports);
            this.CommandBar.CommandBarItemClicked += new CommandBarItemClicked(CommandBar_CommandBarItemClicked);

            // Recorded once per form construction, after every control is in place.
            ChannelManagement.TrackAction("SPORTS", "OPEN_CHANNEL");
        }

        /// <summary>
        /// Hidden and filling: only SetViewType shows a view.
        /// </summary>
        private void AddView(Control view)
        {
            view.Dock = DockStyle.Fill;
            view.Visible = false;
            this.Controls.Add(view);
        }

        /// <summary>
        /// Menu text comes from the shared and Sports string tables at run time.
        /// InitializeComponent sets no text except the separator's.
        /// </summary>
        private void LocalizeForm()
        {
            menuUpdate.Text = SharedStrings.Update;
            menuMain.Text = SharedStrings.Menu;
            menuBack.Text = SharedStrings.Back;
            menuSportsSettings.Text = Strings.SportsSettings;
            menuPageOne.Text = SharedStrings.PageOne;
            menuExpressSettings.Text = SharedStrings.ExpressSettings;
            menuAbout.Text = SharedStrings.AboutExpress;
            menuHelp.Text = SharedStrings.Help;
        }

        #region Views

        /// <summary>
        /// Write-only. Each forward move records the current view so that closing can step back to
        /// it. Calling SetViewType alone leaves the history untouched.
        /// </summary>
        public ViewTypes vType
        {
            set
            {
                // The push happens before SetViewType changes ViewType, so the entry is the view
                // being left. Entering the view already showing through vType would push it a
                // second time, and Back would then need two closes to leave it. ShowScoreboard and
                // ShowGameView check ViewType first so this does not happen.
                this.CallStack.Push(this.ViewType);
                this.SetViewType(value);
            }
        }

        /// <summary>
        /// Every view is hidden first and each case shows its own, fills it from the cache and
        /// builds the command bar. PageOne and Extras have no case, so they leave everything
        /// hidden. ViewType is assigned after the switch.
        /// </summary>
        private void SetViewType(ViewTypes viewType)
        {
            // Every view is hidden here; each case then shows at most one. SportView and
            // RacingCupView are hidden through their own SafeHide rather than Visible.
            this.EntryView.Visible = false;
            this.ScoreboardList.Visible = false;
            this.ScoreboardControl.Visible = false;
            this.SportView.SafeHide();
            this.GameView.Visible = false;
            this.RacingEntryView.Visible = false;
            this.RacingCupView.SafeHide();
            this.RaceDetailsView.Visible = false;
            this.DriverProfileDetails.Visible = false;
            this.StoryList.Visible = false;
            this.StoryViewer.Visible = false;
            this.SettingsView.Visible = false;
            this.CommandBar.Visible = false;
            // Each case adds only its own buttons, in the order its ids are given to
            // SetCommandBar. The bar stays hidden unless ShowView runs.
            this.CommandBar.CmdBarItems.Clear();

            switch (viewType)
            {
                case ViewTypes.ENTRY:
                    // Reloads before showing. After RebuildEntryView this is where the new
                    // EntryView first gets its rows.
                    this.EntryView.Reload();
                    SetCommandBar(CMDBAR_PAGEONE, CMDBAR_UPDATE, CMDBAR_SETTINGS);
                    ShowView(this.EntryView, this.EntryView);
                    break;

                case ViewTypes.SCOREBOARD:
                    this.ScoreboardListHandler.Reload();
                    SetCommandBar(CMDBAR_BACK, CMDBAR_UPDATE, CMDBAR_PAGEONE);
                    ShowView(this.ScoreboardList, this.ScoreboardList);
                    break;

                case ViewTypes.SCOREBOARDGAMES:
                    SetCommandBar(CMDBAR_BACK, CMDBAR_UPDATE, CMDBAR_PAGEONE);
                    ShowView(this.ScoreboardControl, this.ScoreboardControl);
                    break;

                case ViewTypes.SPORT:
                    // The league chosen last in the entry view, kept in _CurrentMode, is handed to
                    // the view before it is shown.
                    this.SportView.SportMode = this._CurrentMode;
                    SetCommandBar(CMDBAR_BACK, CMDBAR_UPDATE, CMDBAR_SETTINGS, CMDBAR_PAGEONE);
                    ShowView(this.SportView, this.SportView);
                    // once shown, so the panel showing is filled again from the cache
                    this.SportView.Reload();
                    break;

                case ViewTypes.GAMEDETAILS:
                    // Story here and Details in GAMESTORY each turn GameView to the other page.
                    // GameView then calls CheckGameViewStory or CheckGameViewDetails, which rerun
                    // SetViewType without a push to swap the buttons.
                    SetCommandBar(CMDBAR_BACK, CMDBAR_STORY, CMDBAR_PAGEONE);
                    ShowView(this.GameView, this.GameView);
                    break;

                case ViewTypes.GAMESTORY:
                    SetCommandBar(CMDBAR_BACK, CMDBAR_DETAILS, CMDBAR_PAGEONE);
                    ShowView(this.GameView, this.GameView);
                    break;

                case ViewTypes.SPORTSNEWS:
                    // Every news case goes through ShowStories, which reads the stories the proxy
                    // already holds and starts no request. SPORTSNEWS, FEATURENEWS and
                    // AUTORACINGNEWS read ProxyAP; NASCARINSIDER reads ProxyUCL.
                    ShowStories(SportsSettings.ProxyAP, "SPORTS", Strings.SportsNews, "ExpressResources.Sports.racing_news_large.png", "ExpressResources.Sports.racing_news_small.png");
                    break;

                case ViewTypes.FEATURENEWS:
                    // The title comes from SportsSettings rather than the Strings table.
                    ShowStories(SportsSettings.ProxyAP, "FEATURESSPORTS", SportsSettings.FeaturedNewsTitle, "ExpressResources.Sports.racing_news_large.png", "ExpressResources.Sports.racing_news_small.png");
                    break;

                case ViewTypes.AUTORACINGNEWS:
                    ShowStories(SportsSettings.ProxyAP, "AUTORACING", Strings.AutoRacingNews, "ExpressResources.Sports.racing_news_large.png", "ExpressResources.Sports.racing_news_small.png");
                    break;

                case ViewTypes.NASCARINSIDER:
                    ShowStories(SportsSettings.ProxyUCL, "NASCARINSIDER", Strings.NASCARInsider, "ExpressResources.Sports.nascar_insider.png", "ExpressResources.Sports.nascar_insider.png");
                    break;

                case ViewTypes.STORY:
                    // A story that is only a summary gets a Full button, which runs GetFullStory.
                    // After the full text arrives, this case runs again and the choice of buttons
                    // is made anew from the same flag.
                    if (this.StoryViewerHandler.Story.Summary)
                        SetCommandBar(CMDBAR_BACK, CMDBAR_FULLSTORY, CMDBAR_PAGEONE);
                    else
                        SetCommandBar(CMDBAR_BACK, CMDBAR_PAGEONE);
                    ShowView(this.StoryViewer, this.StoryViewer);
                    break;

                case ViewTypes.RACINGENTRY:
                    this.RacingEntryView.Reload();
                    SetCommandBar(CMDBAR_BACK, CMDBAR_UPDATE, CMDBAR_PAGEONE);
                    ShowView(this.RacingEntryView, this.RacingEntryView);
                    break;

                case ViewTypes.NASCARCUP:
                case ViewTypes.FORMULA1CUP:
                    // The flag must be set before Reload so the shared view loads the right
                    // series.
                    this.RacingCupView.NASCAR = (viewType == ViewTypes.NASCARCUP);
                    this.RacingCupView.Reload();
                    SetCommandBar(CMDBAR_BACK, CMDBAR_UPDATE, CMDBAR_PAGEONE);
                    ShowView(this.RacingCupView, this.RacingCupView);
                    break;

                case ViewTypes.RACEDETAILS:
                    SetCommandBar(CMDBAR_BACK, CMDBAR_PAGEONE);
                    ShowView(this.RaceDetailsView, this.RaceDetailsView);
                    // Repainted after showing, so it draws the event that the Load...RaceDetails
                    // method set just before.
                    this.RaceDetailsView.Invalidate();
                    break;

                case ViewTypes.DRIVERDETAILS:
                    SetCommandBar(CMDBAR_BACK, CMDBAR_PAGEONE);
                    ShowView(this.DriverProfileDetails, this.DriverProfileDetails);
                    this.DriverProfileDetails.Invalidate();
                    break;

                case ViewTypes.SETTINGS:
                    // Save runs SaveSettings; Back only closes, and nothing in this form writes
                    // the settings on that path.
                    SetCommandBar(CMDBAR_SAVE, CMDBAR_BACK);
                    ShowView(this.SettingsView, this.SettingsView);
                    break;
            }

            // Matches the two view types menuSportsSettings_Click acts on; from every other view
            // the menu item is disabled.
            this.menuSportsSettings.Enabled = (viewType == ViewTypes.ENTRY || viewType == ViewTypes.SPORT);
            // Set after the switch. For PageOne and Extras this leaves the marker that
            // MainForm_Closing looks for.
            this.ViewType = viewType;
            base.Activate();
        }

        /// <summary>
        /// Every case that shows a view ends here. This restores the command bar's visibility after
        /// SetViewType hid it, then gives the view focus so arrow keys reach it first.
        /// </summary>
        private void ShowView(Control view, ISupportTabbing tabbing)
        {
            this.CommandBar.Visible = ExpressSettings.ShowToolbar;
            view.Visible = true;
            this.ActiveControl = tabbing;
        }

        /// <summary>
        /// Builds the bar from the ids in the order given. An id outside the eight constants gets
        /// an empty label.
        /// </summary>
        private void SetCommandBar(params int[] ids)
        {
            foreach (int id in ids)
            {
                string text = string.Empty;
                switch (id)
                {
                    case CMDBAR_PAGEONE: text = SharedStrings.PageOne; break;
                    case CMDBAR_UPDATE: text = SharedStrings.Update; break;
                    case CMDBAR_SETTINGS: text = SharedStrings.Settings; break;
                    case CMDBAR_BACK: text = SharedStrings.Back; break;
                    case CMDBAR_STORY: text = Strings.Story; break;
                    case CMDBAR_DETAILS: text = Strings.Details; break;
                    case CMDBAR_FULLSTORY: text = SharedStrings.Full; break;
                    case CMDBAR_SAVE: text = SharedStrings.Save; break;
                }
                this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(text, id));
            }
        }

        /// <summary>
        /// Fills the story list from one category of a sports news proxy.
        /// </summary>
        private void ShowStories(NewsProxyServer proxy, string category, string title, string largeIcon, string smallIcon)
        {
            // Kept so that GetFullStory later asks the same proxy the list was filled from.
            this.StoryProxy = proxy;
            this.StoryListHandler.CategoryItem = new CategoryItem(title, largeIcon, smallIcon, category);
            this.StoryListHandler.Stories = proxy.GetItemsForCategory(category);
            SetCommandBar(CMDBAR_BACK, CMDBAR_UPDATE, CMDBAR_PAGEONE);
            ShowView(this.StoryList, this.StoryList);
            this.StoryList.Invalidate();
        }

        /// <summary>
        /// The entry list is built once per EntryView from the settings and the news held, so it
        /// is built anew after either changes. It goes back to the front of the z-order so it is
        /// docked after the bars, like the views added in the constructor.
        /// </summary>
        private void RebuildEntryView()
        {
            this.Controls.Remove(this.EntryView);
            // The old view is disposed after removal. The field is replaced straight away because
            // SetViewType and InvalidateAll both use it.
            this.EntryView.Dispose();
            this.EntryView = new EntryView();
            AddView(this.EntryView);
            // Index 0 makes it the last control docked, so it fills only the space the bars leave,
            // as the views added in the constructor do.
            this.Controls.SetChildIndex(this.EntryView, 0);
        }

        /// <summary>
        /// Repaints whatever view is showing with the data held now.
        /// </summary>
        private void InvalidateAll()
        {
            // News and entry views rerun SetViewType without a push, because their contents are
            // rebuilt there. The scoreboard, league and racing views only reload. GAMEDETAILS,
            // GAMESTORY, STORY, RACEDETAILS, DRIVERDETAILS and SETTINGS are left as they are.
            switch (this.ViewType)
            {
                case ViewTypes.ENTRY:
                    // After RebuildEntryView the new EntryView is still hidden, so the entry case
                    // has to run again to show it.
                    this.SetViewType(ViewTypes.ENTRY);
                    break;
                case ViewTypes.SCOREBOARD:
                    this.ScoreboardListHandler.Reload();
                    this.ScoreboardList.Invalidate();
                    break;
                case ViewTypes.SCOREBOARDGAMES:
                    this.ScoreboardControl.Reload();
                    this.ScoreboardControl.Invalidate();
                    break;
                case ViewTypes.SPORT:
                    this.SportView.Reload();
                    break;
                case ViewTypes.SPORTSNEWS:
                case ViewTypes.FEATURENEWS:
                case ViewTypes.AUTORACINGNEWS:
                case ViewTypes.NASCARINSIDER:
                    this.SetViewType(this.ViewType);
                    break;
                case ViewTypes.RACINGENTRY:
                    this.RacingEntryView.Reload();
                    break;
                case ViewTypes.NASCARCUP:
                case ViewTypes.FORMULA1CUP:
                    this.RacingCupView.Reload();
                    break;
            }
        }
        #endregion

        #region Requests

        /// <summary>
        /// Starts the request of sps unless another one is running; completed is called when it
        /// is done.
        /// </summary>
        private void StartRequest(ProxyServerBase sps, ProxyRequestCompleted completed)
        {
            // Setting ProxyControl here is the busy flag that the request starters check. It must
            // be cleared again by the completion handler, through EndRequest, or every later
            // request is refused.
            this.ProxyControl = new ProxyServerProgressControl(sps);
            this.ProxyControl.ProxyRequestCompleted += completed;
            this.ProxyControl.Dock = DockStyle.Bottom;
            // Added last, so it docks first and takes the bottom edge beneath the command bar; the
            // Fill view shrinks to make room.
            this.Controls.Add(this.ProxyControl);
        }

        /// <summary>
        /// Removes the progress control. Returns the batch, or null when no reply arrived.
        /// </summary>
        private SupercallProxyServer EndRequest()
        {
            // The cast expects a SupercallProxyServer. GetFullStory runs a news proxy and clears
            // the flag in its own handler instead of coming here.
            SupercallProxyServer sps = (SupercallProxyServer)this.ProxyControl.ProxyServer;

            this.Controls.Remove(this.ProxyControl);
            this.ProxyControl.Dispose();
            // Cleared before the reply is looked at, so even a null return releases the busy flag.
            this.ProxyControl = null;

            // No data stream means no reply came back; nothing is processed.
            if (sps.dataStream == null)
                return null;

            // The handlers that follow look in the caches for what this reply brought.
            sps.ProcessResponse();
            return sps;
        }

        /// <summary>
        /// Update in the scoreboard views asks for the scores again; everywhere else it asks for
        /// everything the sports settings name.
        /// </summary>
        public void HandleUpdate()
        {
            // While a request is running, Update does nothing.
            if (this.ProxyControl != null) return;

            if (this.ViewType == ViewTypes.SCOREBOARD || this.ViewType == ViewTypes.SCOREBOARDGAMES)
            {
                SupercallProxyServer scores = new SupercallProxyServer();
                scores.Items.Add(new SupercallSportsScoreboard());
                StartRequest(scores, new ProxyRequestCompleted(this.ProxyControl_ProxyRequestCompleted_Update));
                return;
            }

            SupercallProxyServer sps = new SupercallProxyServer();
            // The settings add their items to the batch. The same completion handler serves both
            // this path and the scoreboard path above.
            SportsSettings.Instance.UpdateAll(sps);
            StartRequest(sps, new ProxyRequestCompleted(this.ProxyControl_ProxyRequestCompleted_Update));
        }

        private void ProxyControl_ProxyRequestCompleted_Update(object sender)
        {
            // Only a reply rebuilds the entry list and refreshes the banner and the view showing.
            // With no reply, everything stays as it was.
            if (EndRequest() != null)
            {
                // A reply may bring news rows or drop them, so the entry list is built again.
                RebuildEntryView();
                Utility.AddMenuHack(this);
                // Refreshes the banner's status line, which shows SportsSettings.DateLastUpdated.
                this.UpdateAdBanner();
                this.InvalidateAll();
            }
        }

        /// <summary>
        /// Opens the scoreboard. With force, SupercallSportsScoreboard runs first when SportsCache
        /// says the scores are stale: the update interval (minutes) that came with the last scores
        /// has run out since they were asked for, or they never were in this run. Without force the
        /// scores held are shown as they are.
        /// </summary>
        public void CheckScoreboardScores(bool force)
        {
            if (this.ProxyControl != null) return;

            // For example, scores last asked for at 10:00 with an interval of 5 give a limit of
            // 10:05. At 10:04 stale is false and the held scores are shown; at 10:05 or later a
            // request starts.
            bool stale = DateTime.Now >= SportsCache.LastUpdatedScoreboard.AddMinutes(SportsCache.ScoreboardUpdateInterval);

            if (force && stale)
            {
                SupercallProxyServer sps = new SupercallProxyServer();
                sps.Items.Add(new SupercallSportsScoreboard());
                StartRequest(sps, new ProxyRequestCompleted(this.ProxyControl_ProxyRequestCompleted_Scoreboard));
            }
            else
            {
                ShowScoreboard();
            }
        }

        private void ProxyControl_ProxyRequestCompleted_Scoreboard(object sender)
        {
            EndRequest();
            // The scoreboard is shown whether or not a reply came, falling back to the scores
            // held.
            ShowScoreboard();
        }

        private void ShowScoreboard()
        {
            // Reset comes before Reload so the list starts over from the scores now in the cache.
            this.ScoreboardListHandler.Reset();
            this.ScoreboardListHandler.Reload();

            // When the scoreboard is already showing, it is redrawn without a push, so repeated
            // opens add no extra history.
            if (this.ViewType == ViewTypes.SCOREBOARD)
                this.SetViewType(ViewTypes.SCOREBOARD);
            else
                this.vType = ViewTypes.SCOREBOARD;
        }

        /// <summary>
        /// Shows a game of the current league. The game info is asked for when GameCache lacks
        /// the game; a game that is not final yet is asked for again every time, since its score
        /// and story still change.
        /// </summary>
        public void LoadGameView(Team away, Team home, string date, bool final)
        {
            if (this.ProxyControl != null) return;
            // A missing team ends the call with no view change and no request.
            if (away == null || home == null) return;

            // Set before either path, so the completion handler checks the cache for this same
            // game.
            this.GameView.SportMode = this._CurrentMode;
            this.GameView.AwayTeam = away;
            this.GameView.HomeTeam = home;
            this.GameView.Date = date;

            // For example, a finished game already in GameCache is shown at once. Today's game is
            // requested even when cached, because final is false.
            if (final && GameCache.IsGameCached(this._CurrentMode, date, away.TeamID, home.TeamID))
            {
                ShowGameView();
                return;
            }

            ISupportSupercall gameInfo = null;
            // Only these seven leagues have a game request. Any other mode leaves gameInfo null,
            // and the call returns with GameView's fields already changed but nothing shown.
            switch (this._CurrentMode)
            {
                case SportsConstants.Sport.MLB:
                    gameInfo = new SuperCallSportsMLBGameInfo(away.TeamID, home.TeamID, date);
                    break;
                case SportsConstants.Sport.NBA:
                    gameInfo = new SuperCallSportsNBAGameInfo(away.TeamID, home.TeamID, date);
                    break;
                case SportsConstants.Sport.NHL:
                    gameInfo = new SuperCallSportsNHLGameInfo(away.TeamID, home.TeamID, date);
                    break;
                case SportsConstants.Sport.NFL:
                    gameInfo = new SuperCallSportsNFLGameInfo(away.TeamID, home.TeamID, date);
                    break;
                case SportsConstants.Sport.NCAAF:
                    gameInfo = new SuperCallSportsNCAAFGameInfo(away.TeamID, home.TeamID, date);
                    break;
                case SportsConstants.Sport.NCAAB:
                    gameInfo = new SuperCallSportsNCAABGameInfo(away.TeamID, home.TeamID, date);
                    break;
                case SportsConstants.Sport.NCAAW:
                    gameInfo = new SuperCallSportsNCAAWGameInfo(away.TeamID, home.TeamID, date);
                    break;
            }
            if (gameInfo == null) return;

            SupercallProxyServer sps = new SupercallProxyServer();
            sps.Items.Add(gameInfo);
            StartRequest(sps, new ProxyRequestCompleted(this.ProxyControl_ProxyRequestCompleted_GameInfo));
        }

        private void ProxyControl_ProxyRequestCompleted_GameInfo(object sender)
        {
            // The reply itself is ignored; whether the game is now in GameCache decides what
            // happens.
            EndRequest();

            // Without the game (no reply, or an error) the view stays where it was.
            if (GameCache.IsGameCached(this.GameView.SportMode, this.GameView.Date, this.GameView.AwayTeam.TeamID, this.GameView.HomeTeam.TeamID))
                ShowGameView();
        }

        private void ShowGameView()
        {
            // Pushes only when arriving from outside the game views. From GAMESTORY, the turn to
            // details swaps the buttons through CheckGameViewDetails instead.
            if (this.ViewType != ViewTypes.GAMEDETAILS && this.ViewType != ViewTypes.GAMESTORY)
                this.vType = ViewTypes.GAMEDETAILS;
            this.GameView.DisplayDetails();
        }

        /// <summary>
        /// Called by GameView when it turns to the box score.
        /// </summary>
        public void CheckGameViewDetails()
        {
            // No push, so moving back and forth between details and story leaves one history
            // entry, and Back returns to where the game was opened from.
            if (this.ViewType != ViewTypes.GAMEDETAILS)
                this.SetViewType(ViewTypes.GAMEDETAILS);
        }

        /// <summary>
        /// Called by GameView when it turns to the game story.
        /// </summary>
        public void CheckGameViewStory()
        {
            if (this.ViewType != ViewTypes.GAMESTORY)
                this.SetViewType(ViewTypes.GAMESTORY);
        }

        /// <summary>
        /// Shows a NASCAR race; its results are asked for when SportsCache lacks them and the race
        /// has started.
        /// </summary>
        public void LoadNascarRaceDetails(NASCAREvent evt)
        {
            if (this.ProxyControl != null) return;

            // The flag and event are set before either path, so the completion handler only needs
            // to show the view.
            this.RaceDetailsView.NASCAR = true;
            this.RaceDetailsView.NascarEvent = evt;

            // string.Compare with true ignores case, so "PRE-RACE" also counts as not started. A
            // race not started, or one whose results are held, is shown at once with no request.
            if (SportsCache.GetRaceResult(evt.RaceName, evt.RaceCode) == null && string.Compare(evt.Status, "Pre-Race", true) != 0)
            {
                SupercallProxyServer sps = new SupercallProxyServer();
                sps.Items.Add(new SuperCallSportsNASCARRaceResults(evt.RaceName, evt.RaceCode));
                StartRequest(sps, new ProxyRequestCompleted(this.ProxyControl_ProxyRequestCompleted_RaceResults));
            }
            else
            {
                this.vType = ViewTypes.RACEDETAILS;
            }
        }

        /// <summary>
        /// Shows a Formula One race; its results are asked for when SportsCache lacks them and the
        /// race has started.
        /// </summary>
        public void LoadFormulaRaceDetails(FormulaEvent evt)
        {
            if (this.ProxyControl != null) return;

            this.RaceDetailsView.NASCAR = false;
            this.RaceDetailsView.FormulaEvent = evt;

            // The same rule as for NASCAR, checked against the Formula One results SportsCache
            // holds.
            if (SportsCache.GetFormulaRaceResult(evt.RaceName, evt.RaceCode) == null && string.Compare(evt.Status, "Pre-Race", true) != 0)
            {
                SupercallProxyServer sps = new SupercallProxyServer();
                sps.Items.Add(new SuperCallSportsFormulaRaceResults(evt.RaceName, evt.RaceCode));
                StartRequest(sps, new ProxyRequestCompleted(this.ProxyControl_ProxyRequestCompleted_RaceResults));
            }
            else
            {
                this.vType = ViewTypes.RACEDETAILS;
            }
        }

        private void ProxyControl_ProxyRequestCompleted_RaceResults(object sender)
        {
            // Only a reply shows the race; otherwise the current view stays.
            if (EndRequest() != null)
                this.vType = ViewTypes.RACEDETAILS;
        }

        public void LoadNascarDriverDetails(int index)
        {
            // Makes no busy check and no request; the index is passed through as given.
            this.DriverProfileDetails.NASCAR = true;
            this.DriverProfileDetails.DriverIndex = index;
            this.vType = ViewTypes.DRIVERDETAILS;
        }

        public void LoadFormulaDriverDetails(int index)
        {
            this.DriverProfileDetails.NASCAR = false;
            this.DriverProfileDetails.DriverIndex = index;
            this.vType = ViewTypes.DRIVERDETAILS;
        }

        private void GetFullStory()
        {
            // Also returns when no story list has been shown yet, since StoryProxy is set only by
            // ShowStories.
            if (this.ProxyControl != null || this.StoryProxy == null) return;

            // The proxy is told which story to complete before the progress control is created for
            // it.
            this.StoryProxy.FullStoryItem = this.StoryViewerHandler.Story;
            // The same busy-flag pattern as StartRequest, written inline because the completion
            // handler here must not go through EndRequest's Supercall cast.
            this.ProxyControl = new ProxyServerProgressControl(this.StoryProxy);
            this.ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(this.ProxyControl_ProxyRequestCompleted_FullStory);
            this.ProxyControl.Dock = DockStyle.Bottom;
            this.Controls.Add(this.ProxyControl);
        }

        private void ProxyControl_ProxyRequestCompleted_FullStory(object sender)
        {
            this.Controls.Remove(this.ProxyControl);
            this.ProxyControl.Dispose();
            // Cleared first, so the flag is released even if applying the data fails.
            this.ProxyControl = null;
            this.StoryProxy.ApplyData();

            // Rebinding makes the viewer read the handler's story again after ApplyData.
            this.StoryViewer.SupportStoryViewer = this.StoryViewerHandler;
            this.StoryViewer.Invalidate();
            // Rebuilt only if the story is still showing, so the choice of command bar buttons is
            // made anew. If the user has moved on, the view does not change.
            if (this.ViewType == ViewTypes.STORY)
                this.SetViewType(ViewTypes.STORY);
        }
        #endregion

        #region View events

        private void ScoreboardList_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            ScoreboardCategory category = e.Item as ScoreboardCategory;
            // Items other than scoreboard categories are ignored.
            if (category == null) return;

            this.ScoreboardControl.SportMode = category.Category;
            // The games view is reset before it is shown for the new category.
            this.ScoreboardControl.Reset();
            this.vType = ViewTypes.SCOREBOARDGAMES;
        }

        /// <summary>
        /// A race opens its race details, a game its game view in its own league.
        /// </summary>
        private void ScoreboardControl_GameItemSelected(object sender, SBListEventArgs e)
        {
            ScoreboardItem item = e.Item as ScoreboardItem;
            if (item == null) return;

            if (item.SportCategory == SportsConstants.Sport.NASCAR || item.SportCategory == SportsConstants.Sport.FORMULA1)
            {
                // The AUTO part of the cache is loaded so the event lists searched below hold the
                // season's races.
                SportsCache.Instance.LoadFromCache("AUTO");
                if (item.SportCategory == SportsConstants.Sport.NASCAR)
                {
                    // Matched by event id; when no event matches, nothing happens.
                    NASCAREvent evt = SportsCache.NASCAREvents_.Events.Find(ev => ev.EventId == item.EventId);
                    if (evt != null) LoadNascarRaceDetails(evt);
                }
                else
                {
                    FormulaEvent evt = SportsCache.FormulaEvents_.Events.Find(ev => ev.EventId == item.EventId);
                    if (evt != null) LoadFormulaRaceDetails(evt);
                }
                return;
            }

            // Must be set before LoadGameView, which chooses the request by it.
            this._CurrentMode = item.SportCategory;
            SportsCache.Instance.LoadFromCache(item.SportCategory);
            // Only games on a PREVIOUS day count as final, so today's and later games are
            // requested again each time they are opened.
            LoadGameView(SportsCache.GetTeamFromID(item.SportCategory, item.AwayTeamCode),
                SportsCache.GetTeamFromID(item.SportCategory, item.HomeTeamCode),
                item.Date, item.DayType == ScoreboardItem.DayTypes.PREVIOUS);
        }

        private void StoryList_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            NewsItem item = e.Item as NewsItem;
            if (item == null) return;

            // The handler gets its story and category before the viewer is bound to it, and before
            // the STORY case reads the story's Summary flag.
            this.StoryViewerHandler.Story = item;
            this.StoryViewerHandler.Category = this.StoryListHandler.CategoryItem;
            this.StoryViewer.SupportStoryViewer = this.StoryViewerHandler;
            this.vType = ViewTypes.STORY;
        }

        private void CommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e)
        {
            switch (e.Item.ID)
            {
                case CMDBAR_PAGEONE:
                    // Routed through the menu handlers, so the buttons and the menu share one code
                    // path and the same busy checks.
                    this.menuPageOne_Click(this, null);
                    break;

                case CMDBAR_UPDATE:
                    this.HandleUpdate();
                    break;

                case CMDBAR_SETTINGS:
                    this.menuSportsSettings_Click(this, null);
                    break;

                case CMDBAR_BACK:
                    this.menuBack_Click(this, null);
                    break;

                case CMDBAR_STORY:
                    // GameView turns itself to the story, and then calls CheckGameViewStory to
                    // swap the buttons.
                    this.GameView.DisplayFullStory();
                    break;

                case CMDBAR_DETAILS:
                    this.GameView.DisplayDetails();
                    break;

                case CMDBAR_FULLSTORY:
                    this.GetFullStory();
                    break;

                case CMDBAR_SAVE:
                    this.SaveSettings();
                    break;
            }
        }

        /// <summary>
        /// The settings page keeps what was checked; the next Update asks for it. Going back
        /// shows the lists built from the new settings.
        /// </summary>
        private void SaveSettings()
        {
            // When this returns false, the settings page stays open and nothing is saved here.
            if (this.SettingsView.SaveAndNavigate())
            {
                SportsSettings.Instance.SaveToCache();
                // The entry rows follow the settings, so the entry list is built again before
                // returning to it.
                RebuildEntryView();
                // The close pops the view that was left when settings opened, ENTRY or SPORT,
                // through MainForm_Closing.
                base.Close();
            }
        }

        /// <summary>
        /// Arrow keys go to the view first. Down and Right past its end go to the command bar,
        /// Up and Left past the command bar's edge come back to the view. Enter goes to the
        /// focused control.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys are ignored until a view has been shown.
            if (this.ActiveControl == null) return;

            if (e.KeyCode == Keys.Up)
            {
                // Up from the command bar's edge reruns SetViewType for the current view. ShowView
                // then returns focus to the view.
                if (!this.ActiveControl.MoveUp() && this.ActiveControl == CommandBar)
                    this.SetViewType(this.ViewType);
            }
            else if (e.KeyCode == Keys.Down)
            {
                // The bar takes focus only when it is visible; with the toolbar turned off, Down
                // at the end stays in the view.
                if (!this.ActiveControl.MoveDown() && this.ActiveControl != CommandBar && this.CommandBar.Visible)
                    this.ActiveControl = CommandBar;
            }
            else if (e.KeyCode == Keys.Left)
            {
                if (!this.ActiveControl.MoveLeft(false) && this.ActiveControl == CommandBar)
                    this.SetViewType(this.ViewType);
            }
            else if (e.KeyCode == Keys.Right)
            {
                if (!this.ActiveControl.MoveRight(false) && this.ActiveControl != CommandBar && this.CommandBar.Visible)
                    this.ActiveControl = CommandBar;
            }
            else if (e.KeyCode == Keys.Enter)
            {
                // Enter runs the focused control's action, whether that is a view item or a
                // command bar button.
                this.ActiveControl.Action();
            }
            else
            {
                this.ActiveControl.HandleKey(e);
            }
        }
        #endregion

        #region Banner

        /// <summary>
        /// The update status line first, then every cached banner ad; shown only when there is an
        /// ad besides the status line.
        /// </summary>
        private void UpdateAdBanner()
        {
            // With banner ads turned off nothing here runs, and the banner keeps whatever it had.
            if (ExpressSettings.ShowBannerAds)
            {
                List<ISupportGetTickerText> messages = new List<ISupportGetTickerText>();

                AdvertisingItem ad = new AdvertisingItem();
                // Resetting makes GetNextBannerAd start again from the first cached ad.
                AdvertisingCache.ResetBannerAds();

                // MinValue means no update has been recorded, so the prompt to update is shown
                // instead of a time.
                if (SportsSettings.DateLastUpdated == DateTime.MinValue)
                {
                    ad.adText = Strings.PleaseUpdate;
                }
                else
                {
                    // "M/d, hh:mm tt" gives the month and day without leading zeros, then a
                    // two-digit 12-hour time and the AM/PM designator.
                    ad.adText = String.Format(Strings.UpdateFormat, SportsSettings.DateLastUpdated.ToString("M/d, hh:mm tt"));
                }

                messages.Add(ad);

                // Takes ads until the cache returns null.
                while ((ad = AdvertisingCache.GetNextBannerAd()) != null)
                {
                    messages.Add(ad);
                }

                // A count above 1 means at least one ad besides the status line; the status line
                // alone never shows the banner.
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
                // The ad's action reports whether the channel should close.
                item.Action(out fClose);

                if (fClose)
                {
                    // Extras marks the close as leaving the channel, so MainForm_Closing lets it
                    // through instead of popping a view.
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
                // Counts an impression each time the ticker moves to an ad item; other keys are
                // ignored.
                item.Impression();
            }
        }
        #endregion

        #region Menu Events

        private void menuUpdate_Click(object sender, EventArgs e)
        {
            HandleUpdate();
        }

        private void menuBack_Click(object sender, EventArgs e)
        {
            // Back is a close, which MainForm_Closing turns into a pop.
            base.Close();
        }

        /// <summary>
        /// From the entry view the channel-wide settings, from a league view that league's
        /// conferences and teams.
        /// </summary>
        private void menuSportsSettings_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null) return;

            if (this.ViewType == ViewTypes.ENTRY)
            {
                this.SettingsView.SportMode = SportsConstants.Sport.SportsSettings;
                this.SettingsView.SportsSettingsView = true;
            }
            else if (this.ViewType == ViewTypes.SPORT)
            {
                this.SettingsView.SportMode = this._CurrentMode;
                this.SettingsView.SportsSettingsView = false;
            }
            else
            {
                // Other views have no settings page, so nothing is pushed.
                return;
            }

            this.vType = ViewTypes.SETTINGS;
        }

        private void menuPageOne_Click(object sender, EventArgs e)
        {
            // Leaving while a request runs would be cancelled by MainForm_Closing anyway;
            // returning here keeps ViewType unchanged.
            if (this.ProxyControl != null) return;

            // Set directly rather than through SetViewType, so that Closing sees the exit marker
            // and lets the form close instead of popping a view.
            this.ViewType = ViewTypes.PageOne;
            base.Close();
        }

        private void menuExpressSettings_Click(object sender, EventArgs e)
        {
            ExpressSettingsForm settingsForm = new ExpressSettingsForm();
            settingsForm.ShowDialog();
            // The dialog may change the toolbar setting, so the bar's visibility is read again.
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
            Utility.ShowHelp("sports.htm");
        }
        #endregion

        private void MainForm_Activated(object sender, System.EventArgs e)
        {
            // Kept up to date on every activation and deactivation.
            Configuration.IsAppActive = true;
        }

        private void MainForm_Deactivate(object sender, System.EventArgs e)
        {
            Configuration.IsAppActive = false;
        }

        private void MainForm_Load(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.Default;

            // Runs before the first view so the banner shows the status line from the start.
            this.UpdateAdBanner();

            // PageOne sits at the bottom of the history as the exit marker.
            this.CallStack.Push(ViewTypes.PageOne);
            // Called directly, not through vType, so nothing sits above the PageOne marker.
            this.SetViewType(ViewTypes.ENTRY);

            Utility.AddMenuHack(this);
        }

        public override void CloseEx()
        {
            // Sets the PageOne marker through SetViewType, hiding every view. If MainForm_Closing
            // runs, it then takes the exit path instead of popping.
            this.SetViewType(ViewTypes.PageOne);
            base.CloseEx();
        }

        /// <summary>
        /// Back is done by closing the form: the previous view is popped and restored and the
        /// close is cancelled, until the popped entry is the PageOne marker.
        /// </summary>
        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            // Stays true only when the close really goes ahead; the settings and caches are saved
            // only then.
            bool fSave = true;

            switch (this.ViewType)
            {
                case ViewTypes.PageOne:
                case ViewTypes.Extras:
                    // A request still running blocks leaving the channel.
                    if (this.ProxyControl != null)
                    {
                        e.Cancel = true;
                        fSave = false;
                    }
                    break;

                default:
                    ViewTypes type = ViewTypes.PageOne;

                    // An empty stack counts as PageOne, so the form closes.
                    if (this.CallStack.Count > 0) type = this.CallStack.Pop();

                    // For example, with history PageOne, ENTRY while the scoreboard shows: the
                    // first close pops ENTRY, shows it and is cancelled; the second pops PageOne,
                    // and the form closes and saves.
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
                // The ticker is stopped and both caches are written only on a real close.
                AdsBanner.Stop();
                SportsSettings.Instance.SaveToCache();
                SportsCache.Instance.SaveToCache();
            }
        }

        #region Windows Forms Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets KeyPreview, which lets MainForm_KeyDown see arrow, Enter and other keys before the
        /// focused child does.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenuSports = new System.Windows.Forms.MainMenu();
            this.menuUpdate = new System.Windows.Forms.MenuItem();
            this.menuMain = new System.Windows.Forms.MenuItem();
            this.menuBack = new System.Windows.Forms.MenuItem();
            this.menuSportsSettings = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuPageOne = new System.Windows.Forms.MenuItem();
            this.menuExpressSettings = new System.Windows.Forms.MenuItem();
            this.menuAbout = new System.Windows.Forms.MenuItem();
            this.menuHelp = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // mainMenuSports
            // 
            this.mainMenuSports.MenuItems.Add(this.menuUpdate);
            this.mainMenuSports.MenuItems.Add(this.menuMain);
            // 
            // menuUpdate
            // 
            this.menuUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
            // 
            // menuMain
            // 
            this.menuMain.MenuItems.Add(this.menuBack);
            this.menuMain.MenuItems.Add(this.menuSportsSettings);
            this.menuMain.MenuItems.Add(this.menuItem1);
            this.menuMain.MenuItems.Add(this.menuPageOne);
            this.menuMain.MenuItems.Add(this.menuExpressSettings);
            this.menuMain.MenuItems.Add(this.menuAbout);
            this.menuMain.MenuItems.Add(this.menuHelp);
            // 
            // menuBack
            // 
            this.menuBack.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuSportsSettings
            // 
            this.menuSportsSettings.Click += new System.EventHandler(this.menuSportsSettings_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "-";
            // 
            // menuPageOne
            // 
            this.menuPageOne.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuExpressSettings
            // 
            this.menuExpressSettings.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menuAbout
            // 
            this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mainMenuSports;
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
