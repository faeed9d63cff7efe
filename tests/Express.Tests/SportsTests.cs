/*
 * Drives the sports MainForm the way a user would, using keys, menu handlers and command-bar
 * clicks, against an in-process ContentServer whose address is set as "serverhost". The
 * constructor resets the static sports settings and caches, deletes their files, hooks dialog and
 * UI-thread exception capture, and only then creates and shows the form. Each step calls Ui.Pump
 * or Ui.WaitForServer so that queued messages and server replies are handled before the assertions
 * run. Private views, handlers and fields are reached through reflection with the Any flags.
 * Dispose closes the form through the PageOne handler, stops the server, and fails the test if any
 * dialog or exception was recorded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Server;
using RalleNix.Server.Supercall;
using Sports.Forms;
using Xunit;

namespace Express.Tests
{
    /// <summary>
    /// The Sports channel as PageOne opens it (Sports.Forms.MainForm) for a new user, driven through
    /// the form's keys, menus and views against the in-process replacement.
    /// </summary>
    [Collection("ContentServer")]
    public class SportsTests : IDisposable
    {
        /// <summary>
        /// These flags cover public and non-public instance members, which the helpers below need
        /// to reach the form's private views and handlers.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        readonly ContentServer.Server server = new ContentServer.Server(null);
        readonly DialogWatch dialogWatch = new DialogWatch();
        /// <summary>Dialogs that came up (message boxes) and exceptions of the form's events: none should.</summary>
        readonly List<string> dialogs = new List<string>();
        /// <summary>
        /// The form is not readonly because the restart tests dispose it and create a new one.
        /// </summary>
        MainForm form;

        public SportsTests()
        {
            server.Start(0);
            // Every request the form makes goes to the in-process server started just above,
            // through its BaseUrl.
            Configuration.InitializeProperties(new Dictionary<string, string> { { "serverhost", server.BaseUrl } });
            // the account's daily batch has run today
            ExpressSettings.DailyLastUpdated = DateTime.Now;
            // This has to run before MainForm is constructed, so that the form loads the reset
            // settings and empty caches.
            StartProcessAfresh();

            // a dialog runs its own message loop: it is noted and closed, and the test fails on it
            dialogWatch.Otherwise = open =>
            {
                // Returning false for the main form leaves it alone; only other windows are
                // recorded and closed.
                if (open == form)
                    return false;
                // For a window with a private msgbox_text field, that text is recorded; for any
                // other window, its Text is recorded.
                FieldInfo text = open.GetType().GetField("msgbox_text", Any);
                dialogs.Add(open.GetType().Name + ": " + (text != null ? text.GetValue(open) : open.Text));
                open.Close();
                return true;
            };
            // Application.ThreadException receives exceptions thrown in the form's event handlers
            // during message pumping, which would otherwise bring up a dialog.
            Application.ThreadException += OnThreadException;

            form = new MainForm();
            form.Show();
            Ui.Pump();
        }

        public void Dispose()
        {
            // The watcher is removed first, so the close below does not record the form's own
            // windows.
            dialogWatch.Dispose();
            Application.ThreadException -= OnThreadException;
            // Some tests have already disposed the form through PageOne or a restart.
            if (!form.IsDisposed)
            {
                // Leaving through PageOne also writes the preferences file, as
                // OpensOnTheEntryListAndPageOneClosesIt checks.
                Menu("menuPageOne_Click");
                form.Dispose();
            }
            server.Stop();
            // The assertion comes after the server has stopped, so a failure here still leaves
            // nothing running.
            Assert.Empty(dialogs);
        }

        [Fact]
        public void OpensOnTheEntryListAndPageOneClosesIt()
        {
            Assert.Equal(MainForm.ViewTypes.ENTRY, form.ViewType);
            // Racing is absent because StartProcessAfresh turns it off.
            Assert.Equal(new[] { "SCOREBOARD", "NFL", "MLB", "NBA", "NHL", "NCAAF", "NCAAB", "NCAAW" }, EntryRows());

            Menu("menuPageOne_Click");
            Assert.Equal(MainForm.ViewTypes.PageOne, form.ViewType);
            Assert.True(form.IsDisposed);
            // StartProcessAfresh deleted this file, so its presence shows that leaving through
            // PageOne wrote it.
            Assert.True(File.Exists(CacheFileTool.CalcPreferencesFileName("sports")));
        }

        [Fact]
        public void UpdateBringsStandingsAndPollsWorkedOutFromTheResults()
        {
            Menu("menuUpdate_Click");
            WaitForServer();

            DivisionStandings afcEast = NFLConferenceStandings.ConferenceStandings_[0].DivisionStandingList[0];
            Assert.Equal("East", afcEast.Name);
            NFLDivisionStanding buffalo = (NFLDivisionStanding)afcEast.StandingList[0];
            Assert.Equal("Bills", buffalo._Team.Name);
            // The values are read in the order wins, losses, points for, points against.
            Assert.Equal(new[] { 2, 0, 51, 34 }, new int[] { buffalo.Wins, buffalo.Losses, buffalo.PointsFor, buffalo.PointsAgainst });

            NCAAFAPUSPoll poll = SportsCache.NCAAFPolls_.APPollItems[0];
            Assert.Equal("AP Top 25", poll.PollID);
            Assert.Equal("Georgia", poll.PollItems[0]._Team.City);
            Assert.Equal(12, poll.PollItems.Count);
        }

        [Fact]
        public void ScoreboardByLeagueOpensAGame()
        {
            // the first request of a new account brings the team lists with the monthly account batch
            ExpressSettings.DailyLastUpdated = ExpressSettings.MonthlyLastUpdated = DateTime.MinValue;
            // Return on the first entry row, SCOREBOARD, sends the request that the reset update
            // dates turn into a full one.
            Key(Keys.Return);
            WaitForServer();
            Assert.Equal(MainForm.ViewTypes.SCOREBOARD, form.ViewType);
            // the leagues asked for; the college ones only with conferences chosen
            List<SportsConstants.Sport> leagues = SportsCache.GetScoreboardCategories().ConvertAll(c => c.Category);
            Assert.Equal(new[] { SportsConstants.Sport.MLB, SportsConstants.Sport.NBA, SportsConstants.Sport.NHL, SportsConstants.Sport.NFL }, leagues.ToArray());

            // One row down is NBA, the second league in the order asserted above.
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.SCOREBOARDGAMES, form.ViewType);
            // the selection starts on today's game under way; two up is yesterday's Boston at Philadelphia
            Key(Keys.Up);
            Key(Keys.Up);
            Key(Keys.Return);
            WaitForServer();

            Assert.Equal(MainForm.ViewTypes.GAMEDETAILS, form.ViewType);
            // GetGame takes the away team before the home team, so this looks up Boston at
            // Philadelphia on yesterday's date.
            NBAGame game = (NBAGame)GameCache.GetGame(SportsConstants.Sport.NBA, Date(-1), "BOS", "PHI");
            // The four periods add up to 112 away points.
            Assert.Equal(new short[] { 28, 30, 25, 29 }, game.AwayScoreByPeriod.ToArray());
            Assert.Equal("Tanner", game._AwayStats.PlayerStats[0].LastName);
            Assert.Equal(41, game._AwayStats.FGM);
        }

        /// <summary>A league's scoreboard that an update emptied, and the next one filled again, opens a game on Return.</summary>
        [Fact]
        public void ScoreboardEmptiedThenFilledAgainOpensAGame()
        {
            // With both update dates reset, the first request also brings the team lists, as in
            // ScoreboardByLeagueOpensAGame.
            ExpressSettings.DailyLastUpdated = ExpressSettings.MonthlyLastUpdated = DateTime.MinValue;
            Key(Keys.Return);
            WaitForServer();
            // Down and Return open the NBA games list.
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.SCOREBOARDGAMES, form.ViewType);

            // an update whose scoreboard has no games, shown as the update's reply is
            Assert.True(new SupercallSportsScoreboard().ProcessResponse(
                "<SPO_bs_scoreboard>start~15~sports-0~</SPO_bs_scoreboard>", new SupercallProxyServer()));
            // InvalidateAll is private; calling it redraws the open list over the now empty
            // scoreboard, as an update's reply would.
            form.GetType().GetMethod("InvalidateAll", Any).Invoke(form, null);
            // the next update brings the games again
            Menu("menuUpdate_Click");
            WaitForServer();
            // Return must open a game from the list refilled by the second update, even though the
            // list was shown empty in between.
            Key(Keys.Return);
            WaitForServer();

            Assert.Equal(MainForm.ViewTypes.GAMEDETAILS, form.ViewType);
        }

        [Fact]
        public void ScheduleOfATeamOpensItsGame()
        {
            // The team is selected before the update so that the update requests Buffalo's
            // schedule.
            SportsSettings.SelectNFLTeam("BUF");
            Menu("menuUpdate_Click");
            WaitForServer();
            OpenEntry("NFL");
            Assert.Equal(SportsConstants.Sport.NFL, form._CurrentMode);

            // Category 0 is Schedule.
            Category(0);
            Control schedule = View("_ScheduleControl");
            Assert.True(schedule.Visible);
            // the latest game played is selected: Sunday night at New England
            ((ISupportTabbing)schedule).Action();
            WaitForServer();

            Assert.Equal(MainForm.ViewTypes.GAMEDETAILS, form.ViewType);
            // Buffalo is the away team and New England the home team; the date is yesterday's in
            // MM/dd form.
            NFLGame game = (NFLGame)GameCache.GetGame(SportsConstants.Sport.NFL, Date(-1), "BUF", "NE");
            Assert.Equal("Patriots", game.HomeTeam.Name);
            Assert.Equal(256, game._AwayStats.GrossPassingYards);
        }

        [Fact]
        public void WeeklyGamesOfACollegeLeagueFollowTheConferenceChosen()
        {
            SportsSettings.SelectNCAAFConference("SEC");
            SportsSettings.SelectNCAAFConference("Big Ten");
            Menu("menuUpdate_Click");
            WaitForServer();
            OpenEntry("NCAAF");

            // Category 1 is Weekly Games.
            Category(1);
            // every conference chosen, by date and kick-off
            Assert.Equal(new[] { "MICH-OSU", "FLA-UGA", "LSU-ALA", "OSU-MICH", "ALA-UGA", "LSU-FLA" }, WeeklyGames());

            // The handler reads the chosen conference from the sender, so a new combo box holding
            // only the Big Ten is passed as the sender.
            ExpressComboBox conference = new ExpressComboBox();
            conference.Items.Add(SportsCache.GetConferenceFromID(SportsConstants.Sport.NCAAF, "Big Ten"));
            conference.SelectedIndex = 0;
            SportView("TeamConf_SelectedIndexChanged", conference, EventArgs.Empty);
            // Only the Big Ten's two games remain, in the same date order as before.
            Assert.Equal(new[] { "MICH-OSU", "OSU-MICH" }, WeeklyGames());
        }

        [Fact]
        public void LeagueOpensOnItsStandingsByConferenceAndDivision()
        {
            Menu("menuUpdate_Click");
            WaitForServer();
            OpenEntry("NHL");

            // The NHL view opens on its standings without any category being picked.
            Assert.True(View("_StandingsControl").Visible);
            List<string[]> rows = StandingsRows();
            // The rows are a one-cell conference header, then a division header with column
            // titles, then the team rows. The Bruins' 2 wins give 4 points, at 2 points a win.
            Assert.Equal(new[] { "Eastern" }, rows[0]);
            Assert.Equal(new[] { "Atlantic", "W", "L", "OT", "Pts" }, rows[1]);
            Assert.Equal(new[] { "Bruins", "2", "0", "0", "4" }, rows[2]);
            // Montreal's overtime win makes a point for the Rangers
            Assert.Contains(rows, r => r[0] == "Rangers" && r[3] == "1" && r[4] == "1");
        }

        [Fact]
        public void CollegePollRanksTheTeamsByTheirResults()
        {
            Menu("menuUpdate_Click");
            WaitForServer();
            OpenEntry("NCAAB");

            // Category 3 is Polls.
            Category(3);
            Assert.True(View("_PollControl").Visible);
            List<string> lines = (List<string>)View("_PollControl").GetType().GetField("Items", Any).GetValue(View("_PollControl"));
            Assert.Equal("AP Top 25 on " + Date(-1), lines[0]);
            // North Carolina at 1-1 is ranked below the three 1-0 teams.
            Assert.Equal(new[] { "1. Duke (1-0)", "2. Kentucky (1-0)", "3. Baylor (1-0)", "4. North Carolina (1-1)" }, lines.GetRange(1, 4).ToArray());
        }

        [Fact]
        public void GameShowsItsDetailsAndItsStory()
        {
            Menu("menuUpdate_Click");
            WaitForServer();
            OpenEntry("NHL");
            // Category 1 opens the week of games.
            Category(1);
            // the week: a date row, then its games; yesterday's first game is the Rangers at Boston
            Control week = View("_WeeklyGamesControl");
            // Five moves down from the top row reach the game the comment above describes.
            for (int i = 0; i < 5; i++)
                ((ISupportTabbing)week).MoveDown();
            ((ISupportTabbing)week).Action();
            WaitForServer();

            Control gameView = (Control)form.GetType().GetField("GameView", Any).GetValue(form);
            Assert.Equal(MainForm.ViewTypes.GAMEDETAILS, form.ViewType);
            Panel content = (Panel)gameView.GetType().GetField("hiddenPanel", Any).GetValue(gameView);
            // Drawing lays out the view, so the height of hiddenPanel reflects the box score only
            // after this call.
            gameView.DrawToBitmap(new Bitmap(gameView.Width, gameView.Height), gameView.ClientRectangle);
            int boxScore = content.Height;
            Assert.True(boxScore > 400, "box score height " + boxScore);

            Command("CMDBAR_STORY");
            Assert.Equal(MainForm.ViewTypes.GAMESTORY, form.ViewType);
            gameView.DrawToBitmap(new Bitmap(gameView.Width, gameView.Height), gameView.ClientRectangle);
            // The story must come out shorter than the box score, which shows the panel was
            // resized and not left at its previous height.
            Assert.InRange(content.Height, 100, boxScore - 1);
            Assert.StartsWith("Boston scored in every period", GameCache.GetGame(SportsConstants.Sport.NHL, Date(-1), "NYR", "BOS").GameText);

            // Back from the story returns to the league view, not to the box score.
            Command("CMDBAR_BACK");
            Assert.Equal(MainForm.ViewTypes.SPORT, form.ViewType);
        }

        [Fact]
        public void LongStoryOfAGameShowsWholeAndScrolls()
        {
            // The dates are reset, as in the scoreboard tests, so that the first request brings
            // the team lists.
            ExpressSettings.DailyLastUpdated = ExpressSettings.MonthlyLastUpdated = DateTime.MinValue;
            Key(Keys.Return);
            WaitForServer();
            // baseball, the first league; two up from today's game under way is yesterday's Boston at New York
            Key(Keys.Return);
            Key(Keys.Up);
            Key(Keys.Up);
            Key(Keys.Return);
            WaitForServer();
            Command("CMDBAR_STORY");

            Sports.UserControls.GameView gameView = (Sports.UserControls.GameView)form.GetType().GetField("GameView", Any).GetValue(form);
            Assert.Equal(new[] { "BOS", "NYY" }, new[] { gameView.AwayTeam.TeamID, gameView.HomeTeam.TeamID });
            Panel content = (Panel)gameView.GetType().GetField("hiddenPanel", Any).GetValue(gameView);
            gameView.DrawToBitmap(new Bitmap(gameView.Width, gameView.Height), gameView.ClientRectangle);
            // The story panel is measured after drawing; it must be taller than the view's client
            // area, and the scrollbar must be visible.
            Assert.True(content.Height > gameView.ClientSize.Height, "story height " + content.Height);
            Assert.True(gameView.VerticalScroll.Visible);
        }

        [Fact]
        public void RacingStandingsRankTheDriversByTheirPoints()
        {
            OpenRacing();
            Assert.Equal(MainForm.ViewTypes.RACINGENTRY, form.ViewType);

            // The racing rows are news, insider, NASCAR standings and Formula One standings. Two
            // moves down reach NASCAR.
            Key(Keys.Down);
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.NASCARCUP, form.ViewType);
            Assert.Equal(new[] { "Harmon", "Whitfield", "Brock", "Castell", "Lancaster", "Pruitt" },
                SportsCache.NASCARDriversRank_.Drivers.ConvertAll(d => d.LastName).ToArray());
            // The leader is 0 points back. Points are kept as strings.
            Assert.Equal(new[] { "112", "0" }, new[] { SportsCache.NASCARDriversRank_.Drivers[0].CupPoints, SportsCache.NASCARDriversRank_.Drivers[0].PointsBack });

            // After Back the racing list keeps its selection on the NASCAR row, so one more Down
            // reaches Formula One.
            Command("CMDBAR_BACK");
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.FORMULA1CUP, form.ViewType);
            Assert.Equal(new[] { "Brandt", "Valetti", "Kerr", "Ruiz", "Lamont" },
                SportsCache.FormulaDriversRank_.Drivers.ConvertAll(d => d.LastName).ToArray());
            // The second driver is 3 points behind the leader.
            Assert.Equal("3", SportsCache.FormulaDriversRank_.Drivers[1].PointsBack);
        }

        [Fact]
        public void RaceOfTheScheduleShowsItsResults()
        {
            OpenRacing();
            Key(Keys.Down);
            Key(Keys.Down);
            Key(Keys.Return);

            ExpressComboBox category = new ExpressComboBox();
            category.Items.AddRange(new object[] { "Standings", "Schedule" });
            category.SelectedIndex = 1;
            // Index 1 of the items passed in is "Schedule"; the handler reads it from the sender.
            RacingCup("Category_SelectedIndexChanged", category, EventArgs.Empty);
            // the third race of the schedule, run yesterday
            ISupportTabbing schedule = (ISupportTabbing)RacingCupList("ScheduleList");
            schedule.MoveDown();
            schedule.MoveDown();
            schedule.Action();
            WaitForServer();

            Assert.Equal(MainForm.ViewTypes.RACEDETAILS, form.ViewType);
            // The result is keyed by the race name and "LVS1".
            NASCARRaceResult result = SportsCache.GetRaceResult("Desert Sands 400", "LVS1");
            Assert.Equal(new[] { "Brock", "Harmon", "Lancaster", "Whitfield", "Castell", "Pruitt" },
                result.Results.ConvertAll(r => r.LastName).ToArray());
            // The winner's money won, cup points and bonus are all held as strings.
            Assert.Equal(new[] { "1510000", "41", "1" }, new[] { result.Results[0].MoneyWon, result.Results[0].CupPoints, result.Results[0].Bonus });
            Control details = (Control)form.GetType().GetField("RaceDetailsView", Any).GetValue(form);
            // Drawing runs the details view's paint code; an exception from it fails the test
            // here.
            details.DrawToBitmap(new Bitmap(details.Width, details.Height), details.ClientRectangle);
        }

        [Fact]
        public void RacingScheduleFillsTheViewAfterTheOtherSeries()
        {
            OpenRacing();
            Key(Keys.Down);
            Key(Keys.Down);
            Key(Keys.Return);
            // NASCAR's standings, then Formula One's schedule
            Command("CMDBAR_BACK");
            Key(Keys.Down);
            Key(Keys.Return);
            ExpressComboBox category = new ExpressComboBox();
            category.Items.AddRange(new object[] { "Standings", "Schedule" });
            category.SelectedIndex = 1;
            RacingCup("Category_SelectedIndexChanged", category, EventArgs.Empty);

            Control cup = (Control)form.GetType().GetField("RacingCupView", Any).GetValue(form);
            Control schedule = RacingCupList("ScheduleList");
            Assert.Equal(cup.ClientSize.Width, schedule.Width);
            // After the NASCAR view, the Formula One schedule list must fill the cup view's whole
            // client width and reach its bottom edge.
            Assert.Equal(cup.ClientSize.Height, schedule.Bottom);
        }

        [Fact]
        public void DriverOfTheStandingsShowsTheProfile()
        {
            OpenRacing();
            // Three moves down reach the Formula One standings.
            for (int i = 0; i < 3; i++)
                Key(Keys.Down);
            Key(Keys.Return);
            ISupportTabbing drivers = (ISupportTabbing)RacingCupList("DriverList");
            drivers.MoveDown();
            drivers.Action();

            Assert.Equal(MainForm.ViewTypes.DRIVERDETAILS, form.ViewType);
            Control profile = (Control)form.GetType().GetField("DriverProfileDetails", Any).GetValue(form);
            // DriverIndex is zero-based, so 1 is the second driver, Valetti.
            Assert.Equal(1, profile.GetType().GetProperty("DriverIndex").GetValue(profile));
            FormulaDriver valetti = SportsCache.FormulaDriversRank_.Drivers[1];
            Assert.Equal(new[] { "Valetti", "2", "1", "40" }, new[] { valetti.LastName, valetti.Rank, valetti.Wins, valetti.GrandPrixPoints });
            profile.DrawToBitmap(new Bitmap(profile.Width, profile.Height), profile.ClientRectangle);
        }

        [Fact]
        public void SportsNewsListsOpenTheirStories()
        {
            // Racing is turned on before the update so that the update also brings the racing
            // news.
            SportsSettings.Racing = true;
            Menu("menuUpdate_Click");
            WaitForServer();

            Entry("SPORTSNEWS");
            Assert.Equal(MainForm.ViewTypes.SPORTSNEWS, form.ViewType);
            Assert.Equal(3, StoriesShown().Count);
            // Return opens the first story, which starts out holding only its summary.
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.STORY, form.ViewType);
            NewsItem story = StoriesShown()[0];
            Assert.True(story.Summary);
            // Asking for the full story fetches it from the server and replaces the summary in the
            // same NewsItem.
            Command("CMDBAR_FULLSTORY");
            WaitForServer();
            Assert.False(story.Summary);
            Assert.Contains("stopped the Patriots on fourth down", story.Story);

            // Two steps back go from the story to the list and then to the entry list.
            Command("CMDBAR_BACK");
            Command("CMDBAR_BACK");
            Entry("FEATURED");
            Assert.Equal(MainForm.ViewTypes.FEATURENEWS, form.ViewType);
            Assert.Equal("Inside the longest road trip of the season", StoriesShown()[0].Title);

            Command("CMDBAR_BACK");
            Entry("RACING");
            // Return on the first racing row opens the auto racing news.
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.AUTORACINGNEWS, form.ViewType);
            Assert.Equal("Brock wins in Las Vegas after leading 120 laps", StoriesShown()[0].Title);
            Command("CMDBAR_BACK");
            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.NASCARINSIDER, form.ViewType);
            Assert.Equal(2, StoriesShown().Count);
        }

        [Fact]
        public void SettingsHideALeagueAndPickTeamsKeptAfterRestart()
        {
            Menu("menuUpdate_Click");
            WaitForServer();

            // the channel's settings: Basketball (NBA), the sixth row, off
            Menu("menuSportsSettings_Click");
            Assert.Equal(MainForm.ViewTypes.SETTINGS, form.ViewType);
            // Return toggles the tick on the selected row, and Save returns to the entry list.
            for (int i = 0; i < 5; i++)
                Key(Keys.Down);
            Key(Keys.Return);
            Command("CMDBAR_SAVE");
            Assert.Equal(MainForm.ViewTypes.ENTRY, form.ViewType);
            Assert.DoesNotContain("NBA", EntryRows());

            // the NFL's settings: Buffalo, the first team, chosen
            OpenEntry("NFL");
            Menu("menuSportsSettings_Click");
            // Return toggles the first team's tick.
            Key(Keys.Return);
            Command("CMDBAR_SAVE");
            Assert.Equal(MainForm.ViewTypes.SPORT, form.ViewType);

            // These steps mimic a restart: the form closes and saves, the settings are unloaded,
            // and the values are flipped in memory so that only reading the file back can restore
            // them.
            Menu("menuPageOne_Click");
            form.Dispose();
            SportsSettings.Unload();
            SportsSettings.NBA = true;
            SportsSettings.NFLSelectedTeamList.Clear();
            form = new MainForm();
            form.Show();
            Ui.Pump();

            Assert.DoesNotContain("NBA", EntryRows());
            Assert.Equal(new[] { "BUF" }, SportsSettings.NFLSelectedTeamList.ToArray());
            // The schedules are cleared so that the next update alone has to bring Buffalo's
            // schedule back, which shows the saved selection is sent.
            SportsCache.NFLTeamSchedules_.TeamSchedulesList.Clear();
            Menu("menuUpdate_Click");
            WaitForServer();
            Assert.NotNull(SportsCache.NFLTeamSchedules_.GetTeamSchedule("BUF"));
        }

        [Fact]
        public void UntickedStandingsStayOffAfterSaveAndRestart()
        {
            OpenEntry("NHL");
            Menu("menuSportsSettings_Click");
            object settings = form.GetType().GetField("SettingsView", Any).GetValue(form);
            // The mouse-down handler ignores its arguments and toggles the all-teams standings
            // tick.
            settings.GetType().GetMethod("cb_ConfAllTeams_MouseDown", Any).Invoke(settings, new object[] { null, null });
            Command("CMDBAR_SAVE");
            Assert.False(SportsSettings.ConfAllTeams[(int)SportsConstants.Sport.NHL]);

            Menu("menuPageOne_Click");
            form.Dispose();
            SportsSettings.Unload();
            // The unloaded value is set back to true, so the file has to restore false.
            SportsSettings.ConfAllTeams[(int)SportsConstants.Sport.NHL] = true;
            form = new MainForm();
            form.Show();
            Ui.Pump();

            NHLConferenceStandings.ConferenceStandings_.Clear();
            Menu("menuUpdate_Click");
            WaitForServer();
            // With the tick off, the update brings no NHL standings.
            Assert.Empty(NHLConferenceStandings.ConferenceStandings_);
            Assert.False(SportsSettings.ConfAllTeams[(int)SportsConstants.Sport.NHL]);
        }

        [Fact]
        public void TeamPageSavedUnderAConferenceKeepsTheTeamsOfTheOthers()
        {
            Menu("menuUpdate_Click");
            WaitForServer();
            // Both teams are selected in settings before the league view opens.
            SportsSettings.SelectNCAAFTeam("ALA");
            SportsSettings.SelectNCAAFTeam("MICH");
            OpenEntry("NCAAF");
            Menu("menuSportsSettings_Click");

            // the team page, filtered to the Big Ten, Michigan unticked
            object settings = form.GetType().GetField("SettingsView", Any).GetValue(form);
            ExpressComboBox page = new ExpressComboBox();
            page.Items.Add(Sports.Data.Strings.ManageConferences);
            page.Items.Add(Sports.Data.Strings.ManageTeams);
            page.SelectedIndex = 1;
            settings.GetType().GetMethod("rcSelectors_SelectedIndexChanged", Any).Invoke(settings, new object[] { page, EventArgs.Empty });
            ExpressComboBox conference = new ExpressComboBox();
            conference.Items.Add(SharedStrings.All);
            conference.Items.Add(SportsCache.GetConferenceFromID(SportsConstants.Sport.NCAAF, "Big Ten"));
            conference.SelectedIndex = 1;
            settings.GetType().GetMethod("Conference_SelectedIndexChanged", Any).Invoke(settings, new object[] { conference, EventArgs.Empty });
            // The indexes of VisibleTeams line up with the check handler's rows, so FindIndex
            // gives the row to untick.
            List<Team> rows = (List<Team>)settings.GetType().GetField("VisibleTeams", Any).GetValue(settings);
            RalleNix.Handler_Support.CheckBoxControlHandler ticks = (RalleNix.Handler_Support.CheckBoxControlHandler)settings.GetType().GetField("handler", Any).GetValue(settings);
            ticks.SetItemChecked(rows.FindIndex(t => t.TeamID == "MICH"), false);
            Command("CMDBAR_SAVE");

            // Alabama is not shown under the Big Ten filter, yet it stays selected; only Michigan
            // is dropped.
            Assert.Equal(new[] { "ALA" }, SportsSettings.NCAAFSelectedTeamList.ToArray());
        }

        /// <summary>A settings file of an older version, which ends before the completeness marker: it loads, and the caches are refreshed.</summary>
        [Fact]
        public void OlderSettingsFileLoadsAndRefreshesTheCache()
        {
            // The form closes and the static state unloads so that the settings file on disk is
            // complete before it is cut.
            Menu("menuPageOne_Click");
            form.Dispose();
            SportsSettings.Unload();
            SportsCache.Unload();
            string mlb = CacheFileTool.CalcCacheFileName("sports_mlb");
            // The MLB cache file is deleted so that its reappearance shows the cache was
            // refreshed.
            File.Delete(mlb);
            // without the marker and the fields after it: ticks, scoreboard, standings flags, golf, red, red title
            string file = CacheFileTool.CalcPreferencesFileName("sports");
            byte[] saved = File.ReadAllBytes(file);
            // The length cut from the end depends on ConfAllTeams' length and FeaturedRedsTitle's
            // length, so it follows those fields if they change size.
            int newer = 1 + 8 + 1 + 4 + SportsSettings.ConfAllTeams.Length + 1 + 1 + 1 + SportsSettings.FeaturedRedsTitle.Length;
            File.WriteAllBytes(file, saved.Take(saved.Length - newer).ToArray());

            // a new process reads the settings
            SportsSettings settings = SportsSettings.Instance;
            SportsCache.Unload();
            // Unloading writes the caches, and the MLB file reappears only because the cache was
            // refreshed after the older file loaded.
            Assert.True(File.Exists(mlb));
        }

        /// <summary>An exception in an event of the form (a paint, a reply): noted like a dialog.</summary>
        void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // This is recorded with the dialogs, so WaitForServer and Dispose fail on it.
            dialogs.Add(e.Exception.ToString());
        }

        /// <summary>What a new process holds before it reads the sports preferences and caches.</summary>
        static void StartProcessAfresh()
        {
            // The settings and caches are static and outlive any one test, so both the memory
            // state and the files are reset here.
            SportsSettings.Unload();
            SportsCache.Unload();
            File.Delete(CacheFileTool.CalcPreferencesFileName("sports"));
            foreach (string part in new[] { "mlb", "nhl", "nba", "nfl", "ncaaf", "ncaab", "ncaaw", "auto", "scoreboard" })
                File.Delete(CacheFileTool.CalcCacheFileName("sports_" + part));

            // a new account's sports preferences turn racing off
            SportsSettings.Scoreboard = SportsSettings.SportsNews = SportsSettings.FeaturesSports = SportsSettings.ReadRed = true;
            SportsSettings.Racing = false;
            SportsSettings.NHL = SportsSettings.MLB = SportsSettings.NBA = SportsSettings.NFL = true;
            SportsSettings.NCAAF = SportsSettings.NCAAB = SportsSettings.NCAAW = true;
            SportsSettings.DateLastUpdated = DateTime.MinValue;
            // New proxies replace the ones an earlier test used.
            SportsSettings.ProxyAP = new NewsProxyServer();
            SportsSettings.ProxyUCL = new NewsProxyServer();
            foreach (SportsConstants.Sport league in new[] { SportsConstants.Sport.MLB, SportsConstants.Sport.NHL, SportsConstants.Sport.NBA,
                SportsConstants.Sport.NFL, SportsConstants.Sport.NCAAF, SportsConstants.Sport.NCAAB, SportsConstants.Sport.NCAAW })
            {
                SportsSettings.GetSelectedTeamList(league).Clear();
                SportsSettings.GetSelectedConferenceList(league).Clear();
                SportsCache.GetTeamList(league).Clear();
                // Some leagues have no conference list, so it is cleared only where one exists.
                if (SportsCache.GetConferenceList(league) != null)
                    SportsCache.GetConferenceList(league).Clear();
            }
            // With the scoreboard's timestamp at MinValue, the next open requests a new
            // scoreboard.
            SportsCache.LastUpdatedScoreboard = DateTime.MinValue;
        }

        /// <summary>The date the replies give a day from today (MM/DD).</summary>
        static string Date(int day)
        {
            // The slash is quoted so the culture's date separator cannot replace it. Date(-1)
            // gives yesterday as a two-digit month, a slash and a two-digit day.
            return DateTime.Today.AddDays(day).ToString("MM'/'dd", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The rows of the entry list, top to bottom.</summary>
        List<string> EntryRows()
        {
            object entryView = form.GetType().GetField("EntryView", Any).GetValue(form);
            object handler = entryView.GetType().GetField("EntryListHandler", Any).GetValue(entryView);
            // The list is copied so that later changes to the view do not alter an earlier
            // snapshot.
            return new List<string>((List<string>)handler.GetType().GetField("Items", Any).GetValue(handler));
        }

        /// <summary>Racing on, an Update, then the racing row of the entry list.</summary>
        void OpenRacing()
        {
            SportsSettings.Racing = true;
            Menu("menuUpdate_Click");
            WaitForServer();
            Entry("RACING");
        }

        /// <summary>Moves down the entry list to the row and selects it.</summary>
        void Entry(string name)
        {
            int row = EntryRows().IndexOf(name);
            Assert.True(row >= 0, name);
            // an ad, when there is one, is the top row
            object entryView = form.GetType().GetField("EntryView", Any).GetValue(form);
            object handler = entryView.GetType().GetField("EntryListHandler", Any).GetValue(entryView);
            // When an ad is shown, the entry's row moves down by one.
            if ((bool)handler.GetType().GetMethod("ShowAd").Invoke(handler, null))
                row++;
            // The selection first moves to the top, so the count of Down presses holds from any
            // starting row.
            while (((ISupportRenderedList)handler).GetSelectedIndex() > 0)
                Key(Keys.Up);
            for (int i = 0; i < row; i++)
                Key(Keys.Down);
            Key(Keys.Return);
        }

        void OpenEntry(string league)
        {
            Entry(league);
            Assert.Equal(MainForm.ViewTypes.SPORT, form.ViewType);
        }

        Control RacingCupList(string name)
        {
            object cup = form.GetType().GetField("RacingCupView", Any).GetValue(form);
            // This reaches a private list of the racing cup view by field name.
            return (Control)cup.GetType().GetField(name, Any).GetValue(cup);
        }

        void RacingCup(string handler, params object[] args)
        {
            object cup = form.GetType().GetField("RacingCupView", Any).GetValue(form);
            // A private handler is invoked directly, and Pump lets the view finish handling it.
            cup.GetType().GetMethod(handler, Any).Invoke(cup, args);
            Ui.Pump();
        }

        /// <summary>The stories of the story list showing.</summary>
        List<NewsItem> StoriesShown()
        {
            return ((RalleNix.Handler_Support.StoryListHandler)form.GetType().GetField("StoryListHandler", Any).GetValue(form)).Stories;
        }

        Control View(string name)
        {
            object sportView = form.GetType().GetField("SportView", Any).GetValue(form);
            // This reaches a private control of the league view by field name.
            return (Control)sportView.GetType().GetField(name, Any).GetValue(sportView);
        }

        void SportView(string handler, params object[] args)
        {
            object sportView = form.GetType().GetField("SportView", Any).GetValue(form);
            sportView.GetType().GetMethod(handler, Any).Invoke(sportView, args);
            Ui.Pump();
        }

        /// <summary>Picks an entry of the league view's category selector (Schedule, Weekly Games, Standings, Polls).</summary>
        void Category(int index)
        {
            ExpressComboBox category = new ExpressComboBox();
            category.Items.AddRange(new object[] { "Schedule", "Weekly Games", "Standings", "Polls" });
            category.SelectedIndex = index;
            // The handler reads the selection from the combo box passed in as the sender.
            SportView("HandleCategorySelect", category);
        }

        /// <summary>The games of the weekly list as away-home, top to bottom.</summary>
        List<string> WeeklyGames()
        {
            Control week = View("_WeeklyGamesControl");
            List<string> games = new List<string>();
            foreach (object item in (IList)week.GetType().GetField("Items", Any).GetValue(week))
            {
                WeeklyLiteItemBase game = item as WeeklyLiteItemBase;
                // Date rows are not WeeklyLiteItemBase and are skipped.
                if (game != null)
                    games.Add(game.AwayTeam.TeamID + "-" + game.HomeTeam.TeamID);
            }
            return games;
        }

        List<string[]> StandingsRows()
        {
            Control standings = View("_StandingsControl");
            List<string[]> rows = new List<string[]>();
            foreach (object row in (IList)standings.GetType().GetField("Items", Any).GetValue(standings))
                rows.Add((string[])row.GetType().GetField("Cells").GetValue(row));
            return rows;
        }

        void Key(Keys key) => Ui.Key(form, key);

        void Menu(string handler) => Ui.Call(form, handler);

        /// <summary>A button of the form's command bar.</summary>
        void Command(string id)
        {
            // Each command-bar ID is a static non-public int field on the form. The click is
            // raised with that value and empty text.
            int value = (int)form.GetType().GetField(id, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            form.GetType().GetMethod("CommandBar_CommandBarItemClicked", Any).Invoke(form,
                new object[] { form, new TuxedoCommandBarEventArgs(new TuxedoCommandBarItem(string.Empty, value)) });
            Ui.Pump();
        }

        void WaitForServer()
        {
            Ui.WaitForServer(form);
            // Any dialog or exception that came up during the wait fails the test at this step.
            Assert.Empty(dialogs);
        }
    }
}
