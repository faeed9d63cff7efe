/*
 * Builds five per-player football box-score records from a shared token array and writes them to
 * or reads them from binary. Each parsing constructor moves the caller's offset by ref past one
 * discarded token, two names and its counts, so the caller can parse the next record from where it
 * stopped. Serialize and Deserialize mirror each other field by field. Neither handles the
 * discarded token, so the stored form is one field shorter than the parsed one.
 */
using System;
using System.IO;
using RalleNix.Miscellaneous;


namespace RalleNix.Data
{
    /// <summary>
    /// Box-score line for one defensive player. Like NFLRusherStats, the record opens with one
    /// skipped token, then last name and first name.
    /// </summary>
    public class NFLDefensivePlayerStats : Interfaces.ISerializable
    {
        /// <summary>
        /// Only the two names are kept for a defender; no counts are parsed or stored.
        /// </summary>
        public string LastName = string.Empty;
        public string FirstName = string.Empty;

        public NFLDefensivePlayerStats()
        { }
        /// <summary>
        /// Consumes three tokens: an offset of 20 on entry becomes 23 on return.
        /// </summary>
        public NFLDefensivePlayerStats(string[] data, ref int offset)
        {
            // The pre-increment discards the first token without looking at its value.
            ++offset;
            LastName = data[offset++];
            FirstName = data[offset++];
        }

        /// <summary>
        /// Writes only the names, as length-prefixed strings, so a stored defensive line is just
        /// those two strings.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(LastName);
            writer.Write(FirstName);
            return true;
        }
        /// <summary>
        /// Assigns every field, so reading into a reused instance leaves nothing from its earlier
        /// contents.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            this.LastName = reader.ReadString();
            this.FirstName = reader.ReadString();
            return true;
        }
    }

    /// <summary>
    /// Box-score line for one passer: skipped token, last name, first name, attempts, completions,
    /// gross yards, interceptions, fumbles lost.
    /// </summary>
    public class NFLQuarterbackStats : Interfaces.ISerializable
    {
        public string LastName = string.Empty;
        public string FirstName = string.Empty;
        public short PassAttempts = 0;
        public short PassCompletions = 0;
        public short GrossPassingYards = 0;
        public short PassInterceptions = 0;
        public short FumblesLost = 0;

        public NFLQuarterbackStats()
        { }
        /// <summary>
        /// Consumes eight tokens, so an offset of 0 on entry is 8 on return, and the caller's next
        /// record starts there.
        /// </summary>
        public NFLQuarterbackStats(string[] data, ref int offset)
        {
            ++offset;
            LastName = data[offset++];
            FirstName = data[offset++];
            // Each count is parsed and cast to short; in the default unchecked context a value
            // above 32767 wraps.
            PassAttempts = (short)Utility.ParseInteger(data[offset++]);
            PassCompletions = (short)Utility.ParseInteger(data[offset++]);
            GrossPassingYards = (short)Utility.ParseInteger(data[offset++]);
            PassInterceptions = (short)Utility.ParseInteger(data[offset++]);
            FumblesLost = (short)Utility.ParseInteger(data[offset++]);
        }

        /// <summary>
        /// After the two length-prefixed names come five Int16 values, ten bytes, in the same order
        /// the constructor parses them.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(LastName);
            writer.Write(FirstName);
            writer.Write(PassAttempts);
            writer.Write(PassCompletions);
            writer.Write(GrossPassingYards);
            writer.Write(PassInterceptions);
            writer.Write(FumblesLost);
            return true;
        }
        /// <summary>
        /// All five counts share one width, so reading them in a different order from Serialize
        /// would swap values without any error.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            this.LastName = reader.ReadString();
            this.FirstName = reader.ReadString();
            this.PassAttempts = reader.ReadInt16();
            this.PassCompletions = reader.ReadInt16();
            this.GrossPassingYards = reader.ReadInt16();
            this.PassInterceptions = reader.ReadInt16();
            this.FumblesLost = reader.ReadInt16();
            return true;
        }
    }

    /// <summary>
    /// Box-score line for one punter: skipped token, last name, first name, punts, gross yards,
    /// punts inside the 20.
    /// </summary>
    public class NFLPunterStats : Interfaces.ISerializable
    {
        public string LastName = string.Empty;
        public string FirstName = string.Empty;
        public short Punts = 0;
        public short GrossPuntYards = 0;
        public short PuntsInside20 = 0;

        public NFLPunterStats()
        { }
        /// <summary>
        /// Consumes six tokens: the skipped entry, two names and three counts.
        /// </summary>
        public NFLPunterStats(string[] data, ref int offset)
        {
            ++offset;
            LastName = data[offset++];
            FirstName = data[offset++];
            Punts = (short)Utility.ParseInteger(data[offset++]);
            GrossPuntYards = (short)Utility.ParseInteger(data[offset++]);
            PuntsInside20 = (short)Utility.ParseInteger(data[offset++]);
        }

        /// <summary>
        /// Three Int16 values, six bytes, follow the names; the skipped entry is not written.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(LastName);
            writer.Write(FirstName);
            writer.Write(Punts);
            writer.Write(GrossPuntYards);
            writer.Write(PuntsInside20);
            return true;
        }
        /// <summary>
        /// Must stay in step with Serialize; an added field needs a write and a read at the same
        /// position in both.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            this.LastName = reader.ReadString();
            this.FirstName = reader.ReadString();
            this.Punts = reader.ReadInt16();
            this.GrossPuntYards = reader.ReadInt16();
            this.PuntsInside20 = reader.ReadInt16();
            return true;
        }
    }

    /// <summary>
    /// Box-score line for one receiver: skipped token, last name, first name, receptions, yards,
    /// fumbles lost.
    /// </summary>
    public class NFLReceiverStats : Interfaces.ISerializable
    {
        public string LastName = string.Empty;
        public string FirstName = string.Empty;
        public short Receptions = 0;
        public short RecYards = 0;
        public short FumblesLost = 0;

        public NFLReceiverStats()
        { }
        /// <summary>
        /// Same shape as the punter line: six tokens consumed, so an offset of 30 on entry is 36 on
        /// return.
        /// </summary>
        public NFLReceiverStats(string[] data, ref int offset)
        {
            ++offset;
            LastName = data[offset++];
            FirstName = data[offset++];
            Receptions = (short)Utility.ParseInteger(data[offset++]);
            RecYards = (short)Utility.ParseInteger(data[offset++]);
            FumblesLost = (short)Utility.ParseInteger(data[offset++]);
        }

        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(LastName);
            writer.Write(FirstName);
            writer.Write(Receptions);
            writer.Write(RecYards);
            writer.Write(FumblesLost);
            return true;
        }
        /// <summary>
        /// Reads receptions before yards, matching Serialize; swapping them would go unnoticed
        /// since both are Int16.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            this.LastName = reader.ReadString();
            this.FirstName = reader.ReadString();
            this.Receptions = reader.ReadInt16();
            this.RecYards = reader.ReadInt16();
            this.FumblesLost = reader.ReadInt16();
            return true;
        }
    }

    /// <summary>
    /// Box-score line for one kick and punt returner: skipped token, last name, first name,
    /// kickoff returns, kickoff return yards, punt returns, punt return yards.
    /// </summary>
    public class NFLReturnerStats : Interfaces.ISerializable
    {
        public string LastName = string.Empty;
        public string FirstName = string.Empty;
        public short KickoffReturns = 0;
        public short KickoffReturnYards = 0;
        public short PuntReturns = 0;
        public short PuntReturnYards = 0;

        public NFLReturnerStats()
        { }
        /// <summary>
        /// Consumes seven tokens, four of them counts, so an offset of 40 on entry becomes 47.
        /// </summary>
        public NFLReturnerStats(string[] data, ref int offset)
        {
            ++offset;
            LastName = data[offset++];
            FirstName = data[offset++];
            KickoffReturns = (short)Utility.ParseInteger(data[offset++]);
            KickoffReturnYards = (short)Utility.ParseInteger(data[offset++]);
            PuntReturns = (short)Utility.ParseInteger(data[offset++]);
            PuntReturnYards = (short)Utility.ParseInteger(data[offset++]);
        }

        /// <summary>
        /// The kickoff pair comes before the punt pair, eight bytes of Int16 after the names,
        /// matching the parse order.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(LastName);
            writer.Write(FirstName);
            writer.Write(KickoffReturns);
            writer.Write(KickoffReturnYards);
            writer.Write(PuntReturns);
            writer.Write(PuntReturnYards);
            return true;
        }
        /// <summary>
        /// Overwrites all six fields in the order Serialize writes them.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            this.LastName = reader.ReadString();
            this.FirstName = reader.ReadString();
            this.KickoffReturns = reader.ReadInt16();
            this.KickoffReturnYards = reader.ReadInt16();
            this.PuntReturns = reader.ReadInt16();
            this.PuntReturnYards = reader.ReadInt16();
            return true;
        }
    }
}
