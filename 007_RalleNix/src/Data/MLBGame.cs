/*
 * Parses a baseball game, its inning scores and each team's box score from a flat token array, and
 * stores them in binary form. Every parsing constructor takes the array with a ref offset and
 * moves it past the tokens it reads. MLBGame therefore passes one cursor through the base Game
 * parse, then to MLBGameTeamStats, which passes it on to each MLBPlayerStats and MLBPitcherStats;
 * a wrong count anywhere shifts every field read after it. On the binary side, Save and Serialize
 * write fields in the order that Load and Deserialize read them, with each list preceded by its
 * Int32 count.
 */
using System;
using System.Collections.Generic;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
    /// <summary>
    /// One pitcher's line: a skipped leading entry, last name, first name, innings pitched (kept as
    /// feed text, e.g. "6.2"), hits, runs, earned runs, walks and strikeouts.
    /// </summary>
    public class MLBPitcherStats : ISerializable
    {
        public string LastName = String.Empty;
        public string FirstName = String.Empty;
        public string InningsPitched = String.Empty;
        public short Hits;
        public short RunsAllowed;
        public short EarnedRuns;
        public short Walks;
        public short StikeOuts;

        public MLBPitcherStats ()
        {
        }

        /// <summary>
        /// Consumes nine tokens: the skipped one, three names and five counts. An offset of 10 on
        /// entry is 19 on return, and the caller reads the next line from there.
        /// </summary>
        public MLBPitcherStats (string[] data, ref int offset)
        {
            offset++;

            LastName = data[offset++];
            FirstName = data[offset++];
            InningsPitched = data[offset++];
            // The parsed value is cast to short; in the default unchecked context a value over
            // 32767 wraps instead of failing.
            Hits = (short) Utility.ParseInteger (data[offset++]);
            RunsAllowed = (short) Utility.ParseInteger (data[offset++]);
            EarnedRuns = (short) Utility.ParseInteger (data[offset++]);
            Walks = (short) Utility.ParseInteger (data[offset++]);
            StikeOuts = (short) Utility.ParseInteger (data[offset++]);
        }

        #region ISerializable Members

        /// <summary>
        /// Writes eight fields, not nine. The skipped entry is not kept, so this binary layout and
        /// the token layout differ by one.
        /// </summary>
        public bool Serialize (System.IO.BinaryWriter writer)
        {
            writer.Write (LastName);
            writer.Write (FirstName);
            writer.Write (InningsPitched);
            writer.Write (Hits);
            writer.Write (RunsAllowed);
            writer.Write (EarnedRuns);
            writer.Write (Walks);
            writer.Write (StikeOuts);

            return true;
        }

        public bool Deserialize (System.IO.BinaryReader reader, string version)
        {
            LastName = reader.ReadString ();
            FirstName = reader.ReadString ();
            InningsPitched = reader.ReadString ();
            Hits = reader.ReadInt16 ();
            RunsAllowed = reader.ReadInt16 ();
            EarnedRuns = reader.ReadInt16 ();
            Walks = reader.ReadInt16 ();
            StikeOuts = reader.ReadInt16 ();

            return true;
        }
        #endregion
    }

    /// <summary>
    /// One team's baseball box score: six totals, then a "players-N" entry with N batter lines and
    /// a "pitchers-N" entry with N pitcher lines.
    /// </summary>
    public class MLBGameTeamStats : ISerializable
    {
        public short AtBats;
        public short Errors;
        public short Hits;
        public short LeftOnBase;
        public short RBI;
        public short RunsScored;
        public List<MLBPlayerStats> PlayerStats = new List<MLBPlayerStats> ();
        public List<MLBPitcherStats> PitcherStats = new List<MLBPitcherStats> ();

        public MLBGameTeamStats ()
        {
        }

        public MLBGameTeamStats (string[] data, ref int offset)
        {
            // The six totals are read by position only, so their order here fixes which token
            // lands in which field.
            AtBats = (short) Utility.ParseInteger (data[offset++]);
            Errors = (short) Utility.ParseInteger (data[offset++]);
            Hits = (short) Utility.ParseInteger (data[offset++]);
            LeftOnBase = (short) Utility.ParseInteger (data[offset++]);
            RBI = (short) Utility.ParseInteger (data[offset++]);
            RunsScored = (short) Utility.ParseInteger (data[offset++]);

            // Each count is the text after the last '-' of its entry.
            string key = data[offset++];
            // For "players-12" the last '-' is at index 7, Substring(8) gives "12", and twelve
            // batter lines follow. With no '-', LastIndexOf returns -1 and the whole entry is
            // parsed.
            int n = Utility.ParseInteger (key.Substring (key.LastIndexOf ("-") + 1));
            for (int i = 0; i < n; i++) {
                // offset goes by ref, so whatever each MLBPlayerStats constructor consumes also
                // moves this cursor, and the pitchers entry is read where the last batter ended.
                PlayerStats.Add (new MLBPlayerStats (data, ref offset));
            }

            // The key's text is not checked; whatever token follows the batters is taken as the
            // pitcher count entry.
            key = data[offset++];
            n = Utility.ParseInteger (key.Substring (key.LastIndexOf ("-") + 1));
            for (int i = 0; i < n; i++) {
                PitcherStats.Add (new MLBPitcherStats (data, ref offset));
            }
        }

        public bool Serialize (System.IO.BinaryWriter writer)
        {
            writer.Write (AtBats);
            writer.Write (Errors);
            writer.Write (Hits);
            writer.Write (LeftOnBase);
            writer.Write (RBI);
            writer.Write (RunsScored);

            // List counts are written as Int32 while the totals are Int16, and Deserialize reads
            // them back with ReadInt32 and ReadInt16 to match.
            writer.Write (PlayerStats.Count);
            foreach (MLBPlayerStats ps in PlayerStats) {
                ps.Serialize (writer);
            }
            writer.Write (PitcherStats.Count);
            foreach (MLBPitcherStats ps in PitcherStats) {
                ps.Serialize (writer);
            }
            return true;
        }

        /// <summary>
        /// Appends to the lists, so call this on a fresh instance.
        /// </summary>
        public bool Deserialize (System.IO.BinaryReader reader, string version)
        {
            AtBats = reader.ReadInt16 ();
            Errors = reader.ReadInt16 ();
            Hits = reader.ReadInt16 ();
            LeftOnBase = reader.ReadInt16 ();
            RBI = reader.ReadInt16 ();
            RunsScored = reader.ReadInt16 ();

            int n = reader.ReadInt32 ();
            for (int i = 0; i < n; i++) {
                MLBPlayerStats ps = new MLBPlayerStats ();
                ps.Deserialize (reader, version);
                PlayerStats.Add (ps);
            }
            n = reader.ReadInt32 ();
            for (int i = 0; i < n; i++) {
                MLBPitcherStats ps = new MLBPitcherStats ();
                ps.Deserialize (reader, version);
                PitcherStats.Add (ps);
            }
            return true;
        }
    }

    /// <summary>
    /// A baseball game with the same layout as NBAGame: the shared Game data, an optional "scores"
    /// section (HSCORES, ASCORES: runs by inning) and an optional "boxstats" section (HSTATS,
    /// ASTATS).
    /// </summary>
    public class MLBGame : Game
    {
        /// <summary>
        /// Stays 0 when the tokens have no scores section; otherwise it is set to the longer of the
        /// two inning lists.
        /// </summary>
        public short NumberofPeriods;
        public List<short> HomeScoreByPeriod = new List<short> ();
        public List<short> AwayScoreByPeriod = new List<short> ();

        public MLBGameTeamStats _HomeStats = new MLBGameTeamStats ();
        public MLBGameTeamStats _AwayStats = new MLBGameTeamStats ();

        /// <summary>
        /// Leaves both inning lists empty and both stats objects zeroed, ready for Load, which
        /// appends to the lists rather than clearing them.
        /// </summary>
        public MLBGame ()
            : base (SportsCache.MLBTeamLookup_)
        {
            SportType = "MLB";
        }

        public MLBGame (string[] data, ref int offset)
            : base (SportsCache.MLBTeamLookup_, data, ref offset)
        {
            SportType = "MLB";

            // Each optional section is recognised only by its marker at the current offset. When a
            // section is absent, offset does not move, so the next check sees the same token.
            if (data[offset] == "scores") {
                offset++;
                string scoreLine;
                int n;

                if (data[offset] == "HSCORES") {
                    offset++;
                    scoreLine = data[offset++];
                    // The entry after the marker holds the inning count after its last '-', and
                    // that many run tokens follow it.
                    n = Utility.ParseInteger (scoreLine.Substring (scoreLine.LastIndexOf ("-") + 1));
                    for (int i = 0; i < n; i++) {
                        HomeScoreByPeriod.Add ((short) Utility.ParseInteger (data[offset++]));
                    }
                }

                if (data[offset] == "ASCORES") {
                    offset++;
                    scoreLine = data[offset++];
                    n = Utility.ParseInteger (scoreLine.Substring (scoreLine.LastIndexOf ("-") + 1));
                    for (int i = 0; i < n; i++) {
                        AwayScoreByPeriod.Add ((short) Utility.ParseInteger (data[offset++]));
                    }
                }

                // Home and away lists may differ in length; a home list of 9 and an away list of 8
                // give 9.
                NumberofPeriods = (short) Math.Max (HomeScoreByPeriod.Count, AwayScoreByPeriod.Count);
            }

            if (data[offset] == "boxstats") {
                offset++;
                if (data[offset] == "HSTATS") {
                    offset++;
                    // Replaces the zeroed default only when the marker is present, so a game
                    // without box stats still has both objects for Save to write.
                    _HomeStats = new MLBGameTeamStats (data, ref offset);
                }
                if (data[offset] == "ASTATS") {
                    offset++;
                    _AwayStats = new MLBGameTeamStats (data, ref offset);
                }
            }
        }

        #region Serialization Methods
        /// <summary>
        /// Reads in exactly the order Save writes, after the shared Game fields. NumberofPeriods
        /// comes from the file, not from the list lengths.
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
        /// Both stats objects are written even when parsing found no boxstats section, so Load can
        /// read them back unconditionally.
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
