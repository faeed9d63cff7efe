/*
 * Holds one team's game statistics and the player lines under it, and moves them between two
 * forms: a flat string token array read from a shared offset, and a binary stream.
 * NCAABGameTeamStats reads its fixed team fields, then a player-count token, then passes the same
 * offset to NCAABPlayerStats once per player, so each constructor leaves offset just past the
 * tokens it consumed. Serialize and Deserialize on both classes write and read fields in one fixed
 * order, with the team writing a player count before the player records. The two sides must match
 * field for field, or every later value is misread.
 */
namespace RalleNix.Data {
    using IO = System.IO;

    using RalleNix.Interfaces;
    using RalleNix.Miscellaneous;

    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Team totals for one side of a game, plus its player lines; the percentage fields keep the
    /// source text and are not computed from the made and attempted counts.
    /// </summary>
    public class NCAABGameTeamStats : ISerializable {
        public short Assists;
        public short Blocks;
        public short FGA;
        public short FGM;
        /// <summary>
        /// The percentage strings default to empty because BinaryWriter.Write(string) throws on
        /// null, so a default-constructed instance can still be serialized.
        /// </summary>
        public string FGPercent = System.String.Empty;
        public short FTA;
        public short FTM;
        public string FTPercent = System.String.Empty;
        public short TeamPlayerDefRebounds;
        public short TeamPlayerOffRebounds;
        public short TeamPlayerPersonalFouls;
        public short TotalTeamRebounds;
        public short Steals;
        public short TeamPersonalFouls;
        public short TeamReboundsDeadBall;
        public short TeamDefRebounds;
        public short TeamOffRebounds;
        public short Rebounds;
        public short Turnovers;
        /// <summary>
        /// Although it is declared among the numeric fields, the text parser and the binary format
        /// both handle players last, after MinutesPlayed.
        /// </summary>
        public List<NCAABPlayerStats> PlayerStats = new List<NCAABPlayerStats> ();
        public short ThreePtAttempts;
        public short ThreePtMade;
        public string ThreePtPercent = System.String.Empty;
        public short MinutesPlayed;
        
        /// <summary>
        /// Leaves counts at zero, strings empty and the player list empty, ready for Deserialize to
        /// fill.
        /// </summary>
        public NCAABGameTeamStats() {
        }
        
        /// <summary>
        /// Reads 23 team tokens in fixed order from data[offset], then a player-count token and
        /// that many player blocks. Because offset is passed by reference, the caller's parse
        /// position ends just past everything consumed.
        /// </summary>
        public NCAABGameTeamStats (string[] data, ref int offset) {
            this.Assists = (short) Utility.ParseInteger (data[offset++]);
            this.Blocks = (short) Utility.ParseInteger (data[offset++]);
            this.FGA = (short) Utility.ParseInteger (data[offset++]);
            this.FGM = (short) Utility.ParseInteger (data[offset++]);
            // Percentage tokens are copied verbatim, without parsing.
            this.FGPercent = data[offset++];
            this.FTA = (short) Utility.ParseInteger (data[offset++]);
            this.FTM = (short) Utility.ParseInteger (data[offset++]);
            this.FTPercent = data[offset++];
            this.TeamPlayerDefRebounds = (short) Utility.ParseInteger (data[offset++]);
            this.TeamPlayerOffRebounds = (short) Utility.ParseInteger (data[offset++]);
            this.TeamPlayerPersonalFouls = (short) Utility.ParseInteger (data[offset++]);
            this.TotalTeamRebounds = (short) Utility.ParseInteger (data[offset++]);
            this.Steals = (short) Utility.ParseInteger (data[offset++]);
            this.TeamPersonalFouls = (short) Utility.ParseInteger (data[offset++]);
            this.TeamReboundsDeadBall = (short) Utility.ParseInteger (data[offset++]);
            this.TeamDefRebounds = (short) Utility.ParseInteger (data[offset++]);
            this.TeamOffRebounds = (short) Utility.ParseInteger (data[offset++]);
            this.Rebounds = (short) Utility.ParseInteger (data[offset++]);
            this.Turnovers = (short) Utility.ParseInteger (data[offset++]);
            this.ThreePtAttempts = (short) Utility.ParseInteger (data[offset++]);
            this.ThreePtMade = (short) Utility.ParseInteger (data[offset++]);
            this.ThreePtPercent = data[offset++];
            this.MinutesPlayed = (short) Utility.ParseInteger (data[offset++]);
            // Players
            string numPlayers = data[offset++];
            // The count is the text after the last hyphen, so a token such as "P-12" gives 12.
            // With no hyphen, LastIndexOf yields -1 and the whole token is parsed. Int16.Parse
            // throws on a non-numeric tail, after the caller's offset has already moved past this
            // token.
            short numItems = System.Int16.Parse(numPlayers.Substring(numPlayers.LastIndexOf("-") + 1));
            for (short i = 0; i < numItems; i++) {
                // The player constructor advances the shared offset, so each player starts where
                // the previous one ended. A count larger than the remaining tokens ends in
                // IndexOutOfRangeException.
                NCAABPlayerStats item = new NCAABPlayerStats(data, ref offset);
                this.PlayerStats.Add(item);
            }
        }
        
        /// <summary>
        /// Writes fields in exactly the order Deserialize reads them: shorts as two bytes and
        /// strings length-prefixed by BinaryWriter. Always returns true, so write failures appear
        /// only as exceptions.
        /// </summary>
        public bool Serialize(System.IO.BinaryWriter writer) {
            writer.Write(this.Assists);
            writer.Write(this.Blocks);
            writer.Write(this.FGA);
            writer.Write(this.FGM);
            writer.Write(this.FGPercent);
            writer.Write(this.FTA);
            writer.Write(this.FTM);
            writer.Write(this.FTPercent);
            writer.Write(this.TeamPlayerDefRebounds);
            writer.Write(this.TeamPlayerOffRebounds);
            writer.Write(this.TeamPlayerPersonalFouls);
            writer.Write(this.TotalTeamRebounds);
            writer.Write(this.Steals);
            writer.Write(this.TeamPersonalFouls);
            writer.Write(this.TeamReboundsDeadBall);
            writer.Write(this.TeamDefRebounds);
            writer.Write(this.TeamOffRebounds);
            writer.Write(this.Rebounds);
            writer.Write(this.Turnovers);
            writer.Write(this.ThreePtAttempts);
            writer.Write(this.ThreePtMade);
            writer.Write(this.ThreePtPercent);
            writer.Write(this.MinutesPlayed);
            // Players
            writer.Write(this.PlayerStats.Count);
            foreach (NCAABPlayerStats item in this.PlayerStats) {
                item.Serialize(writer);
            }
            return true;
        }
        
        /// <summary>
        /// Reads the layout that Serialize writes. The version argument is not consulted here and
        /// is only forwarded to each player.
        /// </summary>
        public bool Deserialize(System.IO.BinaryReader reader, string version) {
            this.Assists = reader.ReadInt16();
            this.Blocks = reader.ReadInt16();
            this.FGA = reader.ReadInt16();
            this.FGM = reader.ReadInt16();
            this.FGPercent = reader.ReadString();
            this.FTA = reader.ReadInt16();
            this.FTM = reader.ReadInt16();
            this.FTPercent = reader.ReadString();
            this.TeamPlayerDefRebounds = reader.ReadInt16();
            this.TeamPlayerOffRebounds = reader.ReadInt16();
            this.TeamPlayerPersonalFouls = reader.ReadInt16();
            this.TotalTeamRebounds = reader.ReadInt16();
            this.Steals = reader.ReadInt16();
            this.TeamPersonalFouls = reader.ReadInt16();
            this.TeamReboundsDeadBall = reader.ReadInt16();
            this.TeamDefRebounds = reader.ReadInt16();
            this.TeamOffRebounds = reader.ReadInt16();
            this.Rebounds = reader.ReadInt16();
            this.Turnovers = reader.ReadInt16();
            this.ThreePtAttempts = reader.ReadInt16();
            this.ThreePtMade = reader.ReadInt16();
            this.ThreePtPercent = reader.ReadString();
            this.MinutesPlayed = reader.ReadInt16();
            // Players
            int numOfItems = reader.ReadInt32();
            // Players are appended to the existing list, so this expects an instance whose list is
            // still empty, such as one from the parameterless constructor. A count of zero or less
            // adds nothing.
            for (int i = 0; i < numOfItems; i++) {
                NCAABPlayerStats item = new NCAABPlayerStats();
                item.Deserialize(reader, version);
                this.PlayerStats.Add(item);
            }
            return true;
        }
    }

    /// <summary>
    /// One player's line within a team's statistics: names and counting stats, with no percentage
    /// fields.
    /// </summary>
    public class NCAABPlayerStats : ISerializable {
        public string LastName = System.String.Empty;
        public string FirstName = System.String.Empty;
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
        
        public NCAABPlayerStats() {
        }
        
        /// <summary>
        /// Consumes 18 tokens: one skipped leading token, the last name, the first name, and 15
        /// numeric stats, leaving offset on the token after Turnovers.
        /// </summary>
        public NCAABPlayerStats (string[] data, ref int offset) {
            // The first token of each player block is not stored; skipping it keeps the names and
            // stats aligned.
            offset++;
            // The text form gives the last name first, while the binary form below writes the
            // first name first; each pair of methods keeps its own order.
            this.LastName = data[offset++];
            this.FirstName = data[offset++];
            this.Assists = (short) Utility.ParseInteger (data[offset++]);
            this.Blocks = (short) Utility.ParseInteger (data[offset++]);
            this.FGA = (short) Utility.ParseInteger (data[offset++]);
            this.FGM = (short) Utility.ParseInteger (data[offset++]);
            this.FTA = (short) Utility.ParseInteger (data[offset++]);
            this.FTM = (short) Utility.ParseInteger (data[offset++]);
            this.PF = (short) Utility.ParseInteger (data[offset++]);
            this.PointsScored = (short) Utility.ParseInteger (data[offset++]);
            this.DefRebounds = (short) Utility.ParseInteger (data[offset++]);
            this.OffRebounds = (short) Utility.ParseInteger (data[offset++]);
            this.TotalRebounds = (short) Utility.ParseInteger (data[offset++]);
            this.Steals = (short) Utility.ParseInteger (data[offset++]);
            this.ThreePtAttempts = (short) Utility.ParseInteger (data[offset++]);
            this.ThreePtMade = (short) Utility.ParseInteger (data[offset++]);
            this.Turnovers = (short) Utility.ParseInteger (data[offset++]);
        }
        
        /// <summary>
        /// No count or version marker is written, so the reader depends entirely on this field
        /// order matching Deserialize.
        /// </summary>
        public bool Serialize(IO.BinaryWriter writer) {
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
        /// Reads back the layout Serialize writes, first name before last name; the version
        /// argument is unused.
        /// </summary>
        public bool Deserialize(System.IO.BinaryReader reader, string version) {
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
    }
}
