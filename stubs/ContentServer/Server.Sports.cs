// STAND-IN (content server replacement): the sports feeds. Every batch item SPO_bs_<league> (mlb,
// nba, nhl, nfl, ncaaf, ncaab, ncaaw), SPO_bs_nascar, SPO_bs_f1 and SPO_bs_scoreboard, as the client's
// SupercallSports* classes ask for them (p1 team_list, super_schedule, game_info, scores, events,
// roster, standings, results) and as their parsers read the reply, field by field: team and
// conference lists, standings, college polls, the week's games, full schedules of the teams asked for,
// game info (line score, box score, story), racing events, drivers and race results, and the
// scoreboard. Data: sports/games.txt (a season dated relative to today), sports/boxscores.txt,
// sports/conferences.txt, sports/racing_*.txt and teams.txt (the team lists, shared with
// STD_data_updt SPO). Standings, polls, records, schedules and driver rankings are computed from the
// games and race results. Sports news comes through Server.News.cs (news/SPORTS.txt, ...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ContentServer
{
    public partial class Server
    {
        const string SportsDelimiter = "~";

        /// <summary>Days before and after today that the week covers.</summary>
        const int SportsWeekDays = 7;

        /// <summary>Days before and after today that the scoreboard covers.</summary>
        const int ScoreboardSpan = 2;

        /// <summary>Minutes the scores stay fresh (the client waits this long before asking again).</summary>
        const int ScoreboardInterval = 5;

        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        /// <summary>One line of sports/games.txt.</summary>
        class SportsGame
        {
            public string League, Away, Home, Time, Status, Period, Clock, Story;
            public int Day;
            public DateTime Date;
            public List<int> AwayLine = new List<int>();
            public List<int> HomeLine = new List<int>();

            public int AwayScore { get { return Total(AwayLine); } }
            public int HomeScore { get { return Total(HomeLine); } }
            public bool Final { get { return Status == "Final"; } }
            public bool Begun { get { return Status.Length > 0; } }
            /// <summary>"away-home", e.g. "10-24".</summary>
            public string Score { get { return AwayScore + "-" + HomeScore; } }
            /// <summary>The date as every sports reply gives it: MM/DD.</summary>
            public string DateText { get { return Date.ToString("MM'/'dd", Invariant); } }

            static int Total(List<int> line)
            {
                int sum = 0;
                foreach (int s in line)
                    sum += s;
                return sum;
            }
        }

        /// <summary>The games of a league, by day (file order within a day).</summary>
        List<SportsGame> SportsGames(string league)
        {
            List<SportsGame> games = new List<SportsGame>();
            foreach (string[] row in ReadTable(Path.Combine("sports", "games.txt")))
            {
                if (row[0] != league)
                    continue;
                SportsGame game = new SportsGame();
                game.League = row[0];
                game.Day = int.Parse(row[1], Invariant);
                game.Date = DateTime.Today.AddDays(game.Day);
                game.Away = row[2];
                game.Home = row[3];
                game.Time = row[4];
                game.AwayLine = LineScore(row[5]);
                game.HomeLine = LineScore(row[6]);
                game.Status = row[7];
                game.Period = row[8];
                game.Clock = row[9];
                game.Story = row[10];
                games.Add(game);
            }
            // a stable sort: List.Sort is not
            List<SportsGame> sorted = new List<SportsGame>();
            foreach (int day in Days(games))
                sorted.AddRange(games.FindAll(g => g.Day == day));
            return sorted;
        }

        static List<int> LineScore(string text)
        {
            List<int> line = new List<int>();
            foreach (string s in text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                line.Add(int.Parse(s.Trim(), Invariant));
            return line;
        }

        /// <summary>The distinct days of the games, in order.</summary>
        static List<int> Days(List<SportsGame> games)
        {
            List<int> days = new List<int>();
            foreach (SportsGame g in games)
                if (!days.Contains(g.Day))
                    days.Add(g.Day);
            days.Sort();
            return days;
        }

        /// <summary>The league's rows of teams.txt: league, id, city, name, conference, division.</summary>
        List<string[]> SportsTeams(string league)
        {
            return ReadTable("teams.txt").FindAll(r => r[0] == league);
        }

        static bool IsCollege(string league)
        {
            return league == "NCAAF" || league == "NCAAB" || league == "NCAAW";
        }

        /// <summary>
        /// Every SPO_bs_ item: p1 says what is asked for (p2 and p3 narrow it down).
        /// </summary>
        [Command("SPO_bs_*")]
        Payload Sports(Call call)
        {
            string feed = call.Command.Substring("SPO_bs_".Length).ToUpperInvariant();
            string p1 = call.P(1), p2 = call.P(2), p3 = call.P(3);

            if (feed == "SCOREBOARD")
                return Scoreboard(p2);
            if (feed == "NASCAR" || feed == "F1")
                return Racing(feed, p1, p2, p3);

            switch (p1)
            {
                case "team_list":
                    return p2 == "conf" ? ConferenceList(feed) : TeamList(feed);
                case "super_schedule":
                    if (p2.StartsWith("standings"))
                        return Standings(feed, AfterColon(p2));
                    if (p2 == "polls")
                        return Polls(feed);
                    if (p2.StartsWith("week_lite"))
                        return WeekLite(feed, AfterColon(p2));
                    if (p2 == "null")
                        return FullSchedules(feed, p3);
                    break;
                case "game_info":
                    return GameInfo(feed, p2, p3);
            }
            return Payload.Error("unknown sports request " + p1 + " " + p2);
        }

        /// <summary>What follows "name:" in a parameter (the conferences chosen), or "".</summary>
        static string AfterColon(string value)
        {
            int colon = value.IndexOf(':');
            return colon < 0 ? string.Empty : value.Substring(colon + 1);
        }

        /// <summary>The comma list of conference ids; with none given, every conference of the league.</summary>
        List<string> ConferencesAsked(string league, string conferences)
        {
            List<string> asked = new List<string>();
            foreach (string c in conferences.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                asked.Add(c.Trim());
            if (asked.Count == 0)
            {
                foreach (string[] c in ReadTable(Path.Combine("sports", "conferences.txt")))
                    if (c[0] == league)
                        asked.Add(c[1]);
            }
            return asked;
        }

        #region team and conference lists

        /// <summary>start, confs-N, then per conference: league, id, name.</summary>
        Payload ConferenceList(string league)
        {
            List<string[]> conferences = ReadTable(Path.Combine("sports", "conferences.txt")).FindAll(r => r[0] == league);
            Payload p = new Payload(SportsDelimiter).Field("start").Field("confs-" + conferences.Count);
            foreach (string[] c in conferences)
                p.Field(c[0]).Field(c[1]).Field(c[2]);
            return p;
        }

        #endregion

        #region records and standings

        /// <summary>A team's record over the final games of its league.</summary>
        class TeamRecord
        {
            public string Id, Conference, Division;
            public int W, L, T, OTL, ConfW, ConfL, OppW, OppL, DivW, DivL, HomeW, HomeL, RoadW, RoadL;
            public int OTHomeL, OTRoadL, OTDivL, PF, PA, ConfPF, ConfPA;
            /// <summary>"W", "L" or "T" per game, oldest first.</summary>
            public List<string> Results = new List<string>();

            public int Points { get { return 2 * W + OTL; } }

            public double Pct
            {
                get { return W + L + T == 0 ? 0 : (W + T / 2.0) / (W + L + T); }
            }

            public double ConfPct
            {
                get { return ConfW + ConfL == 0 ? 0 : (double)ConfW / (ConfW + ConfL); }
            }

            /// <summary>"W3": the last result and how many times running; empty before any game.</summary>
            public string Streak
            {
                get
                {
                    if (Results.Count == 0)
                        return string.Empty;
                    string last = Results[Results.Count - 1];
                    int n = 0;
                    for (int i = Results.Count - 1; i >= 0 && Results[i] == last; i--)
                        n++;
                    return last + n;
                }
            }

            public int Last10(string result)
            {
                return Results.GetRange(Math.Max(0, Results.Count - 10), Math.Min(10, Results.Count)).FindAll(r => r == result).Count;
            }
        }

        static string Pct(double pct)
        {
            return pct.ToString("0.000", Invariant).TrimStart('0');
        }

        /// <summary>
        /// The records of every team of the league over its final games up to and including the
        /// given day. A hockey game that went past three periods is an overtime loss for the loser.
        /// </summary>
        Dictionary<string, TeamRecord> Records(string league, List<SportsGame> games, int lastDay)
        {
            Dictionary<string, TeamRecord> records = new Dictionary<string, TeamRecord>();
            foreach (string[] team in SportsTeams(league))
            {
                TeamRecord r = new TeamRecord();
                r.Id = team[1];
                r.Conference = team[4];
                r.Division = team[5];
                records[r.Id] = r;
            }

            foreach (SportsGame g in games)
            {
                if (!g.Final || g.Day > lastDay || !records.ContainsKey(g.Away) || !records.ContainsKey(g.Home))
                    continue;
                TeamRecord away = records[g.Away], home = records[g.Home];
                AddResult(league, g, away, home, g.AwayScore, g.HomeScore, false);
                AddResult(league, g, home, away, g.HomeScore, g.AwayScore, true);
            }
            return records;
        }

        static void AddResult(string league, SportsGame g, TeamRecord team, TeamRecord opponent, int own, int other, bool home)
        {
            bool conference = team.Conference == opponent.Conference;
            bool division = conference && team.Division == opponent.Division;
            bool overtime = league == "NHL" && g.HomeLine.Count > 3;

            team.PF += own;
            team.PA += other;
            if (conference)
            {
                team.ConfPF += own;
                team.ConfPA += other;
            }

            string result = own > other ? "W" : own < other ? "L" : "T";
            team.Results.Add(result);
            if (result == "T")
            {
                team.T++;
                return;
            }

            bool won = result == "W";
            if (won)
                team.W++;
            else if (overtime)
                team.OTL++;
            else
                team.L++;

            if (conference) { if (won) team.ConfW++; else team.ConfL++; }
            else { if (won) team.OppW++; else team.OppL++; }
            if (division) { if (won) team.DivW++; else if (overtime) team.OTDivL++; else team.DivL++; }
            if (home) { if (won) team.HomeW++; else if (overtime) team.OTHomeL++; else team.HomeL++; }
            else { if (won) team.RoadW++; else if (overtime) team.OTRoadL++; else team.RoadL++; }
        }

        /// <summary>
        /// Best first: hockey by points, college by conference then overall percentage, the
        /// others by percentage; then by wins.
        /// </summary>
        static int CompareStanding(string league, TeamRecord a, TeamRecord b)
        {
            int c;
            if (league == "NHL")
                c = b.Points.CompareTo(a.Points);
            else if (IsCollege(league))
            {
                c = b.ConfPct.CompareTo(a.ConfPct);
                if (c == 0)
                    c = b.Pct.CompareTo(a.Pct);
            }
            else
                c = b.Pct.CompareTo(a.Pct);
            if (c == 0)
                c = b.W.CompareTo(a.W);
            return c;
        }

        /// <summary>
        /// Pro leagues: start, standings, date, time, confs-N; college (the conferences chosen, p2
        /// "standings:SEC,ACC", or all): start, standings, conferences, date, time, confs-N. Then per conference: index, name, divs-M; per division:
        /// index, name, teams-K; per team: index, id and the league's row (see the
        /// ParseStanding of the league's DivisionStanding class).
        /// </summary>
        Payload Standings(string league, string conferencesAsked)
        {
            List<SportsGame> games = SportsGames(league);
            Dictionary<string, TeamRecord> records = Records(league, games, 0);
            List<string[]> teams = SportsTeams(league);

            // conferences (college: conferences.txt, with their names) and their divisions in file order
            List<KeyValuePair<string, string>> conferences = new List<KeyValuePair<string, string>>();
            if (IsCollege(league))
            {
                List<string> asked = ConferencesAsked(league, conferencesAsked);
                foreach (string[] c in ReadTable(Path.Combine("sports", "conferences.txt")))
                    if (c[0] == league && asked.Contains(c[1]))
                        conferences.Add(new KeyValuePair<string, string>(c[1], c[2]));
            }
            else
            {
                foreach (string[] t in teams)
                    if (!conferences.Exists(c => c.Key == t[4]))
                        conferences.Add(new KeyValuePair<string, string>(t[4], t[4]));
            }

            DateTime now = DateTime.Now;
            Payload p = new Payload(SportsDelimiter).Field("start").Field("standings");
            if (IsCollege(league))
                p.Field("conferences");
            p.Field(now.ToString("ddd, MMM d, yyyy", Invariant)).Field(now.ToString("hh:mm:ss tt", Invariant));
            p.Field("confs-" + conferences.Count);

            for (int ci = 0; ci < conferences.Count; ci++)
            {
                string conference = conferences[ci].Key;
                List<string> divisions = new List<string>();
                foreach (string[] t in teams)
                    if (t[4] == conference && !divisions.Contains(t[5]))
                        divisions.Add(t[5]);

                p.Field(ci + 1).Field(conferences[ci].Value).Field("divs-" + divisions.Count);
                for (int di = 0; di < divisions.Count; di++)
                {
                    List<TeamRecord> division = new List<TeamRecord>();
                    foreach (string[] t in teams)
                        if (t[4] == conference && t[5] == divisions[di])
                            division.Add(records[t[1]]);
                    // insertion sort keeps file order among equals
                    List<TeamRecord> sorted = new List<TeamRecord>();
                    foreach (TeamRecord r in division)
                    {
                        int at = sorted.FindIndex(s => CompareStanding(league, r, s) < 0);
                        sorted.Insert(at < 0 ? sorted.Count : at, r);
                    }

                    p.Field(di + 1).Field(divisions[di]).Field("teams-" + sorted.Count);
                    for (int ti = 0; ti < sorted.Count; ti++)
                        StandingRow(p, league, ti + 1, sorted[ti], sorted[0]);
                }
            }
            return p;
        }

        void StandingRow(Payload p, string league, int rank, TeamRecord r, TeamRecord leader)
        {
            p.Field(rank).Field(r.Id).Field(rank);
            switch (league)
            {
                case "MLB":
                case "NBA":
                    p.Field(r.W).Field(r.L).Field(r.ConfW).Field(r.ConfL)
                        .Field(r.HomeW).Field(r.RoadW).Field(r.HomeL).Field(r.RoadL);
                    // games behind the division leader, "-" for the leader
                    double gb = ((leader.W - r.W) + (r.L - leader.L)) / 2.0;
                    p.Field(r == leader ? "-" : gb.ToString("0.#", Invariant)).Field(Pct(r.Pct)).Field(r.Streak);
                    if (league == "NBA")
                        p.Field(r.Last10("W")).Field(r.Last10("L"));
                    break;
                case "NFL":
                    p.Field(r.W).Field(r.L).Field(r.T).Field(r.ConfW).Field(r.ConfL).Field(r.OppW).Field(r.OppL)
                        .Field(r.DivW).Field(r.DivL).Field(r.HomeW).Field(r.RoadW).Field(r.HomeL).Field(r.RoadL)
                        .Field(Pct(r.Pct)).Field(r.PF).Field(r.PA);
                    break;
                case "NHL":
                    p.Field(r.W).Field(r.L).Field(r.T).Field(r.Points).Field(r.DivW).Field(r.DivL)
                        .Field(r.HomeW).Field(r.RoadW).Field(r.HomeL).Field(r.RoadL)
                        .Field(r.OTHomeL).Field(r.OTRoadL).Field(r.OTL).Field(r.OTDivL).Field(r.PF).Field(r.PA);
                    break;
                case "NCAAF":
                    p.Field(r.W).Field(r.L).Field(r.ConfW).Field(r.ConfL).Field(r.PF).Field(r.PA).Field(r.ConfPF).Field(r.ConfPA);
                    break;
                default:
                    p.Field(r.W).Field(r.L).Field(r.ConfW).Field(r.ConfL).Field(Pct(r.Pct)).Field(Pct(r.ConfPct));
                    break;
            }
        }

        #endregion

        #region polls

        /// <summary>
        /// The college poll, worked out from the results: the teams that have played, best
        /// percentage first, then wins, then point margin; at most 25. Each of 60 voters is taken to
        /// rank them so, giving 26 - rank points. The previous rank is the same ranking before the
        /// last day of results ("NR": not ranked).
        /// </summary>
        List<TeamRecord> Poll(string league, List<SportsGame> games, int lastDay)
        {
            List<TeamRecord> ranked = new List<TeamRecord>();
            foreach (TeamRecord r in Records(league, games, lastDay).Values)
            {
                if (r.Results.Count == 0)
                    continue;
                int at = ranked.FindIndex(s => ComparePoll(r, s) < 0);
                ranked.Insert(at < 0 ? ranked.Count : at, r);
            }
            return ranked.GetRange(0, Math.Min(25, ranked.Count));
        }

        static int ComparePoll(TeamRecord a, TeamRecord b)
        {
            int c = b.Pct.CompareTo(a.Pct);
            if (c == 0)
                c = b.W.CompareTo(a.W);
            if (c == 0)
                c = (b.PF - b.PA).CompareTo(a.PF - a.PA);
            return c;
        }

        /// <summary>
        /// start, polls-1, then the poll: index, date, time, id, teams-N; per team: rank-R, id,
        /// record, points, previous rank.
        /// </summary>
        Payload Polls(string league)
        {
            List<SportsGame> games = SportsGames(league).FindAll(g => g.Final && g.Day <= 0);
            Payload p = new Payload(SportsDelimiter).Field("start");
            if (games.Count == 0)
                return p.Field("polls-0");

            int lastDay = games[games.Count - 1].Day;
            List<TeamRecord> poll = Poll(league, games, lastDay);
            List<TeamRecord> previous = Poll(league, games, lastDay - 1);

            p.Field("polls-1").Field(1).Field(DateTime.Today.AddDays(lastDay).ToString("MM'/'dd", Invariant))
                .Field("12:00 PM").Field("AP Top 25").Field("teams-" + poll.Count);
            for (int i = 0; i < poll.Count; i++)
            {
                TeamRecord r = poll[i];
                int before = previous.FindIndex(x => x.Id == r.Id);
                p.Field("rank-" + (i + 1)).Field(r.Id).Field(r.W + "-" + r.L).Field(60 * (26 - (i + 1)))
                    .Field(before < 0 ? "NR" : (before + 1).ToString(Invariant));
            }
            return p;
        }

        #endregion

        #region week and schedules

        /// <summary>
        /// The games of the week around today. Pro leagues: start, no-standings, no-wildcards,
        /// week_lite, then the days. College: the same four, week_lites-N, then per conference asked
        /// for (every one when none is): week_lite-k, the conference id, its days (or
        /// no-week-schedule). A day with final games: pday-k, date, games-N, per game: index,
        /// status, periods, clock, away, home, time, score. A day with games to come (or under
        /// way): fday-k, date, games-N, per game: index, away, home, time.
        /// </summary>
        Payload WeekLite(string league, string conferences)
        {
            List<SportsGame> games = SportsGames(league).FindAll(g => Math.Abs(g.Day) <= SportsWeekDays);
            Payload p = new Payload(SportsDelimiter).Field("start").Field("no-standings").Field("no-wildcards").Field("week_lite");

            if (!IsCollege(league))
                return WeekDays(p, games);

            List<string> asked = ConferencesAsked(league, conferences);

            p.Field("week_lites-" + asked.Count);
            for (int i = 0; i < asked.Count; i++)
            {
                List<string> one = new List<string> { asked[i] };
                List<SportsGame> conferenceGames = games.FindAll(g => InConference(league, g, one));
                p.Field("week_lite-" + (i + 1)).Field(asked[i]);
                if (conferenceGames.Count == 0)
                    p.Field("no-week-schedule");
                else
                    WeekDays(p, conferenceGames);
            }
            return p;
        }

        Payload WeekDays(Payload p, List<SportsGame> games)
        {
            int k = 0;
            foreach (int day in Days(games))
            {
                List<SportsGame> finals = games.FindAll(g => g.Day == day && g.Final);
                if (finals.Count == 0)
                    continue;
                p.Field("pday-" + (++k)).Field(finals[0].DateText).Field("games-" + finals.Count);
                for (int i = 0; i < finals.Count; i++)
                    p.Field(i + 1).Field(finals[i].Status).Field(finals[i].HomeLine.Count).Field("0:00")
                        .Field(finals[i].Away).Field(finals[i].Home).Field(finals[i].Time).Field(finals[i].Score);
            }
            k = 0;
            foreach (int day in Days(games))
            {
                List<SportsGame> coming = games.FindAll(g => g.Day == day && !g.Final);
                if (coming.Count == 0)
                    continue;
                p.Field("fday-" + (++k)).Field(coming[0].DateText).Field("games-" + coming.Count);
                for (int i = 0; i < coming.Count; i++)
                    p.Field(i + 1).Field(coming[i].Away).Field(coming[i].Home).Field(coming[i].Time);
            }
            return p;
        }

        /// <summary>Whether either team of the game plays in one of the conferences.</summary>
        bool InConference(string league, SportsGame g, List<string> conferences)
        {
            foreach (string[] t in SportsTeams(league))
                if ((t[1] == g.Away || t[1] == g.Home) && conferences.Contains(t[4]))
                    return true;
            return false;
        }

        /// <summary>
        /// The whole schedule of each team asked for (p3, comma list): start, schedule, date, time,
        /// teams-N; per team: index, id, past-P, per final game: index, date, opponent ("AT id"
        /// away), W/L/T, score (the team's first), record after it; then future-F, per game still
        /// to finish: index, date, time, opponent, doubleheader Y/N, note.
        /// </summary>
        Payload FullSchedules(string league, string teamList)
        {
            List<SportsGame> games = SportsGames(league);
            List<string> teams = new List<string>();
            foreach (string t in teamList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                teams.Add(t.Trim());

            DateTime now = DateTime.Now;
            Payload p = new Payload(SportsDelimiter).Field("start").Field("schedule")
                .Field(now.ToString("ddd, MMM d, yyyy", Invariant)).Field(now.ToString("hh:mm:ss tt", Invariant))
                .Field("teams-" + teams.Count);

            for (int i = 0; i < teams.Count; i++)
            {
                string team = teams[i];
                List<SportsGame> own = games.FindAll(g => g.Away == team || g.Home == team);
                List<SportsGame> past = own.FindAll(g => g.Final);
                List<SportsGame> future = own.FindAll(g => !g.Final);

                p.Field("team-" + (i + 1)).Field(team).Field("past-" + past.Count);
                int w = 0, l = 0, t = 0;
                for (int j = 0; j < past.Count; j++)
                {
                    SportsGame g = past[j];
                    bool home = g.Home == team;
                    int mine = home ? g.HomeScore : g.AwayScore, theirs = home ? g.AwayScore : g.HomeScore;
                    string result = mine > theirs ? "W" : mine < theirs ? "L" : "T";
                    if (result == "W") w++; else if (result == "L") l++; else t++;
                    p.Field(j + 1).Field(g.DateText).Field(Opponent(g, team)).Field(result)
                        .Field(mine + "-" + theirs).Field(t > 0 ? w + "-" + l + "-" + t : w + "-" + l);
                }

                p.Field("future-" + future.Count);
                for (int j = 0; j < future.Count; j++)
                {
                    SportsGame g = future[j];
                    // two games of the team on one day make a doubleheader
                    bool doubleHeader = own.FindAll(x => x.Day == g.Day).Count > 1;
                    p.Field(j + 1).Field(g.DateText).Field(g.Time).Field(Opponent(g, team))
                        .Field(doubleHeader ? "Y" : "N").Field(g.Begun ? g.Status : string.Empty);
                }
            }
            return p;
        }

        static string Opponent(SportsGame g, string team)
        {
            return g.Home == team ? g.Away : "AT " + g.Home;
        }

        #endregion

        #region game info

        /// <summary>
        /// Box score layouts, as the league's Game class reads HSTATS and ASTATS: the team's values
        /// by key, then the lists ("#kind:keys", each row led by one skipped field; "@kind:keys"
        /// without it), each after a "kinds-N" count. The keys name the fields of boxscores.txt.
        /// </summary>
        static readonly Dictionary<string, string[]> BoxLayouts = new Dictionary<string, string[]>
        {
            { "MLB", new string[] { "ab", "e", "h", "lob", "rbi", "r",
                "#batter:last,first,ab,aba,avg,bb,2b,e,dp,h,hr,lisp,order,pos,rbi,r,sh,sf,sb,cs,so,3b",
                "#pitcher:last,first,ip,hits,runs,er,walks,k" } },
            { "NBA", new string[] { "ast", "blk", "fga", "fgm", "fg%", "fta", "ftm", "ft%", "illdef", "pf", "pip", "pot",
                "pfb", "psc", "dreb", "oreb", "reb", "stl", "treb", "tto", "3pa", "3pm", "3p%", "min", "to",
                "#player:last,first,ast,blk,fga,fgm,fta,ftm,pf,pts,dreb,oreb,reb,stl,3pa,3pm,to" } },
            { "NHL", new string[] { "ppg", "pp", "s1", "s2", "s3",
                "#penalty:last,first,time,period,name,level", "#skater:last,first,goals", "#goalie:last,first,saves" } },
            { "NFL", new string[] { "4dc", "4da", "3dc", "3da", "bfg", "fdpass", "fdpen", "fdrun", "fd", "fum", "fuml",
                "int", "inty", "avgplay", "plays", "yds", "pa", "avgpass", "pc", "pyds", "netpyds", "pen", "peny",
                "puntavg", "puntblk", "punts", "kr", "kry", "pr", "pry", "rety", "ra", "ryds", "avgrush", "sacks", "sacky",
                "#def:last,first", "#qb:last,first,pa,pc,pyds,int,fuml", "#punter:last,first,punts,puntyds,in20",
                "#rec:last,first,rec,recyds,fuml", "#ret:last,first,kr,kry,pr,pry", "#rush:last,first,ra,ryds,avg,fum,fuml" } },
            { "NCAAF", new string[] { "fd", "fum", "fuml", "pa", "pc", "int", "pyds", "pen", "peny", "punts", "puntyds",
                "rety", "ra", "ryds" } },
            { "NCAAB", new string[] { "ast", "blk", "fga", "fgm", "fg%", "fta", "ftm", "ft%", "dreb", "oreb", "pf", "reb",
                "stl", "tpf", "tdbreb", "tdreb", "toreb", "treb", "to", "3pa", "3pm", "3p%", "min",
                "#player:last,first,ast,blk,fga,fgm,fta,ftm,pf,pts,dreb,oreb,reb,stl,3pa,3pm,to" } },
            { "NCAAW", new string[] { "ast", "blk", "fga", "fgm", "fg%", "fta", "ftm", "ft%", "dreb", "oreb", "pf", "reb",
                "stl", "tpf", "tdbreb", "tdreb", "toreb", "treb", "to", "3pa", "3pm", "3p%", "min",
                "@player:last,first,ast,blk,fga,fgm,fta,ftm,pf,pts,dreb,oreb,reb,stl,3pa,3pm,to" } },
        };

        /// <summary>Shooting percentages (made, attempted) and averages (total, count).</summary>
        static readonly Dictionary<string, string[]> BoxRatios = new Dictionary<string, string[]>
        {
            { "fg%", new string[] { "fgm", "fga" } }, { "ft%", new string[] { "ftm", "fta" } }, { "3p%", new string[] { "3pm", "3pa" } },
            { "avgplay", new string[] { "yds", "plays" } }, { "avgpass", new string[] { "pyds", "pa" } },
            { "avgrush", new string[] { "ryds", "ra" } }, { "avg", new string[] { "ryds", "ra" } },
            { "puntavg", new string[] { "puntyds", "punts" } },
        };

        /// <summary>Keys whose missing value is empty rather than 0.</summary>
        static readonly List<string> BoxTexts = new List<string> { "last", "first", "pos", "ip", "avg", "time", "period", "name", "level" };

        /// <summary>One line of boxscores.txt: its side, kind and key=value fields.</summary>
        class BoxLine
        {
            public string Side, Kind;
            public Dictionary<string, string> Fields = new Dictionary<string, string>();
        }

        List<BoxLine> BoxLines(SportsGame g)
        {
            List<BoxLine> lines = new List<BoxLine>();
            foreach (string[] row in ReadTable(Path.Combine("sports", "boxscores.txt")))
            {
                if (row[0] != g.League || int.Parse(row[1], Invariant) != g.Day || row[2] != g.Away || row[3] != g.Home)
                    continue;
                BoxLine line = new BoxLine();
                line.Side = row[4];
                line.Kind = row[5];
                foreach (string kv in row[6].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = kv.IndexOf('=');
                    line.Fields[kv.Substring(0, eq)] = kv.Substring(eq + 1);
                }
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>
        /// A value of a line: given, or (percentages, averages) worked out from its parts, or
        /// for a team line the sum over the team's player lines, else 0 (or empty for text).
        /// </summary>
        static string BoxValue(BoxLine line, List<BoxLine> players, string key)
        {
            string value;
            if (line != null && line.Fields.TryGetValue(key, out value))
                return value;

            string[] parts;
            if (BoxRatios.TryGetValue(key, out parts))
            {
                double part = double.Parse(BoxValue(line, players, parts[0]), Invariant);
                double whole = double.Parse(BoxValue(line, players, parts[1]), Invariant);
                if (key.EndsWith("%"))
                    return Pct(whole == 0 ? 0 : part / whole);
                return (whole == 0 ? 0 : part / whole).ToString("0.0", Invariant);
            }

            if (BoxTexts.Contains(key))
                return string.Empty;

            int sum = 0;
            if (players != null)
                foreach (BoxLine player in players)
                    if (player.Fields.TryGetValue(key, out value))
                        sum += int.Parse(value, Invariant);
            return sum.ToString(Invariant);
        }

        void BoxStats(Payload p, string league, List<BoxLine> side)
        {
            BoxLine team = side.Find(l => l.Kind == "team");
            List<BoxLine> players = side.FindAll(l => l.Kind != "team");
            foreach (string item in BoxLayouts[league])
            {
                if (item.StartsWith("#") || item.StartsWith("@"))
                {
                    string kind = item.Substring(1, item.IndexOf(':') - 1);
                    string[] keys = item.Substring(item.IndexOf(':') + 1).Split(',');
                    List<BoxLine> rows = players.FindAll(l => l.Kind == kind);
                    p.Field(kind + "s-" + rows.Count);
                    for (int i = 0; i < rows.Count; i++)
                    {
                        if (item.StartsWith("#"))
                            p.Field(i + 1);
                        foreach (string key in keys)
                            p.Field(BoxValue(rows[i], null, key));
                    }
                }
                else
                {
                    p.Field(BoxValue(team, players, item));
                }
            }
        }

        /// <summary>
        /// p2 the date (MM-DD), p3 the game (AWAY-HOME). start, game, index, away, home, time,
        /// status, score (away-home), period, story (no-text), then scores, HSCORES, hscores-N and the
        /// home line, ASCORES, ascores-N and the away line; then, when boxscores.txt has the game,
        /// boxstats, HSTATS and the home box, ASTATS and the away box.
        /// </summary>
        Payload GameInfo(string league, string date, string teams)
        {
            string[] md = date.Split('-', '/');
            string[] aw = teams.Split('-');
            SportsGame game = null;
            if (md.Length >= 2 && aw.Length == 2)
            {
                int month = int.Parse(md[0], Invariant), day = int.Parse(md[1], Invariant);
                game = SportsGames(league).Find(g => g.Date.Month == month && g.Date.Day == day && g.Away == aw[0] && g.Home == aw[1]);
            }
            if (game == null)
                return Payload.Error("no " + league + " game " + teams + " on " + date);

            Payload p = new Payload(SportsDelimiter).Field("start").Field("game").Field(1)
                .Field(game.Away).Field(game.Home).Field(game.Time)
                .Field(game.Begun ? game.Status : "Scheduled").Field(game.Score).Field(game.Period)
                .Field(game.Story.Length > 0 ? game.Story : "no-text");

            p.Field("scores").Field("HSCORES").Field("hscores-" + game.HomeLine.Count);
            foreach (int s in game.HomeLine)
                p.Field(s);
            p.Field("ASCORES").Field("ascores-" + game.AwayLine.Count);
            foreach (int s in game.AwayLine)
                p.Field(s);

            List<BoxLine> box = BoxLines(game);
            if (box.Count > 0)
            {
                p.Field("boxstats").Field("HSTATS");
                BoxStats(p, league, box.FindAll(l => l.Side == "H"));
                p.Field("ASTATS");
                BoxStats(p, league, box.FindAll(l => l.Side == "A"));
            }
            return p;
        }

        #endregion

        #region racing

        /// <summary>A race of racing_races.txt with its results.</summary>
        class Race
        {
            public Record Data;
            public int Day;
            public List<string[]> Results = new List<string[]>();

            public bool Final { get { return Results.Count > 0; } }
            public string Code { get { return Data["code"]; } }
            public string Date { get { return DateTime.Today.AddDays(Day).ToString("M'/'d'/'yyyy", Invariant); } }
            public string Status { get { return Final ? "Final" : "Pre-Race"; } }
        }

        /// <summary>A driver's season over the final races up to a day.</summary>
        class DriverSeason
        {
            public Record Data;
            public int Starts, Top5, Top10, Top15, Top20, DNF, LapsLed, Completed, Dollars, Points, Bonus, Wins, Poles;
            public int Rank, PrevRank;
        }

        /// <summary>The series' races by day, each with its result lines in place order.</summary>
        List<Race> Races(string series)
        {
            List<string[]> results = ReadTable(Path.Combine("sports", "racing_results.txt"));
            List<Race> races = new List<Race>();
            foreach (Record r in ReadRecords(Path.Combine("sports", "racing_races.txt")))
            {
                if (r["series"] != series)
                    continue;
                Race race = new Race();
                race.Data = r;
                race.Day = int.Parse(r["day"], Invariant);
                race.Results = results.FindAll(x => x[0] == series && x[1] == r["code"]);
                race.Results.Sort((a, b) => int.Parse(a[2], Invariant).CompareTo(int.Parse(b[2], Invariant)));
                int at = races.FindIndex(x => x.Day > race.Day);
                races.Insert(at < 0 ? races.Count : at, race);
            }
            return races;
        }

        static readonly int[] FormulaPoints = { 25, 18, 15, 12, 10, 8, 6, 4, 2, 1 };

        /// <summary>The points of a place (see racing_results.txt).</summary>
        static int PlacePoints(string series, int place)
        {
            if (series == "F1")
                return place <= FormulaPoints.Length ? FormulaPoints[place - 1] : 0;
            return place == 1 ? 40 : Math.Max(1, 37 - place);
        }

        static int LeaderBonus(string series, string[] result)
        {
            return series == "NASCAR" && int.Parse(result[5], Invariant) > 0 ? 1 : 0;
        }

        /// <summary>
        /// Every driver of the series with the season up to the day; ranked by points, then
        /// wins (the file order among equals).
        /// </summary>
        List<DriverSeason> Seasons(string series, List<Race> races, int lastDay)
        {
            List<DriverSeason> seasons = new List<DriverSeason>();
            foreach (Record d in ReadRecords(Path.Combine("sports", "racing_drivers.txt")))
            {
                if (d["series"] != series)
                    continue;
                DriverSeason s = new DriverSeason();
                s.Data = d;
                foreach (Race race in races)
                {
                    if (race.Day > lastDay)
                        continue;
                    string[] line = race.Results.Find(x => x[3] == d["id"]);
                    if (line == null)
                        continue;
                    int place = int.Parse(line[2], Invariant);
                    s.Starts++;
                    if (place <= 5) s.Top5++;
                    if (place <= 10) s.Top10++;
                    if (place <= 15) s.Top15++;
                    if (place <= 20) s.Top20++;
                    if (place == 1) s.Wins++;
                    if (line[4] == "1") s.Poles++;
                    if (line[7] != "Running") s.DNF++;
                    s.LapsLed += int.Parse(line[5], Invariant);
                    s.Completed += int.Parse(line[6], Invariant);
                    s.Dollars += int.Parse(line[10], Invariant);
                    s.Bonus += LeaderBonus(series, line);
                    s.Points += PlacePoints(series, place) + LeaderBonus(series, line);
                }
                int at = seasons.FindIndex(x => x.Points < s.Points || (x.Points == s.Points && x.Wins < s.Wins));
                seasons.Insert(at < 0 ? seasons.Count : at, s);
            }
            for (int i = 0; i < seasons.Count; i++)
                seasons[i].Rank = i + 1;
            return seasons;
        }

        /// <summary>
        /// p1 events (p2 all), roster (p2 all), standings (p2 rank, p3 how many) or results (p2
        /// the race name).
        /// </summary>
        Payload Racing(string series, string p1, string p2, string p3)
        {
            switch (p1)
            {
                case "events":
                    return RacingEvents(series);
                case "roster":
                    return RacingDrivers(series, false, int.MaxValue);
                case "standings":
                    int count;
                    return RacingDrivers(series, true, int.TryParse(p3, out count) ? count : int.MaxValue);
                case "results":
                    return RaceResults(series, p2);
            }
            return Payload.Error("unknown racing request " + p1);
        }

        /// <summary>
        /// start, the series, events-N; per race: index, event id, race code, name, track, date
        /// (M/d/yyyy), time, laps, miles, points, [NASCAR: purse,] status (Final, Pre-Race), winner
        /// (the race's when final, else last year's) first and last name, tv, then for NASCAR run
        /// time, margin, average speed, fastest and pole speed, fastest time, pole time, cautions,
        /// caution laps, red flags, won under caution, lead changes, leaders, laps under caution;
        /// for Formula One fastest and pole speed, fastest time, pole time.
        /// </summary>
        Payload RacingEvents(string series)
        {
            List<Race> races = Races(series);
            Payload p = new Payload(SportsDelimiter).Field("start").Field(series).Field("events-" + races.Count);
            for (int i = 0; i < races.Count; i++)
            {
                Race race = races[i];
                Record r = race.Data;
                string[] last = r["lastwinner"].Split(';');
                string first = last[0], lastName = last.Length > 1 ? last[1] : string.Empty;
                string[] winner = race.Final ? race.Results[0] : null;
                if (winner != null)
                {
                    Record w = Driver(series, winner[3]);
                    first = w["first"];
                    lastName = w["last"];
                }
                string[] pole = race.Results.Find(x => x[4] == "1");
                string fastest = string.Empty;
                foreach (string[] x in race.Results)
                    if (fastest.Length == 0 || double.Parse(x[8], Invariant) > double.Parse(fastest, Invariant))
                        fastest = x[8];
                int leaders = race.Results.FindAll(x => int.Parse(x[5], Invariant) > 0).Count;

                p.Field(i + 1).Field(r["id"]).Field(r["code"]).Field(r["name"]).Field(r["track"]).Field(race.Date)
                    .Field(r["time"]).Field(r["laps"]).Field(r["miles"]).Field(r["points"]);
                if (series == "NASCAR")
                    p.Field(r["purse"]);
                p.Field(race.Status).Field(first).Field(lastName).Field(r["tv"]);
                if (series == "NASCAR")
                    p.Field(r["runtime"]).Field(r["margin"]).Field(winner != null ? winner[9] : string.Empty);
                p.Field(fastest).Field(pole != null ? pole[8] : string.Empty).Field(string.Empty).Field(r["poletime"]);
                if (series == "NASCAR")
                    p.Field(r["cautions"]).Field(r["cautionlaps"]).Field(r["redflags"]).Field(race.Final ? "N" : string.Empty)
                        .Field(race.Final ? Math.Max(0, leaders - 1).ToString(Invariant) : string.Empty)
                        .Field(race.Final ? leaders.ToString(Invariant) : string.Empty).Field(r["cautionlaps"]);
            }
            return p;
        }

        Record Driver(string series, string id)
        {
            return ReadRecords(Path.Combine("sports", "racing_drivers.txt")).Find(d => d["series"] == series && d["id"] == id);
        }

        /// <summary>
        /// start, the series, drivers-N; per driver: index, id, first, last, birthday, city,
        /// state, country, rookie year, last year, inches, pounds, number, make, starts, top 5, 10,
        /// 15 and 20, did not finish, laps led, laps completed, [NASCAR: money,] points, bonus,
        /// [NASCAR: points penalized,] rank, previous rank (before the last race run), wins,
        /// [NASCAR: owner, owner id,] poles, points behind the leader. The roster in file order, the
        /// standings by rank.
        /// </summary>
        Payload RacingDrivers(string series, bool ranked, int count)
        {
            List<Race> races = Races(series);
            List<Race> run = races.FindAll(r => r.Final);
            int lastDay = run.Count > 0 ? run[run.Count - 1].Day : 0;
            List<DriverSeason> seasons = Seasons(series, races, lastDay);
            List<DriverSeason> before = Seasons(series, races, lastDay - 1);
            int leader = seasons.Count > 0 ? seasons[0].Points : 0;

            List<DriverSeason> drivers = new List<DriverSeason>();
            foreach (Record d in ReadRecords(Path.Combine("sports", "racing_drivers.txt")))
                if (d["series"] == series)
                    drivers.Add(seasons.Find(x => x.Data["id"] == d["id"]));
            if (ranked)
                drivers = seasons.GetRange(0, Math.Min(count, seasons.Count));

            Payload p = new Payload(SportsDelimiter).Field("start").Field(series).Field("drivers-" + drivers.Count);
            for (int i = 0; i < drivers.Count; i++)
            {
                DriverSeason s = drivers[i];
                Record d = s.Data;
                DriverSeason previous = before.Find(x => x.Data["id"] == d["id"]);
                p.Field(i + 1).Field(d["id"]).Field(d["first"]).Field(d["last"]).Field(d["birthday"]).Field(d["city"])
                    .Field(d["state"]).Field(d["country"]).Field(d["rookie"]).Field(DateTime.Today.Year).Field(d["inches"])
                    .Field(d["pounds"]).Field(d["number"]).Field(d["make"]).Field(s.Starts).Field(s.Top5).Field(s.Top10)
                    .Field(s.Top15).Field(s.Top20).Field(s.DNF).Field(s.LapsLed).Field(s.Completed);
                if (series == "NASCAR")
                    p.Field(s.Dollars);
                p.Field(s.Points).Field(s.Bonus);
                if (series == "NASCAR")
                    p.Field(0);
                p.Field(s.Rank).Field(previous != null ? previous.Rank : s.Rank).Field(s.Wins);
                if (series == "NASCAR")
                    p.Field(d["owner"]).Field(d["ownerid"]);
                p.Field(s.Poles).Field(leader - s.Points);
            }
            return p;
        }

        /// <summary>
        /// p2 the race name. start, the name, results-N; per driver in place order: index, event
        /// id, race code, driver id, first, last, qualifying speed, [NASCAR: average speed,] start,
        /// place, laps led, laps completed, make, number, status, [NASCAR: money,] points, bonus,
        /// [NASCAR: points penalized].
        /// </summary>
        Payload RaceResults(string series, string name)
        {
            Race race = Races(series).Find(r => r.Data["name"] == name);
            if (race == null)
                return Payload.Error("no race " + name);

            Payload p = new Payload(SportsDelimiter).Field("start").Field(name).Field("results-" + race.Results.Count);
            for (int i = 0; i < race.Results.Count; i++)
            {
                string[] x = race.Results[i];
                Record d = Driver(series, x[3]);
                int place = int.Parse(x[2], Invariant);
                p.Field(i + 1).Field(race.Data["id"]).Field(race.Code).Field(x[3]).Field(d["first"]).Field(d["last"]).Field(x[8]);
                if (series == "NASCAR")
                    p.Field(x[9]);
                p.Field(x[4]).Field(x[2]).Field(x[5]).Field(x[6]).Field(d["make"]).Field(d["number"]).Field(x[7]);
                if (series == "NASCAR")
                    p.Field(x[10]);
                p.Field(PlacePoints(series, place) + LeaderBonus(series, x)).Field(LeaderBonus(series, x));
                if (series == "NASCAR")
                    p.Field(0);
            }
            return p;
        }

        /// <summary>
        /// The races of a scoreboard day group: per day index, date (MM/DD), events-N; per race:
        /// index, event id, name, track, start time, laps, status, and for a race run its winner.
        /// </summary>
        void ScoreboardRaces(Payload p, string group, List<Race> races, bool run)
        {
            if (races.Count == 0)
                return;
            List<int> days = new List<int>();
            foreach (Race r in races)
                if (!days.Contains(r.Day))
                    days.Add(r.Day);

            p.Field(group + "-" + days.Count);
            for (int i = 0; i < days.Count; i++)
            {
                List<Race> day = races.FindAll(r => r.Day == days[i]);
                p.Field(i + 1).Field(DateTime.Today.AddDays(days[i]).ToString("MM'/'dd", Invariant)).Field("events-" + day.Count);
                for (int j = 0; j < day.Count; j++)
                {
                    Race r = day[j];
                    p.Field(j + 1).Field(r.Data["id"]).Field(r.Data["name"]).Field(r.Data["track"]).Field(r.Data["time"])
                        .Field(r.Data["laps"]).Field(r.Status);
                    // the parser reads a winner for the days before today only
                    if (run && r.Day < 0)
                    {
                        Record w = r.Final ? Driver(r.Data["series"], r.Results[0][3]) : null;
                        p.Field(w != null ? w["first"] + " " + w["last"] : string.Empty);
                    }
                }
            }
        }

        #endregion

        #region scoreboard

        /// <summary>
        /// p2: the leagues asked for, comma list, college ones with their conferences
        /// ("ncaaf:SEC;ACC"). start, the update interval (minutes), sports-N, then per league with
        /// games around today: sport-k, its code, and the day groups that have games: pdays-N (days
        /// before today), cdays-N (today's games begun), fdays-N (today's games to come, later
        /// days); per day: index, date, events-N; per game: index, away, home, and for games begun
        /// score, result (F final, I in progress), status, period, clock; for games to come the
        /// start time.
        /// </summary>
        Payload Scoreboard(string asked)
        {
            Payload sports = new Payload(SportsDelimiter);
            int count = 0;

            foreach (string item in asked.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string code = item.Trim();
                List<string> conferences = new List<string>();
                int colon = code.IndexOf(':');
                if (colon >= 0)
                {
                    foreach (string c in code.Substring(colon + 1).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                        conferences.Add(c.Trim());
                    code = code.Substring(0, colon);
                }

                string league = code.ToUpperInvariant();
                if (league == "NASCAR" || league == "F1")
                {
                    List<Race> races = Races(league).FindAll(r => Math.Abs(r.Day) <= ScoreboardSpan);
                    if (races.Count == 0)
                        continue;
                    sports.Field("sport-" + (++count)).Field(code);
                    ScoreboardRaces(sports, "pdays", races.FindAll(r => r.Day < 0), true);
                    ScoreboardRaces(sports, "cdays", races.FindAll(r => r.Day == 0 && r.Final), true);
                    ScoreboardRaces(sports, "fdays", races.FindAll(r => r.Day >= 0 && !r.Final), false);
                    continue;
                }

                List<SportsGame> games = SportsGames(league).FindAll(g => Math.Abs(g.Day) <= ScoreboardSpan
                    && (conferences.Count == 0 || InConference(league, g, conferences)));
                if (games.Count == 0)
                    continue;

                sports.Field("sport-" + (++count)).Field(code);
                ScoreboardDays(sports, "pdays", games.FindAll(g => g.Day < 0), true);
                ScoreboardDays(sports, "cdays", games.FindAll(g => g.Day == 0 && g.Begun), true);
                ScoreboardDays(sports, "fdays", games.FindAll(g => g.Day >= 0 && !g.Begun), false);
            }

            return new Payload(SportsDelimiter).Field("start").Field(ScoreboardInterval).Field("sports-" + count).Append(sports);
        }

        void ScoreboardDays(Payload p, string group, List<SportsGame> games, bool begun)
        {
            List<int> days = Days(games);
            if (days.Count == 0)
                return;

            p.Field(group + "-" + days.Count);
            for (int i = 0; i < days.Count; i++)
            {
                List<SportsGame> day = games.FindAll(g => g.Day == days[i]);
                p.Field(i + 1).Field(day[0].DateText).Field("events-" + day.Count);
                for (int j = 0; j < day.Count; j++)
                {
                    SportsGame g = day[j];
                    p.Field(j + 1).Field(g.Away).Field(g.Home);
                    if (begun)
                        p.Field(g.Score).Field(g.Final ? "F" : "I").Field(g.Status)
                            .Field(g.Final ? g.HomeLine.Count.ToString(Invariant) : g.Period)
                            .Field(g.Final ? (g.League == "MLB" ? string.Empty : "0:00") : g.Clock);
                    else
                        p.Field(g.Time);
                }
            }
        }

        #endregion
    }
}
