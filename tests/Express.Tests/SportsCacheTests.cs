/*
 * Feeds canned reply strings to each Supercall feed class's ProcessResponse and then reads the
 * results back from SportsCache, GameCache or the built request URL. SportsCache and
 * SportsSettings are static, so each test first clears or seeds the lists it depends on. Team
 * lookups resolve against whatever teams are already in the cache, so the team lists are filled
 * before any schedule, week or game reply is parsed. The first test also round-trips the cache
 * file: Unload writes it, and LoadFromCache reads it back.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Server.Supercall;
using Xunit;

namespace Express.Tests
{
    /// <summary>
    /// Sports replies go through the feed classes' own parsers into SportsCache, the way a Supercall
    /// batch hands each item its slice of the reply (opening tag first, closing tag last).
    /// </summary>
    public class SportsCacheTests
    {
        [Fact]
        public void NflTeamsAndWeekSurviveSaveAndReload()
        {
            // The file is deleted after unloading so that no earlier run's data can answer the
            // reload below.
            string path = CacheFileTool.CalcCacheFileName("sports_nfl");
            SportsCache.Unload();
            File.Delete(path);
            // The proxy is only handed to ProcessResponse, and every feed in these tests gets a
            // new one.
            SupercallProxyServer ps = new SupercallProxyServer();

            // "teams-2" announces two records, each made of the same six fields that the Team
            // constructor takes in the tests below: sport, ID, city, name, conference and
            // division.
            Assert.True(new SupercallSportsNflTeamList().ProcessResponse(
                "<SPO_bs_nfl>start~teams-2~nfl~NE~New England~Patriots~AFC~East~nfl~NYJ~New York~Jets~AFC~East~</SPO_bs_nfl>", ps));
            // pday holds games already played, with a score ("10-24"); fday holds games still to
            // come, with a start time. Each game names its away team before its home team.
            Assert.True(new SupercallSportsNflWeekLite().ProcessResponse(
                "<SPO_bs_nfl>start~no-standings~no-wildcards~week_lite~" +
                "pday-1~09/07/2008~games-1~g~1~2~3~NYJ~NE~1:00 PM~10-24~" +
                "fday-1~09/14/2008~games-1~g~NE~NYJ~4:15 PM~</SPO_bs_nfl>", ps));

            // Unload saves the changed part; what memory still holds is then replaced by the file.
            SportsCache.Unload();
            // The list is emptied so the assertions below can only pass on teams read from the
            // file.
            SportsCache.NFLTeamList.Clear();
            Assert.True(SportsCache.Instance.LoadFromCache("NFL"));

            // GetTeamFromID and GetTeamById are both exercised here. The second one returns null
            // for an ID that is not in the list.
            Team patriots = SportsCache.GetTeamFromID(SportsConstants.Sport.NFL, "NE");
            Assert.Equal("New England Patriots", patriots.ToString());
            Assert.False(patriots.IsCollegeTeam);
            Assert.Null(SportsCache.GetTeamById(SportsConstants.Sport.NFL, "MIA"));

            WeeklyLiteDayPrevious played = SportsCache.NFLWeeklyLite.WeeklyPreviousList[0];
            Assert.Equal("09/07/2008", played.Date);
            Assert.Equal("Jets", played.WeeklyLitePreviousItems[0].AwayTeam.Name);
            Assert.Equal("10-24", played.WeeklyLitePreviousItems[0].Score);
            WeeklyLiteCurrentFutureItem next = SportsCache.NFLWeeklyLite.WeeklyCurrentFutureList[0].WeeklyLiteCurrentFutureItems[0];
            // Assert.Same shows that the reloaded week links to the same Team objects as the team
            // list, not to copies of them.
            Assert.Same(patriots, next.AwayTeam);
            Assert.Equal("4:15 PM", next.Time);

            SportsCache.Unload();
            File.Delete(path);
        }

        /// <summary>A team's schedule tells a home game against Atlanta ("ATL") from a game at Atlanta ("AT ATL").</summary>
        [Fact]
        public void ScheduleTellsAHomeGameAgainstAtlantaFromAnAwayOne()
        {
            SportsCache.NFLTeamList.Clear();
            // The schedule reply names teams only by ID, so both teams must already be in the list
            // for the opponent lookup to find them.
            SportsCache.NFLTeamList.Add(new Team(SportsConstants.Sport.NFL, new[] { "nfl", "BUF", "Buffalo", "Bills", "AFC", "East" }, 0));
            SportsCache.NFLTeamList.Add(new Team(SportsConstants.Sport.NFL, new[] { "nfl", "ATL", "Atlanta", "Falcons", "NFC", "South" }, 0));

            // The past entry "ATL" is a home game. The future entry "AT ATL" is an away game, and
            // its opponent is still found after the "AT " prefix.
            Assert.True(new SupercallSportsNflFullSchedule().ProcessResponse(
                "<SPO_bs_nfl>start~schedule~Sun, Sep 7, 2008~09:00:00 AM~teams-1~team-1~BUF~" +
                "past-1~1~09/07~ATL~W~24-10~1-0~future-1~1~09/14~1:00 PM~AT ATL~N~~</SPO_bs_nfl>", new SupercallProxyServer()));

            TeamSchedule bills = SportsCache.NFLTeamSchedules_.GetTeamSchedule("BUF");
            Assert.True(bills.ScheduleItemsPast[0].HomeGame);
            Assert.Equal("Falcons", bills.ScheduleItemsPast[0].Opponent.Name);
            Assert.False(bills.ScheduleItemsFuture[0].HomeGame);
            Assert.Equal("Falcons", bills.ScheduleItemsFuture[0].Opponent.Name);
        }

        /// <summary>The college basketball schedules are asked for with every team chosen, 300 of them, in one list.</summary>
        [Fact]
        public void CollegeBasketballSchedulesAskForThreeHundredTeams()
        {
            // The 300 IDs run from "T0" to "T299"; string.Join below expects them in this order,
            // comma-separated.
            List<string> chosen = new List<string>();
            for (int i = 0; i < 300; i++)
                chosen.Add("T" + i);
            // The same list goes into both the men's and the women's settings, because each feed
            // reads its own list.
            SportsSettings.NCAABSelectedTeamList.AddRange(chosen);
            SportsSettings.NCAAWSelectedTeamList.AddRange(chosen);
            try
            {
                foreach (ISupportSupercall feed in new ISupportSupercall[] { new SupercallSportsNcaabFullSchedule(), new SupercallSportsNcaawFullSchedule() })
                {
                    // a list that never ends stops at 1 MB (ArgumentOutOfRangeException) instead of hanging the run
                    StringBuilder url = new StringBuilder(16, 1 << 20);
                    // Both feeds must put the whole selection into a single "_p3_0=" parameter at
                    // the end of the URL.
                    feed.ConstructURL(0, url);
                    Assert.EndsWith("_p3_0=" + string.Join(",", chosen), url.ToString());
                }
            }
            finally
            {
                // The settings lists are static, so they are cleared here to keep the 300 IDs out
                // of other tests.
                SportsSettings.NCAABSelectedTeamList.Clear();
                SportsSettings.NCAAWSelectedTeamList.Clear();
            }
        }

        [Fact]
        public void ScoreboardIsFoundUnderTheSportNamesTheSportsChannelUses()
        {
            // "ncaab" in the reply has to land under Sport.NCAAMB. The played game carries a
            // score, and the future one carries a start time.
            Assert.True(new SupercallSportsScoreboard().ProcessResponse(
                "<SPO_bs_scoreboard>start~15~sports-2~" +
                "sport-1~ncaab~pdays-1~d~11/20/2008~events-1~e~DUKE~UNC~70-65~F~Final~2~0:00~" +
                "sport-2~nhl~fdays-1~d~11/22/2008~events-1~e~BOS~NYR~7:00 PM~</SPO_bs_scoreboard>",
                new SupercallProxyServer()));

            List<ScoreboardCategory> categories = SportsCache.GetScoreboardCategories();
            Assert.Equal(2, categories.Count);
            // The categories follow the order of the sports in the reply: ncaab first, then nhl.
            Assert.Equal(SportsConstants.Sport.NCAAMB, categories[0].Category);

            List<ScoreboardItem> games = SportsCache.GetScoreboardScores(SportsConstants.Sport.NCAAMB);
            Assert.Single(games);
            Assert.Equal("70-65", games[0].Score);
            Assert.Equal("7:00 PM", SportsCache.GetScoreboardScores(SportsConstants.Sport.NHL)[0].StartTime);
        }

        [Fact]
        public void MlbGameInfoFillsTheBoxScore()
        {
            SportsCache.MLBTeamList.Clear();
            SportsCache.MLBTeamList.Add(new Team(SportsConstants.Sport.MLB, new[] { "mlb", "BOS", "Boston", "Red Sox", "AL", "East" }, 0));
            SportsCache.MLBTeamList.Add(new Team(SportsConstants.Sport.MLB, new[] { "mlb", "NYY", "New York", "Yankees", "AL", "East" }, 0));

            // The game is keyed by away team, home team and date. "BOS" comes first and is the
            // away team, which is why HomeTeam is expected to be the Yankees.
            Assert.True(new SuperCallSportsMLBGameInfo("BOS", "NYY", "9/28/2008").ProcessResponse(
                "<SPO_bs_mlb>start~game~1~BOS~NYY~1:05 PM~Final~3-4~x~Yankees win~" +
                "scores~HSCORES~hscores-3~0~4~0~ASCORES~ascores-3~1~0~2~" +
                "boxstats~HSTATS~31~1~8~5~4~4~players-1~" +
                "p~Jeter~Derek~4~0~.300~1~1~0~0~2~0~1~1~SS~1~1~0~0~0~0~1~0~pitchers-1~" +
                "p~Pettitte~Andy~6.2~5~3~2~1~7~" +
                "ASTATS~33~0~7~6~3~3~players-0~pitchers-1~p~Lester~Jon~7~8~4~4~2~6~</SPO_bs_mlb>",
                new SupercallProxyServer()));

            MLBGame game = (MLBGame)GameCache.GetGame(SportsConstants.Sport.MLB, "9/28/2008", "BOS", "NYY");
            Assert.Equal("Yankees", game.HomeTeam.Name);
            // The period count comes from the "-3" of hscores and ascores. The away periods 1, 0,
            // 2 add up to the away run total of 3, and the home periods 0, 4, 0 add up to the home
            // total of 4.
            Assert.Equal(3, game.NumberofPeriods);
            Assert.Equal(new List<short> { 1, 0, 2 }, game.AwayScoreByPeriod);
            Assert.Equal(4, game._HomeStats.RunsScored);
            Assert.Equal(5, game._HomeStats.LeftOnBase);
            Assert.Equal("Jeter", game._HomeStats.PlayerStats[0].LastName);
            // Innings pitched stays the string "6.2". The 7 strikeouts are the last of the
            // pitcher's numeric fields.
            Assert.Equal("6.2", game._HomeStats.PitcherStats[0].InningsPitched);
            Assert.Equal(7, game._HomeStats.PitcherStats[0].StikeOuts);
            // "players-0" means the away side has no batter rows, so "pitchers-1" comes right
            // after it.
            Assert.Equal("Lester", game._AwayStats.PitcherStats[0].LastName);
            Assert.Equal(3, game._AwayStats.RunsScored);
        }
    }
}
