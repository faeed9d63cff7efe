/*
 * Builds a college football game on top of the shared Game token parsing, adding per-period scores
 * and team box statistics, and extends Game's Save and Load to store them in binary form.
 * Conference is a small record of an identifier and a name, read from the same kind of token array
 * and written as two strings. In each class the binary writer and reader must mirror each other
 * field for field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Data
{
    #region NCAAFGame
    public class NCAAFGame : Game
    {
        public List<short> HomeScoreByPeriod = new List<short>();
        public List<short> AwayScoreByPeriod = new List<short>();
        public NCAAFGameTeamStats _HomeStats = new NCAAFGameTeamStats();
        public NCAAFGameTeamStats _AwayStats = new NCAAFGameTeamStats();
        public short NumberofPeriods;

        #region constructors

        public NCAAFGame(): base(SportsCache.NCAAFTeamLookup_)
        {
            this.SportType = "NCAAF";
        }

        /// <summary>
        /// After the base fields, two optional sections may follow, each introduced by a marker
        /// token. The 'scores' section holds optional home and away blocks, and 'boxstats' holds
        /// optional home and away team stats. Each marker test reads data[offset], so the array
        /// must hold a token at the cursor after every step, even when a section is absent.
        /// </summary>
        public NCAAFGame(string[] data, ref int offset)
            : base(SportsCache.NCAAFTeamLookup_, data, ref offset)
        {
            this.SportType = "NCAAF";
            if (data[offset] == "scores")
            {
                offset++;
                if (data[offset] == "HSCORES")
                {
                    offset++;
                    string tmp = data[offset++];
                    // The count is the text after the last '-' in the token, so a token ending in
                    // '-4' makes the loop read four scores. With no '-' the whole token is parsed,
                    // and a non-numeric count makes short.Parse throw.
                    short num = short.Parse(tmp.Substring(tmp.LastIndexOf("-") + 1));
                    for (short i = 0; i < num; i++)
                    {
                        this.HomeScoreByPeriod.Add((short)Utility.ParseInteger(data[offset++]));
                    }
                }
                if (data[offset] == "ASCORES")
                {
                    offset++;
                    string tmp = data[offset++];
                    short num = short.Parse(tmp.Substring(tmp.LastIndexOf("-") + 1));
                    for (short i = 0; i < num; i++)
                    {
                        this.AwayScoreByPeriod.Add((short)Utility.ParseInteger(data[offset++]));
                    }
                }
                // Takes the longer of the two lists, so 4 home and 5 away scores give 5. Without a
                // 'scores' section it stays 0.
                NumberofPeriods = (short)Math.Max(HomeScoreByPeriod.Count, AwayScoreByPeriod.Count);
            }
            if (data[offset] == "boxstats")
            {
                offset++;
                if (data[offset] == "HSTATS")
                {
                    offset++;
                    // Each stats block consumes 14 tokens; if its marker is missing, the empty
                    // stats from the field initializer remain.
                    this._HomeStats = new NCAAFGameTeamStats(data, ref offset);
                }
                if (data[offset] == "ASTATS")
                {
                    offset++;
                    this._AwayStats = new NCAAFGameTeamStats(data, ref offset);
                }
            }

        } 

        #endregion constructors

        /// <summary>
        /// Reads after the base fields in the order Save writes: the period count, the
        /// Int32-prefixed home scores, the Int32-prefixed away scores, then the home and away
        /// stats. Scores are appended, so a game that already holds scores keeps them ahead of the
        /// loaded ones.
        /// </summary>
        protected override void Load(BinaryReader reader, string version)
        {
            base.Load(reader, version);

            this.NumberofPeriods = reader.ReadInt16();

            int num = reader.ReadInt32();
            for (int i = 0; i < num; i++)
            {
                this.HomeScoreByPeriod.Add(reader.ReadInt16());
            }

            num = reader.ReadInt32();
            for (int i = 0; i < num; i++)
            {
                this.AwayScoreByPeriod.Add(reader.ReadInt16());
            }

            this._HomeStats.Deserialize(reader, version);
            this._AwayStats.Deserialize(reader, version);
        }

        protected override void Save(BinaryWriter writer)
        {
            base.Save(writer);

            writer.Write(this.NumberofPeriods);

            writer.Write(this.HomeScoreByPeriod.Count);
            foreach (short score in HomeScoreByPeriod)
            {
                writer.Write(score);
            }

            writer.Write(this.AwayScoreByPeriod.Count);
            foreach (short score in AwayScoreByPeriod)
            {
                writer.Write(score);
            }

            this._HomeStats.Serialize(writer);
            this._AwayStats.Serialize(writer);
        }




    }
    #endregion NCAAFGame

    #region NCAA Support
    public class Conference : ISerializable
    {
        #region Fields
        private string _ConferenceName = string.Empty;
        private string _ConferenceID = string.Empty;

        /// <summary>
        /// Matches the three tokens the parsing constructor spans: the skipped sport token, the ID
        /// and the name.
        /// </summary>
        public static short NumberDataFields = 3;

        #endregion Fields

        #region Public Properties
        public string ConferenceName { get { return _ConferenceName; } }


        public string ConferenceID { get { return _ConferenceID; } }

        #endregion Public Properties


        #region Constructors
        /// <summary>
        /// offset is passed by value, so the caller's cursor does not move.
        /// </summary>
        public Conference(string[] data, int offset)
        {
            offset++; //skip sport
            this._ConferenceID = data[offset++];
            this._ConferenceName = data[offset++];
        }
        #endregion Constructors


        #region methods

        public override string ToString()
        {
            return this._ConferenceName;
        }
        #endregion methods

        #region database

        public Conference(BinaryReader reader, string version)
        {
            Deserialize(reader, version);
        }

        #endregion

        #region ISerializable

        /// <summary>
        /// Writes the ID, then the name; the skipped sport token is not stored.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(this._ConferenceID);
            writer.Write(this._ConferenceName);

            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            this._ConferenceID = reader.ReadString();
            this._ConferenceName = reader.ReadString();

            return true;
        }
        #endregion ISerializable
    }

    #endregion NCAA Support
}
