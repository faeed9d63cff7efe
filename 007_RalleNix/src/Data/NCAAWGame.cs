/*
 * Parses and stores a game record with per-period scores and box statistics for both teams.
 * NCAAWGame's text constructor first gives the token array and offset to the base Game, then reads
 * optional sections that begin with marker tokens, passing team blocks to NCAAWGameTeamStats,
 * which passes each player block to NCAAWPlayerStats. For binary storage, Save and Load call the
 * base first, then handle the period count, both score lists and both teams in the same order,
 * with team and player data going through Serialize and Deserialize.
 */
namespace RalleNix.Data {
    using IO = System.IO;

    using RalleNix.Interfaces;
    using RalleNix.Miscellaneous;

    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Same token layout and binary layout as NCAABGameTeamStats, except that its players are
    /// NCAAWPlayerStats.
    /// </summary>
    public class NCAAWGameTeamStats : ISerializable {
        public short Assists;
        public short Blocks;
        public short FGA;
        public short FGM;
        /// <summary>
        /// Defaults to empty because BinaryWriter.Write(string) throws on null, and Serialize can
        /// run on a default-constructed instance.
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
        /// Although declared mid-list, players are parsed and serialized last, after MinutesPlayed.
        /// </summary>
        public List<NCAAWPlayerStats> PlayerStats = new List<NCAAWPlayerStats> ();
        public short ThreePtAttempts;
        public short ThreePtMade;
        public string ThreePtPercent = System.String.Empty;
        public short MinutesPlayed;
        
        public NCAAWGameTeamStats() {
        }
        
        /// <summary>
        /// Reads 23 team tokens, a player-count token, then that many player blocks, moving the
        /// caller's offset past all of them.
        /// </summary>
        public NCAAWGameTeamStats (string[] data, ref int offset) {
            this.Assists = (short) Utility.ParseInteger (data[offset++]);
            this.Blocks = (short) Utility.ParseInteger (data[offset++]);
            this.FGA = (short) Utility.ParseInteger (data[offset++]);
            this.FGM = (short) Utility.ParseInteger (data[offset++]);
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
            string s = data[offset++];
            // Takes the text after the last hyphen, so "X-5" gives 5; if there is no hyphen, the
            // whole token is parsed, and a non-numeric value makes Int16.Parse throw.
            short numItems = System.Int16.Parse(s.Substring(s.LastIndexOf("-") + 1));
            for (short i = 0; i < numItems; i++) {
                // Offset is passed by reference, so each player's tokens are already consumed
                // before the next iteration starts.
                NCAAWPlayerStats item = new NCAAWPlayerStats(data, ref offset);
                this.PlayerStats.Add(item);
            }
        }
        
        /// <summary>
        /// Field order must match Deserialize exactly; no count or version marker is written for
        /// the team fields.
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
            foreach (NCAAWPlayerStats item in this.PlayerStats) {
                item.Serialize(writer);
            }
            return true;
        }
        
        /// <summary>
        /// Reads the layout Serialize writes. Version is not consulted here and is only passed down
        /// to each player.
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
            // Appends to the existing list, so this expects an empty list, as on a freshly
            // constructed instance.
            for (int i = 0; i < numOfItems; i++) {
                NCAAWPlayerStats item = new NCAAWPlayerStats();
                item.Deserialize(reader, version);
                this.PlayerStats.Add(item);
            }
            return true;
        }
    }

    /// <summary>
    /// A game with per-period scores for both sides and a statistics block for each team; in the
    /// text form, both are optional sections.
    /// </summary>
    public class NCAAWGame : Game {
        /// <summary>
        /// Set from the longer score list when parsed from text, and stored as given in the binary
        /// form.
        /// </summary>
        public short NumberofPeriods;
        public List<short> HomeScoreByPeriod = new List<short> ();
        public List<short> AwayScoreByPeriod = new List<short> ();
        /// <summary>
        /// Both teams start as empty statistics, so Save can run, and Load can deserialize into
        /// them, even when no box stats were parsed.
        /// </summary>
        public NCAAWGameTeamStats _HomeStats = new NCAAWGameTeamStats ();
        public NCAAWGameTeamStats _AwayStats = new NCAAWGameTeamStats ();
        
        /// <summary>
        /// Passes the NCAAW team lookup to Game and sets the sport type tag.
        /// </summary>
        public NCAAWGame() : 
                base(SportsCache.NCAAWTeamLookup_) {
            this.SportType = "NCAAW";
        }

        /// <summary>
        /// The base constructor receives the same array and offset, and parsing here continues from
        /// wherever offset stands afterwards.
        /// </summary>
        public NCAAWGame(string[] data, ref int offset) : 
                base(SportsCache.NCAAWTeamLookup_, data, ref offset) {
            this.SportType = "NCAAW";

            // Each section is optional: without its marker, offset does not move and the related
            // fields keep their defaults. data[offset] is still indexed before any check, so a
            // token must exist at that position.
            if (data[offset] == "scores") {
                offset++;
                string s;
                short i, numItems;

                // Markers are checked home then away, so an away block placed first is still read,
                // but a home block after it is left unconsumed.
                if (data[offset] == "HSCORES") {
                    offset++;
                    // Home Scores by period
                    s = data[offset++];
                    // The count is the text after the last hyphen, so a token like "H-4" means
                    // four score tokens follow.
                    numItems = System.Int16.Parse(s.Substring(s.LastIndexOf("-") + 1));
                    for (i = 0; i < numItems; i++) {
                        short item = (short) RalleNix.Miscellaneous.Utility.ParseInteger(data[offset++]);
                        this.HomeScoreByPeriod.Add(item);
                    }
                }
                if (data[offset] == "ASCORES") {
                    offset++;
                    // Away Scores by period
                    s = data[offset++];
                    numItems = System.Int16.Parse(s.Substring(s.LastIndexOf("-") + 1));
                    for (i = 0; i < numItems; i++) {
                        short item = (short) RalleNix.Miscellaneous.Utility.ParseInteger(data[offset++]);
                        this.AwayScoreByPeriod.Add(item);
                    }
                }
                // The period count is the longer list: 2 home scores and 3 away scores give 3. If
                // neither list appeared, it is 0; without the scores marker, it keeps its default
                // of 0.
                this.NumberofPeriods = (short) System.Math.Max(this.HomeScoreByPeriod.Count, this.AwayScoreByPeriod.Count);
            }
            
            // Box stats are looked for only after the scores section; inside it, HSTATS must come
            // before ASTATS to both be read.
            if (data[offset] == "boxstats") {
                offset++;

                // Home Stats
                if (data[offset] == "HSTATS") {
                    offset++;
                    // Replaces the default empty instance; the nested constructor moves offset
                    // past the whole team block and all its players.
                    this._HomeStats = new NCAAWGameTeamStats(data, ref offset);
                }
                // Away Stats
                if (data[offset] == "ASTATS") {
                    offset++;
                    this._AwayStats = new NCAAWGameTeamStats(data, ref offset);
                }
            }
        }
        
        /// <summary>
        /// After the base fields, reads exactly what Save writes: the period count, home scores,
        /// away scores, home team, then away team.
        /// </summary>
        protected override void Load (System.IO.BinaryReader reader, string version) {
            base.Load(reader, version);
            // Read as stored, not recomputed from the lengths of the score lists.
            this.NumberofPeriods = reader.ReadInt16();
            int numOfItems = reader.ReadInt32();
            for (int i = 0; i < numOfItems; i++) {
                // Appends, so Load assumes the score lists start empty.
                this.HomeScoreByPeriod.Add(reader.ReadInt16());
            }
            numOfItems = reader.ReadInt32();
            for (int i = 0; i < numOfItems; i++) {
                this.AwayScoreByPeriod.Add(reader.ReadInt16());
            }

            // Teams
            this._HomeStats.Deserialize (reader, version);
            this._AwayStats.Deserialize (reader, version);
        }
        
        /// <summary>
        /// Base fields go first because Load calls base.Load before reading anything here.
        /// </summary>
        protected override void Save (System.IO.BinaryWriter writer) {
            base.Save(writer);
            writer.Write(this.NumberofPeriods);
            // Scores by period
            writer.Write(this.HomeScoreByPeriod.Count);
            foreach (short item in this.HomeScoreByPeriod) {
                writer.Write(item);
            }
            writer.Write(this.AwayScoreByPeriod.Count);
            foreach (short item in this.AwayScoreByPeriod) {
                writer.Write(item);
            }
            // Teams
            this._HomeStats.Serialize (writer);
            this._AwayStats.Serialize (writer);
        }
    }
}
