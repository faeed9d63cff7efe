/*
 * Holds one baseball player's box-score line and moves it between two forms: a constructor that
 * reads it from a flat token array through a shared cursor, and ISerializable methods that write
 * and read it as binary. Each path walks the fields in one fixed order. Serialize and Deserialize
 * must keep the same order as each other, since the binary stream carries no field names or tags.
 * Counts are held as 16-bit values, while Average and Position stay as raw text.
 */
using System;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
    public class MLBPlayerStats : ISerializable
    {
        public string LastName = String.Empty;
        public string FirstName = String.Empty;

        public short AtBats;
        public short AtBatsAdvance;
        /// <summary>
        /// Kept exactly as the token text, so no numeric format or rounding is applied, and the
        /// binary form stores it as a length-prefixed string.
        /// </summary>
        public string Average = String.Empty;
        public short Walks;
        public short Doubles;
        public short Errors;
        public short DoublePlays;
        public short Hits;
        public short HomeRuns;
        public short LeftInScoringPosition;
        public short LineupOrder;
        public string Position = String.Empty;
        public short RBI;
        public short RunsScored;
        public short SacBunts;
        public short SacFlies;
        public short StolenBases;
        public short CaughtStealing;
        public short StrikeOuts;
        public short Triples;

        public MLBPlayerStats ()
        {
        }

        /// <summary>
        /// Reads from data starting at offset and leaves offset just past the last token used, so
        /// the caller can parse the next record from the same array. The token at the entry offset
        /// is skipped unread and 22 tokens follow, so an entry offset of 10 leaves 33. A short
        /// array throws IndexOutOfRangeException partway, with offset already advanced.
        /// </summary>
        public MLBPlayerStats (string[] data, ref int offset)
        {
            offset++;

            LastName = data[offset++];
            FirstName = data[offset++];
            // ParseInteger yields an int, and in an unchecked context the cast keeps only the low
            // 16 bits, so 40000 comes out as -25536.
            AtBats = (short) Utility.ParseInteger (data[offset++]);
            AtBatsAdvance = (short) Utility.ParseInteger (data[offset++]);
            Average = data[offset++];
            Walks = (short) Utility.ParseInteger (data[offset++]);
            Doubles = (short) Utility.ParseInteger (data[offset++]);
            Errors = (short) Utility.ParseInteger (data[offset++]);
            DoublePlays = (short) Utility.ParseInteger (data[offset++]);
            Hits = (short) Utility.ParseInteger (data[offset++]);
            HomeRuns = (short) Utility.ParseInteger (data[offset++]);
            LeftInScoringPosition = (short) Utility.ParseInteger (data[offset++]);
            LineupOrder = (short) Utility.ParseInteger (data[offset++]);
            Position = data[offset++];
            RBI = (short) Utility.ParseInteger (data[offset++]);
            RunsScored = (short) Utility.ParseInteger (data[offset++]);
            SacBunts = (short) Utility.ParseInteger (data[offset++]);
            SacFlies = (short) Utility.ParseInteger (data[offset++]);
            StolenBases = (short) Utility.ParseInteger (data[offset++]);
            CaughtStealing = (short) Utility.ParseInteger (data[offset++]);
            StrikeOuts = (short) Utility.ParseInteger (data[offset++]);
            Triples = (short) Utility.ParseInteger (data[offset++]);
        }

        #region ISerializable Members

        /// <summary>
        /// Strings get BinaryWriter's length prefix and each short takes 2 bytes, in the order
        /// Deserialize reads them. The result is always true, and write failures surface as
        /// exceptions from the writer.
        /// </summary>
        public bool Serialize (System.IO.BinaryWriter writer)
        {
            writer.Write (LastName);
            writer.Write (FirstName);
            writer.Write (AtBats);
            writer.Write (AtBatsAdvance);
            writer.Write (Average);
            writer.Write (Walks);
            writer.Write (Doubles);
            writer.Write (Errors);
            writer.Write (DoublePlays);
            writer.Write (Hits);
            writer.Write (HomeRuns);
            writer.Write (LeftInScoringPosition);
            writer.Write (LineupOrder);
            writer.Write (Position);
            writer.Write (RBI);
            writer.Write (RunsScored);
            writer.Write (SacBunts);
            writer.Write (SacFlies);
            writer.Write (StolenBases);
            writer.Write (CaughtStealing);
            writer.Write (StrikeOuts);
            writer.Write (Triples);

            return true;
        }

        /// <summary>
        /// The version argument is not consulted, so every stored version must share this exact
        /// layout.
        /// </summary>
        public bool Deserialize (System.IO.BinaryReader reader, string version)
        {
            LastName = reader.ReadString ();
            FirstName = reader.ReadString ();
            AtBats = reader.ReadInt16 ();
            AtBatsAdvance = reader.ReadInt16 ();
            Average = reader.ReadString ();
            Walks = reader.ReadInt16 ();
            Doubles = reader.ReadInt16 ();
            Errors = reader.ReadInt16 ();
            DoublePlays = reader.ReadInt16 ();
            Hits = reader.ReadInt16 ();
            HomeRuns = reader.ReadInt16 ();
            LeftInScoringPosition = reader.ReadInt16 ();
            LineupOrder = reader.ReadInt16 ();
            Position = reader.ReadString ();
            RBI = reader.ReadInt16 ();
            RunsScored = reader.ReadInt16 ();
            SacBunts = reader.ReadInt16 ();
            SacFlies = reader.ReadInt16 ();
            StolenBases = reader.ReadInt16 ();
            CaughtStealing = reader.ReadInt16 ();
            StrikeOuts = reader.ReadInt16 ();
            Triples = reader.ReadInt16 ();

            return true;
        }
        #endregion
    }
}
