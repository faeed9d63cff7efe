/*
 * Parses per-player and per-team box score figures from a flat token array and writes or reads
 * them as binary records. Each parsing constructor takes the array and a shared cursor by
 * reference, reads its fields in a fixed order and leaves the cursor just past them, so a caller
 * can chain several records through one array. Serialize and Deserialize must write and read the
 * same fields in the same order, and neither looks at the version argument.
 */
using System.IO;

using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Data
{
    #region NCAAB Game

    /// <summary>
    /// One player's line: two name strings and fifteen counters, each held as a 16-bit integer.
    /// </summary>
    public class NCAAWPlayerStats : ISerializable
    {
        #region Fields

        public string LastName = string.Empty;
        public string FirstName = string.Empty; 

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
        #endregion Fields

        #region constructors

        /// <summary>
        /// Leaves both names empty and every counter zero until Deserialize or direct assignment
        /// fills them.
        /// </summary>
        public NCAAWPlayerStats()
        {
        }

        /// <summary>
        /// Consumes 18 tokens: one skipped leading token, the last name, the first name, then the
        /// fifteen counters in field order. Entering with offset 10 leaves the cursor at 28. The
        /// array must hold all 18 tokens past the cursor.
        /// </summary>
        public NCAAWPlayerStats(string[] data, ref int offset)
        {
            offset++;  //skip sid
            // In the token stream the last name comes before the first name, which is the opposite
            // of the binary order used by Serialize.
            LastName = data[offset++];
            FirstName = data[offset++];
            // Each counter goes through Utility.ParseInteger and is cast to short. Nothing labels
            // the values, so the token order must match this sequence exactly.
            Assists = (short)Utility.ParseInteger(data[offset++]);
            Blocks = (short)Utility.ParseInteger(data[offset++]);
            FGA = (short)Utility.ParseInteger(data[offset++]);
            FGM = (short)Utility.ParseInteger(data[offset++]);
            FTA = (short)Utility.ParseInteger(data[offset++]);
            FTM = (short)Utility.ParseInteger(data[offset++]);
            PF = (short)Utility.ParseInteger(data[offset++]);
            PointsScored = (short)Utility.ParseInteger(data[offset++]);
            DefRebounds = (short)Utility.ParseInteger(data[offset++]);
            OffRebounds = (short)Utility.ParseInteger(data[offset++]);
            TotalRebounds = (short)Utility.ParseInteger(data[offset++]);
            Steals = (short)Utility.ParseInteger(data[offset++]);
            ThreePtAttempts = (short)Utility.ParseInteger(data[offset++]);
            ThreePtMade = (short)Utility.ParseInteger(data[offset++]);
            Turnovers = (short)Utility.ParseInteger(data[offset++]);
        }
        #endregion constructors

        #region ISerializable
        /// <summary>
        /// Writes the first name, then the last name, as length-prefixed strings, then the fifteen
        /// counters at two bytes each. The record is two strings followed by 30 bytes. It always
        /// returns true, and write errors surface as exceptions from the writer.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(this.FirstName);
            writer.Write(this.LastName);
            writer.Write(this.Assists);
            writer.Write(this.Blocks);
            writer.Write(this.FGA);
            writer.Write(this.FGM);
            writer.Write(this.FTA);
            writer.Write(this.FTM);
            writer.Write(this.PF);
            writer.Write(this.PointsScored);
            writer.Write(this.DefRebounds);
            writer.Write(this.OffRebounds);
            writer.Write(this.TotalRebounds);
            writer.Write(this.Steals);
            writer.Write(this.ThreePtAttempts);
            writer.Write(this.ThreePtMade);
            writer.Write(this.Turnovers);

            return true;
        }

        /// <summary>
        /// Reads back exactly the layout Serialize writes. If the order or type of any field
        /// changes in one method without the same change in the other, every later field and record
        /// in the stream shifts.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            this.FirstName = reader.ReadString();
            this.LastName = reader.ReadString();
            this.Assists = reader.ReadInt16();
            this.Blocks = reader.ReadInt16();
            this.FGA = reader.ReadInt16();
            this.FGM = reader.ReadInt16();
            this.FTA = reader.ReadInt16();
            this.FTM = reader.ReadInt16();
            this.PF = reader.ReadInt16();
            this.PointsScored = reader.ReadInt16();
            this.DefRebounds = reader.ReadInt16();
            this.OffRebounds = reader.ReadInt16();
            this.TotalRebounds = reader.ReadInt16();
            this.Steals = reader.ReadInt16();
            this.ThreePtAttempts = reader.ReadInt16();
            this.ThreePtMade = reader.ReadInt16();
            this.Turnovers = reader.ReadInt16();

            return true;
        }
        #endregion ISerializable

    }
    #endregion NCAAW Player Stats



    #region NCAAF Game
    /// <summary>
    /// A team's game totals: twelve 16-bit counters plus penalty yards and gross punt yards, which
    /// are kept as raw token strings instead of being parsed.
    /// </summary>
    public class NCAAFGameTeamStats : ISerializable
    {
        #region Fields

        public string PenaltyYards = string.Empty;
        public string GrossPuntYards = string.Empty;

        public short FirstDowns;
        public short FumblesCommitted;
        public short FumblesLost;
        public short PassAttempts;
        public short PassCompletions;
        public short PassInterceptions;
        public short GrossPassingYards;
        public short TotalPenalties;
        public short Punts;
        public short ReturnYards;
        public short RushAttempts;
        public short RushYards;
        #endregion Fields

        #region constructors

        public NCAAFGameTeamStats()
        {
        }

        /// <summary>
        /// Consumes 14 tokens and, unlike the player parser, skips no leading token. PenaltyYards
        /// and GrossPuntYards are copied unparsed, so whatever text the feed holds there is stored
        /// and later written as a string.
        /// </summary>
        public NCAAFGameTeamStats(string[] data, ref int offset)
        {
            this.FirstDowns = (short)Utility.ParseInteger(data[offset++]);
            this.FumblesCommitted = (short)Utility.ParseInteger(data[offset++]);
            this.FumblesLost = (short)Utility.ParseInteger(data[offset++]);
            this.PassAttempts = (short)Utility.ParseInteger(data[offset++]);
            this.PassCompletions = (short)Utility.ParseInteger(data[offset++]);
            this.PassInterceptions = (short)Utility.ParseInteger(data[offset++]);
            this.GrossPassingYards = (short)Utility.ParseInteger(data[offset++]);
            this.TotalPenalties = (short)Utility.ParseInteger(data[offset++]);
            this.PenaltyYards = data[offset++];
            this.Punts = (short)Utility.ParseInteger(data[offset++]);
            this.GrossPuntYards = data[offset++];
            this.ReturnYards = (short)Utility.ParseInteger(data[offset++]);
            this.RushAttempts = (short)Utility.ParseInteger(data[offset++]);
            this.RushYards = (short)Utility.ParseInteger(data[offset++]);
        }
        #endregion constructors

        #region ISerializable
        /// <summary>
        /// Writes the fields in parse order, giving 24 bytes of counters with two length-prefixed
        /// strings at the ninth and eleventh positions.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(this.FirstDowns);
            writer.Write(this.FumblesCommitted);
            writer.Write(this.FumblesLost);
            writer.Write(this.PassAttempts);
            writer.Write(this.PassCompletions);
            writer.Write(this.PassInterceptions);
            writer.Write(this.GrossPassingYards);
            writer.Write(this.TotalPenalties);
            writer.Write(this.PenaltyYards);
            writer.Write(this.Punts);
            writer.Write(this.GrossPuntYards);
            writer.Write(this.ReturnYards);
            writer.Write(this.RushAttempts);
            writer.Write(this.RushYards);

            return true;
        }

        /// <summary>
        /// Reads strings exactly where Serialize wrote them; reading either as Int16 would misalign
        /// every value after it.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            this.FirstDowns = reader.ReadInt16();
            this.FumblesCommitted = reader.ReadInt16();
            this.FumblesLost = reader.ReadInt16();
            this.PassAttempts = reader.ReadInt16();
            this.PassCompletions = reader.ReadInt16();
            this.PassInterceptions = reader.ReadInt16();
            this.GrossPassingYards = reader.ReadInt16();
            this.TotalPenalties = reader.ReadInt16();
            this.PenaltyYards = reader.ReadString();
            this.Punts = reader.ReadInt16();
            this.GrossPuntYards = reader.ReadString();
            this.ReturnYards = reader.ReadInt16();
            this.RushAttempts = reader.ReadInt16();
            this.RushYards = reader.ReadInt16();

            return true;
        }
        #endregion ISerializable

    }

    #endregion NCAAF
}
