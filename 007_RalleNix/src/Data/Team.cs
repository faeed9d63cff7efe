/*
 * Describes a team by ID, city, name, conference and division, parsed from a token array or read
 * from a binary stream. The caller supplies the sport to both constructors, and the sport is never
 * written, so the binary record is just five strings. Teams order by their ID string, and
 * GetUnknownTeamObject builds a team with ID '-1' and every text field set to 'Unknown'.
 */
using System;
using System.IO;

using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Data
{
    #region Team
    public class Team : IComparable, ISerializable
    {
        SportsConstants.Sport _Sport = default(SportsConstants.Sport);
        /// <summary>
        /// Matches the six tokens the parsing constructor spans: the skipped sport token plus ID,
        /// city, name, conference and division.
        /// </summary>
        public static short NumberDataFields = 6;

        #region static members
        /// <summary>
        /// The sport is left at its default value.
        /// </summary>
        public static Team GetUnknownTeamObject()
        {
            Team team = new Team();
            team._TeamID = "-1";
            team.City = "Unknown";
            team.Name = "Unknown";
            team.Conference = "Unknown";
            team.Division = "Unknown";
            return team;
        }
        #endregion static members

        #region Fields

        private string _City = string.Empty;
        private string _Name = string.Empty;
        private string _Conference = string.Empty;
        private string _Division = string.Empty;
        private string _TeamID = string.Empty;
        #endregion Fields

        #region constructors
        protected Team()
        {
        }

        /// <summary>
        /// offset is passed by value, so the caller's cursor does not advance. The fields come from
        /// data[offset+1] through data[offset+5] of the caller's offset, and the last one is read
        /// without incrementing.
        /// </summary>
        public Team(SportsConstants.Sport sport, string[] data, int offset)
        {
            this._Sport = sport;
            offset++;  //skip sport

            this._TeamID = data[offset++];

            this._City = data[offset++];
            this._Name = data[offset++];
            this._Conference = data[offset++];
            this._Division = data[offset];
        }
        #endregion constructors

        #region Database

        /// <summary>
        /// The stream holds no sport, so it is passed in and set before the five strings are read.
        /// </summary>
        public Team(SportsConstants.Sport sport, BinaryReader reader, string version)
        {
            this._Sport = sport;
            Deserialize(reader, version);
        }
        #endregion Database

        public override string ToString()
        {
            return string.Format("{0} {1}", _City, _Name);
        }

        /// <summary>
        /// True only for NCAAF, NCAAB and NCAAW.
        /// </summary>
        public bool IsCollegeTeam
        {
            get
            {
                bool ret = false;
                switch (this._Sport)
                {
                    case SportsConstants.Sport.NCAAF:
                    case SportsConstants.Sport.NCAAB:
                    case SportsConstants.Sport.NCAAW:
                        ret = true;
                        break;
                }

                return ret;
            }
        }




        #region Properties
        public SportsConstants.Sport Sport { get { return _Sport; } set { _Sport = value; } }

        public string City { get { return _City; } set { _City = value; } }

        public string Name { get { return _Name; } set { _Name = value; } }

        public string Conference { get { return _Conference; } set { _Conference = value; } }

        public string Division { get { return _Division; } set { _Division = value; } }

        public string TeamID { get { return _TeamID; } set { _TeamID = value; } }
        #endregion Properties


        #region IComparable Members

        /// <summary>
        /// Compares TeamID strings with string.CompareTo, which is culture-sensitive. A null or
        /// non-Team argument makes the as-cast yield null, and the field access then throws
        /// NullReferenceException.
        /// </summary>
        public int CompareTo(object obj)
        {
            Team team = obj as Team;
            return this._TeamID.CompareTo(team._TeamID);
        }

        #endregion

        #region ISerializable

        /// <summary>
        /// Writes five length-prefixed strings, ID first; Deserialize reads them back in the same
        /// order.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(this._TeamID);

            writer.Write(this._City);
            writer.Write(this._Name);
            writer.Write(this._Conference);
            writer.Write(this._Division);

            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            this._TeamID = reader.ReadString();

            this._City = reader.ReadString();
            this._Name = reader.ReadString();
            this._Conference = reader.ReadString();
            this._Division = reader.ReadString();

            return true;
        }
        #endregion ISerializable
    }
    #endregion Team


}
