using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Server;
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
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        readonly ContentServer.Server server = new ContentServer.Server(null);
        MainForm form;

        public SportsTests()
        {
            server.Start(0);
            Configuration.InitializeProperties(new Dictionary<string, string> { { "serverhost", server.BaseUrl } });
            // the account's daily batch has run today
            ExpressSettings.DailyLastUpdated = DateTime.Now;
            StartProcessAfresh();
            form = new MainForm();
            form.Show();
            Pump();
        }

        public void Dispose()
        {
            if (!form.IsDisposed)
            {
                Menu("menuPageOne_Click");
                form.Dispose();
            }
            server.Stop();
        }

        [Fact]
        public void OpensOnTheEntryListAndPageOneClosesIt()
        {
            Assert.Equal(MainForm.ViewTypes.ENTRY, form.ViewType);
            Assert.Equal(new[] { "SCOREBOARD", "NFL", "MLB", "NBA", "NHL", "RACING", "NCAAF", "NCAAB", "NCAAW" }, EntryRows());

            Menu("menuPageOne_Click");
            Assert.Equal(MainForm.ViewTypes.PageOne, form.ViewType);
            Assert.True(form.IsDisposed);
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
            Assert.Equal(new[] { 2, 0, 51, 34 }, new int[] { buffalo.Wins, buffalo.Losses, buffalo.PointsFor, buffalo.PointsAgainst });

            NCAAFAPUSPoll poll = SportsCache.NCAAFPolls_.APPollItems[0];
            Assert.Equal("AP Top 25", poll.PollID);
            Assert.Equal("Georgia", poll.PollItems[0]._Team.City);
            Assert.Equal(12, poll.PollItems.Count);
        }

        [Fact]
        public void ScoreboardByLeagueOpensAGame()
        {
            Key(Keys.Return);
            WaitForServer();
            Assert.Equal(MainForm.ViewTypes.SCOREBOARD, form.ViewType);
            // the leagues asked for; the college ones only with conferences chosen
            List<SportsConstants.Sport> leagues = SportsCache.GetScoreboardCategories().ConvertAll(c => c.Category);
            Assert.Equal(new[] { SportsConstants.Sport.MLB, SportsConstants.Sport.NBA, SportsConstants.Sport.NHL, SportsConstants.Sport.NFL }, leagues.ToArray());

            Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.SCOREBOARDGAMES, form.ViewType);
            // the selection starts on today's game under way; two up is yesterday's Boston at Philadelphia
            Key(Keys.Up);
            Key(Keys.Up);
            Key(Keys.Return);
            WaitForServer();

            Assert.Equal(MainForm.ViewTypes.GAMEDETAILS, form.ViewType);
            NBAGame game = (NBAGame)GameCache.GetGame(SportsConstants.Sport.NBA, Date(-1), "BOS", "PHI");
            Assert.Equal(new short[] { 28, 30, 25, 29 }, game.AwayScoreByPeriod.ToArray());
            Assert.Equal("Tanner", game._AwayStats.PlayerStats[0].LastName);
            Assert.Equal(41, game._AwayStats.FGM);
        }

        [Fact]
        public void ScheduleOfATeamOpensItsGame()
        {
            SportsSettings.SelectNFLTeam("BUF");
            Menu("menuUpdate_Click");
            WaitForServer();
            OpenEntry("NFL");
            Assert.Equal(SportsConstants.Sport.NFL, form._CurrentMode);

            Category(0);
            Control schedule = View("_ScheduleControl");
            Assert.True(schedule.Visible);
            // the latest game played is selected: Sunday night at New England
            ((ISupportTabbing)schedule).Action();
            WaitForServer();

            Assert.Equal(MainForm.ViewTypes.GAMEDETAILS, form.ViewType);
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

            Category(1);
            // every conference chosen, by date and kick-off
            Assert.Equal(new[] { "MICH-OSU", "FLA-UGA", "LSU-ALA", "OSU-MICH", "ALA-UGA", "LSU-FLA" }, WeeklyGames());

            ExpressComboBox conference = new ExpressComboBox();
            conference.Items.Add(SportsCache.GetConferenceFromID(SportsConstants.Sport.NCAAF, "Big Ten"));
            conference.SelectedIndex = 0;
            SportView("TeamConf_SelectedIndexChanged", conference, EventArgs.Empty);
            Assert.Equal(new[] { "MICH-OSU", "OSU-MICH" }, WeeklyGames());
        }

        [Fact]
        public void LeagueOpensOnItsStandingsByConferenceAndDivision()
        {
            Menu("menuUpdate_Click");
            WaitForServer();
            OpenEntry("NHL");

            Assert.True(View("_StandingsControl").Visible);
            List<string[]> rows = StandingsRows();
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

            Category(3);
            Assert.True(View("_PollControl").Visible);
            List<string> lines = (List<string>)View("_PollControl").GetType().GetField("Items", Any).GetValue(View("_PollControl"));
            Assert.Equal("AP Top 25 on " + Date(-1), lines[0]);
            Assert.Equal(new[] { "1. Duke (1-0)", "2. Kentucky (1-0)", "3. Baylor (1-0)", "4. North Carolina (1-1)" }, lines.GetRange(1, 4).ToArray());
        }

        [Fact]
        public void GameShowsItsDetailsAndItsStory()
        {
            Menu("menuUpdate_Click");
            WaitForServer();
            OpenEntry("NHL");
            Category(1);
            // the week: a date row, then its games; yesterday's first game is the Rangers at Boston
            Control week = View("_WeeklyGamesControl");
            for (int i = 0; i < 5; i++)
                ((ISupportTabbing)week).MoveDown();
            ((ISupportTabbing)week).Action();
            WaitForServer();

            Control gameView = (Control)form.GetType().GetField("GameView", Any).GetValue(form);
            Assert.Equal(MainForm.ViewTypes.GAMEDETAILS, form.ViewType);
            Panel content = (Panel)gameView.GetType().GetField("hiddenPanel", Any).GetValue(gameView);
            gameView.DrawToBitmap(new Bitmap(gameView.Width, gameView.Height), gameView.ClientRectangle);
            int boxScore = content.Height;
            Assert.True(boxScore > 400, "box score height " + boxScore);

            Command("CMDBAR_STORY");
            Assert.Equal(MainForm.ViewTypes.GAMESTORY, form.ViewType);
            gameView.DrawToBitmap(new Bitmap(gameView.Width, gameView.Height), gameView.ClientRectangle);
            Assert.InRange(content.Height, 100, boxScore - 1);
            Assert.StartsWith("Boston scored in every period", GameCache.GetGame(SportsConstants.Sport.NHL, Date(-1), "NYR", "BOS").GameText);

            Command("CMDBAR_BACK");
            Assert.Equal(MainForm.ViewTypes.SPORT, form.ViewType);
        }

        /// <summary>What a new process holds before it reads the sports preferences and caches.</summary>
        static void StartProcessAfresh()
        {
            SportsSettings.Unload();
            SportsCache.Unload();
            File.Delete(CacheFileTool.CalcPreferencesFileName("sports"));
            foreach (string part in new[] { "mlb", "nhl", "nba", "nfl", "ncaaf", "ncaab", "ncaaw", "auto", "scoreboard" })
                File.Delete(CacheFileTool.CalcCacheFileName("sports_" + part));

            SportsSettings.Scoreboard = SportsSettings.SportsNews = SportsSettings.FeaturesSports = SportsSettings.ReadRed = true;
            SportsSettings.Racing = SportsSettings.NHL = SportsSettings.MLB = SportsSettings.NBA = SportsSettings.NFL = true;
            SportsSettings.NCAAF = SportsSettings.NCAAB = SportsSettings.NCAAW = true;
            SportsSettings.DateLastUpdated = DateTime.MinValue;
            SportsSettings.ProxyAP = new NewsProxyServer();
            SportsSettings.ProxyUCL = new NewsProxyServer();
            foreach (SportsConstants.Sport league in new[] { SportsConstants.Sport.MLB, SportsConstants.Sport.NHL, SportsConstants.Sport.NBA,
                SportsConstants.Sport.NFL, SportsConstants.Sport.NCAAF, SportsConstants.Sport.NCAAB, SportsConstants.Sport.NCAAW })
            {
                SportsSettings.GetSelectedTeamList(league).Clear();
                SportsSettings.GetSelectedConferenceList(league).Clear();
                SportsCache.GetTeamList(league).Clear();
                if (SportsCache.GetConferenceList(league) != null)
                    SportsCache.GetConferenceList(league).Clear();
            }
            SportsCache.LastUpdatedScoreboard = DateTime.MinValue;
        }

        /// <summary>The date the replies give a day from today (MM/DD).</summary>
        static string Date(int day)
        {
            return DateTime.Today.AddDays(day).ToString("MM'/'dd", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The rows of the entry list, top to bottom.</summary>
        List<string> EntryRows()
        {
            object entryView = form.GetType().GetField("EntryView", Any).GetValue(form);
            object handler = entryView.GetType().GetField("EntryListHandler", Any).GetValue(entryView);
            return new List<string>((List<string>)handler.GetType().GetField("Items", Any).GetValue(handler));
        }

        /// <summary>Moves down the entry list to the league's row and selects it.</summary>
        void OpenEntry(string league)
        {
            int row = EntryRows().IndexOf(league);
            for (int i = 0; i < row; i++)
                Key(Keys.Down);
            Key(Keys.Return);
            Assert.Equal(MainForm.ViewTypes.SPORT, form.ViewType);
        }

        Control View(string name)
        {
            object sportView = form.GetType().GetField("SportView", Any).GetValue(form);
            return (Control)sportView.GetType().GetField(name, Any).GetValue(sportView);
        }

        void SportView(string handler, params object[] args)
        {
            object sportView = form.GetType().GetField("SportView", Any).GetValue(form);
            sportView.GetType().GetMethod(handler, Any).Invoke(sportView, args);
            Pump();
        }

        /// <summary>Picks an entry of the league view's category selector (Schedule, Weekly Games, Standings, Polls).</summary>
        void Category(int index)
        {
            ExpressComboBox category = new ExpressComboBox();
            category.Items.AddRange(new object[] { "Schedule", "Weekly Games", "Standings", "Polls" });
            category.SelectedIndex = index;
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

        void Key(Keys key)
        {
            form.GetType().GetMethod("MainForm_KeyDown", Any).Invoke(form, new object[] { form, new KeyEventArgs(key) });
            Pump();
        }

        void Menu(string handler)
        {
            form.GetType().GetMethod(handler, Any).Invoke(form, new object[] { form, EventArgs.Empty });
            Pump();
        }

        /// <summary>A button of the form's command bar.</summary>
        void Command(string id)
        {
            int value = (int)form.GetType().GetField(id, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            form.GetType().GetMethod("CommandBar_CommandBarItemClicked", Any).Invoke(form,
                new object[] { form, new TuxedoCommandBarEventArgs(new TuxedoCommandBarItem(string.Empty, value)) });
            Pump();
        }

        void WaitForServer()
        {
            FieldInfo progress = form.GetType().GetField("ProxyControl", Any);
            DateTime end = DateTime.Now.AddSeconds(30);
            while (progress.GetValue(form) != null && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.Null(progress.GetValue(form));
            Pump();
        }

        static void Pump()
        {
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
