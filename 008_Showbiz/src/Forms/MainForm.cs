/*
 * Runs every entertainment view inside one form: all view controls are docked at once and only one
 * is shown. A forward move goes through the vType setter. It pushes the current view on CallStack,
 * and the showtimes' movie and theaters on ShowtimesStack when leaving that view, before
 * SetViewType swaps the control, menu and command bar items. Back closes the form, and the Closing
 * handler pops the previous view and cancels the close until the PageOne marker comes up. Server
 * requests share one progress control: StartRequest refuses to start while it exists, and each
 * completion handler removes it.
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
using Showbiz.Data;
using Showbiz.Controls;
using Showbiz.Handler_Support;

namespace Showbiz.Forms
{
    /// <summary>
    /// The entertainment channel: the entry list, and behind its MOVIES row the movie views (my
    /// theaters, a theater's movies, a movie's showtimes, details and review, the movie and theater
    /// searches and the ticket purchase); astrology; the TV, music and film news; Dear Abby and
    /// News of the Weird in their own forms. One view shows at a time; Back steps back through the
    /// views that led to it.
    /// </summary>
    public class MainForm : RalleNix.Forms.BaseForm
    {
        /// <summary>
        /// Entry through Story each have one control in SetViewType and one focus target in
        /// SetActiveControlByViewType; NONE is the value before load and the empty value of
        /// PendingMovieView.
        /// </summary>
        public enum ViewTypes
        {
            Entry,
            Movies,
            MyTheaters,
            TheaterDetails,
            MovieShowtimes,
            MovieDetails,
            MovieReview,
            MovieSearch,
            MovieResults,
            TheaterSearch,
            TheaterResults,
            BuyTickets,
            Astrology,
            StoryList,
            Story,
            PageOne,
            Extras,
            NONE
        };

        /// <summary>
        /// The open form; the views and list handlers reach it through here.
        /// </summary>
        public static MainForm Instance = null;

        /// <summary>
        /// Normally changed through SetViewType. PageOne and Extras are assigned directly only to
        /// mark an intended close.
        /// </summary>
        public ViewTypes ViewType = ViewTypes.NONE;

        /// <summary>
        /// Non-null while a server request is in progress; actions that start a request return
        /// early while it is set.
        /// </summary>
        private ProxyServerProgressControl ProxyControl = null;
        /// <summary>
        /// SetViewType rebuilds its items for each view. It is also a focus target: the arrow keys
        /// move ActiveControl onto it and back.
        /// </summary>
        private TuxedoCommandBar CommandBar = new TuxedoCommandBar();
        private TuxedoTitleBar TitleBar = new TuxedoTitleBar();

        /// <summary>
        /// The views to step back to. PageOne is pushed at load as the bottom entry; the vType
        /// setter pushes the current view on each forward move, and the Closing handler pops one on
        /// each Back.
        /// </summary>
        private Stack<ViewTypes> CallStack = new Stack<ViewTypes>();
        /// <summary>
        /// The movie and theaters of the showtimes view, kept at each move on from it, so that
        /// Back to it shows them again.
        /// </summary>
        private Stack<KeyValuePair<ShowbizMovie, List<ShowbizTheater>>> ShowtimesStack = new Stack<KeyValuePair<ShowbizMovie, List<ShowbizTheater>>>();

        private RenderedListControl rlEntry = new RenderedListControl();
        private EntryListHandler EntryHandler;

        /// <summary>
        /// The movies entry: my theaters, movie search, theater search, in this order.
        /// </summary>
        private MovieListControl ctlMovies = new MovieListControl();
        /// <summary>
        /// Holds the three strings added in the constructor; rlMoviesEntry_ListItemSelected acts on
        /// their indices 0 to 2.
        /// </summary>
        private DefaultListHandler MoviesHandler = new DefaultListHandler();

        private MyTheatersControl ctlMyTheaters = new MyTheatersControl();
        private MyTheaterHandler MyTheatersHandler = new MyTheaterHandler();
        private TheaterDetailsControl ctlTheaterDetails = new TheaterDetailsControl();
        private MovieLocationDetailControl ctlMovieShowtimes = new MovieLocationDetailControl();
        private MovieDetailsControl ctlMovieDetails = new MovieDetailsControl();
        private MovieReviewControl ctlMovieReview = new MovieReviewControl();

        private SearchMoviesControl ctlSearchMovies = new SearchMoviesControl();
        /// <summary>
        /// A second MovieListControl, whose rlMoviesEntry list shows the movies of the last movie
        /// search; MovieSearch_ProxyRequestCompleted refills its handler.
        /// </summary>
        private MovieListControl ctlMovieResults = new MovieListControl();
        private DefaultListHandler MovieResultsHandler = new DefaultListHandler();
        /// <summary>
        /// The theaters of the last movie search, with their showdates: a movie from its results
        /// shows its showtimes at these.
        /// </summary>
        private List<ShowbizTheater> SearchTheaters = new List<ShowbizTheater>();

        private SearchTheatersControl ctlSearchTheaters = new SearchTheatersControl();
        /// <summary>
        /// The theaters found by a theater search. Selecting a row ticks or unticks it, and Done
        /// adds the ticked ones.
        /// </summary>
        private RenderedListControl rlTheaterResults = new RenderedListControl();
        private TheaterSearchResultsHandler TheaterResultsHandler = new TheaterSearchResultsHandler();

        /// <summary>
        /// The ticket view closes Parent.Parent once the purchase page is opened, so it sits in a
        /// panel on this form: the close is a step back to the showtimes.
        /// </summary>
        private Panel panelBuyTickets = new Panel();
        /// <summary>
        /// Filled by BuyTickets before the panel is shown.
        /// </summary>
        private BuyTicketsControl ctlBuyTickets = new BuyTicketsControl();

        private AstrologyControl ctlAstrology = new AstrologyControl();

        /// <summary>
        /// The TV, music and film news: a category's stories and one story.
        /// </summary>
        private RenderedListControl rlStories = new RenderedListControl();
        /// <summary>
        /// Created in the constructor with rlStories. ShowStories resets it and sets its category
        /// and stories each time a news row is chosen.
        /// </summary>
        private StoryListHandler StoryListHandler;
        private StoryViewerControl StoryViewer = new StoryViewerControl();
        /// <summary>
        /// Holds the story on screen. Its Story decides whether SetViewType offers Full and Image,
        /// and GetFullStory and GetNewsImage act on it.
        /// </summary>
        private StoryHandler StoryViewerHandler = new StoryHandler();

        /// <summary>
        /// The movie view (details or review) to show once the movie's details have arrived.
        /// </summary>
        private ViewTypes PendingMovieView = ViewTypes.NONE;

        /// <summary>
        /// Command bar item IDs. CommandBar_CommandBarItemClicked maps each one to a menu handler,
        /// so they must stay distinct; SetAstrologyMenuItemText finds the astrology button by
        /// CMDBAR_ASTROLOGY.
        /// </summary>
        private const int CMDBAR_PAGEONE = 1;
        private const int CMDBAR_UPDATE = 2;
        private const int CMDBAR_SETTINGS = 3;
        private const int CMDBAR_BACK = 4;
        private const int CMDBAR_SEARCH = 5;
        private const int CMDBAR_DONE = 6;
        private const int CMDBAR_DETAILS = 7;
        private const int CMDBAR_REVIEW = 8;
        private const int CMDBAR_ASTROLOGY = 9;
        private const int CMDBAR_FULLSTORY = 10;
        private const int CMDBAR_GETIMAGE = 11;

        /// <summary>
        /// Null until the first SetViewType that shows a view; MainForm_KeyDown ignores keys while
        /// it is null.
        /// </summary>
        protected ISupportTabbing activeControl = null;

        protected ISupportTabbing ActiveControl
        {
            get
            {
                return this.activeControl;
            }

            // The previous control loses focus before the new one gets it. The value must not be
            // null.
            set
            {
                // Assigning the control that already has the focus makes it lose and regain the
                // focus; CommandBar_CommandBarItemClicked compares first and skips the assignment
                // in that case.
                if (this.activeControl != null)
                {
                    this.activeControl.LoseFocus();
                }

                this.activeControl = value;
                this.activeControl.SetFocus();
            }
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Used only for the entry list; SetViewType puts mainMenuView on the form for every other
        /// view.
        /// </summary>
        private System.Windows.Forms.MainMenu mainMenuEntry;
        private System.Windows.Forms.MenuItem menuUpdate;
        private System.Windows.Forms.MenuItem menuEntryMenu;
        private System.Windows.Forms.MenuItem menuShowbizSettings;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuPageOne;
        private System.Windows.Forms.MenuItem menuExpressSettings;
        private System.Windows.Forms.MenuItem menuAbout;
        private System.Windows.Forms.MenuItem menuHelp;
        /// <summary>
        /// Its Back item closes the form, and the Closing handler turns that into a step back;
        /// menuViewMenu holds the items each view shows or hides.
        /// </summary>
        private System.Windows.Forms.MainMenu mainMenuView;
        private System.Windows.Forms.MenuItem menuBack;
        private System.Windows.Forms.MenuItem menuViewMenu;
        private System.Windows.Forms.MenuItem menuSearch;
        private System.Windows.Forms.MenuItem menuDone;
        private System.Windows.Forms.MenuItem menuDetails;
        private System.Windows.Forms.MenuItem menuReview;
        private System.Windows.Forms.MenuItem menuViewUpdate;
        private System.Windows.Forms.MenuItem menuAstrology;
        private System.Windows.Forms.MenuItem menuFullStory;
        private System.Windows.Forms.MenuItem menuNewsImage;
        private System.Windows.Forms.MenuItem menuItem2;
        /// <summary>
        /// menuPageOne2, menuExpressSettings2, menuAbout2 and menuHelp2 repeat the entry menu's
        /// items in the view menu and share their Click handlers.
        /// </summary>
        private System.Windows.Forms.MenuItem menuPageOne2;
        private System.Windows.Forms.MenuItem menuExpressSettings2;
        private System.Windows.Forms.MenuItem menuAbout2;
        private System.Windows.Forms.MenuItem menuHelp2;

        /// <summary>
        /// The views are added before the bars because WinForms docks the last added control first.
        /// </summary>
        public MainForm()
        {
            // Creates the menu items that LocalizeForm labels next, so these two calls can't swap
            // places.
            InitializeComponent();

            LocalizeForm();

            HelpURL = "showbiz.htm";
            // Set before the views and handlers below are created, so the static reference is
            // already in place while they are built.
            Instance = this;

            // The settings come from the cache first: they decide the rows of the entry list.
            _ = ShowbizSettings.Instance;
            this.EntryHandler = new EntryListHandler();

            //
            // Entry list
            //
            this.rlEntry.SupportRenderedListHandler = this.EntryHandler;
            // Rows chosen in the entry list are handled by rlEntry_ListItemSelected, which
            // switches on each row's string.
            this.rlEntry.ListItemSelected += new ListItemSelected(this.rlEntry_ListItemSelected);
            this.AddView(this.rlEntry);

            //
            // Movies entry
            //
            this.MoviesHandler.Items.Add(Strings.MyTheaters);
            this.MoviesHandler.Items.Add(Strings.MovieSearch);
            this.MoviesHandler.Items.Add(Strings.TheaterSearch);
            this.ctlMovies.rlMoviesEntry.SupportRenderedListHandler = this.MoviesHandler;
            this.ctlMovies.rlMoviesEntry.ListItemSelected += new ListItemSelected(this.rlMoviesEntry_ListItemSelected);
            this.AddView(this.ctlMovies);

            //
            // My theaters, a theater, a movie
            //
            this.ctlMyTheaters.rlMyTheaters.SupportRenderedListHandler = this.MyTheatersHandler;
            this.ctlMyTheaters.rlMyTheaters.ListItemSelected += new ListItemSelected(this.rlMyTheaters_ListItemSelected);
            this.AddView(this.ctlMyTheaters);

            this.AddView(this.ctlTheaterDetails);

            this.AddView(this.ctlMovieShowtimes);

            this.AddView(this.ctlMovieDetails);

            this.AddView(this.ctlMovieReview);

            //
            // Searches and their results
            //
            this.AddView(this.ctlSearchMovies);

            // The handler starts empty; a movie search fills it and assigns it again.
            this.ctlMovieResults.rlMoviesEntry.SupportRenderedListHandler = this.MovieResultsHandler;
            this.ctlMovieResults.rlMoviesEntry.ListItemSelected += new ListItemSelected(this.rlMovieResults_ListItemSelected);
            this.AddView(this.ctlMovieResults);

            this.AddView(this.ctlSearchTheaters);

            this.rlTheaterResults.SupportRenderedListHandler = this.TheaterResultsHandler;
            this.rlTheaterResults.ListItemSelected += new ListItemSelected(this.rlTheaterResults_ListItemSelected);
            this.AddView(this.rlTheaterResults);

            //
            // Tickets
            //
            this.ctlBuyTickets.Dock = DockStyle.Fill;
            this.panelBuyTickets.Controls.Add(this.ctlBuyTickets);
            this.AddView(this.panelBuyTickets);

            //
            // Astrology
            //
            this.AddView(this.ctlAstrology);

            //
            // TV, music and film news
            //
            this.StoryListHandler = new StoryListHandler(this.rlStories);
            this.rlStories.SupportRenderedListHandler = this.StoryListHandler;
            this.rlStories.ListItemSelected += new ListItemSelected(this.rlStories_ListItemSelected);
            this.AddView(this.rlStories);
            this.AddView(this.StoryViewer);

            //
            // Command Bar
            //
            this.CommandBar.Dock = DockStyle.Bottom;
            this.Controls.Add(this.CommandBar);

            //
            // Title Bar
            //
            this.TitleBar.Dock = DockStyle.Top;
            this.Controls.Add(this.TitleBar);
            // Called once both bars are on the form, with the channel title.
            Utility.InitializeTitleBarCommandBar(TitleBar, CommandBar, this, Strings.ExpressEntertain);
            // Every button click goes through CommandBar_CommandBarItemClicked, which switches on
            // the CMDBAR constants.
            this.CommandBar.CommandBarItemClicked += new CommandBarItemClicked(CommandBar_CommandBarItemClicked);

            ChannelManagement.TrackAction("MOVIES", "OPEN_CHANNEL");
        }

        /// <summary>
        /// A view fills the form between the bars. It starts hidden (SetViewType shows one view at
        /// a time), so no view is laid out, and given a window, before the form has its own.
        /// </summary>
        private void AddView(Control view)
        {
            view.Dock = DockStyle.Fill;
            view.Visible = false;
            this.Controls.Add(view);
        }

        private void LocalizeForm()
        {
            // menuAstrology gets no text here, because SetAstrologyMenuItemText sets it; menuItem1
            // and menuItem2 keep the "-" separator text from InitializeComponent.
            menuUpdate.Text = SharedStrings.Update;
            menuEntryMenu.Text = SharedStrings.Menu;
            menuShowbizSettings.Text = Strings.EntertainSettings;
            menuPageOne.Text = SharedStrings.PageOne;
            menuExpressSettings.Text = SharedStrings.ExpressSettings;
            menuAbout.Text = SharedStrings.AboutExpress;
            menuHelp.Text = SharedStrings.Help;

            menuBack.Text = SharedStrings.Back;
            menuViewMenu.Text = SharedStrings.Menu;
            menuSearch.Text = SharedStrings.Search;
            menuDone.Text = SharedStrings.Done;
            menuDetails.Text = SharedStrings.MoreInfo;
            menuReview.Text = Strings.Review;
            menuViewUpdate.Text = SharedStrings.Update;
            menuFullStory.Text = SharedStrings.FullStory;
            menuNewsImage.Text = SharedStrings.NewsImage;
            menuPageOne2.Text = SharedStrings.PageOne;
            menuExpressSettings2.Text = SharedStrings.ExpressSettings;
            menuAbout2.Text = SharedStrings.AboutExpress;
            menuHelp2.Text = SharedStrings.Help;
        }

        #region Views the lists and controls open

        /// <summary>
        /// A movie's showtimes, by date, at the given theaters; null stands for my theaters.
        /// </summary>
        public void ShowMovieDetails(ShowbizMovie movie, List<ShowbizTheater> theaters)
        {
            if (theaters == null)
            {
                // The list is a copy of the values at this moment, so later changes to my theaters
                // don't alter the list shown.
                theaters = new List<ShowbizTheater>(ShowbizSettings.Instance.MyTheaters.Values);
            }

            // The theaters come first: setting the movie builds the date tabs from them.
            this.ctlMovieShowtimes.Theaters = theaters;
            this.ctlMovieShowtimes.Movie = movie;
            // vType pushes the current view, so Back returns to it.
            this.vType = ViewTypes.MovieShowtimes;
        }

        public void ShowTheaterDetails(ShowbizTheater theater)
        {
            this.ctlTheaterDetails.Theater = theater;
            this.vType = ViewTypes.TheaterDetails;
        }

        /// <summary>
        /// The show times of the movie at the theater on that date; picking one opens the purchase
        /// page.
        /// </summary>
        public void BuyTickets(ShowbizTheater theater, ShowbizMovie movie, DateTime date)
        {
            this.ctlBuyTickets.Movie = movie;
            this.ctlBuyTickets.Theater = theater;
            this.ctlBuyTickets.Initialize(date);
            // When this is called from the showtimes view, vType also pushes that view's movie and
            // theaters, so Back from the tickets restores them.
            this.vType = ViewTypes.BuyTickets;
        }

        /// <summary>
        /// The astrology view's menu item and command bar button offer the other of horoscopes and
        /// birthdays.
        /// </summary>
        public void SetAstrologyMenuItemText(string text)
        {
            this.menuAstrology.Text = text;

            // Only the astrology view puts a CMDBAR_ASTROLOGY button on the bar; in any other view
            // no item matches and only the menu text changes.
            foreach (TuxedoCommandBarItem item in this.CommandBar.CmdBarItems)
            {
                if (item.ID == CMDBAR_ASTROLOGY)
                {
                    item.Text = text;
                    this.CommandBar.Invalidate();
                }
            }
        }

        #endregion

        #region List selections

        private void rlEntry_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            // The ad row has no entry; its action is taken by the list handler.
            string entry = e.Item as string;
            if (entry == null)
                return;

            // Strings not listed fall through and do nothing.
            switch (entry)
            {
                case "MOVIES":
                    // The movies are a trial channel: the trial and expiry rules decide whether
                    // they open.
                    if (ChannelManagement.CanLaunch("MOVIES"))
                    {
                        this.vType = ViewTypes.Movies;
                    }
                    // Activate runs whether or not the channel opened.
                    base.Activate();
                    break;

                case "ASTRO":
                    // Reset is called on every opening from the entry list, before the view is
                    // shown.
                    this.ctlAstrology.Reset();
                    this.vType = ViewTypes.Astrology;
                    break;

                case "DABBY":
                    Extras.Forms.DearAbbyMainForm dearAbby = new Extras.Forms.DearAbbyMainForm();
                    // ShowDialog blocks until the Dear Abby form closes. The entry list stays the
                    // current view, and nothing is pushed on CallStack.
                    dearAbby.ShowDialog();
                    // Stories may have been read or updated there.
                    this.rlEntry.Invalidate();
                    base.Activate();
                    break;

                case "WEIRD":
                    // Follows the same steps as Dear Abby: a modal form, then a repaint of the
                    // entry list.
                    Extras.Forms.WeirdNewsMainForm weirdNews = new Extras.Forms.WeirdNewsMainForm();
                    weirdNews.ShowDialog();
                    this.rlEntry.Invalidate();
                    base.Activate();
                    break;

                case "TV":
                    this.ShowStories(Strings.TVNews, "ExpressResources.Showbiz.tvnews_small.png", "TV");
                    break;

                case "MUSIC":
                    this.ShowStories(Strings.MusicNews, "ExpressResources.Showbiz.musicnews_small.png", "MUSIC");
                    break;

                case "FILM":
                    // Film news is the AP category "MOVIES".
                    this.ShowStories(Strings.FilmNews, "ExpressResources.Showbiz.filmnews_small.png", "MOVIES");
                    break;
            }
        }

        /// <summary>
        /// The stories of one of the entertainment news categories, from the last update.
        /// </summary>
        private void ShowStories(string title, string icon, string category)
        {
            // One handler is shared by the TV, music and film lists: it is reset, then given the
            // new category, then that category's stories.
            this.StoryListHandler.Reset();
            // The icon resource name is passed for both icon arguments, and the last argument is
            // the category the stories are filtered by.
            this.StoryListHandler.CategoryItem = new CategoryItem(title, icon, icon, category);
            // Read from what ProxyAP already holds; no request is made here.
            this.StoryListHandler.Stories = ShowbizSettings.Instance.ProxyAP.GetItemsForCategory(category);
            this.vType = ViewTypes.StoryList;
        }

        private void rlStories_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            // Rows that aren't NewsItem objects are ignored.
            NewsItem item = e.Item as NewsItem;

            if (item != null)
            {
                this.StoryViewerHandler.Story = item;
                // The list's category goes with the story into the viewer's handler.
                this.StoryViewerHandler.Category = this.StoryListHandler.CategoryItem;
                // Assigned again each time; this is how the form has a view take up changed
                // content, as in the StoryList case of SetViewType.
                this.StoryViewer.SupportStoryViewer = this.StoryViewerHandler;
                this.vType = ViewTypes.Story;
            }
        }

        private void rlMoviesEntry_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            // The indices follow the three items added in the constructor, and any other index
            // does nothing.
            switch (e.SelectedIndex)
            {
                case 0:
                    this.vType = ViewTypes.MyTheaters;
                    break;

                case 1:
                    this.vType = ViewTypes.MovieSearch;
                    break;

                case 2:
                    this.vType = ViewTypes.TheaterSearch;
                    break;
            }
        }

        private void rlMyTheaters_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            // Rows that aren't theaters are ignored.
            ShowbizTheater theater = e.Item as ShowbizTheater;

            if (theater != null)
            {
                this.ShowTheaterDetails(theater);
            }
        }

        private void rlMovieResults_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            ShowbizMovie movie = e.Item as ShowbizMovie;

            if (movie != null)
            {
                // The showtimes are for the theaters the search returned, not for my theaters.
                this.ShowMovieDetails(movie, this.SearchTheaters);
            }
        }

        private void rlTheaterResults_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            // A selection only toggles the tick; nothing changes in the settings until Done runs
            // AddSearchResults.
            this.TheaterResultsHandler.ToggleItemCheck(e.SelectedIndex);
            this.rlTheaterResults.Invalidate();
        }

        #endregion

        #region Server requests

        /// <summary>
        /// Starts a request unless another one is running; completed runs when it ends.
        /// </summary>
        private bool StartRequest(ProxyServerBase proxy, ProxyRequestCompleted completed)
        {
            // Only one request runs at a time. While ProxyControl is set nothing new starts and
            // false is returned, which ShowMovieView checks.
            if (this.ProxyControl != null) return false;

            // ProxyControl stays set from here until a completion handler removes it and sets it
            // to null. Every completion path must do so, or no request can start again.
            this.ProxyControl = new ProxyServerProgressControl(proxy);
            this.ProxyControl.ProxyRequestCompleted += completed;
            this.ProxyControl.Dock = DockStyle.Bottom;
            // The progress control sits docked at the bottom of the form while the request runs.
            this.Controls.Add(this.ProxyControl);
            return true;
        }

        /// <summary>
        /// Removes the progress control and processes the reply. False when no reply arrived.
        /// </summary>
        private bool EndRequest()
        {
            // Read before ProxyControl is cleared below. The cast needs a SupercallProxyServer;
            // the full story and image requests run on ProxyAP and remove the control themselves
            // instead of calling this.
            SupercallProxyServer sps = (SupercallProxyServer)this.ProxyControl.ProxyServer;

            this.Controls.Remove(this.ProxyControl);
            this.ProxyControl.Dispose();
            this.ProxyControl = null;

            // With no reply the control is gone but nothing is processed, and every caller skips
            // its follow-up work.
            if (sps.dataStream == null)
                return false;

            // The reply is processed only after the progress control has been removed.
            sps.ProcessResponse();
            return true;
        }

        /// <summary>
        /// Everything the channel keeps: the movies of my theaters (when the channel may update),
        /// the entertainment news, Dear Abby, astrology and weird news.
        /// </summary>
        public void HandleUpdate()
        {
            // Checked here as well as in StartRequest, so UpdateAll doesn't fill a new server
            // while another request is running.
            if (this.ProxyControl != null) return;

            SupercallProxyServer sps = new SupercallProxyServer();
            // UpdateAll is given the server to fill before the request starts.
            ShowbizSettings.Instance.UpdateAll(sps);
            this.StartRequest(sps, new ProxyRequestCompleted(this.Update_ProxyRequestCompleted));
        }

        private void Update_ProxyRequestCompleted(object sender)
        {
            // AddMenuHack and InvalidateAll run only when a reply arrived.
            if (this.EndRequest())
            {
                Utility.AddMenuHack(this);
                this.InvalidateAll();
            }
        }

        private void DoMovieSearch()
        {
            if (this.ProxyControl != null) return;

            SearchMoviesControl search = this.ctlSearchMovies;
            // Edit mode ends before any field is read, so text in a field still being edited is
            // included.
            search.rcSearchMovies.EndEditMode();

            SupercallShowbizMovieSearch movieSearch = new SupercallShowbizMovieSearch();
            // Movie type 1 is a search by name, theater type 0 my theaters and 1 a location.
            if (search.MovieType == 1)
            {
                // Any other MovieType leaves Movie unset.
                movieSearch.Movie = search.MovieName;
            }

            // With my theaters no location is sent. Otherwise a postal code is required; unlike
            // the theater search, a city and state alone are not enough here.
            if (search.TheaterType == 0)
            {
                movieSearch.UseMyTheaters = true;
            }
            else
            {
                if (search.ZIP.Length == 0)
                {
                    MessageBox.Show(Strings.PostalCodeRequired, Strings.ExpressEntertain);
                    // After the message box the focus comes back to this form, and no request is
                    // made.
                    base.Activate();
                    return;
                }

                movieSearch.Theater = search.TheaterName;
                movieSearch.City = search.City;
                movieSearch.State = search.State;
                movieSearch.ZIP = search.ZIP;
            }

            SupercallProxyServer sps = new SupercallProxyServer();
            sps.Items.Add(movieSearch);
            this.StartRequest(sps, new ProxyRequestCompleted(this.MovieSearch_ProxyRequestCompleted));
        }

        private void MovieSearch_ProxyRequestCompleted(object sender)
        {
            // Taken before EndRequest, which disposes ProxyControl and sets it to null; the search
            // is the only item DoMovieSearch adds, hence index 0.
            SupercallShowbizMovieSearch movieSearch = (SupercallShowbizMovieSearch)((SupercallProxyServer)this.ProxyControl.ProxyServer).Items[0];

            if (this.EndRequest())
            {
                // Replaced only when a reply arrived, then used by
                // rlMovieResults_ListItemSelected.
                this.SearchTheaters = movieSearch.Theaters;

                List<ShowbizMovie> movies = new List<ShowbizMovie>(movieSearch.Movies.Values);
                // Sorted by name with String.CompareTo, which compares by culture: "Cars" sorts
                // before "Up".
                movies.Sort(delegate(ShowbizMovie m1, ShowbizMovie m2) { return m1.Name.CompareTo(m2.Name); });

                // Cleared and set back to index 0 before the refill, so nothing of the previous
                // search remains.
                this.MovieResultsHandler.Items.Clear();
                this.MovieResultsHandler.Index = 0;
                foreach (ShowbizMovie movie in movies)
                {
                    this.MovieResultsHandler.Items.Add(movie);

                    // A theater's movie list reads the movies from the settings.
                    if (!ShowbizSettings.Instance.Movies.ContainsKey(movie.ID))
                    {
                        // A movie ID that is already present keeps its existing object;
                        // Dictionary.Add would throw on a duplicate key.
                        ShowbizSettings.Instance.Movies.Add(movie.ID, movie);
                    }
                }
                // Assigned again after the refill so the list takes up the new items.
                this.ctlMovieResults.rlMoviesEntry.SupportRenderedListHandler = this.MovieResultsHandler;

                this.vType = ViewTypes.MovieResults;
            }
        }

        private void DoTheaterSearch()
        {
            if (this.ProxyControl != null) return;

            SearchTheatersControl search = this.ctlSearchTheaters;
            search.rcSearchTheaters.EndEditMode();

            // Needs either a postal code or both a city and a state; a city with an empty state
            // and no postal code gets the message.
            if (search.ZIP.Length == 0 && (search.City.Length == 0 || search.State.Length == 0))
            {
                MessageBox.Show(Strings.CityStateOrPostalRequired, Strings.ExpressEntertain);
                base.Activate();
                return;
            }

            // The search request carries the theater name along with the location fields.
            SupercallShowbizFavoriteTheaters theaterSearch = new SupercallShowbizFavoriteTheaters();
            theaterSearch.Name = search.TheaterName;
            theaterSearch.City = search.City;
            theaterSearch.State = search.State;
            theaterSearch.ZIP = search.ZIP;

            SupercallProxyServer sps = new SupercallProxyServer();
            sps.Items.Add(theaterSearch);
            this.StartRequest(sps, new ProxyRequestCompleted(this.TheaterSearch_ProxyRequestCompleted));
        }

        private void TheaterSearch_ProxyRequestCompleted(object sender)
        {
            // Taken before EndRequest sets ProxyControl to null.
            SupercallShowbizFavoriteTheaters theaterSearch = (SupercallShowbizFavoriteTheaters)((SupercallProxyServer)this.ProxyControl.ProxyServer).Items[0];

            if (this.EndRequest())
            {
                // Initialize replaces the rows with the theaters just found.
                this.TheaterResultsHandler.Initialize(theaterSearch.Theaters);
                this.rlTheaterResults.SupportRenderedListHandler = this.TheaterResultsHandler;
                this.vType = ViewTypes.TheaterResults;
            }
        }

        /// <summary>
        /// The ticked theaters join my theaters, and my theaters show.
        /// </summary>
        private void AddSearchResults()
        {
            this.TheaterResultsHandler.ApplySearchResults();

            // Back to the movies entry (the search form is left), then on to my theaters.
            while (this.CallStack.Count > 0 && this.CallStack.Peek() != ViewTypes.Movies)
            {
                this.CallStack.Pop();
            }
            // Example: CallStack holds PageOne, Entry, Movies, TheaterSearch (top last) and the
            // theater results are shown. The loop pops TheaterSearch, Movies is popped and shown,
            // and vType pushes it again under my theaters, leaving PageOne, Entry, Movies. Back
            // from my theaters then returns to the movies entry.
            if (this.CallStack.Count > 0)
            {
                this.SetViewType(this.CallStack.Pop());
            }
            // If Movies was never on the stack, the loop empties it and vType pushes only the view
            // being left.
            this.vType = ViewTypes.MyTheaters;
        }

        /// <summary>
        /// The details and the review come with the movie's details from the server (a movie is
        /// fetched once: its full review is set from then on).
        /// </summary>
        private void ShowMovieView(ViewTypes view)
        {
            // Always the movie of the showtimes view, the only view that offers Info and Review.
            ShowbizMovie movie = this.ctlMovieShowtimes.Movie;
            if (movie == null) return;

            // An empty review means the details haven't been fetched yet. The request starts here,
            // and MovieDetails_ProxyRequestCompleted calls this method again once the review is
            // filled.
            if (movie.FullReview.Length == 0)
            {
                SupercallShowbizMovieDetails details = new SupercallShowbizMovieDetails();
                details.Movie = movie;

                SupercallProxyServer sps = new SupercallProxyServer();
                sps.Items.Add(details);
                if (this.StartRequest(sps, new ProxyRequestCompleted(this.MovieDetails_ProxyRequestCompleted)))
                {
                    // Recorded only if the request actually started; when another request is
                    // running, the click does nothing.
                    this.PendingMovieView = view;
                }
                return;
            }

            if (view == ViewTypes.MovieDetails)
            {
                this.ctlMovieDetails.Movie = movie;
                // The details view goes back to the top for each movie.
                this.ctlMovieDetails.AutoScrollPosition = new Point(0, 0);
            }
            else
            {
                this.ctlMovieReview.Movie = movie;
            }
            // vType pushes MovieShowtimes along with its movie and theaters, so Back returns to
            // the same showtimes.
            this.vType = view;
        }

        private void MovieDetails_ProxyRequestCompleted(object sender)
        {
            // Read and cleared first, so no later request can show a leftover view.
            ViewTypes view = this.PendingMovieView;
            this.PendingMovieView = ViewTypes.NONE;

            // Three conditions must hold: a reply arrived, the review is now filled (otherwise
            // ShowMovieView would only request again), and the showtimes view is still the current
            // one.
            if (this.EndRequest() && this.ctlMovieShowtimes.Movie.FullReview.Length > 0 &&
                this.ViewType == ViewTypes.MovieShowtimes)
            {
                this.ShowMovieView(view);
            }
        }

        /// <summary>
        /// The full text of the story shown, from the server.
        /// </summary>
        private void GetFullStory()
        {
            if (this.ProxyControl != null) return;

            // The story to fetch is set on ProxyAP before the request starts.
            ShowbizSettings.Instance.ProxyAP.FullStoryItem = this.StoryViewerHandler.Story;
            // ProxyAP is the request's server here, not a SupercallProxyServer, so the completion
            // handler removes the progress control itself.
            this.StartRequest(ShowbizSettings.Instance.ProxyAP, new ProxyRequestCompleted(this.FullStory_ProxyRequestCompleted));
        }

        private void FullStory_ProxyRequestCompleted(object sender)
        {
            // The control is removed the same way EndRequest does it; ApplyData then takes the
            // reply into ProxyAP.
            this.Controls.Remove(this.ProxyControl);
            this.ProxyControl.Dispose();
            this.ProxyControl = null;
            ShowbizSettings.Instance.ProxyAP.ApplyData();

            // Assigned again so the viewer shows the updated story.
            this.StoryViewer.SupportStoryViewer = this.StoryViewerHandler;
            this.StoryViewer.Invalidate();

            // Full and Image are offered from the story's flags as they stand now.
            if (this.ViewType == ViewTypes.Story) this.SetViewType(ViewTypes.Story);
        }

        /// <summary>
        /// The story's image, downloaded once and kept on the story.
        /// </summary>
        private void GetNewsImage()
        {
            if (this.ProxyControl != null) return;

            NewsItem story = this.StoryViewerHandler.Story;
            // 'N' means the story has no image; any other character goes on to a download.
            if (story.HasImage == 'N')
            {
                MessageBox.Show(SharedStrings.NoStoryImageMsg);
            }
            else if (story.NewsImage == null)
            {
                // A downloaded image is kept on the story, so asking again shows it without a new
                // request.
                ShowbizSettings.Instance.ProxyAP.ImageItem = story;
                this.StartRequest(ShowbizSettings.Instance.ProxyAP, new ProxyRequestCompleted(this.NewsImage_ProxyRequestCompleted));
            }
            else
            {
                this.ShowNewsImage(story);
            }
        }

        private void NewsImage_ProxyRequestCompleted(object sender)
        {
            // Read before ApplyData; ShowNewsImage shows nothing if the image is still missing.
            NewsItem item = ShowbizSettings.Instance.ProxyAP.Item;

            this.Controls.Remove(this.ProxyControl);
            this.ProxyControl.Dispose();
            this.ProxyControl = null;
            ShowbizSettings.Instance.ProxyAP.ApplyData();

            this.ShowNewsImage(item);
        }

        private void ShowNewsImage(NewsItem item)
        {
            // Without an image nothing opens.
            if (item.NewsImage != null)
            {
                ImageViewerForm ivf = new ImageViewerForm();
                ivf.Image = item.NewsImage;
                ivf.Caption = item.ImageCaption;
                ivf.Credit = item.ImageCredit;
                ivf.ShowDialog();
                // After the modal viewer closes, the focus goes back to the current view's
                // control.
                this.SetActiveControlByViewType();
                base.Activate();
            }
        }

        #endregion

        /// <summary>
        /// Only visible views are refreshed; a theater's movie list is built again from the
        /// movies just received.
        /// </summary>
        private void InvalidateAll()
        {
            if (this.rlEntry.Visible)
            {
                this.rlEntry.Invalidate();
            }

            if (this.ctlMyTheaters.Visible)
            {
                this.ctlMyTheaters.rlMyTheaters.SupportRenderedListHandler = this.MyTheatersHandler;
            }

            if (this.ctlTheaterDetails.Visible)
            {
                // The two self-assignments make the theater view take up the new movies.
                this.ctlTheaterDetails.Theater = this.ctlTheaterDetails.Theater;
                this.ctlTheaterDetails.rlMovies.SupportRenderedListHandler = this.ctlTheaterDetails.rlMovies.SupportRenderedListHandler;
                // Passing true also repaints the child controls.
                this.ctlTheaterDetails.Invalidate(true);
            }
        }

        #region View handling

        /// <summary>
        /// Write-only. Each forward move records the current view so that closing can step back to
        /// it.
        /// </summary>
        private ViewTypes vType
        {
            set
            {
                // Only leaving the showtimes view pushes on ShowtimesStack, and Closing pops that
                // stack when MovieShowtimes comes off CallStack. Going from the showtimes of movie
                // A to the tickets pushes MovieShowtimes and A with its theaters, and Back shows A
                // again.
                if (this.ViewType == ViewTypes.MovieShowtimes)
                {
                    this.ShowtimesStack.Push(new KeyValuePair<ShowbizMovie, List<ShowbizTheater>>(this.ctlMovieShowtimes.Movie, this.ctlMovieShowtimes.Theaters));
                }
                // The view being left is pushed before SetViewType changes ViewType.
                this.CallStack.Push(this.ViewType);
                this.SetViewType(value);
            }
        }

        private void SetActiveControlByViewType()
        {
            // PageOne, Extras and NONE leave ActiveControl as it was.
            switch (this.ViewType)
            {
                case ViewTypes.Entry: this.ActiveControl = this.rlEntry; break;
                case ViewTypes.Movies: this.ActiveControl = this.ctlMovies.rlMoviesEntry; break;
                case ViewTypes.MyTheaters: this.ActiveControl = this.ctlMyTheaters.rlMyTheaters; break;
                case ViewTypes.TheaterDetails: this.ActiveControl = this.ctlTheaterDetails.rlMovies; break;
                case ViewTypes.MovieShowtimes: this.ActiveControl = this.ctlMovieShowtimes; break;
                case ViewTypes.MovieDetails: this.ActiveControl = this.ctlMovieDetails; break;
                case ViewTypes.MovieReview: this.ActiveControl = this.ctlMovieReview; break;
                case ViewTypes.MovieSearch: this.ActiveControl = this.ctlSearchMovies.rcSearchMovies; break;
                case ViewTypes.MovieResults: this.ActiveControl = this.ctlMovieResults.rlMoviesEntry; break;
                case ViewTypes.TheaterSearch: this.ActiveControl = this.ctlSearchTheaters.rcSearchTheaters; break;
                case ViewTypes.TheaterResults: this.ActiveControl = this.rlTheaterResults; break;
                // In the tickets view the focus goes to the times list inside the panel.
                case ViewTypes.BuyTickets: this.ActiveControl = this.ctlBuyTickets.rlTimes; break;
                case ViewTypes.Astrology: this.ActiveControl = this.ctlAstrology; break;
                case ViewTypes.StoryList: this.ActiveControl = this.rlStories; break;
                case ViewTypes.Story: this.ActiveControl = this.StoryViewer; break;
            }
        }

        /// <summary>
        /// Every view is hidden first and each case shows its own, with its menu items and command
        /// bar. PageOne, Extras and NONE show nothing.
        /// </summary>
        private void SetViewType(ViewTypes viewType)
        {
            this.rlEntry.Visible = false;
            this.ctlMovies.Visible = false;
            this.ctlMyTheaters.Visible = false;
            this.ctlTheaterDetails.Visible = false;
            this.ctlMovieShowtimes.Visible = false;
            this.ctlMovieDetails.Visible = false;
            this.ctlMovieReview.Visible = false;
            this.ctlSearchMovies.Visible = false;
            this.ctlMovieResults.Visible = false;
            this.ctlSearchTheaters.Visible = false;
            this.rlTheaterResults.Visible = false;
            this.panelBuyTickets.Visible = false;
            this.ctlAstrology.Visible = false;
            this.rlStories.Visible = false;
            this.StoryViewer.Visible = false;

            // The bar is emptied and hidden; only a case that shows a view makes it visible again.
            this.CommandBar.CmdBarItems.Clear();
            this.CommandBar.Visible = false;

            // Only these items vary from view to view; Back, the view menu and the repeated entry
            // items stay as they are.
            this.menuSearch.Visible = false;
            this.menuDone.Visible = false;
            this.menuDetails.Visible = false;
            this.menuReview.Visible = false;
            this.menuViewUpdate.Visible = false;
            this.menuAstrology.Visible = false;
            this.menuFullStory.Visible = false;
            this.menuNewsImage.Visible = false;

            Control view = null;

            switch (viewType)
            {
                case ViewTypes.Entry:
                    // The entry list is the only view that uses mainMenuEntry.
                    base.Menu = this.mainMenuEntry;
                    // Counted every time the entry list is shown, including when Back returns to
                    // it.
                    this.EntryHandler.CountAdImpression();
                    this.rlEntry.SupportRenderedListHandler = this.EntryHandler;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Settings, CMDBAR_SETTINGS));
                    view = this.rlEntry;
                    break;

                case ViewTypes.Movies:
                case ViewTypes.MyTheaters:
                    base.Menu = this.mainMenuView;
                    this.menuViewUpdate.Visible = true;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    if (viewType == ViewTypes.Movies)
                    {
                        view = this.ctlMovies;
                    }
                    else
                    {
                        // My theaters may have changed since the list was last shown.
                        this.ctlMyTheaters.rlMyTheaters.SupportRenderedListHandler = this.MyTheatersHandler;
                        view = this.ctlMyTheaters;
                    }
                    break;

                // Info and Review open the movie's details and review through ShowMovieView.
                case ViewTypes.MovieShowtimes:
                    base.Menu = this.mainMenuView;
                    this.menuDetails.Visible = true;
                    this.menuReview.Visible = true;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Info, CMDBAR_DETAILS));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Review, CMDBAR_REVIEW));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    view = this.ctlMovieShowtimes;
                    break;

                case ViewTypes.MovieSearch:
                case ViewTypes.TheaterSearch:
                    base.Menu = this.mainMenuView;
                    this.menuSearch.Visible = true;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Search, CMDBAR_SEARCH));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    if (viewType == ViewTypes.MovieSearch)
                    {
                        view = this.ctlSearchMovies;
                    }
                    else
                    {
                        view = this.ctlSearchTheaters;
                    }
                    break;

                case ViewTypes.TheaterResults:
                    base.Menu = this.mainMenuView;
                    // Done adds the ticked theaters through AddSearchResults.
                    this.menuDone.Visible = true;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Done, CMDBAR_DONE));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    view = this.rlTheaterResults;
                    break;

                case ViewTypes.TheaterDetails:
                case ViewTypes.MovieDetails:
                case ViewTypes.MovieReview:
                case ViewTypes.MovieResults:
                case ViewTypes.BuyTickets:
                    // These views get only Back and PageOne.
                    base.Menu = this.mainMenuView;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    switch (viewType)
                    {
                        case ViewTypes.TheaterDetails: view = this.ctlTheaterDetails; break;
                        case ViewTypes.MovieDetails: view = this.ctlMovieDetails; break;
                        case ViewTypes.MovieReview: view = this.ctlMovieReview; break;
                        case ViewTypes.MovieResults: view = this.ctlMovieResults; break;
                        case ViewTypes.BuyTickets: view = this.panelBuyTickets; break;
                    }
                    break;

                case ViewTypes.Astrology:
                    base.Menu = this.mainMenuView;
                    this.menuAstrology.Visible = true;
                    // The button's text is set when the astrology view takes the focus.
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(Strings.Birthdays, CMDBAR_ASTROLOGY));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    view = this.ctlAstrology;
                    break;

                case ViewTypes.StoryList:
                    base.Menu = this.mainMenuView;
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    // The stories read since the list was last shown are drawn as read.
                    this.rlStories.SupportRenderedListHandler = this.StoryListHandler;
                    view = this.rlStories;
                    break;

                case ViewTypes.Story:
                    // Full is offered for a summary, Image for a story with an image.
                    NewsItem story = this.StoryViewerHandler.Story;
                    base.Menu = this.mainMenuView;
                    this.menuFullStory.Visible = true;
                    // Summary and HasImage decide what is enabled: a full story disables Full, and
                    // only 'Y' enables Image, matching the buttons added below.
                    this.menuFullStory.Enabled = story.Summary;
                    this.menuNewsImage.Visible = true;
                    this.menuNewsImage.Enabled = story.HasImage == 'Y';
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
                    if (story.Summary)
                        this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Full, CMDBAR_FULLSTORY));
                    if (story.HasImage == 'Y')
                        this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.Image, CMDBAR_GETIMAGE));
                    this.CommandBar.CmdBarItems.Add(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
                    view = this.StoryViewer;
                    break;
            }

            // Set after the switch but before SetActiveControlByViewType, which reads it.
            this.ViewType = viewType;

            if (view != null)
            {
                // The bar shows only when the toolbar setting allows it; PageOne, Extras and NONE
                // keep it hidden.
                this.CommandBar.Visible = ExpressSettings.ShowToolbar;
                view.Visible = true;
                this.SetActiveControlByViewType();
                view.Invalidate(true);
            }

            // Activate runs even when no view was shown.
            base.Activate();
        }

        private void MainForm_Load(object sender, System.EventArgs e)
        {
            //force reversion to good cursor:
            Cursor.Current = Cursors.Default;

            // PageOne sits at the bottom of the history as the exit marker.
            this.CallStack.Push(ViewTypes.PageOne);
            // SetViewType is used here, not vType, so PageOne alone sits below the entry list:
            // Back from the entry list pops PageOne and the form closes.
            this.SetViewType(ViewTypes.Entry);

            Utility.AddMenuHack(this);
        }

        public override void CloseEx()
        {
            // Hides every view and marks PageOne so the close that follows is not a Back step.
            this.SetViewType(ViewTypes.PageOne);
            // The Closing handler then sees PageOne and lets the close go through unless a request
            // is running.
            base.CloseEx();
        }

        /// <summary>
        /// Back is done by closing the form: the previous view is popped and shown, and the close
        /// is cancelled. The form only really closes at the PageOne marker pushed at load, or when
        /// PageOne or Extras were set for an intended close.
        /// </summary>
        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            // The settings are saved to the cache only when the close goes through.
            bool fSave = true;

            switch (this.ViewType)
            {
                case ViewTypes.PageOne:
                case ViewTypes.Extras:
                    // A running request blocks even an intended close.
                    if (this.ProxyControl != null)
                    {
                        e.Cancel = true;
                        fSave = false;
                    }
                    break;

                default:
                    // A single horoscope steps back to the horoscope list within the view.
                    if (this.ViewType == ViewTypes.Astrology && this.ctlAstrology.OnBack())
                    {
                        e.Cancel = true;
                        fSave = false;
                        break;
                    }

                    ViewTypes type = ViewTypes.PageOne;

                    // An empty stack counts as PageOne and lets the form close.
                    if (this.CallStack.Count > 0) type = this.CallStack.Pop();

                    // Only a MovieShowtimes entry has a matching ShowtimesStack entry; its movie
                    // and theaters are put back, theaters first as in ShowMovieDetails.
                    if (type == ViewTypes.MovieShowtimes && this.ShowtimesStack.Count > 0)
                    {
                        KeyValuePair<ShowbizMovie, List<ShowbizTheater>> shown = this.ShowtimesStack.Pop();
                        this.ctlMovieShowtimes.Theaters = shown.Value;
                        this.ctlMovieShowtimes.Movie = shown.Key;
                    }

                    // The view is shown with SetViewType, not vType, so stepping back pushes
                    // nothing. From my theaters with PageOne, Entry, Movies on the stack, the
                    // first Back shows Movies, the second shows Entry, and the third pops PageOne
                    // and closes.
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
                ShowbizSettings.SaveToCache();
            }
        }

        #endregion

        #region Keys and command bar

        /// <summary>
        /// Arrow keys go to the focused view first; when it can't move further, Down leads to the
        /// command bar and Up from the command bar back into the view.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in InitializeComponent, so the form sees keys before its controls
            // do.
            if (this.ActiveControl == null) return;

            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Left)
            {
                bool moved = (e.KeyCode == Keys.Up) ? this.ActiveControl.MoveUp() : this.ActiveControl.MoveLeft(false);
                // On the command bar, an Up or Left that moves nothing returns the focus to the
                // view.
                if (!moved && this.ActiveControl == this.CommandBar)
                {
                    this.SetActiveControlByViewType();
                }
            }
            else if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Right)
            {
                bool moved = (e.KeyCode == Keys.Down) ? this.ActiveControl.MoveDown() : this.ActiveControl.MoveRight(false);
                // A Down or Right at the end of the view moves the focus to the bar, if the bar is
                // shown.
                if (!moved && this.ActiveControl != this.CommandBar && this.CommandBar.Visible)
                {
                    this.ActiveControl = this.CommandBar;
                }
            }
            else if (e.KeyCode == Keys.Enter)
            {
                // Enter triggers the focused control's action, whether that is the view or the
                // bar.
                this.ActiveControl.Action();
            }
            else
            {
                // All other keys go to the focused control.
                this.ActiveControl.HandleKey(e);
            }
        }

        private void CommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e)
        {
            // Compared first, because assigning the same control again would make it lose and
            // regain the focus.
            if (this.ActiveControl != this.CommandBar) this.ActiveControl = this.CommandBar;

            // Each ID runs the handler of the matching menu item; none of these handlers reads its
            // arguments, so null is passed.
            switch (e.Item.ID)
            {
                case CMDBAR_PAGEONE: this.menuPageOne_Click(this, null); break;
                case CMDBAR_UPDATE: this.menuUpdate_Click(this, null); break;
                case CMDBAR_SETTINGS: this.menuShowbizSettings_Click(this, null); break;
                case CMDBAR_BACK: this.menuBack_Click(this, null); break;
                case CMDBAR_SEARCH: this.menuSearch_Click(this, null); break;
                case CMDBAR_DONE: this.menuDone_Click(this, null); break;
                case CMDBAR_DETAILS: this.menuDetails_Click(this, null); break;
                case CMDBAR_REVIEW: this.menuReview_Click(this, null); break;
                case CMDBAR_ASTROLOGY: this.menuAstrology_Click(this, null); break;
                case CMDBAR_FULLSTORY: this.menuFullStory_Click(this, null); break;
                case CMDBAR_GETIMAGE: this.menuNewsImage_Click(this, null); break;
            }
        }

        #endregion

        #region Menu Events

        private void menuUpdate_Click(object sender, EventArgs e)
        {
            this.HandleUpdate();
        }

        private void menuBack_Click(object sender, EventArgs e)
        {
            // Close goes through MainForm_Closing, which steps back one view and cancels the close
            // unless the PageOne marker is reached.
            base.Close();
        }

        private void menuPageOne_Click(object sender, EventArgs e)
        {
            // Blocked while a request is running.
            if (this.ProxyControl != null) return;

            // Set directly rather than through SetViewType, so that Closing lets the form close.
            this.ViewType = ViewTypes.PageOne;
            base.Close();
        }

        private void menuSearch_Click(object sender, EventArgs e)
        {
            // One Search item serves both search views, and the current view decides which search
            // runs.
            if (this.ViewType == ViewTypes.MovieSearch)
            {
                this.DoMovieSearch();
            }
            else if (this.ViewType == ViewTypes.TheaterSearch)
            {
                this.DoTheaterSearch();
            }
        }

        private void menuDone_Click(object sender, EventArgs e)
        {
            // Acts only in the theater results view.
            if (this.ViewType == ViewTypes.TheaterResults)
            {
                this.AddSearchResults();
            }
        }

        private void menuDetails_Click(object sender, EventArgs e)
        {
            this.ShowMovieView(ViewTypes.MovieDetails);
        }

        private void menuReview_Click(object sender, EventArgs e)
        {
            this.ShowMovieView(ViewTypes.MovieReview);
        }

        private void menuAstrology_Click(object sender, EventArgs e)
        {
            this.ctlAstrology.ToggleView();
        }

        private void menuFullStory_Click(object sender, EventArgs e)
        {
            this.GetFullStory();
        }

        private void menuNewsImage_Click(object sender, EventArgs e)
        {
            this.GetNewsImage();
        }

        /// <summary>
        /// Blocked during a download. After Done the entry list is built again from the settings.
        /// </summary>
        private void menuShowbizSettings_Click(object sender, EventArgs e)
        {
            if (this.ProxyControl != null) return;

            ShowbizSettingsForm settingsForm = new ShowbizSettingsForm();
            if (settingsForm.ShowDialog() == DialogResult.OK)
            {
                // UpdateAvailableItems rebuilds the rows from the new settings, and the handler is
                // assigned again so the list shows them.
                this.EntryHandler.UpdateAvailableItems();
                this.rlEntry.SupportRenderedListHandler = this.EntryHandler;
            }
            // The focus goes back to the current view's control before the form is brought
            // forward.
            this.SetActiveControlByViewType();
            base.Activate();
        }

        private void menuExpressSettings_Click(object sender, EventArgs e)
        {
            ExpressSettingsForm settingsForm = new ExpressSettingsForm();
            settingsForm.ShowDialog();
            // The toolbar and postal code settings may have changed in the dialog.
            this.CommandBar.Visible = ExpressSettings.ShowToolbar && this.CommandBar.CmdBarItems.Count > 0;
            // Both search views refresh their postal code field from the new settings.
            this.ctlSearchMovies.UpdateZipCodeField();
            this.ctlSearchTheaters.UpdateZipCodeField();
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
            // HelpURL is set to "showbiz.htm" in the constructor.
            Utility.ShowHelp(HelpURL);
        }

        #endregion

        private void MainForm_Activated(object sender, System.EventArgs e)
        {
            // Mirrors whether this form is in the foreground.
            Configuration.IsAppActive = true;
        }

        private void MainForm_Deactivate(object sender, System.EventArgs e)
        {
            // Cleared when another window takes the foreground.
            Configuration.IsAppActive = false;
        }

        #region Windows Forms Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Cleared only if it still points to this form, so a newer MainForm keeps its
            // reference.
            if (Instance == this)
            {
                Instance = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenuEntry = new System.Windows.Forms.MainMenu();
            this.menuUpdate = new System.Windows.Forms.MenuItem();
            this.menuEntryMenu = new System.Windows.Forms.MenuItem();
            this.menuShowbizSettings = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuPageOne = new System.Windows.Forms.MenuItem();
            this.menuExpressSettings = new System.Windows.Forms.MenuItem();
            this.menuAbout = new System.Windows.Forms.MenuItem();
            this.menuHelp = new System.Windows.Forms.MenuItem();
            this.mainMenuView = new System.Windows.Forms.MainMenu();
            this.menuBack = new System.Windows.Forms.MenuItem();
            this.menuViewMenu = new System.Windows.Forms.MenuItem();
            this.menuSearch = new System.Windows.Forms.MenuItem();
            this.menuDone = new System.Windows.Forms.MenuItem();
            this.menuDetails = new System.Windows.Forms.MenuItem();
            this.menuReview = new System.Windows.Forms.MenuItem();
            this.menuViewUpdate = new System.Windows.Forms.MenuItem();
            this.menuAstrology = new System.Windows.Forms.MenuItem();
            this.menuFullStory = new System.Windows.Forms.MenuItem();
            this.menuNewsImage = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuPageOne2 = new System.Windows.Forms.MenuItem();
            this.menuExpressSettings2 = new System.Windows.Forms.MenuItem();
            this.menuAbout2 = new System.Windows.Forms.MenuItem();
            this.menuHelp2 = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // mainMenuEntry
            // 
            this.mainMenuEntry.MenuItems.Add(this.menuUpdate);
            this.mainMenuEntry.MenuItems.Add(this.menuEntryMenu);
            // 
            // menuUpdate
            // 
            this.menuUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
            // 
            // menuEntryMenu
            // 
            this.menuEntryMenu.MenuItems.Add(this.menuShowbizSettings);
            this.menuEntryMenu.MenuItems.Add(this.menuItem1);
            this.menuEntryMenu.MenuItems.Add(this.menuPageOne);
            this.menuEntryMenu.MenuItems.Add(this.menuExpressSettings);
            this.menuEntryMenu.MenuItems.Add(this.menuAbout);
            this.menuEntryMenu.MenuItems.Add(this.menuHelp);
            // 
            // menuShowbizSettings
            // 
            this.menuShowbizSettings.Click += new System.EventHandler(this.menuShowbizSettings_Click);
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
            // mainMenuView
            // 
            this.mainMenuView.MenuItems.Add(this.menuBack);
            this.mainMenuView.MenuItems.Add(this.menuViewMenu);
            // 
            // menuBack
            // 
            this.menuBack.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuViewMenu
            // 
            this.menuViewMenu.MenuItems.Add(this.menuSearch);
            this.menuViewMenu.MenuItems.Add(this.menuDone);
            this.menuViewMenu.MenuItems.Add(this.menuDetails);
            this.menuViewMenu.MenuItems.Add(this.menuReview);
            this.menuViewMenu.MenuItems.Add(this.menuViewUpdate);
            this.menuViewMenu.MenuItems.Add(this.menuAstrology);
            this.menuViewMenu.MenuItems.Add(this.menuFullStory);
            this.menuViewMenu.MenuItems.Add(this.menuNewsImage);
            this.menuViewMenu.MenuItems.Add(this.menuItem2);
            this.menuViewMenu.MenuItems.Add(this.menuPageOne2);
            this.menuViewMenu.MenuItems.Add(this.menuExpressSettings2);
            this.menuViewMenu.MenuItems.Add(this.menuAbout2);
            this.menuViewMenu.MenuItems.Add(this.menuHelp2);
            // 
            // menuSearch
            // 
            this.menuSearch.Click += new System.EventHandler(this.menuSearch_Click);
            // 
            // menuDone
            // 
            this.menuDone.Click += new System.EventHandler(this.menuDone_Click);
            // 
            // menuDetails
            // 
            this.menuDetails.Click += new System.EventHandler(this.menuDetails_Click);
            // 
            // menuReview
            // 
            this.menuReview.Click += new System.EventHandler(this.menuReview_Click);
            // 
            // menuViewUpdate
            // 
            this.menuViewUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
            // 
            // menuAstrology
            // 
            this.menuAstrology.Click += new System.EventHandler(this.menuAstrology_Click);
            // 
            // menuFullStory
            // 
            this.menuFullStory.Click += new System.EventHandler(this.menuFullStory_Click);
            // 
            // menuNewsImage
            // 
            this.menuNewsImage.Click += new System.EventHandler(this.menuNewsImage_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "-";
            // 
            // menuPageOne2
            // 
            this.menuPageOne2.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuExpressSettings2
            // 
            this.menuExpressSettings2.Click += new System.EventHandler(this.menuExpressSettings_Click);
            // 
            // menuAbout2
            // 
            this.menuAbout2.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // menuHelp2
            // 
            this.menuHelp2.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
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
