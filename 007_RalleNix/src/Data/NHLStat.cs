/*
 * Parses hockey game data from a flat token array and stores it in binary. NHLGame lets its base
 * class read the game header, then reads optional score and box-stat sections found by marker
 * tokens. Each side's box stats go to NHLGameTeamStats, which reads team totals and then three
 * counted lists of NHLPenalty, NHLPlayerStats and NHLGoalTenderStats records. Every parsing
 * constructor shares one ref offset and leaves it past what it consumed, so records are read
 * strictly one after another. In binary form each type writes and reads its fields in one fixed
 * order, and each list is prefixed by an Int32 count.
 */
using System;
using System.Collections.Generic;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
    public class NHLPenalty : ISerializable
    {
        public string LastName = String.Empty;
        public string FirstName = String.Empty;
        public string TimeElapsed = String.Empty;
        public string Period = String.Empty;
        public string PenaltyName = String.Empty;
        public string PenaltyLevel = String.Empty;

        /// <summary>
        /// Skips the token at offset, then reads six text tokens, so offset ends 7 past its entry
        /// value. All fields, time and period included, stay as strings.
        /// </summary>
        public NHLPenalty (string[] data, ref int offset)
        {
            offset++;

            LastName = data[offset++];
            FirstName = data[offset++];
            TimeElapsed = data[offset++];
            Period = data[offset++];
            PenaltyName = data[offset++];
            PenaltyLevel = data[offset++];
        }

        public NHLPenalty ()
        {
        }

        #region ISerializable Members

        public bool Serialize (System.IO.BinaryWriter writer)
        {
            writer.Write (LastName);
            writer.Write (FirstName);
            writer.Write (TimeElapsed);
            writer.Write (Period);
            writer.Write (PenaltyName);
            writer.Write (PenaltyLevel);

            return true;
        }

        public bool Deserialize (System.IO.BinaryReader reader, string version)
        {
            LastName = reader.ReadString ();
            FirstName = reader.ReadString ();
            TimeElapsed = reader.ReadString ();
            Period = reader.ReadString ();
            PenaltyName = reader.ReadString ();
            PenaltyLevel = reader.ReadString ();

            return true;
        }

        #endregion
    }

    public class NHLGameTeamStats : ISerializable
    {
        public short PowerPlayGoals;
        public short PowerPlays;
        public short FirstPeriodShots;
        public short SecondPeriodShots;
        public short ThirdPeriodShots;

        /// <summary>
        /// Holds the penalty count taken from the token stream, kept apart from Penalties. Both
        /// values are written to the binary form.
        /// </summary>
        public short NumberOfPenalties;
        public List<NHLPenalty> Penalties = new List<NHLPenalty> ();
        public List<NHLPlayerStats> PlayerStats = new List<NHLPlayerStats> ();
        public List<NHLGoalTenderStats> GoalTenderStats = new List<NHLGoalTenderStats> ();

        public NHLGameTeamStats ()
        {
        }

        /// <summary>
        /// Unlike the record constructors, this one skips no leading token: the five totals start
        /// right at offset. Three groups follow, each a count token and then that many records, in
        /// the order penalties, skaters, goaltenders.
        /// </summary>
        public NHLGameTeamStats (string[] data, ref int offset)
        {
            PowerPlayGoals = (short) Utility.ParseInteger (data[offset++]);
            PowerPlays = (short) Utility.ParseInteger (data[offset++]);
            FirstPeriodShots = (short) Utility.ParseInteger (data[offset++]);
            SecondPeriodShots = (short) Utility.ParseInteger (data[offset++]);
            ThirdPeriodShots = (short) Utility.ParseInteger (data[offset++]);

            string lineScore = data[offset++];
            // short.Parse reads the text after the last hyphen, so a token ending in "-3" gives 3
            // penalties. Non-numeric text throws FormatException, a value outside short's range
            // throws OverflowException, and a negative count reads no records.
            NumberOfPenalties = short.Parse (lineScore.Substring (lineScore.LastIndexOf ("-") + 1));
            for (short i = 0; i < NumberOfPenalties; i++) {
                NHLPenalty temp = new NHLPenalty (data, ref offset);
                Penalties.Add (temp);
            }

            lineScore = data[offset++];
            // The skater and goaltender groups use the same count format, and numPlayers is reused
            // for both.
            short numPlayers = short.Parse (lineScore.Substring (lineScore.LastIndexOf ("-") + 1));
            for (short i = 0; i < numPlayers; i++) {
                NHLPlayerStats tempStats = new NHLPlayerStats (data, ref offset);
                PlayerStats.Add (tempStats);
            }

            lineScore = data[offset++];
            numPlayers = short.Parse (lineScore.Substring (lineScore.LastIndexOf ("-") + 1));
            for (short i = 0; i < numPlayers; i++) {
                NHLGoalTenderStats tempStats = new NHLGoalTenderStats (data, ref offset);
                GoalTenderStats.Add (tempStats);
            }
        }

        #region ISerializable Members

        public bool Serialize (System.IO.BinaryWriter writer)
        {
            writer.Write (PowerPlayGoals);
            writer.Write (PowerPlays);
            writer.Write (FirstPeriodShots);
            writer.Write (SecondPeriodShots);
            writer.Write (ThirdPeriodShots);

            // Writes NumberOfPenalties as an Int16 and then the list's Int32 count. Deserialize
            // reads both in this order and takes the record count from the second.
            writer.Write (NumberOfPenalties);
            writer.Write (Penalties.Count);
            foreach (NHLPenalty temp in Penalties) {
                temp.Serialize (writer);
            }

            writer.Write (PlayerStats.Count);
            foreach (NHLPlayerStats temp in PlayerStats) {
                temp.Serialize (writer);
            }

            writer.Write (GoalTenderStats.Count);
            foreach (NHLGoalTenderStats temp in GoalTenderStats) {
                temp.Serialize (writer);
            }

            return true;
        }

        /// <summary>
        /// Appends to the three lists rather than replacing them, so it expects a fresh instance.
        /// NHLGame.Load calls it on the instances created by its field initialisers.
        /// </summary>
        public bool Deserialize (System.IO.BinaryReader reader, string version)
        {
            PowerPlayGoals = reader.ReadInt16 ();
            PowerPlays = reader.ReadInt16 ();
            FirstPeriodShots = reader.ReadInt16 ();
            SecondPeriodShots = reader.ReadInt16 ();
            ThirdPeriodShots = reader.ReadInt16 ();

            NumberOfPenalties = reader.ReadInt16 ();
            int totalItems = reader.ReadInt32 ();
            for (int i = 0; i < totalItems; i++) {
                NHLPenalty temp = new NHLPenalty ();
                temp.Deserialize (reader, version);
                Penalties.Add (temp);
            }

            totalItems = reader.ReadInt32 ();
            for (int i = 0; i < totalItems; i++) {
                NHLPlayerStats temp = new NHLPlayerStats ();
                temp.Deserialize (reader, version);
                PlayerStats.Add (temp);
            }

            totalItems = reader.ReadInt32 ();
            for (int i = 0; i < totalItems; i++) {
                NHLGoalTenderStats temp = new NHLGoalTenderStats ();
                temp.Deserialize (reader, version);
                GoalTenderStats.Add (temp);
            }

            return true;
        }
        #endregion
    }

    public class NHLPlayerStats : ISerializable
    {
        public string FirstName = String.Empty;
        public string LastName = String.Empty;
        public short Goals;

        /// <summary>
        /// Skips the token at offset, then reads last name, first name and goals, leaving offset 4
        /// past its entry. The binary form puts the first name before the last.
        /// </summary>
        public NHLPlayerStats (string[] data, ref int offset)
        {
            offset++;

            LastName = data[offset++];
            FirstName = data[offset++];
            Goals = (short) Utility.ParseInteger (data[offset++]);
        }

        public NHLPlayerStats ()
        {
        }

        #region ISerializable Members

        public bool Serialize (System.IO.BinaryWriter writer)
        {
            writer.Write (FirstName);
            writer.Write (LastName);
            writer.Write (Goals);

            return true;
        }

        public bool Deserialize (System.IO.BinaryReader reader, string version)
        {
            FirstName = reader.ReadString ();
            LastName = reader.ReadString ();
            Goals = reader.ReadInt16 ();

            return true;
        }

        #endregion
    }

    public class NHLGoalTenderStats : ISerializable
    {
        public string FirstName = String.Empty;
        public string LastName = String.Empty;

        public short Saves;

        /// <summary>
        /// Reads the same token layout as NHLPlayerStats, one skipped token and three read, with
        /// saves in place of goals.
        /// </summary>
        public NHLGoalTenderStats (string[] data, ref int offset)
        {
            offset++;

            LastName = data[offset++];
            FirstName = data[offset++];
            Saves = (short) Utility.ParseInteger (data[offset++]);
        }

        public NHLGoalTenderStats ()
        {
        }

        #region ISerializable Members

        public bool Serialize (System.IO.BinaryWriter writer)
        {
            writer.Write (FirstName);
            writer.Write (LastName);
            writer.Write (Saves);

            return true;
        }

        public bool Deserialize (System.IO.BinaryReader reader, string version)
        {
            FirstName = reader.ReadString ();
            LastName = reader.ReadString ();
            Saves = reader.ReadInt16 ();

            return true;
        }

        #endregion
    }

    public class NHLGame : Game
    {
        public short NumberofPeriods;

        public List<short> HomeScoreByPeriod = new System.Collections.Generic.List<short> ();
        public List<short> AwayScoreByPeriod = new System.Collections.Generic.List<short> ();

        public NHLGameTeamStats _HomeStats = new NHLGameTeamStats ();
        public NHLGameTeamStats _AwayStats = new NHLGameTeamStats ();

        public NHLGame ()
            : base (SportsCache.NHLTeamLookup_)
        {
            SportType = "NHL";
        }

        /// <summary>
        /// Follows the same section layout as NBAGame: an optional "scores" section with "HSCORES"
        /// and "ASCORES" lists, then an optional "boxstats" section with "HSTATS" and "ASTATS".
        /// Sections that are absent or out of order are left unread, and their fields keep their
        /// defaults.
        /// </summary>
        public NHLGame (string[] data, ref int offset)
            : base (SportsCache.NHLTeamLookup_, data, ref offset)
        {
            SportType = "NHL";

            if (data[offset] == "scores") {
                offset++;
                string scoreLine;
                short n, i, j;

                if (data[offset].Equals ("HSCORES")) {
                    offset++;
                    scoreLine = data[offset++];
                    // The per-side count is the text after the last hyphen in the count token and
                    // is parsed with Utility.ParseShort. Each score is parsed as an int and cast
                    // to short.
                    n = Utility.ParseShort (scoreLine.Substring (scoreLine.LastIndexOf ("-") + 1));
                    for (i = 0; i < n; i++) {
                        j = (short) Utility.ParseInteger (data[offset++]);
                        HomeScoreByPeriod.Add (j);
                    }
                }

                if (data[offset].Equals ("ASCORES")) {
                    offset++;
                    scoreLine = data[offset++];
                    n = Utility.ParseShort (scoreLine.Substring (scoreLine.LastIndexOf ("-") + 1));
                    for (i = 0; i < n; i++) {
                        j = (short) Utility.ParseInteger (data[offset++]);
                        AwayScoreByPeriod.Add (j);
                    }
                }

                // The longer list sets the period count, so 3 home and 4 away scores give 4.
                NumberofPeriods = (short) Math.Max (HomeScoreByPeriod.Count, AwayScoreByPeriod.Count);
            }

            if (data[offset] == "boxstats") {
                offset++;
                if (data[offset] == "HSTATS") {
                    offset++;
                    _HomeStats = new NHLGameTeamStats (data, ref offset);
                }
                if (data[offset] == "ASTATS") {
                    offset++;
                    _AwayStats = new NHLGameTeamStats (data, ref offset);
                }
            }
        }

        #region Serialization Methods
        /// <summary>
        /// Base data comes first, then the fields in Save's order. The lists are appended to, and
        /// NumberofPeriods is taken as stored.
        /// </summary>
        protected override void Load (System.IO.BinaryReader reader, string version)
        {
            base.Load (reader, version);
            NumberofPeriods = reader.ReadInt16 ();

            int totalItems = reader.ReadInt32 ();
            for (int i = 0; i < totalItems; i++) {
                HomeScoreByPeriod.Add (reader.ReadInt16 ());
            }

            totalItems = reader.ReadInt32 ();
            for (int i = 0; i < totalItems; i++) {
                AwayScoreByPeriod.Add (reader.ReadInt16 ());
            }

            _HomeStats.Deserialize (reader, version);
            _AwayStats.Deserialize (reader, version);
        }

        /// <summary>
        /// Mirrors Load: the period count, each score list as an Int32 count plus 2-byte values,
        /// then the home and away team stats.
        /// </summary>
        protected override void Save (System.IO.BinaryWriter writer)
        {
            base.Save (writer);
            writer.Write (NumberofPeriods);

            writer.Write (HomeScoreByPeriod.Count);
            foreach (short temp in HomeScoreByPeriod) {
                writer.Write (temp);
            }

            writer.Write (AwayScoreByPeriod.Count);
            foreach (short temp in AwayScoreByPeriod) {
                writer.Write (temp);
            }

            _HomeStats.Serialize (writer);
            _AwayStats.Serialize (writer);
        }
        #endregion
    }
}
