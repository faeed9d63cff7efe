/*
 * Parses college poll data out of a flat string array and round-trips it through a binary stream.
 * Text constructors and Load methods read entries in a fixed order and advance a shared offset
 * passed by ref, so each nested item starts where the previous one stopped. NCAABWPolls holds
 * NCAABWAPPoll entries, and each of those holds NCAABWAPUSPollItem rows. Serialize writes a count
 * before each list so Deserialize can rebuild the same nesting. Teams are stored as their TeamID
 * and resolved again through a team lookup when read.
 */
using RalleNix.Interfaces;
namespace RalleNix.Data
{
    /// <summary>
    /// One team's row in a football poll, with every rank, vote and computer figure kept as raw
    /// text. Its team is resolved through the global SportsCache.NCAAFTeamLookup_ rather than
    /// through an injected lookup.
    /// </summary>
    public class NCAAFBCSPollItem : RalleNix.Interfaces.ISerializable 
    {
        public Team _Team;
        public string BCSRank = string.Empty;
        public string APRank = string.Empty;
        public string APVotes = string.Empty;
        public string APVotePct = string.Empty;
        public string ESPNUSRank = string.Empty;
        public string ESPNUSVotes = string.Empty;
        public string ESPNUSVotePct = string.Empty;
        public string ComputerAvgRank = string.Empty;
        public string ComputerPts = string.Empty;
        public string ComputerPct = string.Empty;
        public string BCSAvg = string.Empty;
        public string BCSRankPrev = string.Empty;
        public string HesterRank = string.Empty;
        public string BillingsleyRank = string.Empty;
        public string MatrixRank = string.Empty;
        public string MasseyRank = string.Empty;
        public string SagarinRank = string.Empty;
        public string WolfeRank = string.Empty;

        public NCAAFBCSPollItem()
        {

        }

        /// <summary>
        /// Consumes 20 entries: one skipped entry, the team ID, then 18 strings in field order.
        /// Starting at offset 10, the team ID is read at 11 and WolfeRank at 29, and offset ends at
        /// 30, ready for the caller's next item.
        /// </summary>
        public NCAAFBCSPollItem(string[] data, ref int offset)
        {
            offset++;
            this._Team = SportsCache.NCAAFTeamLookup_.GetTeam(data[offset++]);
            this.BCSRank = data[offset++];
            this.APRank = data[offset++];
            this.APVotes = data[offset++];
            this.APVotePct = data[offset++];
            this.ESPNUSRank = data[offset++];
            this.ESPNUSVotes = data[offset++];
            this.ESPNUSVotePct = data[offset++];
            this.ComputerAvgRank = data[offset++];
            this.ComputerPts = data[offset++];
            this.ComputerPct = data[offset++];
            this.BCSAvg = data[offset++];
            this.BCSRankPrev = data[offset++];
            this.HesterRank = data[offset++];
            this.BillingsleyRank = data[offset++];
            this.MatrixRank = data[offset++];
            this.MasseyRank = data[offset++];
            this.SagarinRank = data[offset++];
            this.WolfeRank = data[offset++];
        }

        /// <summary>
        /// Writes the TeamID and then the 18 strings. Deserialize must read them in exactly this
        /// order, so a field added here must be added at the same place there.
        /// </summary>
        public bool Serialize(System.IO.BinaryWriter writer)
        {
            writer.Write(this._Team.TeamID);
            writer.Write(this.BCSRank);
            writer.Write(this.APRank);
            writer.Write(this.APVotes);
            writer.Write(this.APVotePct);
            writer.Write(this.ESPNUSRank);
            writer.Write(this.ESPNUSVotes);
            writer.Write(this.ESPNUSVotePct);
            writer.Write(this.ComputerAvgRank);
            writer.Write(this.ComputerPts);
            writer.Write(this.ComputerPct);
            writer.Write(this.BCSAvg);
            writer.Write(this.BCSRankPrev);
            writer.Write(this.HesterRank);
            writer.Write(this.BillingsleyRank);
            writer.Write(this.MatrixRank);
            writer.Write(this.MasseyRank);
            writer.Write(this.SagarinRank);
            writer.Write(this.WolfeRank);

            return true;
        }

        public bool Deserialize(System.IO.BinaryReader reader, string version)
        {
            // The team is looked up again from the stored ID, so the result depends on what the
            // lookup holds at load time.
            this._Team = SportsCache.NCAAFTeamLookup_.GetTeam(reader.ReadString());
            this.BCSRank = reader.ReadString();
            this.APRank = reader.ReadString();
            this.APVotes = reader.ReadString();
            this.APVotePct = reader.ReadString();
            this.ESPNUSRank = reader.ReadString();
            this.ESPNUSVotes = reader.ReadString();
            this.ESPNUSVotePct = reader.ReadString();
            this.ComputerAvgRank = reader.ReadString();
            this.ComputerPts = reader.ReadString();
            this.ComputerPct = reader.ReadString();
            this.BCSAvg = reader.ReadString();
            this.BCSRankPrev = reader.ReadString();
            this.HesterRank = reader.ReadString();
            this.BillingsleyRank = reader.ReadString();
            this.MatrixRank = reader.ReadString();
            this.MasseyRank = reader.ReadString();
            this.SagarinRank = reader.ReadString();
            this.WolfeRank = reader.ReadString();

            return true;
        }
    }


    /// <summary>
    /// Top-level container for basketball polls. The lookup passed to the constructor is handed
    /// down to every poll and every poll row this class creates.
    /// </summary>
    public class NCAABWPolls : RalleNix.Interfaces.ISerializable {
        private ISupportTeamLookup _iTeamLookup;

        public NCAABWPolls(ISupportTeamLookup iTeamLookup) {
            _iTeamLookup = iTeamLookup;
        }

        /// <summary>
        /// Returns false without touching PollItems if the first entry has no "start" anywhere in
        /// it, or if the next entry begins with "out-season". In both cases offset has already
        /// moved past the first entry. Otherwise the old items are cleared and replaced.
        /// </summary>
        public bool LoadNCAABWPolls(string[] data, ref int offset) {
            if (data[offset++].IndexOf("start") == -1)
                return false;

            if (data[offset].IndexOf("out-season") == 0)
                return false;

            PollItems.Clear();

            string header;
            header = data[offset++];
            // The count is the text after the first dash: a header of "polls-3" gives "3", so
            // three polls are read. With no dash, IndexOf returns -1, so Substring starts at 0 and
            // the whole header is parsed.
            short numElements = RalleNix.Miscellaneous.Utility.ParseShort(header.Substring(header.IndexOf("-") + 1));
            for (short i = 0; i < numElements; i++) {
                NCAABWAPPoll item = new NCAABWAPPoll(_iTeamLookup, data, ref offset);
                PollItems.Add(item);
            }

            return true;
        }

        public bool Serialize(System.IO.BinaryWriter writer) {
            writer.Write(PollItems.Count);
            foreach (NCAABWAPPoll item in PollItems) {
                item.Serialize(writer);
            }

            return true;
        }

        /// <summary>
        /// Appends to PollItems without clearing it, so calling this on an object that already
        /// holds polls keeps the old ones in front.
        /// </summary>
        public bool Deserialize(System.IO.BinaryReader reader, string version) {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++) {
                NCAABWAPPoll item = new NCAABWAPPoll(_iTeamLookup);
                item.Deserialize(reader, version);
                PollItems.Add(item);
            }

            return true;
        }

        public System.Collections.Generic.List<NCAABWAPPoll> PollItems = new System.Collections.Generic.List<NCAABWAPPoll>();
    }

    public class NCAABWAPPoll : RalleNix.Interfaces.ISerializable {
        private ISupportTeamLookup _iTeamLookup;
        public string Date = string.Empty;
        public string Time = string.Empty;
        public string PollID = string.Empty;

        public NCAABWAPPoll(ISupportTeamLookup iTeamLookup) {
            _iTeamLookup = iTeamLookup;
        }

        /// <summary>
        /// If the current entry begins with "out-season", the constructor returns without moving
        /// offset, which leaves the poll with empty Date, Time and PollID and no rows. Otherwise it
        /// skips that entry, reads Date, Time and PollID, then a dash-counted header, and parses
        /// that many rows, each of which advances the shared offset.
        /// </summary>
        public NCAABWAPPoll(ISupportTeamLookup iTeamLookup, string[] data, ref int offset) {
            _iTeamLookup = iTeamLookup;
            if (data[offset].IndexOf("out-season") == 0)
                return;

            offset++;
            this.Date = data[offset++];
            this.Time = data[offset++];
            this.PollID = data[offset++];
            string header = data[offset++];
            short numElements = RalleNix.Miscellaneous.Utility.ParseShort(header.Substring(header.IndexOf("-") + 1));

            for (short i = 0; i < numElements; i++) {
                NCAABWAPUSPollItem item = new NCAABWAPUSPollItem(_iTeamLookup, data, ref offset);
                PollItems.Add(item);
            }
        }

        /// <summary>
        /// Layout is Date, Time, PollID, the row count as Int32, then each row; Deserialize reads
        /// the same sequence.
        /// </summary>
        public bool Serialize(System.IO.BinaryWriter writer) {
            writer.Write(Date);
            writer.Write(Time);
            writer.Write(PollID);
            writer.Write(PollItems.Count);
            foreach (NCAABWAPUSPollItem item in PollItems) {
                item.Serialize(writer);
            }

            return true;
        }

        public bool Deserialize(System.IO.BinaryReader reader, string version) {
            Date = reader.ReadString();
            Time = reader.ReadString();
            PollID = reader.ReadString();
            int count = reader.ReadInt32();
            // Rows are appended to whatever PollItems already holds.
            for (int i = 0; i < count; i++) {
                NCAABWAPUSPollItem item = new NCAABWAPUSPollItem(_iTeamLookup);
                item.Deserialize(reader, version);
                PollItems.Add(item);
            }
            return true;
        }

        public System.Collections.Generic.List<NCAABWAPUSPollItem> PollItems = new System.Collections.Generic.List<NCAABWAPUSPollItem>();
    }

    public class NCAABWAPUSPollItem : RalleNix.Interfaces.ISerializable
    {
        private ISupportTeamLookup _iTeamLookup;

        public Team _Team;
        public string Record = string.Empty;
        public string Points = string.Empty;
        public string Rank = string.Empty;
        public string PrevRank = string.Empty;

        /// <summary>
        /// The first entry is split on "-" and its second piece becomes Rank: "rank-5" gives "5",
        /// and "rank-5-x" still gives "5". An entry with no dash splits into one piece, so indexing
        /// [1] throws IndexOutOfRangeException. Five entries are consumed in all.
        /// </summary>
        public NCAABWAPUSPollItem(ISupportTeamLookup iTeamLookup, string[] data, ref int offset)
        {
            _iTeamLookup = iTeamLookup;

            string[] rankInfo = System.Text.RegularExpressions.Regex.Split(
                data[offset++], "-");
            Rank = rankInfo[1];
            _Team = iTeamLookup.GetTeam(data[offset++]);
            this.Record = data[offset++];
            this.Points = data[offset++];
            this.PrevRank = data[offset++];
        }

        public NCAABWAPUSPollItem(ISupportTeamLookup iTeamLookup) {
            _iTeamLookup = iTeamLookup;
        }

        /// <summary>
        /// Rank goes last, after PrevRank. Deserialize reads it only for versions 2 and above,
        /// which matches that position.
        /// </summary>
        public bool Serialize(System.IO.BinaryWriter writer) {
            writer.Write(_Team.TeamID);
            writer.Write(Record);
            writer.Write(Points);
            writer.Write(PrevRank);
            writer.Write(Rank);
         

            return true;
        }

        public bool Deserialize(System.IO.BinaryReader reader, string version) {
            // The version string is parsed with the invariant culture, so "1.5" means one and a
            // half in any locale, and a non-numeric version throws FormatException. Below 2 the
            // stream carries no Rank, so Rank stays empty.
            float itemVer = float.Parse(version, System.Globalization.CultureInfo.InvariantCulture);
            if (itemVer < 2) {
                _Team = _iTeamLookup.GetTeam(reader.ReadString());
                Record = reader.ReadString();
                Points = reader.ReadString();
                PrevRank = reader.ReadString();                
            } else {
                _Team = _iTeamLookup.GetTeam(reader.ReadString());
                Record = reader.ReadString();
                Points = reader.ReadString();
                PrevRank = reader.ReadString();
                Rank = reader.ReadString();
            }

            return true;
        }
    }
}
