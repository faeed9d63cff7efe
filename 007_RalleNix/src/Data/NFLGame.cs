/*
 * Holds per-game box-score data for football and college basketball games, built either from a
 * flat array of text tokens or from a binary stream. Text parsing walks one shared index passed by
 * ref. The game constructor hands it first to the base Game constructor, then to the team-stats
 * constructor, which hands it to each player-stats constructor. Each reader must therefore consume
 * exactly the tokens its layout defines, or every later field shifts. Binary persistence mirrors
 * this nesting: a game saves or loads its base fields, then its period scores, then home and away
 * team stats, each of which writes or reads its scalars and then every player list behind an Int32
 * count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RalleNix.Miscellaneous;


namespace RalleNix.Data
{
    /// <summary>
    /// Rushing line for one player. Its text form takes eight tokens: one leading token that is
    /// skipped, then the seven values in field order.
    /// </summary>
    public class NFLRusherStats :Interfaces.ISerializable
    {
        public string LastName = string.Empty;
        public string FirstName = string.Empty;
        public short RushAttempts = 0;
        public short RushYards = 0;
        /// <summary>
        /// Kept as the raw token text rather than parsed, and written and read back as a string.
        /// </summary>
        public string AvgYardsPerRush = string.Empty;
        public short FumblesCommitted = 0;
        public short FumblesLost = 0;

        public NFLRusherStats()
        { }
        /// <summary>
        /// Reads from data starting at offset and leaves offset just past the last token consumed.
        /// For example, entered with offset 40, it skips token 40, reads tokens 41 through 47 and
        /// returns with offset 48. Numeric tokens go through Utility.ParseInteger and are narrowed
        /// to short by a cast. An array with fewer than offset plus eight entries throws
        /// IndexOutOfRangeException.
        /// </summary>
        public NFLRusherStats(string[] data, ref int offset)
        {
            // The first token of each rusher entry is stepped over and not stored.
            ++offset;
            LastName = data[offset++];
            FirstName = data[offset++];
            RushAttempts = (short)Utility.ParseInteger(data[offset++]);
            RushYards = (short)Utility.ParseInteger(data[offset++]);
            AvgYardsPerRush = data[offset++];
            FumblesCommitted = (short)Utility.ParseInteger(data[offset++]);
            FumblesLost = (short)Utility.ParseInteger(data[offset++]);
        }
        
        /// <summary>
        /// Strings go out as length-prefixed BinaryWriter strings and the shorts as two-byte Int16
        /// values, in the same order Deserialize reads them. Always returns true.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(LastName);
            writer.Write(FirstName);
            writer.Write(RushAttempts);
            writer.Write(RushYards);
            writer.Write(AvgYardsPerRush);
            writer.Write(FumblesCommitted);
            writer.Write(FumblesLost);
            return true;
        }
        /// <summary>
        /// The version argument is not consulted; the layout is fixed. A stream that ends early
        /// makes BinaryReader throw EndOfStreamException.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            this.LastName = reader.ReadString();
            this.FirstName = reader.ReadString();
            this.RushAttempts = reader.ReadInt16();
            this.RushYards = reader.ReadInt16();
            this.AvgYardsPerRush = reader.ReadString();
            this.FumblesCommitted = reader.ReadInt16();
            this.FumblesLost = reader.ReadInt16();
            return true;
        }
    }

    /// <summary>
    /// Box score for one team in an NFL game: 36 scalar values followed by six player lists
    /// (defense, quarterbacks, punters, receivers, returners, rushers), in that fixed order in both
    /// the text and binary forms.
    /// </summary>
    public class NFLGameTeamStats : Interfaces.ISerializable
    {
        public short FourthDownConversions = 0;
        public short FourthDownAttempts = 0;
        public short ThirdDownConversions = 0;
        public short ThirdDownAttempts = 0;
        public short BlockedFG = 0;
        public short FirstDownsByPass = 0;
        public short FirstDownsByPenalty = 0;
        public short FirstDownsByRun = 0;
        public short FirstDowns = 0;
        public short FumblesCommitted = 0;
        public short FumblesLost = 0;
        public short Interceptions = 0;
        public short InterceptionYards = 0;
        /// <summary>
        /// This average, like the other string fields here, holds the token text as given and is
        /// not parsed.
        /// </summary>
        public string AvgYardsPerOffensivePlay = string.Empty;
        public short NumberOffensivePlays = 0;
        public short OffensiveYards = 0;
        public short PassAttempts = 0;
        public string AvgYardsPerPass = string.Empty;
        public short PassCompletions = 0;
        public short GrossPassingYards = 0;
        public short NetPassingYards = 0;
        public short Penalties = 0;
        public short PenaltyYards = 0;
        public string PuntAverage = string.Empty;
        public short PuntsBlocked = 0;
        public short Punts = 0;
        public short KickoffReturns = 0;
        public short KickoffReturnYards = 0;
        public short PuntReturns = 0;
        public short PuntReturnYards = 0;
        public short ReturnYards = 0;
        public short RushAttempts = 0;
        public short RushYards = 0;
        public string AvgYardsPerRush = string.Empty;
        /// <summary>
        /// Stored as text, unlike the numeric SacksAgainstYards that follows it.
        /// </summary>
        public string SacksAgainst = string.Empty;
        public short SacksAgainstYards = 0;

        /// <summary>
        /// The lists start empty, so a default-constructed instance serializes as its scalars
        /// followed by six zero counts.
        /// </summary>
        public List<NFLDefensivePlayerStats> DefensivePlayersStats = new List<NFLDefensivePlayerStats>();
        public List<NFLQuarterbackStats> QuarterbackStats = new List<NFLQuarterbackStats>();
        public List<NFLPunterStats> PunterStats = new List<NFLPunterStats>();
        public List<NFLReceiverStats> ReceiverStats = new List<NFLReceiverStats>();
        public List<NFLReturnerStats> ReturnerStats = new List<NFLReturnerStats>();
        public List<NFLRusherStats> RusherStats = new List<NFLRusherStats>();

        public NFLGameTeamStats()
        { }
        /// <summary>
        /// Consumes tokens in declaration order with no skipped leading token, so the token at
        /// offset is FourthDownConversions. On return offset sits just past the last token of the
        /// rusher list.
        /// </summary>
        public NFLGameTeamStats(string[] data, ref int offset)
        { 
            this.FourthDownConversions = (short)Utility.ParseInteger(data[offset++]);
            this.FourthDownAttempts = (short)Utility.ParseInteger(data[offset++]);
            this.ThirdDownConversions = (short)Utility.ParseInteger(data[offset++]);
            this.ThirdDownAttempts = (short)Utility.ParseInteger(data[offset++]);

            this.BlockedFG = (short)Utility.ParseInteger(data[offset++]);

            this.FirstDownsByPass = (short)Utility.ParseInteger(data[offset++]);
            this.FirstDownsByPenalty = (short)Utility.ParseInteger(data[offset++]);
            this.FirstDownsByRun = (short)Utility.ParseInteger(data[offset++]);
            this.FirstDowns = (short)Utility.ParseInteger(data[offset++]);

            this.FumblesCommitted = (short)Utility.ParseInteger(data[offset++]);
            this.FumblesLost = (short)Utility.ParseInteger(data[offset++]);

            this.Interceptions = (short)Utility.ParseInteger(data[offset++]);
            this.InterceptionYards = (short)Utility.ParseInteger(data[offset++]);

            this.AvgYardsPerOffensivePlay = data[offset++];
            this.NumberOffensivePlays = (short)Utility.ParseInteger(data[offset++]);
            this.OffensiveYards = (short)Utility.ParseInteger(data[offset++]);

            this.PassAttempts = (short)Utility.ParseInteger(data[offset++]);

            this.AvgYardsPerPass = data[offset++];
            this.PassCompletions = (short)Utility.ParseInteger(data[offset++]);
            this.GrossPassingYards = (short)Utility.ParseInteger(data[offset++]);
            this.NetPassingYards = (short)Utility.ParseInteger(data[offset++]);

            this.Penalties = (short)Utility.ParseInteger(data[offset++]);
            this.PenaltyYards = (short)Utility.ParseInteger(data[offset++]);

            this.PuntAverage = data[offset++];
            this.PuntsBlocked = (short)Utility.ParseInteger(data[offset++]);
            this.Punts = (short)Utility.ParseInteger(data[offset++]);

            this.KickoffReturns = (short)Utility.ParseInteger(data[offset++]);
            this.KickoffReturnYards = (short)Utility.ParseInteger(data[offset++]);
            
            this.PuntReturns = (short)Utility.ParseInteger(data[offset++]);
            this.PuntReturnYards = (short)Utility.ParseInteger(data[offset++]);

            this.ReturnYards = (short)Utility.ParseInteger(data[offset++]);

            this.RushAttempts = (short)Utility.ParseInteger(data[offset++]);
            this.RushYards = (short)Utility.ParseInteger(data[offset++]);
            this.AvgYardsPerRush = data[offset++];

            this.SacksAgainst = data[offset++];
            this.SacksAgainstYards = (short)Utility.ParseInteger(data[offset++]);

            // Each list is introduced by a header token whose text after the last '-' is the item
            // count; a header such as X-3 gives 3. With no '-', LastIndexOf returns -1, the +1
            // makes the substring start at 0, and the whole token is parsed. short.Parse throws
            // FormatException if that tail is not an integer. A count of zero adds nothing and
            // leaves offset on the next header.
            string str = data[offset++];
            short numberInString = short.Parse(str.Substring(str.LastIndexOf('-')+1));
            // Each item constructor advances the same offset, so the next header is read from
            // wherever the last item stopped.
            for (short i = 0; i < numberInString; ++i)
            {
                NFLDefensivePlayerStats defensivePlayerStats = new NFLDefensivePlayerStats(data, ref offset);
                this.DefensivePlayersStats.Add(defensivePlayerStats);
            }

            // Quarterback list header, read with the same count rule.
            str = data[offset++];
            numberInString = short.Parse(str.Substring(str.LastIndexOf('-')+1));
            for (short i = 0; i < numberInString; ++i)
            {
                NFLQuarterbackStats quarterbackStats = new NFLQuarterbackStats(data, ref offset);
                this.QuarterbackStats.Add(quarterbackStats);
            }

            // Punter list header, same count rule.
            str = data[offset++];
            numberInString = short.Parse(str.Substring(str.LastIndexOf('-')+1));
            for (short i = 0; i < numberInString; ++i)
            {
                NFLPunterStats punterStats = new NFLPunterStats(data, ref offset);
                this.PunterStats.Add(punterStats);
            }

            // Receiver list header, same count rule.
            str = data[offset++];
            numberInString = short.Parse(str.Substring(str.LastIndexOf('-')+1));
            for (short i = 0; i < numberInString; ++i)
            {
                NFLReceiverStats receiverStats = new NFLReceiverStats(data, ref offset);
                this.ReceiverStats.Add(receiverStats);
            }

            // Returner list header, same count rule.
            str = data[offset++];
            numberInString = short.Parse(str.Substring(str.LastIndexOf('-')+1));
            for (short i = 0; i < numberInString; ++i)
            {
                NFLReturnerStats returnerStats = new NFLReturnerStats(data, ref offset);
                this.ReturnerStats.Add(returnerStats);
            }

            // Rusher list header; because NFLRusherStats skips one token before its fields, each
            // rusher takes eight tokens after this header.
            str = data[offset++];
            numberInString = short.Parse(str.Substring(str.LastIndexOf('-')+1));
            for (short i = 0; i < numberInString; ++i)
            {
                NFLRusherStats rusherStats = new NFLRusherStats(data, ref offset);
                this.RusherStats.Add(rusherStats);
            }
        }
        
        /// <summary>
        /// Scalars are written in the same order the text constructor reads them. Always returns
        /// true.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(FourthDownConversions);
            writer.Write(FourthDownAttempts);
            writer.Write(ThirdDownConversions);
            writer.Write(ThirdDownAttempts);
            writer.Write(BlockedFG);
            writer.Write(FirstDownsByPass);
            writer.Write(FirstDownsByPenalty);
            writer.Write(FirstDownsByRun);
            writer.Write(FirstDowns);
            writer.Write(FumblesCommitted);
            writer.Write(FumblesLost);
            writer.Write(Interceptions);
            writer.Write(InterceptionYards);
            writer.Write(AvgYardsPerOffensivePlay);
            writer.Write(NumberOffensivePlays);
            writer.Write(OffensiveYards);
            writer.Write(PassAttempts);
            writer.Write(AvgYardsPerPass);
            writer.Write(PassCompletions);
            writer.Write(GrossPassingYards);
            writer.Write(NetPassingYards);
            writer.Write(Penalties);
            writer.Write(PenaltyYards);
            writer.Write(PuntAverage);
            writer.Write(PuntsBlocked);
            writer.Write(Punts);
            writer.Write(KickoffReturns);
            writer.Write(KickoffReturnYards);
            writer.Write(PuntReturns);
            writer.Write(PuntReturnYards);
            writer.Write(ReturnYards);
            writer.Write(RushAttempts);
            writer.Write(RushYards);
            writer.Write(AvgYardsPerRush);
            writer.Write(SacksAgainst);
            writer.Write(SacksAgainstYards);

            // List.Count is an int, so each list count is written as a four-byte Int32 even though
            // text counts are parsed as short; Deserialize reads these back with ReadInt32.
            writer.Write(this.DefensivePlayersStats.Count);
            foreach (NFLDefensivePlayerStats defensivePlayerStats in this.DefensivePlayersStats)
            {
                defensivePlayerStats.Serialize(writer);
            }

            writer.Write(this.QuarterbackStats.Count);
            foreach (NFLQuarterbackStats quarterbackStats in this.QuarterbackStats)
            {
                quarterbackStats.Serialize(writer);
            }

            writer.Write(this.PunterStats.Count);
            foreach (NFLPunterStats punterStats in this.PunterStats)
            {
                punterStats.Serialize(writer);
            }

            writer.Write(this.ReceiverStats.Count);
            foreach (NFLReceiverStats receiverStats in this.ReceiverStats)
            {
                receiverStats.Serialize(writer);
            }

            writer.Write(this.ReturnerStats.Count);
            foreach (NFLReturnerStats returnerStats in this.ReturnerStats)
            {
                returnerStats.Serialize(writer);
            }

            writer.Write(this.RusherStats.Count);
            foreach (NFLRusherStats rusherStats in this.RusherStats)
            {
                rusherStats.Serialize(writer);
            }
            return true;
        }
        /// <summary>
        /// Reads in exactly the order Serialize writes, and passes version through to each player's
        /// Deserialize. Players are appended, so on a freshly constructed instance the lists end up
        /// holding just what was read; on an instance that already has players, the read ones
        /// follow them.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            this.FourthDownConversions = reader.ReadInt16();
            this.FourthDownAttempts = reader.ReadInt16();
            this.ThirdDownConversions = reader.ReadInt16();
            this.ThirdDownAttempts = reader.ReadInt16();
            this.BlockedFG = reader.ReadInt16();
            this.FirstDownsByPass = reader.ReadInt16();
            this.FirstDownsByPenalty = reader.ReadInt16();
            this.FirstDownsByRun = reader.ReadInt16();
            this.FirstDowns = reader.ReadInt16();
            this.FumblesCommitted = reader.ReadInt16();
            this.FumblesLost = reader.ReadInt16();
            this.Interceptions = reader.ReadInt16();
            this.InterceptionYards = reader.ReadInt16();
            this.AvgYardsPerOffensivePlay = reader.ReadString();
            this.NumberOffensivePlays = reader.ReadInt16();
            this.OffensiveYards = reader.ReadInt16();
            this.PassAttempts = reader.ReadInt16();
            this.AvgYardsPerPass = reader.ReadString();
            this.PassCompletions = reader.ReadInt16();
            this.GrossPassingYards = reader.ReadInt16();
            this.NetPassingYards = reader.ReadInt16();
            this.Penalties = reader.ReadInt16();
            this.PenaltyYards = reader.ReadInt16();
            this.PuntAverage = reader.ReadString();
            this.PuntsBlocked = reader.ReadInt16();
            this.Punts = reader.ReadInt16();
            this.KickoffReturns = reader.ReadInt16();
            this.KickoffReturnYards = reader.ReadInt16();
            this.PuntReturns = reader.ReadInt16();
            this.PuntReturnYards = reader.ReadInt16();
            this.ReturnYards = reader.ReadInt16();
            this.RushAttempts = reader.ReadInt16();
            this.RushYards = reader.ReadInt16();
            this.AvgYardsPerRush = reader.ReadString();
            this.SacksAgainst = reader.ReadString();
            this.SacksAgainstYards = reader.ReadInt16();

            // A count of zero skips the loop and moves on to the next list's count.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                NFLDefensivePlayerStats defensivePlayerStats = new NFLDefensivePlayerStats();
                defensivePlayerStats.Deserialize(reader, version);
                this.DefensivePlayersStats.Add(defensivePlayerStats);
            }

            count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                NFLQuarterbackStats quarterbackStats = new NFLQuarterbackStats();
                quarterbackStats.Deserialize(reader, version);
                this.QuarterbackStats.Add(quarterbackStats);
            }

            count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                NFLPunterStats punterStats = new NFLPunterStats();
                punterStats.Deserialize(reader, version);
                this.PunterStats.Add(punterStats);
            }

            count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                NFLReceiverStats receiverStats = new NFLReceiverStats();
                receiverStats.Deserialize(reader, version);
                this.ReceiverStats.Add(receiverStats);
            }

            count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                NFLReturnerStats returnerStats = new NFLReturnerStats();
                returnerStats.Deserialize(reader, version);
                this.ReturnerStats.Add(returnerStats);
            }

            count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                NFLRusherStats rusherStats = new NFLRusherStats();
                rusherStats.Deserialize(reader, version);
                this.RusherStats.Add(rusherStats);
            }
            return true;
        }
    }

    /// <summary>
    /// NFL game: per-period scores for both sides and a team box score per side, layered on the
    /// fields handled by Game.
    /// </summary>
    public class NFLGame : Game
    {
        /// <summary>
        /// From text it is the length of the longer score list. It is saved and reloaded as its own
        /// value rather than recomputed from the lists.
        /// </summary>
        public short NumberofPeriods = 0;
        public List<short> HomeScoreByPeriod = new List<short>();
        public List<short> AwayScoreByPeriod = new List<short>();

        /// <summary>
        /// Default instances, so Save has something to write even when the text held no boxstats
        /// section or lacked one side.
        /// </summary>
        public NFLGameTeamStats _HomeStats = new NFLGameTeamStats();
        public NFLGameTeamStats _AwayStats = new NFLGameTeamStats();

        /// <summary>
        /// Parameterless form, the one Load can fill from a stream; passes the NFL team lookup to
        /// the base.
        /// </summary>
        public NFLGame():base(SportsCache.NFLTeamLookup_)
        {
            SportType = "NFL";
        }
        /// <summary>
        /// The base constructor consumes its tokens first and leaves offset at the first
        /// game-specific token. Two optional sections follow, checked in order: "scores" and then
        /// "boxstats". When a marker does not match, offset is left unchanged. A token must exist
        /// at offset after the base tokens and after each section, or indexing throws.
        /// </summary>
        public NFLGame(string[] data, ref int offset) : base(SportsCache.NFLTeamLookup_, data, ref offset)
        {
            SportType = "NFL";
            // Example token run: scores, HSCORES, a count header ending in -4, then 7, 3, 0, 14;
            // that fills HomeScoreByPeriod with [7, 3, 0, 14] before ASCORES is checked.
            if (data[offset] == "scores")
            {
                ++offset;
                if (data[offset] == "HSCORES")
                {
                    ++offset;
                    string str = data[offset++];
                    short numberInString = short.Parse(str.Substring(str.LastIndexOf('-')+1));
                    for (short i = 0; i < numberInString; ++i)
                    {
                        short score = (short)Utility.ParseInteger(data[offset++]);
                        HomeScoreByPeriod.Add(score);
                    }
                }
                // Checked even when HSCORES was absent, so an away-only score list is accepted.
                if (data[offset] == "ASCORES")
                {
                    ++offset;
                    string str = data[offset++];
                    short numberInString = short.Parse(str.Substring(str.LastIndexOf('-')+1));
                    for (short i = 0; i < numberInString; ++i)
                    {
                        short score = (short)Utility.ParseInteger(data[offset++]);
                        AwayScoreByPeriod.Add(score);
                    }
                }
                // Four home periods and five away periods give 5. If neither subsection is
                // present, both lists are empty and the value is 0.
                NumberofPeriods = (short)Math.Max(HomeScoreByPeriod.Count, AwayScoreByPeriod.Count);
            }

            // Each side's stats are optional: "HSTATS" or "ASTATS" followed by the full
            // NFLGameTeamStats token layout. A missing side keeps its empty default instance.
            if (data[offset] == "boxstats")
            {
                ++offset;
                if (data[offset] == "HSTATS")
                {
                    ++offset;
                    // Replaces the field-initialized instance. The constructor moves offset past
                    // all of the team's tokens, including its player lists, so the ASTATS check
                    // lands on the right token.
                    _HomeStats = new NFLGameTeamStats(data, ref offset); 
                }

                if (data[offset] == "ASTATS")
                {
                    ++offset;
                    _AwayStats = new NFLGameTeamStats(data, ref offset); 
                }
            }
        }

        /// <summary>
        /// Base fields are read first, then the same sequence Save writes. Scores are appended to
        /// the lists and stats are read into the existing _HomeStats and _AwayStats instances.
        /// </summary>
        protected override void Load(BinaryReader reader, string version)
        {
            base.Load(reader, version);
            this.NumberofPeriods = reader.ReadInt16();
            Int32 homeScorecount = reader.ReadInt32();
            for (int i = 0; i < homeScorecount; ++i)
            {
                this.HomeScoreByPeriod.Add(reader.ReadInt16());
            }
            Int32 awayScorecount = reader.ReadInt32();
            for (int i = 0; i < awayScorecount; ++i)
            {
                this.AwayScoreByPeriod.Add(reader.ReadInt16());
            }

            this._HomeStats.Deserialize(reader, version);
            this._AwayStats.Deserialize(reader, version);
        }
        /// <summary>
        /// After the base fields the layout is: Int16 NumberofPeriods, Int32 home count, one Int16
        /// per home score, Int32 away count, one Int16 per away score, home stats, away stats. Load
        /// must read in this same order.
        /// </summary>
        protected override void Save(BinaryWriter writer)
        {
            base.Save(writer);
            writer.Write(this.NumberofPeriods);
            writer.Write(this.HomeScoreByPeriod.Count);
            foreach(short homeScore in this.HomeScoreByPeriod)
            {
                writer.Write(homeScore);
            }
            writer.Write(this.AwayScoreByPeriod.Count);
            foreach(short awayScore in this.AwayScoreByPeriod)
            {
                writer.Write(awayScore);
            }

            this._HomeStats.Serialize(writer);
            this._AwayStats.Serialize(writer);
        }
    }

    /// <summary>
    /// College basketball counterpart of NFLGame with the same score handling and the same Save and
    /// Load layout. It uses the NCAAB team lookup, and its box stats come from NCAABGameTeamStats,
    /// whose token and binary layouts are defined by that type.
    /// </summary>
    public class NCAABGame : Game
    {
        public short NumberofPeriods = 0;
        public List<short> HomeScoreByPeriod = new List<short>();
        public List<short> AwayScoreByPeriod = new List<short>();

        public NCAABGameTeamStats _HomeStats = new NCAABGameTeamStats();
        public NCAABGameTeamStats _AwayStats = new NCAABGameTeamStats();

        /// <summary>
        /// Parameterless form for Load; passes the NCAAB team lookup to the base.
        /// </summary>
        public NCAABGame() : base(SportsCache.NCAABTeamLookup_)
        {
            SportType = "NCAAB";
        }
        /// <summary>
        /// Parsing matches NFLGame: an optional scores section, then an optional boxstats section,
        /// with each marker matched exactly and offset left alone on a mismatch.
        /// </summary>
        public NCAABGame(string[] data, ref int offset) : base(SportsCache.NCAABTeamLookup_, data, ref offset)
        {
            SportType = "NCAAB";
            if (data[offset] == "scores")
            {
                ++offset;
                if (data[offset] == "HSCORES")
                {
                    ++offset;
                    string str = data[offset++];
                    short numberInString = short.Parse(str.Substring(str.LastIndexOf('-')+1));
                    // Each score token goes through Utility.ParseInteger and is cast to short, the
                    // same as the NFL scores.
                    for (short i = 0; i < numberInString; ++i)
                    {
                        short score = (short)Utility.ParseInteger(data[offset++]);
                        HomeScoreByPeriod.Add(score);
                    }
                }
                if (data[offset] == "ASCORES")
                {
                    ++offset;
                    string str = data[offset++];
                    short numberInString = short.Parse(str.Substring(str.LastIndexOf('-')+1));
                    for (short i = 0; i < numberInString; ++i)
                    {
                        short score = (short)Utility.ParseInteger(data[offset++]);
                        AwayScoreByPeriod.Add(score);
                    }
                }
                // The longer of the two score lists sets the period count; 0 when neither list was
                // present.
                NumberofPeriods = (short)Math.Max(HomeScoreByPeriod.Count, AwayScoreByPeriod.Count);
            }

            if (data[offset] == "boxstats")
            {
                ++offset;
                if (data[offset] == "HSTATS")
                {
                    ++offset;
                    // The NCAAB stats constructor must leave offset just past its own tokens for
                    // the ASTATS check that follows to line up.
                    _HomeStats = new NCAABGameTeamStats(data, ref offset); 
                }

                if (data[offset] == "ASTATS")
                {
                    ++offset;
                    _AwayStats = new NCAABGameTeamStats(data, ref offset); 
                }
            }
        }

        /// <summary>
        /// Must stay in step with Save below: base fields, period count, both score lists with
        /// Int32 counts, then home and away stats.
        /// </summary>
        protected override void Load(BinaryReader reader, string version)
        {
            base.Load(reader, version);
            this.NumberofPeriods = reader.ReadInt16();
            Int32 homeScorecount = reader.ReadInt32();
            for (int i = 0; i < homeScorecount; ++i)
            {
                this.HomeScoreByPeriod.Add(reader.ReadInt16());
            }
            Int32 awayScorecount = reader.ReadInt32();
            for (int i = 0; i < awayScorecount; ++i)
            {
                this.AwayScoreByPeriod.Add(reader.ReadInt16());
            }

            this._HomeStats.Deserialize(reader, version);
            this._AwayStats.Deserialize(reader, version);
        }
        /// <summary>
        /// Writes the same sequence as NFLGame.Save, with the NCAAB team stats objects at the end.
        /// </summary>
        protected override void Save(BinaryWriter writer)
        {
            base.Save(writer);
            writer.Write(this.NumberofPeriods);
            writer.Write(this.HomeScoreByPeriod.Count);
            foreach(short homeScore in this.HomeScoreByPeriod)
            {
                writer.Write(homeScore);
            }
            writer.Write(this.AwayScoreByPeriod.Count);
            foreach(short awayScore in this.AwayScoreByPeriod)
            {
                writer.Write(awayScore);
            }

            this._HomeStats.Serialize(writer);
            this._AwayStats.Serialize(writer);
        }
    }
}
