/*
 * Parses basketball player and game data from a flat token array and persists it in binary.
 * NBAPlayerStats reads one player's line through a shared ref cursor, and its Serialize and
 * Deserialize write and read it. NBAGame lets its base class consume the game header from the same
 * array, then picks up optional per-period score lists and per-team box stats, each section found
 * by a marker token. Its Save and Load extend the base class's binary form, base data first, so
 * both overrides must keep the same sequence.
 */
using System;
using System.Collections.Generic;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
    public class NBAPlayerStats : ISerializable
    {
        public string FirstName = String.Empty;
        public string LastName = String.Empty;
        public short Assists;
        public short Blocks;
        public short FGA;
        public short FGM;
        public short FTA;
        public short FTM;
        public short PF;
        public short PointsScored;
        public short DefRebounds;
        public short OffRebounds;
        public short TotalRebounds;
        public short Steals;
        public short ThreePtAttempts;
        public short ThreePtMade;
        public short Turnovers;

        public NBAPlayerStats ()
        {
        }

        /// <summary>
        /// Skips the token at offset, then consumes 17 tokens, leaving offset 18 past its entry
        /// value for the next record. The tokens give the last name before the first, while the
        /// binary form stores the first name before the last.
        /// </summary>
        public NBAPlayerStats (string[] data, ref int offset)
        {
            offset++;

            LastName = data[offset++];
            FirstName = data[offset++];
            Assists = (short) Utility.ParseInteger (data[offset++]);
            Blocks = (short) Utility.ParseInteger (data[offset++]);
            FGA = (short) Utility.ParseInteger (data[offset++]);
            FGM = (short) Utility.ParseInteger (data[offset++]);
            FTA = (short) Utility.ParseInteger (data[offset++]);
            FTM = (short) Utility.ParseInteger (data[offset++]);
            PF = (short) Utility.ParseInteger (data[offset++]);
            PointsScored = (short) Utility.ParseInteger (data[offset++]);
            DefRebounds = (short) Utility.ParseInteger (data[offset++]);
            OffRebounds = (short) Utility.ParseInteger (data[offset++]);
            // Taken from its own token, not computed from the offensive and defensive counts.
            TotalRebounds = (short) Utility.ParseInteger (data[offset++]);
            Steals = (short) Utility.ParseInteger (data[offset++]);
            ThreePtAttempts = (short) Utility.ParseInteger (data[offset++]);
            ThreePtMade = (short) Utility.ParseInteger (data[offset++]);
            Turnovers = (short) Utility.ParseInteger (data[offset++]);
        }

        #region ISerializable Members

        /// <summary>
        /// The field order here must match Deserialize exactly, because the stream has no tags. The
        /// result is always true.
        /// </summary>
        public bool Serialize (System.IO.BinaryWriter writer)
        {
            writer.Write (FirstName);
            writer.Write (LastName);

            writer.Write (Assists);
            writer.Write (Blocks);

            writer.Write (FGA);
            writer.Write (FGM);

            writer.Write (FTA);
            writer.Write (FTM);

            writer.Write (PF);
            writer.Write (PointsScored);
            writer.Write (DefRebounds);
            writer.Write (OffRebounds);
            writer.Write (TotalRebounds);
            writer.Write (Steals);
            writer.Write (ThreePtAttempts);
            writer.Write (ThreePtMade);
            writer.Write (Turnovers);

            return true;
        }

        public bool Deserialize (System.IO.BinaryReader reader, string version)
        {
            FirstName = reader.ReadString ();
            LastName = reader.ReadString ();

            Assists = reader.ReadInt16 ();
            Blocks = reader.ReadInt16 ();

            FGA = reader.ReadInt16 ();
            FGM = reader.ReadInt16 ();

            FTA = reader.ReadInt16 ();
            FTM = reader.ReadInt16 ();

            PF = reader.ReadInt16 ();
            PointsScored = reader.ReadInt16 ();
            DefRebounds = reader.ReadInt16 ();
            OffRebounds = reader.ReadInt16 ();
            TotalRebounds = reader.ReadInt16 ();
            Steals = reader.ReadInt16 ();
            ThreePtAttempts = reader.ReadInt16 ();
            ThreePtMade = reader.ReadInt16 ();
            Turnovers = reader.ReadInt16 ();

            return true;
        }

        #endregion
    }

    public class NBAGame : Game
    {
        public short NumberofPeriods;
        public List<short> HomeScoreByPeriod = new System.Collections.Generic.List<short> ();
        public List<short> AwayScoreByPeriod = new System.Collections.Generic.List<short> ();

        public NBAGameTeamStats _HomeStats = new NBAGameTeamStats ();
        public NBAGameTeamStats _AwayStats = new NBAGameTeamStats ();

        public NBAGame ()
            : base (SportsCache.NBATeamLookup_)
        {
            SportType = "NBA";
        }

        /// <summary>
        /// After the base header the tokens are expected in this order, each part optional:
        /// "scores", then "HSCORES" with a count token and that many home scores, then "ASCORES"
        /// likewise, then "boxstats" with "HSTATS" and "ASTATS" sections. A marker that is absent
        /// or out of order is not consumed, which leaves the matching list empty or the default
        /// stats object in place.
        /// </summary>
        public NBAGame (string[] data, ref int offset)
            : base (SportsCache.NBATeamLookup_, data, ref offset)
        {
            SportType = "NBA";

            if (data[offset] == "scores") {
                offset++;
                string scoreLine;
                int n;
                short i, j;

                if (data[offset] == "HSCORES") {
                    offset++;
                    scoreLine = data[offset++];
                    // The count is the text after the last hyphen in the count token: a token
                    // ending in "-4" gives 4, and four score tokens are then read. With no hyphen,
                    // LastIndexOf returns -1, so the whole token is parsed.
                    n = Utility.ParseInteger (scoreLine.Substring (scoreLine.LastIndexOf ("-") + 1));
                    for (i = 0; i < n; i++) {
                        j = (short) Utility.ParseInteger (data[offset++]);
                        HomeScoreByPeriod.Add (j);
                    }
                }

                if (data[offset] == "ASCORES") {
                    offset++;
                    scoreLine = data[offset++];
                    n = Utility.ParseInteger (scoreLine.Substring (scoreLine.LastIndexOf ("-") + 1));
                    for (i = 0; i < n; i++) {
                        j = (short) Utility.ParseInteger (data[offset++]);
                        AwayScoreByPeriod.Add (j);
                    }
                }

                // The longer list sets the period count, so 4 home and 5 away scores give 5. When
                // no scores are read, the count stays 0.
                NumberofPeriods = (short) Math.Max (HomeScoreByPeriod.Count, AwayScoreByPeriod.Count);
            }

            if (data[offset] == "boxstats") {
                offset++;
                if (data[offset] == "HSTATS") {
                    offset++;
                    _HomeStats = new NBAGameTeamStats (data, ref offset);
                }
                if (data[offset] == "ASTATS") {
                    offset++;
                    _AwayStats = new NBAGameTeamStats (data, ref offset);
                }
            }
        }

        #region Serialization Methods
        /// <summary>
        /// Reads the base class's data first, then this class's fields in the order Save writes
        /// them. The lists are appended to, so loading into an instance that already holds scores
        /// adds to them. NumberofPeriods is taken as stored rather than recomputed from the list
        /// lengths.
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

        protected override void Save (System.IO.BinaryWriter writer)
        {
            base.Save (writer);
            writer.Write (NumberofPeriods);

            // Each list is written as an Int32 count followed by that many 2-byte values, which is
            // the shape Load's loops read.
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
