/*
 * Drives the Showbiz MainForm end to end against an in-process ContentServer. Keys go through
 * Ui.Key and menu handlers are called by their method names through Ui.Call. Dialogs the form
 * opens are scripted in advance in DialogWatch.Answers, keyed by the dialog's type name. Private
 * controls, handlers and fields are read by name through reflection, so renaming one in the form
 * breaks these tests at run time, not at compile time. xUnit builds a new instance for each test,
 * so the constructor and Dispose set up and undo the server, settings, caches, MOVIES trial and
 * form every time. Any step that reaches the server is followed by WaitForServer before the view
 * is checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Data;
using RalleNix.Handler_Support;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using Showbiz.Controls;
using Showbiz.Forms;
using Xunit;

namespace Express.Tests
{
    /// <summary>
    /// The Showbiz channel as PageOne opens it (Showbiz.Forms.MainForm) and its movies, for a user
    /// without a movies trial or purchase (the licence stand-in grants none, so Update asks for no
    /// movies), driven through the form's own keys, menus and dialogs against the in-process
    /// replacement.
    /// </summary>
    [Collection("ContentServer")]
    public class ShowbizTests : IDisposable
    {
        /// <summary>
        /// Instance members, public or not: the form's controls, handlers and menu methods are
        /// private fields and methods. No static member is matched by these flags.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// One server per test instance. Dispose stops it after the form is closed.
        /// </summary>
        readonly ContentServer.Server server = new ContentServer.Server(null);
        /// <summary>
        /// Answers maps a dialog's type name to the code run on that dialog when it opens. A test
        /// sets an entry before the step that opens that dialog.
        /// </summary>
        readonly DialogWatch dialogWatch = new DialogWatch();
        /// <summary>
        /// Set in the constructor. PageOne disposes it, so CloseShowbiz checks IsDisposed before
        /// acting.
        /// </summary>
        MainForm form;

        public ShowbizTests()
        {
            // The server is started before the configuration is set because serverhost is taken
            // from its BaseUrl.
            server.Start(0);
            Configuration.InitializeProperties(new Dictionary<string, string> { { "serverhost", server.BaseUrl } });
            // the account's daily batch has run today
            ExpressSettings.DailyLastUpdated = DateTime.Now;

            // The four channels' settings are unloaded and their cache files deleted, so nothing
            // an earlier test saved is read back when the form opens. Dispose repeats the same
            // steps.
            ShowbizSettings.Unload();
            DearAbbySettings.Unload();
            WeirdNewsSettings.Unload();
            AstrologySettings.Unload();
            foreach (string cache in new[] { "showbiz", "dearabby", "weirdnews", "astrology" })
                File.Delete(CacheFileTool.CalcCacheFileName(cache));
            // All six optional channels are switched on, so the entry list shows MOVIES plus these
            // six, as the first test expects.
            ShowbizSettings.TVNews = ShowbizSettings.MusicNews = ShowbizSettings.FilmNews = true;
            ShowbizSettings.DearAbby = ShowbizSettings.WeirdNews = ShowbizSettings.Astrology = true;
            // no trial left over from another test: the MOVIES gate is closed
            ChannelManagement.UpdateChannelTrialExpiration("MOVIES", 0);


            // The form is opened only after every reset above, so it starts from them.
            form = OpenShowbiz();
        }

        public void Dispose()
        {
            // The answers are dropped first. The form is then closed through PageOne, which writes
            // the settings, and only after that are the settings and caches cleared, so the save
            // does not reach the next test.
            dialogWatch.Dispose();
            CloseShowbiz();
            ShowbizSettings.Unload();
            DearAbbySettings.Unload();
            WeirdNewsSettings.Unload();
            AstrologySettings.Unload();
            foreach (string cache in new[] { "showbiz", "dearabby", "weirdnews", "astrology" })
                File.Delete(CacheFileTool.CalcCacheFileName(cache));
            ChannelManagement.UpdateChannelTrialExpiration("MOVIES", 0);
            server.Stop();
        }

        [Fact]
        public void OpensOnTheEntryListAndPageOneClosesIt()
        {
            // Seven entries. EntriesShown drops the ad row's null.
            Assert.Equal(MainForm.ViewTypes.Entry, form.ViewType);
            Assert.Equal(new[] { "MOVIES", "ASTRO", "DABBY", "WEIRD", "TV", "MUSIC", "FILM" }, EntriesShown());

            // PageOne both switches the view type and disposes the form. CloseShowbiz in Dispose
            // then returns at once.
            Menu("menuPageOne_Click");
            Assert.Equal(MainForm.ViewTypes.PageOne, form.ViewType);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void AMovieFoundShowsItsShowtimesDetailsAndReview()
        {
            SearchMovie("clockwork", "98101");
            Assert.Equal(new[] { "Clockwork Harbor" }, Rows(View<MovieListControl>("ctlMovieResults").rlMoviesEntry.SupportRenderedListHandler));

            // Return on the only result opens that movie's showtimes.
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.MovieShowtimes, form.ViewType);
            MovieLocationDetailControl showtimes = View<MovieLocationDetailControl>("ctlMovieShowtimes");
            Assert.Equal("Clockwork Harbor", showtimes.Movie.Name);
            Assert.Equal(new[] { "Pike Street Cinemas" }, Rows(TheaterList(showtimes)));

            // Details are fetched from the server, so the view is checked only after
            // WaitForServer.
            Menu("menuDetails_Click");
            WaitForServer();
            Assert.Equal(MainForm.ViewTypes.MovieDetails, form.ViewType);
            ShowbizMovie details = View<MovieDetailsControl>("ctlMovieDetails").Movie;
            Assert.Equal("Jon Petrakis", details.Director);
            Assert.Equal(new[] { "Sam Reyes", "Olivia Brandt", "Marcus Lee" }, details.Actors.ToArray());

            // Close acts as Back here. The form stays open, and Review is called on it next.
            form.Close();
            Menu("menuReview_Click");
            Assert.Equal(MainForm.ViewTypes.MovieReview, form.ViewType);
            Assert.StartsWith("Clockwork Harbor is an efficient machine", View<MovieReviewControl>("ctlMovieReview").Movie.FullReview);
        }

        [Fact]
        public void MovieSearchAsksForThePostalCodeThenFindsTheMovieByNameNearby()
        {
            OpenMovies();
            // One Down from the first row of the movies view reaches Search movies.
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.MovieSearch, form.ViewType);
            SearchMoviesControl search = View<SearchMoviesControl>("ctlSearchMovies");
            Field(search, "rfMovieName").StrFieldValue = "lantern";
            // An empty postal code makes the search refuse to run and show a message instead.
            Field(search, "rfZIP").StrFieldValue = string.Empty;

            string message = null;
            // The answer keeps the message text and confirms the box, so the menu call returns.
            dialogWatch.Answers["MessageBoxForm"] = box =>
            {
                message = Ui.MessageText(box);
                box.DialogResult = DialogResult.OK;
            };
            Menu("menuSearch_Click");
            Assert.Equal(Showbiz.Data.Strings.PostalCodeRequired, message);
            // After the refusal the search view stays open with its fields, so only the postal
            // code needs filling in.
            Assert.Equal(MainForm.ViewTypes.MovieSearch, form.ViewType);

            Field(search, "rfZIP").StrFieldValue = "10001";
            Menu("menuSearch_Click");
            WaitForServer();
            Assert.Equal(MainForm.ViewTypes.MovieResults, form.ViewType);
            Assert.Equal(new[] { "Paper Lanterns" }, Rows(View<MovieListControl>("ctlMovieResults").rlMoviesEntry.SupportRenderedListHandler));

            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.MovieShowtimes, form.ViewType);
            Assert.Equal(new[] { "Chelsea Picture House" }, Rows(TheaterList(View<MovieLocationDetailControl>("ctlMovieShowtimes"))));
        }

        [Fact]
        public void TickedTheatersFoundJoinMyTheatersAndAreKeptAfterRestart()
        {
            OpenMovies();
            // Two Downs reach the theater search row.
            Key(Keys.Down);
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.TheaterSearch, form.ViewType);
            SearchTheatersControl search = View<SearchTheatersControl>("ctlSearchTheaters");
            Field(search, "rfCity").StrFieldValue = "Seattle";
            Field(search, "rfState").StrFieldValue = SharedStrings.Washington;
            Menu("menuSearch_Click");
            WaitForServer();
            Assert.Equal(MainForm.ViewTypes.TheaterResults, form.ViewType);
            RenderedListControl results = View<RenderedListControl>("rlTheaterResults");
            Assert.Equal(new[] { "Pike Street Cinemas", "Lake Union Twin", "Capitol Hill Majestic" }, Rows(results.SupportRenderedListHandler));

            // Return ticks the first theater, two Downs skip the second, and Return ticks the
            // third. Done then moves the ticked theaters to My Theaters in list order.
            Key(Keys.Return);
            Key(Keys.Down);
            Key(Keys.Down);
            Key(Keys.Return);
            Menu("menuDone_Click");
            Assert.Equal(MainForm.ViewTypes.MyTheaters, form.ViewType);
            Assert.Equal(new[] { "Pike Street Cinemas", "Capitol Hill Majestic" },
                Rows(View<MyTheatersControl>("ctlMyTheaters").rlMyTheaters.SupportRenderedListHandler));
            // Return on My Theaters' first row opens that theater's details.
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.TheaterDetails, form.ViewType);
            Assert.Equal("Pike Street Cinemas", View<TheaterDetailsControl>("ctlTheaterDetails").Theater.Name);

            // CloseShowbiz saves through PageOne. The cache file is then loaded into a fresh
            // ShowbizSettings, so the checks read what was written to disk rather than the live
            // instance.
            CloseShowbiz();
            ShowbizSettings saved = new ShowbizSettings();
            Assert.True(new CacheFileTool(CacheFileTool.CalcCacheFileName("showbiz")).Load(saved));
            // The IDs of the first and third theaters, in the order they were ticked.
            Assert.Equal(new[] { "S1001", "S1003" }, new List<string>(saved.MyTheaters.Keys).ToArray());
            Assert.Equal("415 Broadway E", saved.MyTheaters["S1003"].Location);
        }

        [Fact]
        public void ShowTimeOfTomorrowGoesToThePurchasePageAndStepsBack()
        {
            SearchMovie("clockwork", "98101");
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.MovieShowtimes, form.ViewType);

            // Starts from the theater row that Return left selected in the showtimes.
            BuyTicketsTomorrow();
            BuyTicketsControl tickets = View<BuyTicketsControl>("ctlBuyTickets");
            Assert.Equal("Clockwork Harbor", tickets.Movie.Name);
            Assert.Equal(new[] { "12:40 PM", "3:20 PM", "6:50 PM", "9:30 PM" }, Rows(tickets.rlTimes.SupportRenderedListHandler));

            // Return on a show time keeps the form open and goes back to the showtimes.
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.MovieShowtimes, form.ViewType);
            Assert.False(form.IsDisposed);
        }

        [Fact]
        public void EachMovieOfATheatersDetailsShowsItsTimesThereAndBuysItsTickets()
        {
            // all movies near 98101, Clockwork Harbor's theater, then its second movie
            SearchMovie(null, "98101");
            // The first Return opens the first movie's showtimes. The second opens the details of
            // its selected theater.
            Key(Keys.Return);
            Key(Keys.Return);
            Assert.Equal("Pike Street Cinemas", View<TheaterDetailsControl>("ctlTheaterDetails").Theater.Name);
            // Down then Return opens the theater's second movie in the same showtimes control.
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal("Static Season", View<MovieLocationDetailControl>("ctlMovieShowtimes").Movie.Name);

            // its times there tomorrow
            BuyTicketsTomorrow();
            BuyTicketsControl tickets = View<BuyTicketsControl>("ctlBuyTickets");
            Assert.Equal("Static Season", tickets.Movie.Name);
            Assert.Equal("Pike Street Cinemas", tickets.Theater.Name);
            // its three times there (Clockwork Harbor has four)
            Assert.Equal(3, tickets.rlTimes.SupportRenderedListHandler.GetNumItems());
        }

        [Fact]
        public void BackFromAMovieOfATheaterShowsTheMovieTheUserCameFrom()
        {
            // all movies near 98101, The Long Way North at its two theaters
            SearchMovie(null, "98101");
            // IndexOf gives the number of Downs from the top row. Rows puts the selection back,
            // and the loop relies on the results opening on their first row. A missing title gives
            // -1, so no Down is pressed and the assertions below fail.
            int row = Rows(View<MovieListControl>("ctlMovieResults").rlMoviesEntry.SupportRenderedListHandler).IndexOf("The Long Way North");
            for (int i = 0; i < row; i++)
                Key(Keys.Down);
            Key(Keys.Return);
            MovieLocationDetailControl showtimes = View<MovieLocationDetailControl>("ctlMovieShowtimes");
            // The list object is kept so Assert.Same can show that Back restores the same Theaters
            // list rather than a rebuilt one.
            List<ShowbizTheater> theaters = showtimes.Theaters;
            Assert.Equal(2, TheaterList(showtimes).GetNumItems());

            // a tap on the first theater's name opens its details (once: its press opens them), then its first
            // movie, then Back twice
            Ui.Tap((Control)showtimes.GetType().GetField("rlList", Any).GetValue(showtimes), 20, 5);
            Assert.Equal("Pike Street Cinemas", View<TheaterDetailsControl>("ctlTheaterDetails").Theater.Name);
            // Return opens the theater's first movie, which replaces Movie in the same showtimes
            // control.
            Key(Keys.Return);
            Assert.NotEqual("The Long Way North", showtimes.Movie.Name);
            // The first Back leaves that movie for the theater details, and the second returns to
            // the showtimes.
            Menu("menuBack_Click");
            Menu("menuBack_Click");

            Assert.Equal(MainForm.ViewTypes.MovieShowtimes, form.ViewType);
            Assert.Equal("The Long Way North", showtimes.Movie.Name);
            Assert.Same(theaters, showtimes.Theaters);
            Assert.Equal(2, TheaterList(showtimes).GetNumItems());
        }

        [Fact]
        public void SettingsLeaveAstrologyOutOfTheEntryList()
        {
            dialogWatch.Answers["ShowbizSettingsForm"] = settings =>
            {
                // the first row is Astrology
                settings.GetType().GetMethod("ShowbizSettingsForm_KeyDown", Any).Invoke(settings, new object[] { settings, new KeyEventArgs(Keys.Return) });
                settings.GetType().GetMethod("menuSave_Click", Any).Invoke(settings, new object[] { settings, EventArgs.Empty });
            };
            // The settings dialog opens inside this call and the answer above drives it, so the
            // settings have already changed when the call returns.
            Menu("menuShowbizSettings_Click");

            Assert.False(ShowbizSettings.Astrology);
            Assert.Equal(new[] { "MOVIES", "DABBY", "WEIRD", "TV", "MUSIC", "FILM" }, EntriesShown());
        }

        [Fact]
        public void WithoutAMoviesTrialUpdateAsksForNoMovies()
        {
            // Only the ID is set, so Name stays empty unless an update fills it in.
            AddMyTheater("S2001");
            Menu("menuUpdate_Click");
            WaitForServer();

            // Name is still empty and no movies arrive, so the update did not ask for movie data.
            Assert.Equal(string.Empty, ShowbizSettings.Instance.MyTheaters["S2001"].Name);
            Assert.Empty(ShowbizSettings.Instance.Movies);
            Assert.Empty(ShowbizSettings.Instance.BoxOfficeItems);
        }

        [Fact]
        public void AstrologyShowsTheDaysHoroscopesAndBirthdays()
        {
            // The update fetches the twelve horoscopes before the Astrology view is opened.
            Menu("menuUpdate_Click");
            WaitForServer();
            Assert.Equal(12, AstrologySettings.Instance.Items.Count);

            // ASTRO is the second entry, one Down below MOVIES.
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.Astrology, form.ViewType);
            AstrologyControl astrology = View<AstrologyControl>("ctlAstrology");
            // Return on the first sign opens its horoscope in ctrlHoroscopeViewer.
            Key(Keys.Return);
            AstrologyItem aries = ((HoroscopeViewerControl)astrology.GetType().GetField("ctrlHoroscopeViewer", Any).GetValue(astrology)).Item;
            Assert.Equal("Aries", aries.Name);
            Assert.Equal("(Mar 21 - Apr 19)", aries.Date);
            // The text must appear as a whole text= line in the server's data file, ending in a
            // newline.
            Assert.Contains("text=" + aries.Text + "\n", File.ReadAllText(Path.Combine(server.DataDir, "showbiz", "astrology.txt")));
            Assert.InRange(aries.Stars, 1, 5);

            // Back leaves the horoscope for the list, then the menu item turns to the birthdays
            form.Close();
            Assert.Equal(MainForm.ViewTypes.Astrology, form.ViewType);
            Assert.Equal(Showbiz.Data.Strings.Birthdays, View<MenuItem>("menuAstrology").Text);
            Menu("menuAstrology_Click");
            Assert.Equal(Showbiz.Data.Strings.Horoscopes, View<MenuItem>("menuAstrology").Text);
            // Birthday lines start with today's month and day followed by a bar, and the names
            // follow, split by bars. Only the matching line is compared, but the count of two is
            // checked whatever the file holds.
            string today = DateTime.Today.ToString("MM-dd") + "|";
            foreach (string line in File.ReadAllLines(Path.Combine(server.DataDir, "showbiz", "birthdays.txt")))
            {
                if (line.StartsWith(today))
                    Assert.Equal(line.Substring(today.Length).Split('|'), AstrologySettings.Instance.CelebrityBirthdays.ToArray());
            }
            Assert.Equal(2, AstrologySettings.Instance.CelebrityBirthdays.Count);
            Assert.NotEqual(string.Empty, AstrologySettings.Instance.HappyBirthdayMessage);
        }

        [Fact]
        public void DearAbbyListAStoryItsFullTextAndMarkAllRead()
        {
            // Row 2 is DABBY: MOVIES is row 0 and ASTRO row 1.
            ColumnStoryFullTextAndMarkRead(2, "DearAbbyMainForm", DearAbbySettings.Instance.ProxyUClick,
                "Neighbor's holiday lights keep family awake", "DEAR SLEEPLESS: Knock on their door");
            Assert.Equal(0, DearAbbySettings.Instance.UnreadStories);
        }

        [Fact]
        public void NewsOfTheWeirdListAStoryItsFullTextAndMarkAllRead()
        {
            // Row 3 is WEIRD, one below DABBY.
            ColumnStoryFullTextAndMarkRead(3, "WeirdNewsMainForm", WeirdNewsSettings.Instance.ProxyUClick,
                "Town elects a goat as honorary mayor, again", "The goat's campaign promise");
            Assert.Equal(0, WeirdNewsSettings.Instance.UnreadStories);
        }

        [Fact]
        public void TvMusicAndFilmNewsListsAndAStoryWithItsFullTextAndImage()
        {
            Menu("menuUpdate_Click");
            WaitForServer();

            // the FILM row lists the AP category MOVIES
            for (int i = 0; i < 6; i++)
                Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.StoryList, form.ViewType);
            Assert.Equal(new[] { "Film festival announces its opening night picture", "Animated feature wins critics' award",
                "Classic musical returns to theaters for one week" }, StoryTitles());
            // Close goes back from the story list to the entry list.
            form.Close();

            // Two Ups from FILM reach TV.
            Key(Keys.Up);
            Key(Keys.Up);
            Key(Keys.Return);
            Assert.Equal("Long-running cooking show renewed for two more seasons", StoryTitles()[0]);
            // Return opens the first story, which holds only its summary until the full text is
            // fetched.
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.Story, form.ViewType);
            NewsItem story = View<StoryHandler>("StoryViewerHandler").Story;
            Assert.True(story.Summary);

            Menu("menuFullStory_Click");
            WaitForServer();
            Assert.False(story.Summary);
            Assert.Contains("travel to six regional food festivals", story.Story);

            System.Drawing.Image shown = null;
            // The viewer's Image is read before the viewer is closed, so the menu call can return.
            dialogWatch.Answers["ImageViewerForm"] = viewer =>
            {
                shown = ((RalleNix.Forms.ImageViewerForm)viewer).Image;
                viewer.Close();
            };
            Menu("menuNewsImage_Click");
            WaitForServer();
            Assert.NotNull(shown);
            // TV's category holds three items, and two of them still count as unread after one
            // story was opened.
            Assert.Equal(new[] { 2, 3 }, new[] { UnreadOf("TV"), ShowbizSettings.Instance.ProxyAP.GetItemsForCategory("TV").Count });
        }

        /// <summary>
        /// Update, then from the entry list (row) the column's own form: its list, the first story,
        /// the story's full text, back, Mark all read, and out to the entry list again.
        /// </summary>
        void ColumnStoryFullTextAndMarkRead(int row, string formName, RalleNix.Server.NewsProxyServer column, string title, string fullText)
        {
            // The column's stories come with the update, so the count is checked before its form
            // is opened.
            Menu("menuUpdate_Click");
            WaitForServer();
            Assert.Equal(3, column.Stories.Count);

            bool answered = false;
            // The column form runs as a dialog opened by the Return below. This answer drives the
            // whole visit inside it, and the entry list is checked only after it closes.
            dialogWatch.Answers[formName] = columnForm =>
            {
                Type type = columnForm.GetType();
                // ProxyControl is non-null while the column form waits on the server. The loop
                // below waits for it to go back to null.
                FieldInfo progress = type.GetField("ProxyControl", Any);
                Action<string> menu = name => type.GetMethod(name, Any).Invoke(columnForm, new object[] { columnForm, EventArgs.Empty });

                type.GetMethod(formName + "_KeyDown", Any).Invoke(columnForm, new object[] { columnForm, new KeyEventArgs(Keys.Return) });
                // ViewType is compared as text because its enum belongs to each column form's own
                // type. GetField is called without flags here, so only a public instance field is
                // found.
                Assert.Equal("Story", type.GetField("ViewType").GetValue(columnForm).ToString());
                NewsItem story = ((StoryHandler)type.GetField("storyHandler", Any).GetValue(columnForm)).Story;
                Assert.Equal(title, story.Title);

                menu("menuFullStory_Click");
                DateTime end = DateTime.Now.AddSeconds(30);
                // DoEvents lets the fetch finish on the UI thread. The 30-second limit keeps a
                // fetch that never finishes from hanging the test, and Summary is then still true.
                while (progress.GetValue(columnForm) != null && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.False(story.Summary);
                Assert.Contains(fullText, story.Story);

                menu("menuBack_Click");
                Assert.Equal("Entry", type.GetField("ViewType").GetValue(columnForm).ToString());
                // Mark all read comes first, then PageOne closes the column form and returns to
                // Showbiz's entry list.
                menu("menuItemMarkAllRead_Click");
                menu("menuItemPageOne_Click");
                answered = true;
            };
            for (int i = 0; i < row; i++)
                Key(Keys.Down);
            Key(Keys.Return);

            // Shows that the dialog opened and that its script ran to the end.
            Assert.True(answered);
            Assert.Equal(MainForm.ViewTypes.Entry, form.ViewType);
        }

        /// <summary>
        /// The MOVIES row: with neither a trial nor a purchase the channel asks for a trial, which the
        /// licence stand-in refuses (its message is closed), and the movies open.
        /// </summary>
        void OpenMovies()
        {
            // The trial refusal is closed, then the answer is removed so later message boxes are
            // not closed unnoticed.
            dialogWatch.Answers["MessageBoxForm"] = box => box.Close();
            Key(Keys.Return);
            dialogWatch.Answers.Remove("MessageBoxForm");
            Assert.Equal(MainForm.ViewTypes.Movies, form.ViewType);
        }

        /// <summary>
        /// From a theater's row of the showtimes: up to the date tab, its second date (tomorrow), then Buy tickets
        /// below the theater.
        /// </summary>
        void BuyTicketsTomorrow()
        {
            // Two Ups lead from the theater row to the date tab. Return opens the dates, Down and
            // Return pick the second date, and Down and Return press Buy tickets.
            Key(Keys.Up);
            Key(Keys.Up);
            Key(Keys.Return);
            Key(Keys.Down);
            Key(Keys.Return);
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.BuyTickets, form.ViewType);
        }

        /// <summary>
        /// From the entry list into the movies, Search movies, by name (all movies for null) near the
        /// postal code, and the results.
        /// </summary>
        void SearchMovie(string name, string zip)
        {
            OpenMovies();
            Key(Keys.Down);
            Key(Keys.Return);
            SearchMoviesControl search = View<SearchMoviesControl>("ctlSearchMovies");
            // Type 0 searches all movies and leaves the name field alone.
            if (name == null)
                Field(search, "rfMovieType").IntFieldValue = 0;
            else
                Field(search, "rfMovieName").StrFieldValue = name;
            Field(search, "rfZIP").StrFieldValue = zip;
            Menu("menuSearch_Click");
            WaitForServer();
            Assert.Equal(MainForm.ViewTypes.MovieResults, form.ViewType);
        }

        List<string> StoryTitles()
        {
            List<string> titles = new List<string>();
            // StoryListHandler's current stories, in list order.
            foreach (NewsItem story in View<StoryListHandler>("StoryListHandler").Stories)
                titles.Add(story.Title);
            return titles;
        }

        static int UnreadOf(string category)
        {
            int unread = 0;
            // Only the unread count set through ref is used, and the returned items are discarded.
            ShowbizSettings.Instance.ProxyAP.GetItemsForCategory(category, ref unread);
            return unread;
        }

        static MainForm OpenShowbiz()
        {
            MainForm showbiz = new MainForm();
            showbiz.Show();
            // Pumped after Show so the form has handled its opening messages before the first key
            // arrives.
            Ui.Pump();
            return showbiz;
        }

        /// <summary>The PageOne button: the form closes and saves the settings.</summary>
        void CloseShowbiz()
        {
            // Returns early when PageOne has already disposed the form, as in the first test.
            if (form.IsDisposed)
                return;
            Menu("menuPageOne_Click");
            // Dispose has no effect on a form PageOne has already disposed.
            form.Dispose();
            Ui.Pump();
        }

        /// <summary>A theater as the account's preferences name it: its ID only.</summary>
        static void AddMyTheater(string id)
        {
            ShowbizTheater theater = new ShowbizTheater();
            theater.ID = id;
            ShowbizSettings.Instance.AddTheater(theater);
        }

        void Key(Keys key) => Ui.Key(form, key);

        void Menu(string handler) => Ui.Call(form, handler);

        T View<T>(string name)
        {
            // A missing field makes GetField return null and throws a NullReferenceException. A
            // field of another type throws an InvalidCastException.
            return (T)form.GetType().GetField(name, Any).GetValue(form);
        }

        static RenderedField Field(Control search, string name)
        {
            return (RenderedField)search.GetType().GetField(name, Any).GetValue(search);
        }

        static ISupportRenderedList TheaterList(MovieLocationDetailControl showtimes)
        {
            // rlList is the showtimes control's private list of theaters.
            return ((RenderedListControl)showtimes.GetType().GetField("rlList", Any).GetValue(showtimes)).SupportRenderedListHandler;
        }

        void WaitForServer() => Ui.WaitForServer(form);

        /// <summary>The entries of the entry list, top to bottom (the ad row has none).</summary>
        List<string> EntriesShown()
        {
            List<string> entries = new List<string>();
            // The ad row's item gives a null text, which is skipped.
            foreach (string row in Rows(View<ISupportRenderedList>("EntryHandler")))
            {
                if (row != null)
                    entries.Add(row);
            }
            return entries;
        }

        /// <summary>
        /// What each row of a list stands for, top to bottom, as text (a theater or a movie by its
        /// name); the selection is put back.
        /// </summary>
        static List<string> Rows(ISupportRenderedList list)
        {
            // Every ISupportRenderedList is also an ISupportTabbing, so the same object is moved
            // through that interface.
            ISupportTabbing rows = list;
            int selected = list.GetSelectedIndex();
            // MoveUp is repeated until it returns false, leaving the first row selected.
            while (rows.MoveUp())
            {
            }
            List<string> texts = new List<string>();
            // Each pass reads the selected row and moves down, so the last MoveDown, at the
            // bottom, does nothing.
            for (int i = 0; i < list.GetNumItems(); i++)
            {
                object item = list.GetSelectedItem();
                ShowbizTheater theater = item as ShowbizTheater;
                // Theaters are named by Name, other items by ToString, and a null item stays null.
                texts.Add(theater != null ? theater.Name : item == null ? null : item.ToString());
                rows.MoveDown();
            }
            // After the loop the selection sits on the last row, at or below the saved one, so
            // moving up is enough. For example, with three rows and row 1 saved, the loop ends on
            // row 2 and one MoveUp restores row 1.
            while (list.GetSelectedIndex() > selected && rows.MoveUp())
            {
            }
            return texts;
        }
    }
}
