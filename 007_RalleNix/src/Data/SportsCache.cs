/*
 * Keeps every league's teams, schedules, weeks, standings and polls, plus racing and scoreboard
 * data, in static fields that feeds fill and the Sports channel reads, and caches them in one file
 * per part. Data only reaches disk through the instance: a feed changes the static lists, calls
 * SetDirty for its category, and a later SaveToCache writes each dirty part through a CacheFile
 * wrapper that hands the writer to SerializePart. LoadFromCache goes the other way through
 * DeserializePart, refilling the same static list objects in place. The load and dirty flags
 * belong to the instance while the data is static, so Unload resets the flags but leaves the data
 * in memory. The lookup methods then search the live lists by id, name or "City Name" text.
 */
using System;
using System.Collections.Generic;
using System.IO;

using static RalleNix.Data.SportsConstants;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
    /// <summary>
    /// The sports data the feeds fill and the Sports channel shows. The data lives in static
    /// fields. It is cached in one file per part: each league, racing ("AUTO") and the scoreboard.
    /// A part is named by any name of its Sport ("AUTO", "NCAAFB" and "NCAAF" are one part);
    /// "LEGACY" names every part. A part is read from its file at most once until Unload, and
    /// written by SaveToCache only after SetDirty.
    /// </summary>
    public class SportsCache
    {
        #region Team lookups
        // Declared first: the holders below are built with them.
        public static ISupportTeamLookup MLBTeamLookup_ = new MLBTeamLookup();
        public static ISupportTeamLookup NBATeamLookup_ = new NBATeamLookup();
        public static ISupportTeamLookup NHLTeamLookup_ = new NHLTeamLookup();
        public static ISupportTeamLookup NFLTeamLookup_ = new NFLTeamLookup();
        public static ISupportTeamLookup NCAAFTeamLookup_ = new NCAAFTeamLookup();
        public static ISupportTeamLookup NCAABTeamLookup_ = new NCAABTeamLookup();
        public static ISupportTeamLookup NCAAWTeamLookup_ = new NCAAWTeamLookup();
        #endregion

        #region Data
        /// <summary>
        /// These lists are the live objects that GetTeamList returns; ReadLeague clears and refills
        /// them in place, so references held elsewhere still see the data after a load.
        /// </summary>
        public static List<Team> MLBTeamList = new List<Team>();
        public static List<Team> NBATeamList = new List<Team>();
        public static List<Team> NHLTeamList = new List<Team>();
        public static List<Team> NFLTeamList = new List<Team>();
        public static List<Team> NCAAFTeamList = new List<Team>();
        public static List<Team> NCAABTeamList = new List<Team>();
        public static List<Team> NCAAWTeamList = new List<Team>();

        /// <summary>
        /// Only the college leagues have conference lists; WriteLeague writes a conference block
        /// only when it is given a list, so the pro league files have none.
        /// </summary>
        public static List<Conference> NCAAFConferenceList = new List<Conference>();
        public static List<Conference> NCAABConferenceList = new List<Conference>();
        public static List<Conference> NCAAWConferenceList = new List<Conference>();

        /// <summary>
        /// Each schedule holder resolves teams through its own league's lookup; ReadLeague empties
        /// TeamSchedulesList before its Deserialize runs.
        /// </summary>
        public static TeamSchedules MLBTeamSchedules_ = new TeamSchedules(MLBTeamLookup_);
        public static TeamSchedules NBATeamSchedules_ = new TeamSchedules(NBATeamLookup_);
        public static TeamSchedules NHLTeamSchedules_ = new TeamSchedules(NHLTeamLookup_);
        public static TeamSchedules NFLTeamSchedules_ = new TeamSchedules(NFLTeamLookup_);
        public static TeamSchedules NCAAFTeamSchedules_ = new TeamSchedules(NCAAFTeamLookup_);
        public static TeamSchedules NCAABTeamSchedules_ = new TeamSchedules(NCAABTeamLookup_);
        public static TeamSchedules NCAAWTeamSchedules_ = new TeamSchedules(NCAAWTeamLookup_);

        /// <summary>
        /// The pro and college week holders are different types, but WriteLeague and ReadLeague
        /// take both as ISerializable and write each right after the league's schedules.
        /// </summary>
        public static WeeklyLitePro MLBWeeklyLite = new WeeklyLitePro(MLBTeamLookup_);
        public static WeeklyLitePro NBAWeeklyLite = new WeeklyLitePro(NBATeamLookup_);
        public static WeeklyLitePro NHLWeeklyLite = new WeeklyLitePro(NHLTeamLookup_);
        public static WeeklyLitePro NFLWeeklyLite = new WeeklyLitePro(NFLTeamLookup_);
        public static WeeklyLiteCollege NCAAFWeeklyLite = new WeeklyLiteCollege(NCAAFTeamLookup_);
        public static WeeklyLiteCollege NCAABWeeklyLite = new WeeklyLiteCollege(NCAABTeamLookup_);
        public static WeeklyLiteCollege NCAAWWeeklyLite = new WeeklyLiteCollege(NCAAWTeamLookup_);

        // The full week is kept in memory only: WeeklyFullPro has no cache form.
        public static WeeklyFullPro MLBWeeklyFull = new WeeklyFullPro(Sport.MLB, MLBTeamLookup_, new MLBGameCreation());
        public static WeeklyFullPro NBAWeeklyFull = new WeeklyFullPro(Sport.NBA, NBATeamLookup_, new NBAGameCreation());
        public static WeeklyFullPro NHLWeeklyFull = new WeeklyFullPro(Sport.NHL, NHLTeamLookup_, new NHLGameCreation());
        public static WeeklyFullPro NFLWeeklyFull = new WeeklyFullPro(Sport.NFL, NFLTeamLookup_, new NFLGameCreation());

        // The standings loaders keep their data in their own static fields.
        public static MLBConferenceStandings MLBConferenceStandings_ = new MLBConferenceStandings();
        public static NBAConferenceStandings NBAConferenceStandings_ = new NBAConferenceStandings();
        public static NHLConferenceStandings NHLConferenceStandings_ = new NHLConferenceStandings();
        public static NFLConferenceStandings NFLConferenceStandings_ = new NFLConferenceStandings();
        /// <summary>
        /// The college standings loaders have a single conference standings list; only the pro
        /// leagues also carry wild card standings.
        /// </summary>
        public static NCAAFConferenceStandings NCAAFConferenceStandings_ = new NCAAFConferenceStandings();
        public static NCAABConferenceStandings NCAABConferenceStandings_ = new NCAABConferenceStandings();
        public static NCAAWConferenceStandings NCAAWConferenceStandings_ = new NCAAWConferenceStandings();

        /// <summary>
        /// Football has its own poll type with an AP list and a BCS list; the men's and women's
        /// basketball polls share one type and differ only in the team lookup they are given.
        /// </summary>
        public static NCAAFPolls NCAAFPolls_ = new NCAAFPolls();
        public static NCAABWPolls NCAABPolls = new NCAABWPolls(NCAABTeamLookup_);
        public static NCAABWPolls NCAAWPolls = new NCAABWPolls(NCAAWTeamLookup_);

        /// <summary>
        /// The rank and the roster are two separate instances of the same driver type; all five
        /// racing holders go into the "sports_auto" part in this order.
        /// </summary>
        public static NASCAREvents NASCAREvents_ = new NASCAREvents();
        public static NASCARDrivers NASCARDriversRank_ = new NASCARDrivers();
        public static NASCARDrivers NASCARDriversRoster_ = new NASCARDrivers();
        public static FormulaEvents FormulaEvents_ = new FormulaEvents();
        public static FormulaDrivers FormulaDriversRank_ = new FormulaDrivers();

        /// <summary>
        /// Neither of these is written by SerializePart, so they hold only what was set during this
        /// run.
        /// </summary>
        public static DateTime LastUpdatedScoreboard = DateTime.MinValue;
        public static int ScoreboardUpdateInterval = 0;
        /// <summary>
        /// Changed through AddScoreboardItem and ClearScoreboardCache, which both mark the
        /// scoreboard part dirty so the change reaches its file on the next save.
        /// </summary>
        private static List<ScoreboardItem> _ScoreboardItems = new List<ScoreboardItem>();

        // Race results are kept for this run only.
        private static List<NASCARRaceResult> _RaceResults = new List<NASCARRaceResult>();
        private static List<FormulaRaceResult> _FormulaRaceResults = new List<FormulaRaceResult>();

        /// <summary>
        /// One game cache shared by all leagues: each league part writes it with that part's file
        /// name, while the read call is given no file name.
        /// </summary>
        private static GameCache _GameCache = new GameCache();
        #endregion

        #region Parts
        /// <summary>
        /// Parts and PartFiles are parallel: a part's index is its position in Parts and also
        /// selects its file name, so Parts[7] is RACING and is stored in "sports_auto". A new part
        /// needs an entry at the same position in both arrays.
        /// </summary>
        private static readonly Sport[] Parts = { Sport.MLB, Sport.NHL, Sport.NBA, Sport.NFL,
            Sport.NCAAF, Sport.NCAAB, Sport.NCAAW, Sport.RACING, Sport.SCOREBOARD };
        private static readonly string[] PartFiles = { "sports_mlb", "sports_nhl", "sports_nba", "sports_nfl",
            "sports_ncaaf", "sports_ncaab", "sports_ncaaw", "sports_auto", "sports_scoreboard" };

        /// <summary>
        /// One flag per part, sized from Parts; they live on the instance, so a new instance after
        /// Unload starts with every part unread and clean.
        /// </summary>
        private bool[] _Loaded = new bool[Parts.Length];
        private bool[] _Dirty = new bool[Parts.Length];

        /// <summary>
        /// The part a sport's data is kept in, or -1 for a sport that has none (golf, soccer, the
        /// unset markers).
        /// </summary>
        private static int PartOf(Sport sport)
        {
            // The three racing series share one part: PartOf(Sport.NASCAR) maps to RACING, which
            // is index 7, and so to "sports_auto".
            switch (sport)
            {
                case Sport.NASCAR:
                case Sport.FORMULA1:
                case Sport.Indycar:
                    sport = Sport.RACING;
                    break;
            }
            // Array.IndexOf gives -1 for a sport not in Parts, which is how sports without a part
            // are reported.
            return Array.IndexOf(Parts, sport);
        }

        private static List<int> PartsOf(string category)
        {
            List<int> parts = new List<int>();
            // "LEGACY" expands to all nine indices, 0 through 8, so loading or marking it touches
            // every file.
            if (category == "LEGACY")
            {
                for (int part = 0; part < Parts.Length; part++)
                    parts.Add(part);
            }
            else
            {
                // Parsed rather than compared as text: a Sport's ToString may give any of its names.
                int part = PartOf((Sport)Enum.Parse(typeof(Sport), category));
                // A sport with no part is dropped, so the caller gets an empty list: LoadFromCache
                // then returns true and SetDirty changes nothing.
                if (part >= 0)
                    parts.Add(part);
            }
            return parts;
        }
        #endregion

        #region Instance
        /// <summary>
        /// Only the part flags live on this instance; creating it reads no file, unlike
        /// PurchasedItemsCache, whose Instance loads at once.
        /// </summary>
        private static SportsCache _SingleInstance = null;

        public static SportsCache Instance
        {
            get
            {
                if (_SingleInstance == null)
                    _SingleInstance = new SportsCache();
                return _SingleInstance;
            }
        }

        /// <summary>
        /// Saves the changed parts and drops the instance, so the next LoadFromCache reads the
        /// files again.
        /// </summary>
        public static void Unload()
        {
            // Dirty parts are written before the instance goes; the save result is not checked,
            // and after this the next Instance access builds fresh flags so every part is read
            // again.
            if (_SingleInstance != null)
            {
                _SingleInstance.SaveToCache();
                _SingleInstance = null;
            }
        }
        #endregion

        #region Cache
        /// <summary>
        /// Every named part is tried even after one fails; the result is false if any one of them
        /// failed to load.
        /// </summary>
        public bool LoadFromCache(string category)
        {
            bool ret = true;
            foreach (int part in PartsOf(category))
            {
                if (!LoadPart(part))
                    ret = false;
            }
            return ret;
        }

        /// <summary>
        /// A sport with no part counts as success and reads nothing.
        /// </summary>
        public bool LoadFromCache(Sport sport)
        {
            int part = PartOf(sport);
            return part < 0 || LoadPart(part);
        }

        /// <summary>
        /// As in the other caches the flag is set before reading, so a failed read is not retried.
        /// </summary>
        private bool LoadPart(int part)
        {
            bool ret = true;
            if (!_Loaded[part])
            {
                _Loaded[part] = true;
                // The file name comes from the part's entry in PartFiles, and the CacheFile
                // wrapper routes the read to DeserializePart for this part.
                CacheFileTool cft = new CacheFileTool(CacheFileTool.CalcCacheFileName(PartFiles[part]));
                ret = cft.Load(new CacheFile(part));
            }
            return ret;
        }

        /// <summary>
        /// Marks the part as changed. What memory holds is then newer than the file, so the part
        /// is not read over it.
        /// </summary>
        public void SetDirty(string category)
        {
            foreach (int part in PartsOf(category))
            {
                _Dirty[part] = true;
                // Setting the loaded flag as well means a later load of this part skips the file,
                // which would otherwise replace the newer feed data with older cached data.
                _Loaded[part] = true;
            }
        }

        public bool SaveToCache()
        {
            bool ret = true;
            // A dirty flag is cleared only after a successful save, so a part that failed stays
            // dirty and is written again on the next call. If the MLB part saves but the NHL part
            // fails, only the NHL flag stays set and the method returns false.
            for (int part = 0; part < Parts.Length; part++)
            {
                if (_Dirty[part])
                {
                    CacheFileTool cft = new CacheFileTool(CacheFileTool.CalcCacheFileName(PartFiles[part]));
                    if (cft.Save(new CacheFile(part)))
                        _Dirty[part] = false;
                    else
                        ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// One part's file, as CacheFileTool reads and writes it.
        /// </summary>
        private class CacheFile : ISerializable
        {
            /// <summary>
            /// Index into Parts and PartFiles; the same wrapper type serves every part, reading and
            /// writing alike.
            /// </summary>
            private int _Part;

            public CacheFile(int part)
            {
                _Part = part;
            }

            public bool Serialize(BinaryWriter writer)
            {
                // Serializes the static data for this part; the wrapper holds no data of its own.
                return SerializePart(_Part, writer);
            }

            public bool Deserialize(BinaryReader reader, string version)
            {
                return DeserializePart(_Part, reader, version);
            }
        }
        #endregion

        #region Serialization
        /// <summary>
        /// A league part is its teams (and conferences), team schedules, week, standings and, for
        /// college, polls. Teams come first: the rest is read back through the team lookups.
        /// </summary>
        private static bool SerializePart(int part, BinaryWriter writer)
        {
            // Parts holds exactly the nine sports with a case below, so each valid part index
            // writes something.
            switch (Parts[part])
            {
                case Sport.MLB:
                    // Pro league layout: the league block, then conference standings, then wild
                    // card standings, each with its own time stamp. DeserializePart must read them
                    // in this order.
                    WriteLeague(writer, MLBTeamList, null, MLBTeamSchedules_, MLBWeeklyLite, part);
                    WriteStandings(writer, MLBConferenceStandings.MLBConferenceStandingsTimeStamp, MLBConferenceStandings.ConferenceStandings_);
                    WriteStandings(writer, MLBConferenceStandings.MLBWildCardStandingsTimeStamp, MLBConferenceStandings.WildCardStandings);
                    break;
                case Sport.NHL:
                    WriteLeague(writer, NHLTeamList, null, NHLTeamSchedules_, NHLWeeklyLite, part);
                    WriteStandings(writer, NHLConferenceStandings.NHLConferenceStandingsTimeStamp, NHLConferenceStandings.ConferenceStandings_);
                    WriteStandings(writer, NHLConferenceStandings.NHLWildCardStandingsTimeStamp, NHLConferenceStandings.WildCardStandings);
                    break;
                case Sport.NBA:
                    WriteLeague(writer, NBATeamList, null, NBATeamSchedules_, NBAWeeklyLite, part);
                    WriteStandings(writer, NBAConferenceStandings.NBAConferenceStandingsTimeStamp, NBAConferenceStandings.ConferenceStandings_);
                    WriteStandings(writer, NBAConferenceStandings.NBAWildCardStandingsTimeStamp, NBAConferenceStandings.WildCardStandings);
                    break;
                case Sport.NFL:
                    WriteLeague(writer, NFLTeamList, null, NFLTeamSchedules_, NFLWeeklyLite, part);
                    WriteStandings(writer, NFLConferenceStandings.NFLConferenceStandingsTimeStamp, NFLConferenceStandings.ConferenceStandings_);
                    WriteStandings(writer, NFLConferenceStandings.NFLWildCardStandingsTimeStamp, NFLConferenceStandings.WildCardStandings);
                    break;
                case Sport.NCAAF:
                    // College layout: the league block, which includes the conference list, one
                    // standings block and the polls.
                    WriteLeague(writer, NCAAFTeamList, NCAAFConferenceList, NCAAFTeamSchedules_, NCAAFWeeklyLite, part);
                    WriteStandings(writer, NCAAFConferenceStandings.NCAAFConferenceStandingsTimeStamp, NCAAFConferenceStandings.ConferenceStandings_);
                    NCAAFPolls_.Serialize(writer);
                    break;
                case Sport.NCAAB:
                    WriteLeague(writer, NCAABTeamList, NCAABConferenceList, NCAABTeamSchedules_, NCAABWeeklyLite, part);
                    WriteStandings(writer, NCAABConferenceStandings.NCAABConferenceStandingsTimeStamp, NCAABConferenceStandings.ConferenceStandings_);
                    NCAABPolls.Serialize(writer);
                    break;
                case Sport.NCAAW:
                    WriteLeague(writer, NCAAWTeamList, NCAAWConferenceList, NCAAWTeamSchedules_, NCAAWWeeklyLite, part);
                    WriteStandings(writer, NCAAWConferenceStandings.NCAAWConferenceStandingsTimeStamp, NCAAWConferenceStandings.ConferenceStandings_);
                    NCAAWPolls.Serialize(writer);
                    break;
                case Sport.RACING:
                    // The racing order here is the order the RACING case in DeserializePart reads
                    // back; changing one without the other misreads the file.
                    NASCAREvents_.Serialize(writer);
                    NASCARDriversRank_.Serialize(writer);
                    NASCARDriversRoster_.Serialize(writer);
                    FormulaEvents_.Serialize(writer);
                    FormulaDriversRank_.Serialize(writer);
                    break;
                case Sport.SCOREBOARD:
                    // The count is written first so the reader knows how many items follow.
                    writer.Write(_ScoreboardItems.Count);
                    foreach (ScoreboardItem item in _ScoreboardItems)
                        item.Serialize(writer);
                    break;
            }
            // True is returned whatever the holders' own Serialize calls return; an exception
            // thrown while writing leaves this method and reaches the caller.
            return true;
        }

        /// <summary>
        /// Reads what SerializePart wrote, in the same order. The holders' own Deserialize methods
        /// append, so each list is emptied first.
        /// </summary>
        private static bool DeserializePart(int part, BinaryReader reader, string version)
        {
            switch (Parts[part])
            {
                // Each case reads the same fields in the same order the matching case in
                // SerializePart wrote them.
                case Sport.MLB:
                    ReadLeague(reader, version, Sport.MLB, MLBTeamList, null, MLBTeamSchedules_, MLBWeeklyLite);
                    // ReadStandings refills the list and hands back the stored time stamp, which
                    // is put back into the loader's static field.
                    MLBConferenceStandings.MLBConferenceStandingsTimeStamp = ReadStandings(reader, version, Sport.MLB, MLBConferenceStandings.ConferenceStandings_);
                    MLBConferenceStandings.MLBWildCardStandingsTimeStamp = ReadStandings(reader, version, Sport.MLB, MLBConferenceStandings.WildCardStandings);
                    break;
                case Sport.NHL:
                    ReadLeague(reader, version, Sport.NHL, NHLTeamList, null, NHLTeamSchedules_, NHLWeeklyLite);
                    NHLConferenceStandings.NHLConferenceStandingsTimeStamp = ReadStandings(reader, version, Sport.NHL, NHLConferenceStandings.ConferenceStandings_);
                    NHLConferenceStandings.NHLWildCardStandingsTimeStamp = ReadStandings(reader, version, Sport.NHL, NHLConferenceStandings.WildCardStandings);
                    break;
                case Sport.NBA:
                    ReadLeague(reader, version, Sport.NBA, NBATeamList, null, NBATeamSchedules_, NBAWeeklyLite);
                    NBAConferenceStandings.NBAConferenceStandingsTimeStamp = ReadStandings(reader, version, Sport.NBA, NBAConferenceStandings.ConferenceStandings_);
                    NBAConferenceStandings.NBAWildCardStandingsTimeStamp = ReadStandings(reader, version, Sport.NBA, NBAConferenceStandings.WildCardStandings);
                    break;
                case Sport.NFL:
                    ReadLeague(reader, version, Sport.NFL, NFLTeamList, null, NFLTeamSchedules_, NFLWeeklyLite);
                    NFLConferenceStandings.NFLConferenceStandingsTimeStamp = ReadStandings(reader, version, Sport.NFL, NFLConferenceStandings.ConferenceStandings_);
                    NFLConferenceStandings.NFLWildCardStandingsTimeStamp = ReadStandings(reader, version, Sport.NFL, NFLConferenceStandings.WildCardStandings);
                    break;
                case Sport.NCAAF:
                    ReadLeague(reader, version, Sport.NCAAF, NCAAFTeamList, NCAAFConferenceList, NCAAFTeamSchedules_, NCAAFWeeklyLite);
                    NCAAFConferenceStandings.NCAAFConferenceStandingsTimeStamp = ReadStandings(reader, version, Sport.NCAAF, NCAAFConferenceStandings.ConferenceStandings_);
                    // Football has two poll lists, and both are emptied so the file's polls
                    // replace the old ones rather than adding to them.
                    NCAAFPolls_.APPollItems.Clear();
                    NCAAFPolls_.BCSPollItems.Clear();
                    NCAAFPolls_.Deserialize(reader, version);
                    break;
                case Sport.NCAAB:
                    ReadLeague(reader, version, Sport.NCAAB, NCAABTeamList, NCAABConferenceList, NCAABTeamSchedules_, NCAABWeeklyLite);
                    NCAABConferenceStandings.NCAABConferenceStandingsTimeStamp = ReadStandings(reader, version, Sport.NCAAB, NCAABConferenceStandings.ConferenceStandings_);
                    NCAABPolls.PollItems.Clear();
                    NCAABPolls.Deserialize(reader, version);
                    break;
                case Sport.NCAAW:
                    ReadLeague(reader, version, Sport.NCAAW, NCAAWTeamList, NCAAWConferenceList, NCAAWTeamSchedules_, NCAAWWeeklyLite);
                    NCAAWConferenceStandings.NCAAWConferenceStandingsTimeStamp = ReadStandings(reader, version, Sport.NCAAW, NCAAWConferenceStandings.ConferenceStandings_);
                    NCAAWPolls.PollItems.Clear();
                    NCAAWPolls.Deserialize(reader, version);
                    break;
                case Sport.RACING:
                    NASCAREvents_.Events.Clear();
                    NASCAREvents_.Deserialize(reader, version);
                    NASCARDriversRank_.Drivers.Clear();
                    NASCARDriversRank_.Deserialize(reader, version);
                    NASCARDriversRoster_.Drivers.Clear();
                    NASCARDriversRoster_.Deserialize(reader, version);
                    FormulaEvents_.Events.Clear();
                    FormulaEvents_.Deserialize(reader, version);
                    FormulaDriversRank_.Drivers.Clear();
                    FormulaDriversRank_.Deserialize(reader, version);
                    break;
                case Sport.SCOREBOARD:
                    _ScoreboardItems.Clear();
                    // Read as an Int32 to match the count written in the SCOREBOARD case of
                    // SerializePart.
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        ScoreboardItem item = new ScoreboardItem();
                        item.Deserialize(reader, version);
                        _ScoreboardItems.Add(item);
                    }
                    break;
            }
            // True is returned without checking what the item and holder Deserialize calls
            // returned; only an exception stops the read.
            return true;
        }

        /// <summary>
        /// Block layout: team count and teams, then for college only the conference count and
        /// conferences, then team schedules, the week, and the game cache under this part's file
        /// name.
        /// </summary>
        private static void WriteLeague(BinaryWriter writer, List<Team> teams, List<Conference> conferences,
            TeamSchedules schedules, ISerializable weekly, int part)
        {
            writer.Write(teams.Count);
            foreach (Team team in teams)
                team.Serialize(writer);
            // A null conference list writes nothing, so ReadLeague has to be given null for the
            // same leagues, as the calls in DeserializePart do.
            if (conferences != null)
            {
                writer.Write(conferences.Count);
                foreach (Conference conference in conferences)
                    conference.Serialize(writer);
            }
            schedules.Serialize(writer);
            weekly.Serialize(writer);
            _GameCache.Serialize(writer, PartFiles[part]);
        }

        private static void ReadLeague(BinaryReader reader, string version, Sport sport, List<Team> teams,
            List<Conference> conferences, TeamSchedules schedules, ISerializable weekly)
        {
            // Cleared in place rather than replaced, so the list returned by GetTeamList stays the
            // same object.
            teams.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
                teams.Add(new Team(sport, reader, version));
            if (conferences != null)
            {
                conferences.Clear();
                count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                    conferences.Add(new Conference(reader, version));
            }
            // Old schedule entries are removed before the file's entries are read in.
            schedules.TeamSchedulesList.Clear();
            schedules.Deserialize(reader, version);
            weekly.Deserialize(reader, version);
            // The game cache is read last, matching its place at the end of WriteLeague.
            _GameCache.Deserialize(reader, version);
        }

        private static void WriteStandings(BinaryWriter writer, string timeStamp, List<ConferenceStandings> standings)
        {
            // The time stamp goes first; BinaryWriter.Write(string) throws on a null string, so a
            // loader whose stamp was never set stops the save of this part.
            writer.Write(timeStamp);
            writer.Write(standings.Count);
            foreach (ConferenceStandings conferenceStandings in standings)
                conferenceStandings.Serialize(writer);
        }

        /// <summary>
        /// Refills the list and returns the time stamp stored with it.
        /// </summary>
        private static string ReadStandings(BinaryReader reader, string version, Sport sport, List<ConferenceStandings> standings)
        {
            // Read in the same order WriteStandings used: stamp, count, then the items.
            string timeStamp = reader.ReadString();
            standings.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // Each conference standings object is created for the league's sport before it
                // reads its own data.
                ConferenceStandings conferenceStandings = new ConferenceStandings(sport);
                conferenceStandings.Deserialize(reader, version);
                standings.Add(conferenceStandings);
            }
            return timeStamp;
        }
        #endregion

        #region Teams and conferences
        /// <summary>
        /// The league's live team list, or null for a sport that has none.
        /// </summary>
        public static List<Team> GetTeamList(Sport sport)
        {
            // Only the seven leagues have team lists; racing, the scoreboard and every other sport
            // give null.
            switch (sport)
            {
                case Sport.MLB: return MLBTeamList;
                case Sport.NBA: return NBATeamList;
                case Sport.NHL: return NHLTeamList;
                case Sport.NFL: return NFLTeamList;
                case Sport.NCAAF: return NCAAFTeamList;
                case Sport.NCAAB: return NCAABTeamList;
                case Sport.NCAAW: return NCAAWTeamList;
                default: return null;
            }
        }

        /// <summary>
        /// The college conference list, or null for a league without conferences.
        /// </summary>
        public static List<Conference> GetConferenceList(Sport sport)
        {
            switch (sport)
            {
                case Sport.NCAAF: return NCAAFConferenceList;
                case Sport.NCAAB: return NCAABConferenceList;
                case Sport.NCAAW: return NCAAWConferenceList;
                default: return null;
            }
        }

        public static Conference GetConferenceFromID(Sport sport, string ConferenceID)
        {
            List<Conference> conferences = GetConferenceList(sport);
            // List.Find gives null when no conference has this id.
            return conferences == null ? null : conferences.Find(c => c.ConferenceID == ConferenceID);
        }

        /// <summary>
        /// An id not in the list gives the "Unknown" placeholder team, so games and schedules that
        /// name it can still be shown and saved; a sport without teams gives null.
        /// </summary>
        public static Team GetTeamFromID(Sport sport, string TeamID)
        {
            List<Team> teams = GetTeamList(sport);
            // Goes through FindTeam, so a missing id gives the placeholder team and never null for
            // a league that has teams.
            return teams == null ? null : FindTeam(teams, TeamID);
        }

        /// <summary>
        /// Unlike GetTeamFromID, null when no team has this id.
        /// </summary>
        public static Team GetTeamById(Sport sport, string TeamID)
        {
            List<Team> teams = GetTeamList(sport);
            return teams == null ? null : teams.Find(t => t.TeamID == TeamID);
        }

        /// <summary>
        /// Finds a team by its "City Name" text, as Team.ToString gives it; null when none matches.
        /// </summary>
        public static Team GetTeam(Sport sport, string CityAndName)
        {
            List<Team> teams = GetTeamList(sport);
            // Compares against each team's ToString text, so the match depends on exactly how Team
            // formats itself.
            return teams == null ? null : teams.Find(t => t.ToString() == CityAndName);
        }

        /// <summary>
        /// Finds a team by its name alone; null when none matches.
        /// </summary>
        public static Team GetTeamByName(Sport sport, string Name)
        {
            List<Team> teams = GetTeamList(sport);
            return teams == null ? null : teams.Find(t => t.Name == Name);
        }

        private static Team FindTeam(List<Team> teams, string TeamID)
        {
            Team team = teams.Find(t => t.TeamID == TeamID);
            // Example: an id not yet in the loaded list, say from a game that came in before the
            // team list, gives the "Unknown" object instead of null.
            return team != null ? team : Team.GetUnknownTeamObject();
        }

        /// <summary>
        /// These skip the sport switch and search one league's list directly, with the same
        /// placeholder behaviour as GetTeamFromID.
        /// </summary>
        public static Team GetMLBTeam(string TeamID) { return FindTeam(MLBTeamList, TeamID); }
        public static Team GetNBATeam(string TeamID) { return FindTeam(NBATeamList, TeamID); }
        public static Team GetNHLTeam(string TeamID) { return FindTeam(NHLTeamList, TeamID); }
        public static Team GetNFLTeam(string TeamID) { return FindTeam(NFLTeamList, TeamID); }
        public static Team GetNCAAFTeam(string TeamID) { return FindTeam(NCAAFTeamList, TeamID); }
        public static Team GetNCAABTeam(string TeamID) { return FindTeam(NCAABTeamList, TeamID); }
        public static Team GetNCAAWTeam(string TeamID) { return FindTeam(NCAAWTeamList, TeamID); }
        #endregion

        #region Scoreboard
        /// <summary>
        /// One category per sport on the scoreboard, in the order the sports first appear.
        /// </summary>
        public static List<ScoreboardCategory> GetScoreboardCategories()
        {
            // A new category object is built for each item; Contains relies on
            // ScoreboardCategory's equality to drop repeats.
            List<ScoreboardCategory> categories = new List<ScoreboardCategory>();
            foreach (ScoreboardItem item in _ScoreboardItems)
            {
                ScoreboardCategory category = new ScoreboardCategory(item.SportCategory);
                if (!categories.Contains(category))
                    categories.Add(category);
            }
            return categories;
        }

        public static List<ScoreboardItem> GetScoreboardScores(Sport sport)
        {
            // FindAll returns a new list, empty when the sport has no scores, so callers can
            // change it without touching the cached items.
            return _ScoreboardItems.FindAll(item => item.SportCategory == sport);
        }

        public static void AddScoreboardItem(ScoreboardItem item)
        {
            // Touching Instance creates it when needed; marking the part dirty also marks it
            // loaded, so a later load of the scoreboard does not replace the added items with the
            // file's.
            _ScoreboardItems.Add(item);
            Instance.SetDirty("SCOREBOARD");
        }

        public static void ClearScoreboardCache()
        {
            // The emptied list is also marked dirty, so the next save writes a scoreboard file
            // with a count of zero.
            _ScoreboardItems.Clear();
            Instance.SetDirty("SCOREBOARD");
        }
        #endregion

        #region Race results
        public static NASCARRaceResult GetRaceResult(string RaceName, string RaceCode)
        {
            // A result is matched on both race name and race code; null when this run has cached
            // none.
            return _RaceResults.Find(r => r._RaceName == RaceName && r._RaceCode == RaceCode);
        }

        /// <summary>
        /// Replaces any result held for the same race.
        /// </summary>
        public static void CacheRaceResult(NASCARRaceResult result)
        {
            // Removing first keeps at most one result per name and code pair; a replaced result
            // moves to the end of the list.
            _RaceResults.RemoveAll(r => r._RaceName == result._RaceName && r._RaceCode == result._RaceCode);
            _RaceResults.Add(result);
        }

        public static FormulaRaceResult GetFormulaRaceResult(string RaceName, string RaceCode)
        {
            return _FormulaRaceResults.Find(r => r._RaceName == RaceName && r._RaceCode == RaceCode);
        }

        public static void CacheFormulaRaceResult(FormulaRaceResult result)
        {
            // Same replace rule as CacheRaceResult, applied to the Formula results list.
            _FormulaRaceResults.RemoveAll(r => r._RaceName == result._RaceName && r._RaceCode == result._RaceCode);
            _FormulaRaceResults.Add(result);
        }
        #endregion
    }
}
