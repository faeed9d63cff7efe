/*
 * Holds celebrity birthdays, a birthday message, headers and a list of named items with date, text
 * and star count, in one lazily created instance stored in the "astrology" cache file. Instance
 * creates the object and loads the file once; Unload saves it and drops it so the next access
 * reloads. A static flag gates both loading and saving, so nothing is written unless a load was
 * tried first. Serialize and Deserialize must use the same field order, starting with the static
 * DateLastUpdated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using RalleNix.Data;

namespace RalleNix.Data
{
    /// <summary>
    /// One entry; Date is kept as text rather than a DateTime.
    /// </summary>
    public class AstrologyItem : Interfaces.ISerializable
    {
        public string Name = String.Empty;
        public string Date = String.Empty;
        public string Text = String.Empty;
        public int Stars = 0;

        #region ISerializable

        /// <summary>
        /// Three length-prefixed strings then a 4-byte integer, in the order Deserialize reads
        /// them.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(Name);
            writer.Write(Date);
            writer.Write(Text);
            writer.Write(Stars);
            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            Name = reader.ReadString();
            Date = reader.ReadString();
            Text = reader.ReadString();
            Stars = reader.ReadInt32();
            return true;
        }

        #endregion
    }

    public class AstrologySettings : Interfaces.ISerializable
    {
        #region Members

        public List<string> CelebrityBirthdays = new List<string>();
        public string HappyBirthdayMessage = String.Empty;
        public List<AstrologyItem> Items = new List<AstrologyItem>();
        public string CelebrityBirthdayHeader = String.Empty;
        public string HappyBirthdayHeader = String.Empty;

        /// <summary>
        /// Static, so it is shared by all instances and kept in memory across Unload; it is written
        /// to the file as Ticks.
        /// </summary>
        public static DateTime DateLastUpdated = DateTime.MinValue;
        /// <summary>
        /// Set before the file is read, so even a failed load counts and later saves are allowed.
        /// </summary>
        protected static bool LoadedFromCache = false;

        private static AstrologySettings _SingleInstance = null;
        #endregion

        #region Public methods
        /// <summary>
        /// This is a singleton, so use Instance instead of new.
        /// </summary>
        public static AstrologySettings Instance
        {
            get
            {
                if (_SingleInstance == null)
                {
                    _SingleInstance = new AstrologySettings();
                    _SingleInstance.LoadFromCache();
                }

                return _SingleInstance;
            }
        }

        public static void Unload()
        {
            if (_SingleInstance != null)
            {
                // Saves before clearing the field, because SaveToCache writes whatever
                // _SingleInstance points to.
                AstrologySettings.SaveToCache();
                _SingleInstance = null;
                // Resetting the flag makes the next Instance access read the file again.
                LoadedFromCache = false;
            }
        }

        /// <summary>
        /// An object made here is not the one SaveToCache writes, which is always the static
        /// instance.
        /// </summary>
        public AstrologySettings()
        {
        }

        /// <summary>
        /// Clears the instance fields; DateLastUpdated is left alone.
        /// </summary>
        public void Initialize()
        {
            this.CelebrityBirthdays.Clear();
            this.HappyBirthdayMessage = string.Empty;
            this.Items.Clear();
            this.CelebrityBirthdayHeader = string.Empty;
            this.HappyBirthdayHeader = string.Empty;
        }

        #endregion

        #region Protected methods
        /// <summary>
        /// Load the astrology settings from the cache file.
        /// </summary>
        protected bool LoadFromCache()
        {
            // Returns true without reading if a load was already attempted.
            bool success = true;

            if (!AstrologySettings.LoadedFromCache)
            {
                AstrologySettings.LoadedFromCache = true;
                RalleNix.Miscellaneous.CacheFileTool ch = new RalleNix.Miscellaneous.CacheFileTool(RalleNix.Miscellaneous.CacheFileTool.CalcCacheFileName("astrology"));
                success = ch.Load(this);
            }

            return success;
        }

        public static bool SaveToCache()
        {
            // Returns false without writing when no load has happened since startup or the last
            // Unload.
            bool success = false;
            if (AstrologySettings.LoadedFromCache)
            {
                RalleNix.Miscellaneous.CacheFileTool ch = new RalleNix.Miscellaneous.CacheFileTool(RalleNix.Miscellaneous.CacheFileTool.CalcCacheFileName("astrology"));
                success = ch.Save(AstrologySettings._SingleInstance);
            }
            return success;
        }

        #endregion

        #region ISerializeable

        public bool Serialize(BinaryWriter writer)
        {
            // Any exception makes this return false, and whatever was already written stays in the
            // stream.
            try
            {
                writer.Write(AstrologySettings.DateLastUpdated.Ticks);
                writer.Write(this.CelebrityBirthdays.Count);
                for (int i = 0; i < this.CelebrityBirthdays.Count; i++)
                {
                    writer.Write(this.CelebrityBirthdays[i]);
                }
                writer.Write(this.HappyBirthdayMessage);
                writer.Write(this.Items.Count);
                for (int i = 0; i < this.Items.Count; i++)
                {
                    this.Items[i].Serialize(writer);
                }
                writer.Write(this.CelebrityBirthdayHeader);
                writer.Write(this.HappyBirthdayHeader);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            // Clears first, so a failed read leaves only the fields read before the failure.
            this.Initialize();
            try
            {
                // Rebuilds the timestamp from the tick count written by Serialize.
                AstrologySettings.DateLastUpdated = new DateTime(reader.ReadInt64());
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    this.CelebrityBirthdays.Add(reader.ReadString());
                }
                this.HappyBirthdayMessage = reader.ReadString();
                count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    AstrologyItem ai = new AstrologyItem();
                    ai.Deserialize(reader, version);
                    this.Items.Add(ai);
                }
                this.CelebrityBirthdayHeader = reader.ReadString();
                this.HappyBirthdayHeader = reader.ReadString();
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
