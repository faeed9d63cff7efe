/*
 * Holds the sports preferences in static fields, loads and saves them through a binary cache file,
 * and turns them into preference lines and queued server calls for fetching sports data. Instance
 * creates one object lazily and loads the file into the shared statics, and Unload saves and drops
 * it so the next access rereads. GetPreferences and UpdateAll both load first, then read the
 * league switches and the per-league team and conference lists that the selection methods edit.
 * Serialize and Deserialize define the file layout and must keep the same field order; the
 * trailing fields are optional on read so shorter files still load.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RalleNix.Interfaces;
using RalleNix.Server;
using RalleNix.Data;
using RalleNix.Server.Supercall;
using RalleNix.Miscellaneous;
using System.IO;

namespace RalleNix.Data
{
    #region Sports Configuration
    /// <summary>
    /// The instance has no fields of its own: every setting is a static field, so the singleton and
    /// any other instance read and write the same values, and the object as a whole is passed to
    /// CacheFileTool's Load and Save.
    /// </summary>
    public class SportsSettings : ISerializable
    {
        /// <summary>
        /// Sets all seven weekly and standings flags to true. The arrays are static, so each
        /// construction overwrites the shared values, and they only reflect the saved file once
        /// LoadFromCache runs afterward.
        /// </summary>
        public SportsSettings()
        {
            for (int i = 0; i < 7; i++)
            {
                WeeklyIncDetails[i] = true;
                ConfAllTeams[i] = true;
            }
        }

        #region Static Methods
        /// <summary>
        /// One slot per sport, indexed by the sport enum cast to int, so every sport used with it
        /// must have a value from 0 to 6. A true slot sends updateweekly:=1 for that league in
        /// GetPreferences.
        /// </summary>
        public static bool[] WeeklyIncDetails = new bool[7];
        /// <summary>
        /// Per-sport flag, indexed the same way; true sends updatestandings:=1 in GetPreferences
        /// and makes UpdateAll queue that league's standings call.
        /// </summary>
        public static bool[] ConfAllTeams = new bool[7];

        /// <summary>
        /// News proxy whose category items decide which news rows GetActualIndex shows; its own
        /// state is written inside this class's cache layout.
        /// </summary>
        public static NewsProxyServer ProxyAP = new NewsProxyServer();
        /// <summary>
        /// Second news proxy; in this class it only takes part in serialization, right after
        /// ProxyAP.
        /// </summary>
        public static NewsProxyServer ProxyUCL = new NewsProxyServer();

        /// <summary>
        /// When true, UpdateAll still queues news, team lists, conference lists and standings but
        /// skips all schedule, weekly, poll and racing calls.
        /// </summary>
        public static bool LimitSportsUpdate = false;
        /// <summary>
        /// Persisted here as ticks; it stays MinValue when the file ends before this field.
        /// </summary>
        public static DateTime DateLastUpdated = DateTime.MinValue;
        /// <summary>
        /// Static, so it tracks whether the shared settings have been loaded, not whether a given
        /// instance has; LoadFromCache and SaveToCache both gate on it.
        /// </summary>
        protected static bool LoadedFromCache = false;

        private static SportsSettings _SingleInstance = null;
        public static SportsSettings Instance
        {
            get
            {
                if (_SingleInstance == null)
                {
                    // Construction resets the weekly and standings arrays to true, and the load
                    // that follows overwrites them with the saved values where the file has them.
                    _SingleInstance = new SportsSettings();
                    _SingleInstance.LoadFromCache();
                }
                return _SingleInstance;
            }
        }

        /// <summary>
        /// Writes the current settings back to the file and drops the singleton. Calling it when no
        /// instance exists does nothing, so nothing is saved in that case.
        /// </summary>
        public static void Unload()
        {
            if (_SingleInstance != null)
            {
                // Saving has to come before the flag is cleared, since SaveToCache writes nothing
                // once LoadedFromCache is false.
                _SingleInstance.SaveToCache();
                _SingleInstance = null;
                LoadedFromCache = false; //this will flag it to reload
            }
        }
        #endregion

        #region Configuration Properties
        /// <summary>
        /// Selected team IDs per league. This class only clears and refills these lists and never
        /// replaces them, so references handed out by GetSelectedTeamList stay live.
        /// </summary>
        public static List<String> MLBSelectedTeamList = new List<string>();
        public static List<String> NHLSelectedTeamList = new List<string>();
        public static List<String> NBASelectedTeamList = new List<string>();
        public static List<String> NFLSelectedTeamList = new List<string>();
        public static List<String> NCAAFSelectedTeamList = new List<string>();
        /// <summary>
        /// Conference lists exist only for the three college leagues; SelectConference stores
        /// upper-cased IDs, while the per-league Select...Conference methods store them as given.
        /// </summary>
        public static List<String> NCAAFSelectedConferenceList = new List<string>();
        public static List<String> NCAABSelectedTeamList = new List<string>();
        public static List<String> NCAABSelectedConferenceList = new List<string>();
        public static List<String> NCAAWSelectedTeamList = new List<string>();
        public static List<String> NCAAWSelectedConferenceList = new List<string>();
        /// <summary>
        /// Category and league switches, all on by default except GOLF. GOLF is only saved and
        /// loaded in this class and adds no preference line or server call here.
        /// </summary>
        public static bool Scoreboard = true;
        public static bool ReadRed = true;
        public static bool SportsNews = true;
        public static bool FeaturesSports = true;
        public static bool Racing = true;
        public static bool NHL = true;
        public static bool MLB = true;
        public static bool NBA = true;
        public static bool NFL = true;
        public static bool NCAAF = true;
        public static bool NCAAB = true;
        public static bool NCAAW = true;
        public static bool GOLF = false;
        /// <summary>
        /// Display titles: FeaturedNewsTitle appears inside "Featured (...)" in GetAllItems, and
        /// FeaturedRedsTitle replaces or extends the Red label there.
        /// </summary>
        public static string FeaturedNewsTitle = "Featured Category";
        public static string FeaturedRedsTitle = "Red";


        #endregion

        #region Preferences
        /// <summary>
        /// Load from cache and return a list of the config properties
        /// </summary>
        /// <returns></returns>
        public static List<String> GetPreferences()
        {
            // Instance already loads on first access, so this call just returns early after that;
            // either way the static fields hold the saved values before any line is built.
            Instance.LoadFromCache();
            // Each entry is a "key:=value" line, and order matters because count lines such as
            // teams:= and categories:= are followed by the lines they count.
            List<string> prefs = new List<string>();
            //general app
            prefs.Add("pref:=SPORTS");

            //sports
            if (SportsSettings.NHL)
            {
                // League blocks go out in this fixed order (NHL, MLB, NBA, NFL, NCAAF, NCAAB,
                // NCAAW) for each league switched on; a league that is off sends nothing, not even
                // its league line.
                AddLeaguePreferences(prefs, SportsConstants.Sport.NHL);
            }
            if (SportsSettings.MLB)
            {
                AddLeaguePreferences(prefs, SportsConstants.Sport.MLB);
            }
            if (SportsSettings.NBA)
            {
                AddLeaguePreferences(prefs, SportsConstants.Sport.NBA);
            }
            if (SportsSettings.NFL)
            {
                AddLeaguePreferences(prefs, SportsConstants.Sport.NFL);
            }
            if (SportsSettings.NCAAF)
            {
                AddLeaguePreferences(prefs, SportsConstants.Sport.NCAAF);
            }
            if (SportsSettings.NCAAB)
            {
                AddLeaguePreferences(prefs, SportsConstants.Sport.NCAAB);
            }
            if (SportsSettings.NCAAW)
            {
                AddLeaguePreferences(prefs, SportsConstants.Sport.NCAAW);
            }
            if (SportsSettings.Racing)
            {
                // Racing has no team selection, so it gets only a league line for motor with
                // status on, instead of the standings, weekly and team lines.
                prefs.Add("league:=motor");
                prefs.Add("status:=on");
            }
            //count the categories
            int cats = 0;
            // Worked example: with all four categories on, categories:=4 is written followed by
            // three cat lines, because Scoreboard is counted but adds no cat line of its own.
            if (SportsSettings.SportsNews) { cats++; }
            if (SportsSettings.FeaturesSports) { cats++; }
            if (SportsSettings.Scoreboard) { cats++; }
            if (SportsSettings.ReadRed) { cats++; }
            prefs.Add(String.Format("categories:={0}", cats));
            // The cat lines follow in the order news, featured, red, which differs from the
            // counting order above.
            if (SportsSettings.SportsNews) { prefs.Add("cat:=SPORTS"); }
            if (SportsSettings.FeaturesSports) { prefs.Add("cat:=FEATURED"); }
            if (SportsSettings.ReadRed) { prefs.Add("cat:=REDSPORTS"); }
            return prefs;
        }

        /// <summary>
        /// Just an easy way to send pref lists for each league
        /// </summary>
        /// <param name="prefs"></param>
        /// <param name="league"></param>
        private static void AddLeaguePreferences(List<string> prefs, SportsConstants.Sport league)
        {
            // For NFL with teams a and b selected and both flags on, the block is league:=nfl,
            // updatestandings:=1, updateweekly:=1, teams:=2, id:=a, id:=b, and nothing follows
            // because NFL has no conference list. A league GetLeagueDesc does not map writes
            // league:= with an empty value.
            prefs.Add(String.Format("league:={0}", GetLeagueDesc(league)));
            //load league
            SportsCache sc = SportsCache.Instance;
            // Loads the cached data for this league before its lines are written; the lines
            // themselves use only settings held in this class.
            sc.LoadFromCache(league);
            // Both flags are looked up by the league's enum value cast to int, which must be below
            // seven to fit the arrays.
            prefs.Add(String.Format("updatestandings:={0}", (ConfAllTeams[(int)league]) ? 1 : 0));
            prefs.Add(String.Format("updateweekly:={0}", (WeeklyIncDetails[(int)league]) ? 1 : 0));

            //send team schedules
            List<string> teamIDs = SportsSettings.GetSelectedTeamList(league);
            // The teams count is written even when zero teams are selected, so every league block
            // sent carries a count.
            prefs.Add(String.Format("teams:={0}", teamIDs.Count));
            foreach (string s in teamIDs)
            {
                prefs.Add(String.Format("id:={0}", s));
            }

            //send conference schedules
            List<string> confIDs = SportsSettings.GetSelectedConferenceList(league);
            // Unlike teams, the confs block is left out entirely when no conference is selected,
            // which is always so for leagues other than NCAAF, NCAAB and NCAAW because
            // GetSelectedConferenceList returns an empty list for them.
            if (confIDs.Count > 0)
            {
                prefs.Add(String.Format("confs:={0}", confIDs.Count));
                foreach (string s in confIDs)
                {
                    prefs.Add(String.Format("conf:={0}", s));
                }
            }
        }

        /// <summary>
        /// Maps a league to the name the server expects
        /// </summary>
        /// <param name="league"></param>
        /// <returns></returns>
        private static string GetLeagueDesc(SportsConstants.Sport league)
        {
            // PGA and LPGA are mapped here although GetPreferences passes neither; any value not
            // listed yields an empty string.
            switch (league)
            {
                case SportsConstants.Sport.MLB:
                    return "mlb";
                case SportsConstants.Sport.NBA:
                    return "nba";
                case SportsConstants.Sport.NFL:
                    return "nfl";
                case SportsConstants.Sport.NHL:
                    return "nhl";
                case SportsConstants.Sport.PGA:
                    return "pga";
                case SportsConstants.Sport.LPGA:
                    return "lpga";
                case SportsConstants.Sport.NCAAB:
                    return "ncaab";
                case SportsConstants.Sport.NCAAF:
                    return "ncaaf";
                case SportsConstants.Sport.NCAAW:
                    return "ncaaw";
                default:
                    return String.Empty;
            }
        }

        #endregion

        #region Cache
        /// <summary>
        /// Reads the sports preferences file into the static fields at most once until Unload
        /// clears the flag. The flag is set before the load, so a failed load is not retried: its
        /// false result comes back only from that first call, and later calls return true.
        /// </summary>
        public bool LoadFromCache()
        {
            bool ret = true;
            if (!LoadedFromCache)
            {
                LoadedFromCache = true;
                // The file name is built from the "sports" key, and SaveToCache builds the same
                // name, so both read and write one file.
                CacheFileTool cft = new CacheFileTool(CacheFileTool.CalcPreferencesFileName("sports"));
                ret = cft.Load(this);
            }
            return ret;
        }

        /// <summary>
        /// Writes the file only after a load has happened, so settings never read from the file
        /// cannot overwrite it with defaults; otherwise it returns false without writing.
        /// </summary>
        public bool SaveToCache()
        {
            bool ret = false;
            if (LoadedFromCache)
            {
                CacheFileTool cft = new CacheFileTool(CacheFileTool.CalcPreferencesFileName("sports"));
                // This instance, not a new one: a new instance's constructor sets every weekly and
                // standings flag back to true.
                ret = cft.Save(this);
            }
            return ret;
        }
        #endregion

        #region Update Methods

        /// <summary>
        /// Queues server calls on the proxy's Items list in a fixed order: news, then per-league
        /// lookup data and standings, then, unless updates are limited, schedules, weekly calls,
        /// polls and racing. This method only adds items; it sends nothing itself.
        /// </summary>
        public void UpdateAll(SupercallProxyServer ps)
        {
            // Loads the settings first so the switches and selected lists read below are the saved
            // ones.
            this.LoadFromCache();
            // The two news calls depend only on their category switches; the red and scoreboard
            // categories add no call here.
            if (SportsSettings.SportsNews) { ps.Items.Add(new SupercallSportsAPNews()); }
            if (SportsSettings.FeaturesSports) { ps.Items.Add(new SupercallSportsUClickNews()); }

            //update MLB
            if (SportsSettings.MLB)
            {
                // Each league block loads that league's cache by name before checking it, because
                // the team-list and conference-list calls are queued only when the cached list is
                // empty.
                SportsCache sc = SportsCache.Instance;
                sc.LoadFromCache("MLB");
                
                //send team list if needed
                if (SportsCache.MLBTeamList.Count == 0)
                {
                    // Once the cache holds MLB teams this call is skipped, so the cached list is
                    // reused rather than requested again.
                    ps.Items.Add(new SupercallSportsMlbTeamList());
                }
                //send team standings if needed
                if (SportsSettings.ConfAllTeams[(int)SportsConstants.Sport.MLB])
                {
                    ps.Items.Add(new SupercallSportsMlbStandings());
                }
            }
            if (SportsSettings.NBA)
            {
                SportsCache sc = SportsCache.Instance;
                sc.LoadFromCache("NBA");

                //send team list if needed
                if (SportsCache.NBATeamList.Count == 0)
                {
                    ps.Items.Add(new SupercallSportsNbaTeamList());
                }
                //send team standings if needed
                if (SportsSettings.ConfAllTeams[(int)SportsConstants.Sport.NBA])
                {
                    ps.Items.Add(new SupercallSportsNbaStandings());
                }
            }
            if (SportsSettings.NHL)
            {
                SportsCache sc = SportsCache.Instance;
                sc.LoadFromCache("NHL");

                //send team list if needed
                if (SportsCache.NHLTeamList.Count == 0)
                {
                    ps.Items.Add(new SupercallSportsNhlTeamList());
                }
                //send team standings if needed
                if (SportsSettings.ConfAllTeams[(int)SportsConstants.Sport.NHL])
                {
                    ps.Items.Add(new SupercallSportsNhlStandings());
                }
            }
            if (SportsSettings.NFL)
            {
                SportsCache sc = SportsCache.Instance;
                sc.LoadFromCache("NFL");

                //send team list if needed
                if (SportsCache.NFLTeamList.Count == 0)
                {
                    ps.Items.Add(new SupercallSportsNflTeamList());
                }
                //send team standings if needed
                if (SportsSettings.ConfAllTeams[(int)SportsConstants.Sport.NFL])
                {
                    ps.Items.Add(new SupercallSportsNflStandings());
                }
            }
            if (SportsSettings.NCAAF)
            {
                SportsCache sc = SportsCache.Instance;
                sc.LoadFromCache("NCAAF");

                //send team list if needed
                if (SportsCache.NCAAFTeamList.Count == 0)
                {
                    ps.Items.Add(new SupercallSportsNcaafTeamList());
                }
                // The college leagues also need a conference list, requested separately from the
                // team list and only when the cached one is empty.
                if (SportsCache.NCAAFConferenceList.Count == 0)
                {
                    ps.Items.Add(new SupercallSportsNcaafConferenceList());
                }
                //send team standings if needed
                if (SportsSettings.ConfAllTeams[(int)SportsConstants.Sport.NCAAF])
                {
                    ps.Items.Add(new SupercallSportsNcaafStandings());
                }
            }
            if (SportsSettings.NCAAB)
            {
                SportsCache sc = SportsCache.Instance;
                sc.LoadFromCache("NCAAB");

                //send team list if needed
                if (SportsCache.NCAABTeamList.Count == 0)
                {
                    ps.Items.Add(new SupercallSportsNcaabTeamList());
                }
                if (SportsCache.NCAABConferenceList.Count == 0)
                {
                    ps.Items.Add(new SupercallSportsNcaabConferenceList());
                }
                //send team standings if needed
                if (SportsSettings.ConfAllTeams[(int)SportsConstants.Sport.NCAAB])
                {
                    ps.Items.Add(new SupercallSportsNcaabStandings());
                }
            }
            if (SportsSettings.NCAAW)
            {
                SportsCache sc = SportsCache.Instance;
                sc.LoadFromCache("NCAAW");

                //send team list if needed
                if (SportsCache.NCAAWTeamList.Count == 0)
                {
                    ps.Items.Add(new SupercallSportsNcaawTeamList());
                }
                if (SportsCache.NCAAWConferenceList.Count == 0)
                {
                    ps.Items.Add(new SupercallSportsNcaawConferenceList());
                }
                //send team standings if needed
                if (SportsSettings.ConfAllTeams[(int)SportsConstants.Sport.NCAAW])
                {
                    ps.Items.Add(new SupercallSportsNcaawStandings());
                }
            }

            //full sched, but not if limited
            if (!SportsSettings.LimitSportsUpdate)
            {
                if (SportsSettings.MLB)
                {
                    // Full schedules are requested only for leagues with at least one selected
                    // team, while each pro league's weekly call is queued whenever the league is
                    // on.
                    if (MLBSelectedTeamList.Count > 0)
                    {
                        ps.Items.Add(new SupercallSportsMlbFullSchedule());
                    }
                    ps.Items.Add(new SupercallSportsMlbWeekLite());
                }
                if (SportsSettings.NBA)
                {
                    if (NBASelectedTeamList.Count > 0)
                    {
                        ps.Items.Add(new SupercallSportsNbaFullSchedule());
                    }
                    ps.Items.Add(new SupercallSportsNbaWeekLite());
                }
                if (SportsSettings.NCAAB)
                {
                    if (NCAABSelectedTeamList.Count > 0)
                    {
                        ps.Items.Add(new SupercallSportsNcaabFullSchedule());
                    }
                    // For the college leagues the weekly call needs at least one selected
                    // conference instead, and the poll is queued whenever the league is on.
                    // Example: NCAAB on with one team and no conferences queues the full schedule
                    // and the poll but no weekly call.
                    if (NCAABSelectedConferenceList.Count > 0)
                    {
                        ps.Items.Add(new SupercallSportsNcaabWeekLite());
                    }
                    ps.Items.Add(new SupercallSportsCollegeNcaabPoll());
                }
                if (SportsSettings.NCAAW)
                {
                    if (NCAAWSelectedTeamList.Count > 0)
                    {
                        ps.Items.Add(new SupercallSportsNcaawFullSchedule());
                    }
                    if (NCAAWSelectedConferenceList.Count > 0)
                    {                        
                        ps.Items.Add(new SupercallSportsNcaawWeekLite());
                    }
                    ps.Items.Add(new SupercallSportsCollegeNcaawPoll());
                }
                if (SportsSettings.NCAAF)
                {
                    if (NCAAFSelectedTeamList.Count > 0)
                    {
                        ps.Items.Add(new SupercallSportsNcaafFullSchedule());
                    }
                    if (NCAAFSelectedConferenceList.Count > 0)
                    {
                        ps.Items.Add(new SupercallSportsNcaafWeekLite());
                    }
                    ps.Items.Add(new SupercallSportsCollegeNcaafPoll());
                }
                if (SportsSettings.NFL)
                {
                    if (NFLSelectedTeamList.Count > 0)
                    {
                        ps.Items.Add(new SupercallSportsNflFullSchedule());
                    }
                    ps.Items.Add(new SupercallSportsNflWeekLite());
                }
                if (SportsSettings.NHL)
                {
                    if (NHLSelectedTeamList.Count > 0)
                    {
                        ps.Items.Add(new SupercallSportsNhlFullSchedule());
                    }
                    ps.Items.Add(new SupercallSportsNhlWeekLite());
                }
                // Racing queues five calls across two series: roster, rankings and events for
                // NASCAR, then rankings and events for Formula, with the same argument passed to
                // both ranking calls.
                if (SportsSettings.Racing)
                {
                    ps.Items.Add(new SuperCallSportsNASCARDriverRoster());
                    ps.Items.Add(new SuperCallSportsNASCARDriverRankings("200"));
                    ps.Items.Add(new SuperCallSportsNASCAREvents());
                    ps.Items.Add(new SuperCallSportsFormulaDriverRankings("200"));
                    ps.Items.Add(new SuperCallSportsFormulaEvents());
                }
            }

        }
        #endregion

        #region Team Selection Methods

        /// <summary>
        /// Adds the ID to the league's list without checking whether it is already there, so
        /// calling it twice leaves two copies; the per-league Select...Team methods below check
        /// first. Leagues without a team list are ignored.
        /// </summary>
        public static void SelectTeam(SportsConstants.Sport sport, string teamID)
        {
            switch (sport)
            {
                case SportsConstants.Sport.MLB:
                    MLBSelectedTeamList.Add(teamID);
                    break;
                case SportsConstants.Sport.NBA:
                    NBASelectedTeamList.Add(teamID);
                    break;
                case SportsConstants.Sport.NCAAB:
                    NCAABSelectedTeamList.Add(teamID);
                    break;
                case SportsConstants.Sport.NCAAF:
                    NCAAFSelectedTeamList.Add(teamID);
                    break;
                case SportsConstants.Sport.NCAAW:
                    NCAAWSelectedTeamList.Add(teamID);
                    break;
                case SportsConstants.Sport.NFL:
                    NFLSelectedTeamList.Add(teamID);
                    break;
                case SportsConstants.Sport.NHL:
                    NHLSelectedTeamList.Add(teamID);
                    break;
            }

        }
        /// <summary>
        /// Adds a conference to a college league's list in upper case, once. Example: "sec" and
        /// then "SEC" both end up as a single "SEC" entry. Other leagues leave confList null so
        /// nothing is stored, and a null ID throws at ToUpper before the league is checked.
        /// </summary>
        public static void SelectConference(SportsConstants.Sport sport, string confID)
        {
            List<String> confList = null;
            string confUp = confID.ToUpper();

            switch (sport)
            {
                case SportsConstants.Sport.NCAAB:
                    confList = NCAABSelectedConferenceList;
                    break;
                case SportsConstants.Sport.NCAAF:
                    confList = NCAAFSelectedConferenceList;
                    break;
                case SportsConstants.Sport.NCAAW:
                    confList = NCAAWSelectedConferenceList;
                    break;
            }
            
            if (confList != null)
            {
                bool found = false;
                // The comparison is exact and case-sensitive, so an entry stored in lower case by
                // the per-league Select...Conference methods does not match the upper-cased ID.
                foreach (string s in confList)
                {
                    if (s.Equals(confUp)) { found = true; break; }
                }
                if (!found) { confList.Add(confUp); }
            }
        }
        /// <summary>
        /// Returns the live list held in the static field, so adding to or removing from the result
        /// changes the saved selection. For a league without a list a fresh empty list is returned,
        /// and changes to it are lost.
        /// </summary>
        public static List<string> GetSelectedTeamList(SportsConstants.Sport sport)
        {
            switch (sport)
            {
                case SportsConstants.Sport.MLB:
                    return MLBSelectedTeamList;
                case SportsConstants.Sport.NBA:
                    return NBASelectedTeamList;
                case SportsConstants.Sport.NCAAB:
                    return NCAABSelectedTeamList;
                case SportsConstants.Sport.NCAAF:
                    return NCAAFSelectedTeamList;
                case SportsConstants.Sport.NCAAW:
                    return NCAAWSelectedTeamList;
                case SportsConstants.Sport.NFL:
                    return NFLSelectedTeamList;
                case SportsConstants.Sport.NHL:
                    return NHLSelectedTeamList;
                default:
                    return new List<string>();
            }
        }
        /// <summary>
        /// Only the three college leagues have conference lists; the same live-list and
        /// fresh-empty-list rules as GetSelectedTeamList apply.
        /// </summary>
        public static List<string> GetSelectedConferenceList(SportsConstants.Sport sport)
        {
            switch (sport)
            {
                case SportsConstants.Sport.NCAAB:
                    return NCAABSelectedConferenceList;
                case SportsConstants.Sport.NCAAF:
                    return NCAAFSelectedConferenceList;
                case SportsConstants.Sport.NCAAW:
                    return NCAAWSelectedConferenceList;
                default:
                    return new List<string>();
            }
        }

        /// <summary>
        /// Matches the team's ID against the league's list with List.Contains, which compares
        /// strings case-sensitively, so IDs must match exactly as stored.
        /// </summary>
        public static bool IsTeamSelected(Team t, SportsConstants.Sport sport)
        {
            return GetSelectedTeamList(sport).Contains(t.TeamID);
        }

        /// <summary>
        /// Same exact match for conferences; an ID stored upper-cased by SelectConference matches
        /// only if ConferenceID is upper case too.
        /// </summary>
        public static bool IsConferenceSelected(Conference c, SportsConstants.Sport sport)
        {
            return GetSelectedConferenceList(sport).Contains(c.ConferenceID);
        }

        /// <summary>
        /// Each Select... method here adds an ID only if absent and each UnSelect... method removes
        /// it only if present, so a list filled through them holds at most one copy of an ID, and
        /// removing an absent ID does nothing.
        /// </summary>
        public static void SelectMLBTeam(string TeamID)
        {
            if (!MLBSelectedTeamList.Contains(TeamID))
                MLBSelectedTeamList.Add(TeamID);
        }

        public static void UnSelectMLBTeam(string TeamID)
        {
            if (MLBSelectedTeamList.Contains(TeamID))
                MLBSelectedTeamList.Remove(TeamID);
        }

        public static void SelectNHLTeam(string TeamID)
        {
            if (!NHLSelectedTeamList.Contains(TeamID))
                NHLSelectedTeamList.Add(TeamID);
        }

        public static void UnSelectNHLTeam(string TeamID)
        {
            if (NHLSelectedTeamList.Contains(TeamID))
                NHLSelectedTeamList.Remove(TeamID);
        }

        public static void SelectNBATeam(string TeamID)
        {
            if (!NBASelectedTeamList.Contains(TeamID))
                NBASelectedTeamList.Add(TeamID);

        }

        public static void UnSelectNBATeam(string TeamID)
        {
            if (NBASelectedTeamList.Contains(TeamID))
                NBASelectedTeamList.Remove(TeamID);

        }


        public static void SelectNFLTeam(string TeamID)
        {
            if (!NFLSelectedTeamList.Contains(TeamID))
                NFLSelectedTeamList.Add(TeamID);

        }

        public static void UnSelectNFLTeam(string TeamID)
        {
            if (NFLSelectedTeamList.Contains(TeamID))
                NFLSelectedTeamList.Remove(TeamID);

        }

        public static void SelectNCAAFTeam(string TeamID)
        {
            if (!NCAAFSelectedTeamList.Contains(TeamID))
                NCAAFSelectedTeamList.Add(TeamID);

        }

        public static void UnSelectNCAAFTeam(string TeamID)
        {
            if (NCAAFSelectedTeamList.Contains(TeamID))
                NCAAFSelectedTeamList.Remove(TeamID);

        }

        /// <summary>
        /// Conference IDs are stored as given here, without the upper-casing that SelectConference
        /// applies.
        /// </summary>
        public static void SelectNCAAFConference(string ConferenceID)
        {
            if (!NCAAFSelectedConferenceList.Contains(ConferenceID))
                NCAAFSelectedConferenceList.Add(ConferenceID);
        }

        public static void UnSelectNCAAFConference(string ConferenceID)
        {
            if (NCAAFSelectedConferenceList.Contains(ConferenceID))
                NCAAFSelectedConferenceList.Remove(ConferenceID);
        }

        public static void SelectNCAABTeam(string TeamID)
        {
            if (!NCAABSelectedTeamList.Contains(TeamID))
                NCAABSelectedTeamList.Add(TeamID);

        }

        public static void UnSelectNCAABTeam(string TeamID)
        {
            if (NCAABSelectedTeamList.Contains(TeamID))
                NCAABSelectedTeamList.Remove(TeamID);
        }

        public static void SelectNCAABConference(string ConferenceID)
        {
            if (!NCAABSelectedConferenceList.Contains(ConferenceID))
                NCAABSelectedConferenceList.Add(ConferenceID);
        }

        public static void UnSelectNCAABConference(string ConferenceID)
        {
            if (NCAABSelectedConferenceList.Contains(ConferenceID))
                NCAABSelectedConferenceList.Remove(ConferenceID);
        }

        public static void SelectNCAAWTeam(string TeamID)
        {
            if (!NCAAWSelectedTeamList.Contains(TeamID))
                NCAAWSelectedTeamList.Add(TeamID);

        }

        public static void UnSelectNCAAWTeam(string TeamID)
        {
            if (NCAAWSelectedTeamList.Contains(TeamID))
                NCAAWSelectedTeamList.Remove(TeamID);
        }

        public static void SelectNCAAWConference(string ConferenceID)
        {
            if (!NCAAWSelectedConferenceList.Contains(ConferenceID))
                NCAAWSelectedConferenceList.Add(ConferenceID);
        }

        public static void UnSelectNCAAWConference(string ConferenceID)
        {
            if (NCAAWSelectedConferenceList.Contains(ConferenceID))
                NCAAWSelectedConferenceList.Remove(ConferenceID);
        }

        
        #endregion

        #region Item List
        /// <summary>
        /// Builds a fixed list of eleven display entries, each with a label, resource names for a
        /// large and a small icon, and a code. The entries do not depend on the league or category
        /// switches.
        /// </summary>
        public static List<SportsItem> GetAllItems()
        {
            string prefix = FeaturedRedsTitle;
            // Example: the default title "Red" is used as is, while a title of "Local" gives the
            // label "Red (Local)".
            if (!FeaturedRedsTitle.Equals("Red")) {
                prefix = String.Format("Red ({0})", FeaturedRedsTitle);
            }

            List<SportsItem> al = new List<SportsItem>();
            al.Add(new SportsItem("Sports News", "ExpressResources.Sports.sports_large.png", "ExpressResources.Sports.sports_small.png", "SPORTS"));
            al.Add(new SportsItem(prefix, "ExpressResources.News.red_large.png", "ExpressResources.News.red_small.png", "REDSPORTS"));
            al.Add(new SportsItem("Featured (" + SportsSettings.FeaturedNewsTitle + ")", "ExpressResources.Sports.sports_large.png", "ExpressResources.Sports.sports_small.png", "FEATURESSPORTS"));
            al.Add(new SportsItem("Football (NFL)", "ExpressResources.Sports.football_large.png", "ExpressResources.Sports.football_small.png", "NFL"));
            al.Add(new SportsItem("Baseball (MLB)", "ExpressResources.Sports.baseball_large.png", "ExpressResources.baseball_small.png", "MLB"));
            al.Add(new SportsItem("Basketball (NBA)", "ExpressResources.Sports.basketball_large.png", "ExpressResources.Sports.basketball_small.png", "NBA"));
            al.Add(new SportsItem("Hockey (NHL)", "ExpressResources.Sports.hockey_large.png", "ExpressResources.Sports.hockey_small.png", "NHL"));
            al.Add(new SportsItem("Auto Racing (NASCAR, F1)", "ExpressResources.Sports.racing_large.png", "ExpressResources.Sports.racing_small.png", "RACING"));
            al.Add(new SportsItem("Football (NCAAF)", "ExpressResources.Sports.football_large.png", "ExpressResources.Sports.football_small.png", "NCAAF"));
            al.Add(new SportsItem("Basketball (NCAAB)", "ExpressResources.Sports.basketball_large.png", "ExpressResources.Sports.basketball_small.png", "NCAAB"));
            al.Add(new SportsItem("Basketball (NCAAW)", "ExpressResources.Sports.basketball_large.png", "ExpressResources.Sports.basketball_small.png", "NCAAW"));
            return al;
        }

        /// <summary>
        /// Maps a row of the sports entry list to the fixed number the entry view switches on (0
        /// scoreboard, 1 sports news, 2 featured news, 3 racing, 4 NHL, 5 MLB, 6 NBA, 7 NFL, 8
        /// NCAAF, 9 NCAAB, 10 NCAAW). The rows are those the list shows, in its order: the
        /// scoreboard, the news categories that are on and hold stories, then the leagues that are
        /// on. The Red row, which has no view, and a row past the end give -1.
        /// </summary>
        public static int GetActualIndex(int index)
        {
            // Each element of rows is the view number for the list row at that position; position
            // 0 is the scoreboard even when the Scoreboard switch is off.
            List<int> rows = new List<int>();
            rows.Add(0);
            // News rows appear only when their category is on and ProxyAP holds at least one item
            // for it, so the mapping shifts as stories arrive or run out.
            if (SportsNews && ProxyAP.GetItemsForCategory("SPORTS").Count > 0) rows.Add(1);
            if (ReadRed && ProxyAP.GetItemsForCategory("REDSPORTS").Count > 0) rows.Add(-1);
            if (FeaturesSports && ProxyAP.GetItemsForCategory("FEATURESSPORTS").Count > 0) rows.Add(2);
            // Example: news with stories, red off, featured empty and all leagues on gives rows 0,
            // 1, 7, 5, 6, 4, 3, 8, 9, 10, so index 2 maps to 7 (NFL) and index 10 maps to -1.
            if (NFL) rows.Add(7);
            if (MLB) rows.Add(5);
            if (NBA) rows.Add(6);
            if (NHL) rows.Add(4);
            if (Racing) rows.Add(3);
            if (NCAAF) rows.Add(8);
            if (NCAAB) rows.Add(9);
            if (NCAAW) rows.Add(10);
            return (index >= 0 && index < rows.Count) ? rows[index] : -1;
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Writes the settings in a fixed binary order that Deserialize reads back field for field;
        /// moving, adding or removing a write without the matching read shifts every later field.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            //The version of this file should be updated
            // when any new properties are added or when the
            // order of the properties is changed

            //News
            writer.Write(SportsSettings.SportsNews);
            writer.Write(SportsSettings.FeaturesSports);
            writer.Write(SportsSettings.Racing);
            writer.Write(SportsSettings.NHL);
            writer.Write(SportsSettings.MLB);
            writer.Write(SportsSettings.NBA);
            writer.Write(SportsSettings.NFL);
            writer.Write(SportsSettings.NCAAF);
            writer.Write(SportsSettings.NCAAB);
            writer.Write(SportsSettings.NCAAW);
            writer.Write(SportsSettings.FeaturedNewsTitle);

            // The two proxies write their own data in the middle of the layout, so a change to
            // their format also moves everything after them.
            SportsSettings.ProxyAP.Serialize(writer);
            SportsSettings.ProxyUCL.Serialize(writer);

            //more sports
            writer.Write(SportsSettings.NHLSelectedTeamList.Count);
            foreach (string s in SportsSettings.NHLSelectedTeamList)
            {
                writer.Write(s);
            }
            writer.Write(SportsSettings.MLBSelectedTeamList.Count);
            foreach (string s in SportsSettings.MLBSelectedTeamList)
            {
                writer.Write(s);
            }
            writer.Write(SportsSettings.NBASelectedTeamList.Count);
            foreach (string s in SportsSettings.NBASelectedTeamList)
            {
                writer.Write(s);
            }
            writer.Write(SportsSettings.NFLSelectedTeamList.Count);
            foreach (string s in SportsSettings.NFLSelectedTeamList)
            {
                writer.Write(s);
            }
            writer.Write(SportsSettings.NCAAFSelectedTeamList.Count);
            foreach (string s in SportsSettings.NCAAFSelectedTeamList)
            {
                writer.Write(s);
            }
            writer.Write(SportsSettings.NCAABSelectedTeamList.Count);
            foreach (string s in SportsSettings.NCAABSelectedTeamList)
            {
                writer.Write(s);
            }
            writer.Write(SportsSettings.NCAAWSelectedTeamList.Count);
            foreach (string s in SportsSettings.NCAAWSelectedTeamList)
            {
                writer.Write(s);
            }

            writer.Write(SportsSettings.NCAAFSelectedConferenceList.Count);
            foreach (string s in SportsSettings.NCAAFSelectedConferenceList)
            {
                writer.Write(s);
            }
            writer.Write(SportsSettings.NCAABSelectedConferenceList.Count);
            foreach (string s in SportsSettings.NCAABSelectedConferenceList)
            {
                writer.Write(s);
            }
            writer.Write(SportsSettings.NCAAWSelectedConferenceList.Count);
            foreach (string s in SportsSettings.NCAAWSelectedConferenceList)
            {
                writer.Write(s);
            }

            //weekly details
            writer.Write(SportsSettings.WeeklyIncDetails.Length);
            foreach (bool b in SportsSettings.WeeklyIncDetails)
            {
                writer.Write(b);
            }

            // Constant marker read back as completeMarkerRead; a file without it makes Deserialize
            // load the LEGACY sports cache and mark it dirty.
            writer.Write(true);
            // The date is stored as its Ticks value and rebuilt with new DateTime(ticks) on read.
            writer.Write(SportsSettings.DateLastUpdated.Ticks);
            writer.Write(SportsSettings.Scoreboard);

            writer.Write(ConfAllTeams.Length);
            foreach (bool b in SportsSettings.ConfAllTeams)
            {
                writer.Write(b);
            }
            // These three are the last fields of the layout and Deserialize reads them in one try
            // block.
            writer.Write(SportsSettings.GOLF);
            writer.Write(ReadRed);
            writer.Write(FeaturedRedsTitle);

            // Reports success whenever it gets here; a write error comes out as an exception from
            // the writer.
            return true;
        }

        /// <summary>
        /// Restores every static setting from the reader in Serialize's order; the version string
        /// is only passed on to the two proxies. Fields up to the weekly flags are required, so a
        /// stream ending earlier throws out of this method, while each later field is wrapped so
        /// shorter files still load.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            SportsSettings.SportsNews = reader.ReadBoolean();
            SportsSettings.FeaturesSports = reader.ReadBoolean();
            SportsSettings.Racing = reader.ReadBoolean();
            SportsSettings.NHL = reader.ReadBoolean();
            SportsSettings.MLB = reader.ReadBoolean();
            SportsSettings.NBA = reader.ReadBoolean();
            SportsSettings.NFL = reader.ReadBoolean();
            SportsSettings.NCAAF = reader.ReadBoolean();
            SportsSettings.NCAAB = reader.ReadBoolean();
            SportsSettings.NCAAW = reader.ReadBoolean();
            SportsSettings.FeaturedNewsTitle = reader.ReadString();

            SportsSettings.ProxyAP.Deserialize(reader, version);
            SportsSettings.ProxyUCL.Deserialize(reader, version);

            //more sports
            int count = reader.ReadInt32();
            // Each list is cleared before refilling so the file replaces the current selection
            // rather than adding to it; Capacity is set to the stored count so the list allocates
            // once.
            SportsSettings.NHLSelectedTeamList.Clear();
            SportsSettings.NHLSelectedTeamList.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                SportsSettings.NHLSelectedTeamList.Add(reader.ReadString());
            }
            count = reader.ReadInt32();
            SportsSettings.MLBSelectedTeamList.Clear();
            SportsSettings.MLBSelectedTeamList.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                SportsSettings.MLBSelectedTeamList.Add(reader.ReadString());
            }
            count = reader.ReadInt32();
            SportsSettings.NBASelectedTeamList.Clear();
            SportsSettings.NBASelectedTeamList.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                SportsSettings.NBASelectedTeamList.Add(reader.ReadString());
            }
            count = reader.ReadInt32();
            SportsSettings.NFLSelectedTeamList.Clear();
            SportsSettings.NFLSelectedTeamList.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                SportsSettings.NFLSelectedTeamList.Add(reader.ReadString());
            }
            count = reader.ReadInt32();
            SportsSettings.NCAAFSelectedTeamList.Clear();
            SportsSettings.NCAAFSelectedTeamList.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                SportsSettings.NCAAFSelectedTeamList.Add(reader.ReadString());
            }
            count = reader.ReadInt32();
            SportsSettings.NCAABSelectedTeamList.Clear();
            SportsSettings.NCAABSelectedTeamList.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                SportsSettings.NCAABSelectedTeamList.Add(reader.ReadString());
            }
            count = reader.ReadInt32();
            SportsSettings.NCAAWSelectedTeamList.Clear();
            SportsSettings.NCAAWSelectedTeamList.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                SportsSettings.NCAAWSelectedTeamList.Add(reader.ReadString());
            }

            //read conf versions
            int icount = reader.ReadInt32();
            NCAAFSelectedConferenceList.Clear();
            NCAAFSelectedConferenceList.Capacity = icount;
            for (int i = 0; i < icount; i++)
            {
                SportsSettings.NCAAFSelectedConferenceList.Add(reader.ReadString());
            }
            icount = reader.ReadInt32();
            NCAABSelectedConferenceList.Clear();
            NCAABSelectedConferenceList.Capacity = icount;
            for (int i = 0; i < icount; i++)
            {
                SportsSettings.NCAABSelectedConferenceList.Add(reader.ReadString());
            }

            icount = reader.ReadInt32();
            NCAAWSelectedConferenceList.Clear();
            NCAAWSelectedConferenceList.Capacity = icount;
            for (int i = 0; i < icount; i++)
            {
                SportsSettings.NCAAWSelectedConferenceList.Add(reader.ReadString());
            }

            //weekly details
            count = reader.ReadInt32();
            // The stored count indexes straight into the seven-slot array, so it must not exceed
            // seven; slots past the count keep their current values.
            for (int i = 0; i < count; i++)
            {
                SportsSettings.WeeklyIncDetails[i] = reader.ReadBoolean();
            }

            //read in incomplete check to allow us to force clear of old data
            bool completeMarkerRead = false;
            try
            {
                // completeMarkerRead stays false when the stream ends before the marker.
                completeMarkerRead = reader.ReadBoolean();
            }
            catch { }
            
            //read in last updated
            try
            {
                // If the stream ends here, DateLastUpdated keeps its current value, MinValue by
                // default.
                long t = reader.ReadInt64();
                SportsSettings.DateLastUpdated = new DateTime(t);
            }
            catch { }

            //read scoreboard
            try
            {
                SportsSettings.Scoreboard = reader.ReadBoolean();
            }
            catch { }

            try
            {
                // When the stream ends here or the stored count runs past the array, the catch
                // sets every standings flag to true, also overwriting any slots already read.
                count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    SportsSettings.ConfAllTeams[i] = reader.ReadBoolean();
                }
            }
            catch {
                for (int i = 0; i < SportsSettings.ConfAllTeams.Length; i++) {
                    SportsSettings.ConfAllTeams[i] = true;
                }
            }
            // A file that ends before these keeps their current values.
            try
            {
                SportsSettings.GOLF = reader.ReadBoolean();
                SportsSettings.ReadRed = reader.ReadBoolean();
                SportsSettings.FeaturedRedsTitle = reader.ReadString();
            }
            catch { }

            // Without the completion marker, the LEGACY entry of the sports cache is loaded and
            // marked dirty, after all other fields have been read.
            if (!completeMarkerRead) {
                SportsCache sc = SportsCache.Instance;
                sc.LoadFromCache("LEGACY");
                sc.SetDirty("LEGACY");
            }
            // Returns true even when optional trailing fields were missing.
            return true;
        }
        #endregion

    }
    #endregion
}
