/*
 * Holds the college football polls parsed from the token feed, split into an AP-style list and a
 * BCS list, and writes and reads them as binary records. LoadNCAAFPolls walks the token array with
 * a shared cursor. For each poll it peeks at the identifier to choose the poll type, then lets
 * that poll's constructor consume its header, a count token and its items. NCAAFPollBase's
 * Serialize and Deserialize call the virtual Save and Load, so each derived poll writes the shared
 * header first and then its own item list. AP items store their team as an ID and resolve it
 * through the NCAAF team lookup when read back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
    #region Ranking

    public class NCAAFPolls : ISerializable
    {
        #region Fields
        public List<NCAAFAPUSPoll> APPollItems = new List<NCAAFAPUSPoll>();
        public List<NCAAFBCSPoll> BCSPollItems = new List<NCAAFBCSPoll>();
        #endregion Fields

        #region methods
        /// <summary>
        /// Replaces both lists with the polls in the feed. After one skipped token, the text after
        /// the first '-' of the next token gives the poll count; with no '-' the whole token is
        /// parsed.
        /// </summary>
        public void LoadNCAAFPolls(string[] data, ref int offset)
        {
            offset++; //skip sid
            APPollItems.Clear();
            BCSPollItems.Clear();
            string tmp = data[offset++];
            short num = Utility.ParseShort(tmp.Substring(tmp.IndexOf("-") + 1));
            string sport = string.Empty;
            // The cache is marked dirty inside this loop, so it happens once per poll and not at
            // all when the count is zero.
            for (short i = 0; i < num; i++)
            {
                // data[offset + 3] is the PollID token, because NCAAFPollBase's constructor skips
                // one token and reads Date and Time before it. An ID containing 'BCS' selects the
                // BCS parser, and any other ID selects the AP parser.
                sport = data[offset + 3];
                if (sport.IndexOf("BCS") >= 0)
                {
                    NCAAFBCSPoll poll = new NCAAFBCSPoll(data, ref offset);
                    BCSPollItems.Add(poll);
                }
                else
                {
                    NCAAFAPUSPoll poll = new NCAAFAPUSPoll(data, ref offset);
                    APPollItems.Add(poll);
                }

                //make the data cache dirty so it will be reloaded as the database sends new polls
                SportsCache.Instance.SetDirty("NCAAF");
            }
        }
        #endregion methods

        #region ISerializable
        /// <summary>
        /// Writes the BCS list before the AP list, each as an Int32 count followed by its polls;
        /// Deserialize reads them in the same order.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(BCSPollItems.Count);
            foreach (NCAAFBCSPoll poll in BCSPollItems)
            {
                poll.Serialize(writer);
            }

            writer.Write(APPollItems.Count);
            foreach (NCAAFAPUSPoll poll in APPollItems)
            {
                poll.Serialize(writer);
            }

            return true;
        }

        /// <summary>
        /// Appends to the existing lists without clearing them, unlike LoadNCAAFPolls, so the lists
        /// match the stream only on a fresh instance.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            int num = reader.ReadInt32();
            for (int i = 0; i < num; i++)
            {
                NCAAFBCSPoll poll = new NCAAFBCSPoll();
                poll.Deserialize(reader, version);
                BCSPollItems.Add(poll);
            }

            num = reader.ReadInt32();
            for (int i = 0; i < num; i++)
            {
                NCAAFAPUSPoll poll = new NCAAFAPUSPoll();
                poll.Deserialize(reader, version);
                APPollItems.Add(poll);
            }

            return true;
        }

        #endregion ISerializable

    }

    /// <summary>
    /// Shared poll header of date, time and identifier, each kept as a string.
    /// </summary>
    public class NCAAFPollBase : ISerializable
    {
        public string Date = string.Empty;
        public string Time = string.Empty;
        public string PollID = string.Empty;

        protected NCAAFPollBase()
        {
        }
        
        /// <summary>
        /// Consumes four tokens: one skipped, then date, time and poll ID, leaving the cursor on
        /// the derived poll's count token.
        /// </summary>
        public NCAAFPollBase(string[] data, ref int offset)
        {
            offset++;
            Date = data[offset++];
            Time = data[offset++];
            PollID = data[offset++];
            
        }

        /// <summary>
        /// The overrides call this first, so the header comes before the item data when reading and
        /// when writing.
        /// </summary>
        protected virtual void Load(BinaryReader reader, string version)
        {
            this.Date = reader.ReadString();
            Time = reader.ReadString();
            this.PollID = reader.ReadString();
        }

        protected virtual void Save(BinaryWriter writer)
        {
            writer.Write(Date);
            writer.Write(Time);
            writer.Write(PollID);
        }

        #region ISerializable Members
        /// <summary>
        /// Goes through the virtual Save, so calling Serialize on a derived poll also writes its
        /// items; always returns true.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            Save(writer);

            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            this.Load(reader, version);

            return true;
        }
        #endregion ISerializable
    }

    public class NCAAFAPUSPoll : NCAAFPollBase
    {
        #region Fields
        public List<NCAAFAPUSPollItem> PollItems = new List<NCAAFAPUSPollItem>();
        #endregion Fields

        #region Constructors
        public NCAAFAPUSPoll()
            : base()
        {
        }

        /// <summary>
        /// After the four header tokens, the text after the first '-' of the next token gives the
        /// item count, and each item then consumes five tokens.
        /// </summary>
        public NCAAFAPUSPoll(string[] data, ref int offset)
            : base(data, ref offset)
        {
            string tmp = data[offset++];
            short num = Utility.ParseShort(tmp.Substring(tmp.IndexOf("-") + 1));
            NCAAFAPUSPollItem item;
            for (short i = 0; i < num; i++)
            {
                item = new NCAAFAPUSPollItem(data, ref offset);
                PollItems.Add(item);
            }
        }
        #endregion Constructors

        #region ISerializable
        /// <summary>
        /// Reads the header, an Int32 item count, then each item, appending them to PollItems.
        /// </summary>
        protected override void Load(BinaryReader reader, string version)
        {
            base.Load(reader, version);

            int num = reader.ReadInt32();
            for (int i = 0; i < num; i++)
            {
                NCAAFAPUSPollItem item = new NCAAFAPUSPollItem();
                item.Deserialize(reader, version);
                PollItems.Add(item);
            }
        }

        protected override void Save(BinaryWriter writer)
        {
            base.Save(writer);

            writer.Write(PollItems.Count);
            foreach (NCAAFAPUSPollItem item in PollItems)
            {
                item.Serialize(writer);
            }

        }
        #endregion ISerializable
    }
    public class NCAAFAPUSPollItem : ISerializable
    {
        #region Fields
        public Team _Team;
        public string Record = string.Empty;
        public string Points = string.Empty;
        public string PrevRank = string.Empty;
        public string Rank = string.Empty;
        #endregion Fields

        #region constructors
        /// <summary>
        /// Splits the first token on '-' and keeps the second piece as Rank, so 'A-7' gives '7' and
        /// 'a-7-b' also gives '7'. A token without '-' makes tmp[1] throw. The next token is a team
        /// ID resolved through the NCAAF lookup, followed by the record, points and previous rank.
        /// </summary>
        public NCAAFAPUSPollItem(string[] data, ref int offset)
        {
            string[] tmp = Regex.Split(data[offset++], "-");
            this.Rank = tmp[1];
            this._Team = SportsCache.NCAAFTeamLookup_.GetTeam(data[offset++]);
            this.Record = data[offset++];
            this.Points = data[offset++];
            this.PrevRank = data[offset++];
        }

        public NCAAFAPUSPollItem()
        {
        }
        #endregion constructors

        #region ISerializable
        /// <summary>
        /// Stores only the team's ID, not the Team object. Rank is always written last, so every
        /// record written here has the layout Deserialize reads for version 2.0 and above.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(this._Team.TeamID);
            writer.Write(Record);
            writer.Write(Points);
            writer.Write(PrevRank);
            writer.Write(Rank);

            return true;
        }

        /// <summary>
        /// float.Parse throws if version is not a number. The team is rebuilt from the stored ID
        /// through the NCAAF team lookup instead of being read whole.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            // Caches below version 2.0 did not store Rank, so it stays empty for them; the version
            // is parsed with the invariant culture, so its decimal separator is always a dot.
            float vers = float.Parse(version, System.Globalization.CultureInfo.InvariantCulture);
            if (vers < 2.0)
            {
                this._Team = SportsCache.NCAAFTeamLookup_.GetTeam(reader.ReadString());
                this.Record = reader.ReadString();
                this.Points = reader.ReadString();
                this.PrevRank = reader.ReadString();
            }
            else
            {
                this._Team = SportsCache.NCAAFTeamLookup_.GetTeam(reader.ReadString());
                this.Record = reader.ReadString();
                this.Points = reader.ReadString();
                this.PrevRank = reader.ReadString();
                this.Rank = reader.ReadString();
            }

            return true;
        }
        #endregion ISerializable
    }

    /// <summary>
    /// Same structure as the AP poll, but its items are NCAAFBCSPollItem records, which define
    /// their own token and binary layout.
    /// </summary>
    public class NCAAFBCSPoll : NCAAFPollBase
    {
        #region Fields
        public List<NCAAFBCSPollItem> PollItems = new List<NCAAFBCSPollItem>();
        #endregion Fields

        #region constructors
        public NCAAFBCSPoll()
            : base()
        {
        }

        /// <summary>
        /// Takes the item count from the text after the first '-' of the token that follows the
        /// header, then lets each BCS item consume its own tokens.
        /// </summary>
        public NCAAFBCSPoll(string[] data, ref int offset)
            : base(data, ref offset)
        {
            string tmp = data[offset++];
            short num = Utility.ParseShort(tmp.Substring(tmp.IndexOf("-") + 1));
            NCAAFBCSPollItem item;
            for (short i = 0; i < num; i++)
            {
                item = new NCAAFBCSPollItem(data, ref offset);
                PollItems.Add(item);
            }
        }
        #endregion constructors

        #region ISerializable
        protected override void Load(BinaryReader reader, string version)
        {
            base.Load(reader, version);

            int num = reader.ReadInt32();
            for (int i = 0; i < num; i++)
            {
                NCAAFBCSPollItem item = new NCAAFBCSPollItem();
                item.Deserialize(reader, version);
                PollItems.Add(item);
            }
        }

        protected override void Save(BinaryWriter writer)
        {
            base.Save(writer);

            writer.Write(PollItems.Count);
            foreach (NCAAFBCSPollItem item in PollItems)
            {
                item.Serialize(writer);
            }
        }
        #endregion ISerializable
    }

    #endregion Ranking



}
