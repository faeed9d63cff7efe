/*
 * Builds a division's name and its list of team standings, either from a flat array of text tokens
 * or from a binary stream, and writes it back out in binary form. The token constructor picks one
 * parser per sport. Each parser reads a three-token header, then passes the shared offset to each
 * new standing's Load, so afterwards the caller's offset points just past the division's last
 * token. The binary record is the name, an Int32 count and each standing's own record. On reading,
 * each standing is created through StandingBase.CreateStanding using the sport given to the reader
 * constructor.
 */
using System.IO;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using System.Collections.Generic;

namespace RalleNix.Data
{
    /// <summary>
    /// A group of teams that play in the same division
    /// </summary>
    public class DivisionStandings : ISerializable
    {
        /// <summary> Division Name </summary>
        public string Name = string.Empty;

        /// <summary> List of current standings for each team in the division </summary>
        public List<StandingBase> StandingList = new List<StandingBase>();

        /// <summary>
        /// Sport that Deserialize uses to create each entry's concrete standing type; the reader
        /// constructor assigns it before deserializing.
        /// </summary>
        private SportsConstants.Sport _Sport;

        /// <summary>
        /// Loads DivisionStandings object from received string array
        /// </summary>
        /// <param name="sport"></param>
        /// <param name="data"></param>
        public DivisionStandings(SportsConstants.Sport sport, string[] data, ref int offset)
        {
            // A sport with no case here leaves Name empty and StandingList empty, and the caller's
            // offset is not advanced.
            switch (sport)
            {
                case SportsConstants.Sport.MLB:
                    ParseMLBDivisionStandings(data, ref offset);
                    break;
                case SportsConstants.Sport.NBA:
                    ParseNBADivisionStandings(data, ref offset);
                    break;
                case SportsConstants.Sport.NFL:
                    ParseNFLDivisionStandings(data, ref offset);
                    break;
                case SportsConstants.Sport.NHL:
                    ParseNHLDivisionStandings(data, ref offset);
                    break;
                case SportsConstants.Sport.NCAAF:
                    ParseNCAAFDivisionStandings(data, ref offset);
                    break;
                case SportsConstants.Sport.NCAAB:
                    ParseNCAABDivisionStandings(data, ref offset);
                    break;
                case SportsConstants.Sport.NCAAW:
                    ParseNCAAWDivisionStandings(data, ref offset);
                    break;
            }
        }

        /// <summary>
        /// Loads DivisionStandings object from reader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="version">Version</param>
        public DivisionStandings(SportsConstants.Sport sport, BinaryReader reader, string version)
        {
            // Must be assigned before Deserialize runs, because Deserialize creates every entry
            // through StandingBase.CreateStanding(_Sport).
            _Sport = sport;

            Deserialize(reader, version);
        }

        #region Parsing

        /// <summary>
        /// Header shared by all seven parsers: an opening token, the division name, then a token
        /// whose text after the first '-' is the number of standings that follow. Each MLB standing
        /// then moves the same offset on by 14 tokens.
        /// </summary>
        private void ParseMLBDivisionStandings(string[] data, ref int offset)
        {
            offset++; // skip opening token

            Name = data[offset++];

            string temp = data[offset++];
            // For a count token "X-3", IndexOf gives 1 and Substring(2) yields "3", so three
            // standings are read; with no '-', IndexOf returns -1 and the whole token is parsed.
            short si = Utility.ParseShort(temp.Substring(temp.IndexOf("-") + 1));
            for (short s = 0; s < si; s++)
            {
                MLBDivisionStanding mdt = new MLBDivisionStanding();
                mdt.Load(data, ref offset);
                StandingList.Add(mdt);
            }
        }

        /// <summary>
        /// Same header as MLB; each NBA standing consumes 16 tokens because it adds MostRecent10W
        /// and MostRecent10L.
        /// </summary>
        private void ParseNBADivisionStandings(string[] data, ref int offset)
        {
            offset++; // skip opening token

            Name = data[offset++];

            string temp = data[offset++];
            short si = Utility.ParseShort(temp.Substring(temp.IndexOf("-") + 1));
            for (short s = 0; s < si; s++)
            {
                NBADivisionStanding ndt = new NBADivisionStanding();
                ndt.Load(data, ref offset);
                StandingList.Add(ndt);
            }
        }

        /// <summary>
        /// Same header; each NFL standing consumes 19 tokens.
        /// </summary>
        private void ParseNFLDivisionStandings(string[] data, ref int offset)
        {
            offset++; // skip opening token

            Name = data[offset++];

            string temp = data[offset++];
            short si = Utility.ParseShort(temp.Substring(temp.IndexOf("-") + 1));
            for (short s = 0; s < si; s++)
            {
                NFLDivisionStanding ndt = new NFLDivisionStanding();
                ndt.Load(data, ref offset);
                StandingList.Add(ndt);
            }
        }

        /// <summary>
        /// Same header; each NHL standing consumes 19 tokens.
        /// </summary>
        private void ParseNHLDivisionStandings(string[] data, ref int offset)
        {
            offset++; // skip opening token

            Name = data[offset++];

            string temp = data[offset++];
            short si = Utility.ParseShort(temp.Substring(temp.IndexOf("-") + 1));
            for (short s = 0; s < si; s++)
            {
                NHLDivisionStanding ndt = new NHLDivisionStanding();
                ndt.Load(data, ref offset);
                StandingList.Add(ndt);
            }
        }

        /// <summary>
        /// Same header; the token count per standing is set by NCAAFDivisionStanding's
        /// ParseStanding.
        /// </summary>
        private void ParseNCAAFDivisionStandings(string[] data, ref int offset)
        {
            offset++; // skip opening token

            Name = data[offset++];

            string temp = data[offset++];
            short si = Utility.ParseShort(temp.Substring(temp.IndexOf("-") + 1));
            for (short s = 0; s < si; s++)
            {
                NCAAFDivisionStanding ndt = new NCAAFDivisionStanding();
                ndt.Load(data, ref offset);
                StandingList.Add(ndt);
            }
        }

        /// <summary>
        /// Same header; the token count per standing is set by NCAABDivisionStanding's
        /// ParseStanding.
        /// </summary>
        private void ParseNCAABDivisionStandings(string[] data, ref int offset)
        {
            offset++; // skip opening token

            Name = data[offset++];

            string temp = data[offset++];
            short si = Utility.ParseShort(temp.Substring(temp.IndexOf("-") + 1));
            for (short s = 0; s < si; s++)
            {
                NCAABDivisionStanding ndt = new NCAABDivisionStanding();
                ndt.Load(data, ref offset);
                StandingList.Add(ndt);
            }
        }

        /// <summary>
        /// Same header; the token count per standing is set by NCAAWDivisionStanding's
        /// ParseStanding.
        /// </summary>
        private void ParseNCAAWDivisionStandings(string[] data, ref int offset)
        {
            offset++; // skip opening token

            Name = data[offset++];

            string temp = data[offset++];
            short si = Utility.ParseShort(temp.Substring(temp.IndexOf("-") + 1));
            for (short s = 0; s < si; s++)
            {
                NCAAWDivisionStanding ndt = new NCAAWDivisionStanding();
                ndt.Load(data, ref offset);
                StandingList.Add(ndt);
            }
        }

        #endregion Parsing

        #region ISerializable

        /// <summary>
        /// Serializes DivisionStandings object to writer
        /// </summary>
        /// <param name="writer"></param>
        /// <returns>Successful</returns>
        public bool Serialize(BinaryWriter writer)
        {
            // The record is a length-prefixed Name, an Int32 count, then each standing's record;
            // Deserialize reads these back in exactly this order, so a change here needs the same
            // change there.
            writer.Write(Name);
            writer.Write(StandingList.Count);
            foreach (StandingBase sb in StandingList)
            {
                sb.Serialize(writer);
            }

            return true;
        }

        /// <summary>
        /// Deserializes DivisionStandings object from reader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="version">Version</param>
        /// <returns>Successful</returns>
        public bool Deserialize(BinaryReader reader, string version)
        {
            // Cleared first so that deserializing into an already filled object replaces its
            // entries instead of appending to them.
            StandingList.Clear();

            Name = reader.ReadString();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // CreateStanding returns null for a sport without a case, and the Load call below
                // would then throw NullReferenceException.
                StandingBase sb = StandingBase.CreateStanding(_Sport);
                sb.Load(reader);
                StandingList.Add(sb);
            }

            // Returns true on every path that finishes; a short or corrupt stream shows up as an
            // exception from the reader instead.
            return true;
        }

        #endregion ISerializable
    }
}
