/*
 * Holds one team's standing: a Team resolved through a lookup, plus win and loss totals and text
 * fields, with one subclass per sport adding its own counters. Each of the four subclasses here
 * overrides three hooks, which parse from a token array, read from a binary stream and write to
 * one. Each override calls the base method first, so the team ID leads every record and the
 * remaining fields follow in one fixed order shared by all three hooks. The public Load, Serialize
 * and Deserialize methods only forward to these virtual hooks. The static factories map a sport to
 * its concrete type, so callers can rebuild records without knowing that type.
 */
using System.IO;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Data
{
    /// <summary>
    /// Represents a team's standing
    /// </summary>
    public abstract class StandingBase : ISerializable
    {
        /// <summary>
        /// Returns an empty division-standing instance of the sport's type, ready for Load; a sport
        /// with no case gets null.
        /// </summary>
        public static StandingBase CreateStanding(SportsConstants.Sport sport)
        {
            switch (sport)
            {
                case SportsConstants.Sport.MLB:
                    return new MLBDivisionStanding();
                case SportsConstants.Sport.NBA:
                    return new NBADivisionStanding();
                case SportsConstants.Sport.NFL:
                    return new NFLDivisionStanding();
                case SportsConstants.Sport.NHL:
                    return new NHLDivisionStanding();
                case SportsConstants.Sport.NCAAF:
                    return new NCAAFDivisionStanding();
                case SportsConstants.Sport.NCAAB:
                    return new NCAABDivisionStanding();
                case SportsConstants.Sport.NCAAW:
                    return new NCAAWDivisionStanding();
            }

            return null;
        }

        /// <summary>
        /// Wild-card counterpart of CreateStanding; only MLB, NBA, NFL and NHL have a case, so
        /// NCAAF, NCAAB and NCAAW get null.
        /// </summary>
        public static StandingBase CreateWildCardStanding(SportsConstants.Sport sport)
        {
            switch (sport)
            {
                case SportsConstants.Sport.MLB:
                    return new MLBWildCardStanding();
                case SportsConstants.Sport.NBA:
                    return new NBAWildCardStanding();
                case SportsConstants.Sport.NFL:
                    return new NFLWildCardStanding();
                case SportsConstants.Sport.NHL:
                    return new NHLWildCardStanding();
            }

            return null;
        }

        /// <summary>
        /// Resolves team ID strings to Team objects in both ParseStanding and LoadStanding; each
        /// subclass's parameterless constructor supplies it from SportsCache.
        /// </summary>
        private ISupportTeamLookup _iTeamLookup;

        /// <summary> Team </summary>
        public Team _Team;

        /// <summary> Amount of wins for team </summary>
        public short Wins = 0;

        /// <summary> Amount of losses for team </summary>
        public short Losses = 0;

        /// <summary> Games Behind </summary>
        public string GamesBehind = string.Empty;

        /// <summary> Winning Percentage </summary>
        public string Percentage = string.Empty;

        /// <summary> Team's current streak </summary>
        public string Streak = string.Empty;

        /// <summary> Team's current rank </summary>
        public string Rank = string.Empty;

        /// <summary>
        /// StandingBase Constructor
        /// </summary>
        public StandingBase(ISupportTeamLookup iTeamLookup)
        {
            // Only stored here; no lookup happens until Load runs.
            _iTeamLookup = iTeamLookup;
        }

        #region Parsing

        /// <summary>
        /// Consumes two tokens, an opening token and the team ID; overrides call this first and
        /// then read their own fields from the advanced offset.
        /// </summary>
        protected virtual void ParseStanding(string[] data, ref int offset)
        {
            offset++; // skip opening token
            string teamId = data[offset++];
            // SaveStanding later writes _Team.TeamID, so the Team set here decides which ID is
            // persisted.
            _Team = _iTeamLookup.GetTeam(teamId);
        }

        #endregion Parsing

        #region ISerializable

        /// <summary>
        /// Binary counterpart of ParseStanding: the record starts directly with the team ID string
        /// written by SaveStanding, with no opening token.
        /// </summary>
        protected virtual void LoadStanding(BinaryReader reader)
        {
            _Team = _iTeamLookup.GetTeam(reader.ReadString());
        }

        /// <summary>
        /// Serializes object to writer
        /// </summary>
        /// <param name="writer"></param>
        protected virtual void SaveStanding(BinaryWriter writer)
        {
            // Writes only the ID rather than the Team, so LoadStanding must rebuild the reference
            // through the lookup; _Team has to be set before serializing.
            writer.Write(_Team.TeamID);
        }

        /// <summary>
        /// Loads a StandingBase Object from received string array
        /// </summary>
        /// <param name="data"></param>
        /// <param name="offset">Offset</param>
        public void Load(string[] data, ref int offset)
        {
            // Virtual dispatch runs the most-derived ParseStanding, so the offset advances by the
            // full token count of the concrete type.
            ParseStanding(data, ref offset);
        }

        /// <summary>
        /// Loads a StandingBase Object from reader
        /// </summary>
        /// <param name="reader"></param>
        public void Load(BinaryReader reader)
        {
            // Runs the most-derived LoadStanding, which reads exactly the fields that type's
            // SaveStanding writes.
            LoadStanding(reader);
        }

        /// <summary>
        /// Serializes StandingBase object to writer
        /// </summary>
        /// <param name="writer"></param>
        /// <returns>Successful</returns>
        public bool Serialize(BinaryWriter writer)
        {
            // Returns true on every path that finishes; write failures surface as exceptions from
            // the writer.
            SaveStanding(writer);

            return true;
        }

        /// <summary>
        /// Deserializes StandingBase object from reader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="version">Version</param>
        /// <returns>Successful</returns>
        public bool Deserialize(BinaryReader reader, string version)
        {
            // The version argument is not consulted; the record is read the same way whatever
            // value is passed.
            Load(reader);

            return true;
        }

        #endregion ISerializable
    }

    /// <summary>
    /// An MLB standing parses 14 tokens: an opening token, team ID, Rank, eight counts, then
    /// GamesBehind, Percentage and Streak. Its binary record holds the team ID, Rank, eight Int16
    /// values (16 bytes) and three more strings.
    /// </summary>
    public class MLBDivisionStanding : StandingBase
    {
        public short ConferenceWins = 0;
        public short ConferenceLosses = 0;
        public short HomeWins = 0;
        public short HomeLosses = 0;
        public short RoadWins = 0;
        public short RoadLosses = 0;

        /// <summary>
        /// Passes SportsCache.MLBTeamLookup_, so every MLB standing resolves its team ID through
        /// that lookup.
        /// </summary>
        public MLBDivisionStanding() : base(SportsCache.MLBTeamLookup_) { }

        protected override void ParseStanding(string[] data, ref int offset)
        {
            base.ParseStanding(data, ref offset);

            // Stream order differs from the declaration order above: home and road wins come
            // before home and road losses. LoadStanding and SaveStanding keep this same order.
            Rank = data[offset++];
            Wins = Utility.ParseShort(data[offset++]);
            Losses = Utility.ParseShort(data[offset++]);
            ConferenceWins = Utility.ParseShort(data[offset++]);
            ConferenceLosses = Utility.ParseShort(data[offset++]);
            HomeWins = Utility.ParseShort(data[offset++]);
            RoadWins = Utility.ParseShort(data[offset++]);
            HomeLosses = Utility.ParseShort(data[offset++]);
            RoadLosses = Utility.ParseShort(data[offset++]);
            GamesBehind = data[offset++];
            Percentage = data[offset++];
            Streak = data[offset++];
        }

        /// <summary>
        /// Must read exactly what SaveStanding writes, in the same order and widths: ReadInt16 for
        /// each short and ReadString for each length-prefixed string.
        /// </summary>
        protected override void LoadStanding(BinaryReader reader)
        {
            base.LoadStanding(reader);

            Rank = reader.ReadString();
            Wins = reader.ReadInt16();
            Losses = reader.ReadInt16();
            ConferenceWins = reader.ReadInt16();
            ConferenceLosses = reader.ReadInt16();
            HomeWins = reader.ReadInt16();
            RoadWins = reader.ReadInt16();
            HomeLosses = reader.ReadInt16();
            RoadLosses = reader.ReadInt16();
            GamesBehind = reader.ReadString();
            Percentage = reader.ReadString();
            Streak = reader.ReadString();
        }

        /// <summary>
        /// The base call writes the team ID; then come Rank, the eight shorts and the three
        /// strings, matching LoadStanding.
        /// </summary>
        protected override void SaveStanding(BinaryWriter writer)
        {
            base.SaveStanding(writer);

            writer.Write(Rank);
            writer.Write(Wins);
            writer.Write(Losses);
            writer.Write(ConferenceWins);
            writer.Write(ConferenceLosses);
            writer.Write(HomeWins);
            writer.Write(RoadWins);
            writer.Write(HomeLosses);
            writer.Write(RoadLosses);
            writer.Write(GamesBehind);
            writer.Write(Percentage);
            writer.Write(Streak);
        }
    }

    /// <summary>
    /// An NBA standing has the same layout as MLB plus MostRecent10W and MostRecent10L at the end,
    /// giving 16 tokens when parsed and two more Int16 values in the binary record.
    /// </summary>
    public class NBADivisionStanding : StandingBase
    {
        public short ConferenceWins = 0;
        public short ConferenceLosses = 0;
        public short HomeWins = 0;
        public short HomeLosses = 0;
        public short RoadWins = 0;
        public short RoadLosses = 0;
        public short MostRecent10W = 0;
        public short MostRecent10L = 0;

        public NBADivisionStanding() : base(SportsCache.NBATeamLookup_) { }

        protected override void ParseStanding(string[] data, ref int offset)
        {
            base.ParseStanding(data, ref offset);

            Rank = data[offset++];
            Wins = Utility.ParseShort(data[offset++]);
            Losses = Utility.ParseShort(data[offset++]);
            ConferenceWins = Utility.ParseShort(data[offset++]);
            ConferenceLosses = Utility.ParseShort(data[offset++]);
            HomeWins = Utility.ParseShort(data[offset++]);
            RoadWins = Utility.ParseShort(data[offset++]);
            HomeLosses = Utility.ParseShort(data[offset++]);
            RoadLosses = Utility.ParseShort(data[offset++]);
            GamesBehind = data[offset++];
            Percentage = data[offset++];
            Streak = data[offset++];
            // These two follow Streak in all three hooks; adding them in only one hook would shift
            // every later field and standing.
            MostRecent10W = Utility.ParseShort(data[offset++]);
            MostRecent10L = Utility.ParseShort(data[offset++]);
        }

        /// <summary>
        /// Mirrors SaveStanding field for field, including the two trailing Int16 values.
        /// </summary>
        protected override void LoadStanding(BinaryReader reader)
        {
            base.LoadStanding(reader);

            Rank = reader.ReadString();
            Wins = reader.ReadInt16();
            Losses = reader.ReadInt16();
            ConferenceWins = reader.ReadInt16();
            ConferenceLosses = reader.ReadInt16();
            HomeWins = reader.ReadInt16();
            RoadWins = reader.ReadInt16();
            HomeLosses = reader.ReadInt16();
            RoadLosses = reader.ReadInt16();
            GamesBehind = reader.ReadString();
            Percentage = reader.ReadString();
            Streak = reader.ReadString();
            MostRecent10W = reader.ReadInt16();
            MostRecent10L = reader.ReadInt16();
        }

        protected override void SaveStanding(BinaryWriter writer)
        {
            base.SaveStanding(writer);

            writer.Write(Rank);
            writer.Write(Wins);
            writer.Write(Losses);
            writer.Write(ConferenceWins);
            writer.Write(ConferenceLosses);
            writer.Write(HomeWins);
            writer.Write(RoadWins);
            writer.Write(HomeLosses);
            writer.Write(RoadLosses);
            writer.Write(GamesBehind);
            writer.Write(Percentage);
            writer.Write(Streak);
            writer.Write(MostRecent10W);
            writer.Write(MostRecent10L);
        }
    }

    /// <summary>
    /// An NFL standing parses 19 tokens: an opening token, team ID, Rank, 13 counts, Percentage and
    /// the two points totals. GamesBehind and Streak are neither parsed nor saved, so they keep
    /// their empty-string defaults.
    /// </summary>
    public class NFLDivisionStanding : StandingBase
    {
        public short Ties = 0;
        public short ConferenceWins = 0;
        public short ConferenceLosses = 0;
        public short ConferenceOpponentWins = 0;
        public short ConferenceOpponentLosses = 0;
        public short DivisionWins = 0;
        public short DivisionLosses = 0;
        public short HomeWins = 0;
        public short HomeLosses = 0;
        public short RoadWins = 0;
        public short RoadLosses = 0;
        public short PointsFor = 0;
        public short PointsAgainst = 0;

        public NFLDivisionStanding() : base(SportsCache.NFLTeamLookup_) { }

        protected override void ParseStanding(string[] data, ref int offset)
        {
            base.ParseStanding(data, ref offset);

            Rank = data[offset++];
            Wins = Utility.ParseShort(data[offset++]);
            Losses = Utility.ParseShort(data[offset++]);
            // Ties sits right after Losses; Percentage is the only string after Rank and falls
            // between RoadLosses and PointsFor in every format.
            Ties = Utility.ParseShort(data[offset++]);
            ConferenceWins = Utility.ParseShort(data[offset++]);
            ConferenceLosses = Utility.ParseShort(data[offset++]);
            ConferenceOpponentWins = Utility.ParseShort(data[offset++]);
            ConferenceOpponentLosses = Utility.ParseShort(data[offset++]);
            DivisionWins = Utility.ParseShort(data[offset++]);
            DivisionLosses = Utility.ParseShort(data[offset++]);
            HomeWins = Utility.ParseShort(data[offset++]);
            RoadWins = Utility.ParseShort(data[offset++]);
            HomeLosses = Utility.ParseShort(data[offset++]);
            RoadLosses = Utility.ParseShort(data[offset++]);
            Percentage = data[offset++];
            // The points totals are shorts, so each is written with writer.Write(short) as two
            // bytes and read back with ReadInt16.
            PointsFor = Utility.ParseShort(data[offset++]);
            PointsAgainst = Utility.ParseShort(data[offset++]);
        }

        /// <summary>
        /// Reads the team ID, Rank, 13 Int16 values, Percentage, then two Int16 values, the exact
        /// sequence SaveStanding writes.
        /// </summary>
        protected override void LoadStanding(BinaryReader reader)
        {
            base.LoadStanding(reader);

            Rank = reader.ReadString();
            Wins = reader.ReadInt16();
            Losses = reader.ReadInt16();
            Ties = reader.ReadInt16();
            ConferenceWins = reader.ReadInt16();
            ConferenceLosses = reader.ReadInt16();
            ConferenceOpponentWins = reader.ReadInt16();
            ConferenceOpponentLosses = reader.ReadInt16();
            DivisionWins = reader.ReadInt16();
            DivisionLosses = reader.ReadInt16();
            HomeWins = reader.ReadInt16();
            RoadWins = reader.ReadInt16();
            HomeLosses = reader.ReadInt16();
            RoadLosses = reader.ReadInt16();
            Percentage = reader.ReadString();
            PointsFor = reader.ReadInt16();
            PointsAgainst = reader.ReadInt16();
        }

        /// <summary>
        /// Any field added here must be added at the same position in ParseStanding and
        /// LoadStanding to keep the three formats aligned.
        /// </summary>
        protected override void SaveStanding(BinaryWriter writer)
        {
            base.SaveStanding(writer);

            writer.Write(Rank);
            writer.Write(Wins);
            writer.Write(Losses);
            writer.Write(Ties);
            writer.Write(ConferenceWins);
            writer.Write(ConferenceLosses);
            writer.Write(ConferenceOpponentWins);
            writer.Write(ConferenceOpponentLosses);
            writer.Write(DivisionWins);
            writer.Write(DivisionLosses);
            writer.Write(HomeWins);
            writer.Write(RoadWins);
            writer.Write(HomeLosses);
            writer.Write(RoadLosses);
            writer.Write(Percentage);
            writer.Write(PointsFor);
            writer.Write(PointsAgainst);
        }
    }

    /// <summary>
    /// An NHL standing parses 19 tokens: an opening token, team ID, Rank and 16 short counts.
    /// GamesBehind, Percentage and Streak are never read or written and stay empty.
    /// </summary>
    public class NHLDivisionStanding : StandingBase
    {
        public short Ties = 0;
        public short StandingPoints = 0;
        public short DivisionWins = 0;
        public short DivisionLosses = 0;
        public short HomeWins = 0;
        public short HomeLosses = 0;
        public short RoadWins = 0;
        public short RoadLosses = 0;
        public short OverTimeHomeLosses = 0;
        public short OverTimeAwayLosses = 0;
        public short OverTimeLosses = 0;
        public short OverTimeDivisionLosses = 0;
        public short PointsFor = 0;
        public short PointsAgainst = 0;

        public NHLDivisionStanding() : base(SportsCache.NHLTeamLookup_) { }

        protected override void ParseStanding(string[] data, ref int offset)
        {
            base.ParseStanding(data, ref offset);

            Rank = data[offset++];
            Wins = Utility.ParseShort(data[offset++]);
            Losses = Utility.ParseShort(data[offset++]);
            Ties = Utility.ParseShort(data[offset++]);
            // StandingPoints follows Ties, and the four overtime counts come after the home and
            // road totals in every format.
            StandingPoints = Utility.ParseShort(data[offset++]);
            DivisionWins = Utility.ParseShort(data[offset++]);
            DivisionLosses = Utility.ParseShort(data[offset++]);
            HomeWins = Utility.ParseShort(data[offset++]);
            RoadWins = Utility.ParseShort(data[offset++]);
            HomeLosses = Utility.ParseShort(data[offset++]);
            RoadLosses = Utility.ParseShort(data[offset++]);
            OverTimeHomeLosses = Utility.ParseShort(data[offset++]);
            OverTimeAwayLosses = Utility.ParseShort(data[offset++]);
            OverTimeLosses = Utility.ParseShort(data[offset++]);
            OverTimeDivisionLosses = Utility.ParseShort(data[offset++]);
            PointsFor = Utility.ParseShort(data[offset++]);
            PointsAgainst = Utility.ParseShort(data[offset++]);
        }

        /// <summary>
        /// Reads the team ID, Rank and then 16 Int16 values in the same order ParseStanding assigns
        /// them.
        /// </summary>
        protected override void LoadStanding(BinaryReader reader)
        {
            base.LoadStanding(reader);

            Rank = reader.ReadString();
            Wins = reader.ReadInt16();
            Losses = reader.ReadInt16();
            Ties = reader.ReadInt16();
            StandingPoints = reader.ReadInt16();
            DivisionWins = reader.ReadInt16();
            DivisionLosses = reader.ReadInt16();
            HomeWins = reader.ReadInt16();
            RoadWins = reader.ReadInt16();
            HomeLosses = reader.ReadInt16();
            RoadLosses = reader.ReadInt16();
            OverTimeHomeLosses = reader.ReadInt16();
            OverTimeAwayLosses = reader.ReadInt16();
            OverTimeLosses = reader.ReadInt16();
            OverTimeDivisionLosses = reader.ReadInt16();
            PointsFor = reader.ReadInt16();
            PointsAgainst = reader.ReadInt16();
        }

        /// <summary>
        /// Team ID and Rank are the only strings in this record; the other 16 values are Int16, 32
        /// bytes in all.
        /// </summary>
        protected override void SaveStanding(BinaryWriter writer)
        {
            base.SaveStanding(writer);

            writer.Write(Rank);
            writer.Write(Wins);
            writer.Write(Losses);
            writer.Write(Ties);
            writer.Write(StandingPoints);
            writer.Write(DivisionWins);
            writer.Write(DivisionLosses);
            writer.Write(HomeWins);
            writer.Write(RoadWins);
            writer.Write(HomeLosses);
            writer.Write(RoadLosses);
            writer.Write(OverTimeHomeLosses);
            writer.Write(OverTimeAwayLosses);
            writer.Write(OverTimeLosses);
            writer.Write(OverTimeDivisionLosses);
            writer.Write(PointsFor);
            writer.Write(PointsAgainst);
        }
    }
}
