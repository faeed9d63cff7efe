using System;
using System.Collections.Generic;
using System.IO;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
    /// <summary>
    /// The alerts inbox: the items SupercallAlerts adds during the account update, with their read
    /// state, kept in the "alerts" cache file.
    /// </summary>
    public class AlertSettings : ISerializable
    {
        public List<AlertItem> Items = new List<AlertItem>();

        private static AlertSettings _SingleInstance = null;
        private static bool LoadedFromCache = false;

        /// <summary>
        /// Created on first use and loaded from the cache file.
        /// </summary>
        public static AlertSettings Instance
        {
            get
            {
                if (_SingleInstance == null)
                {
                    _SingleInstance = new AlertSettings();
                    _SingleInstance.LoadFromCache();
                }
                return _SingleInstance;
            }
        }

        /// <summary>
        /// Saves and drops the instance; the next Instance access reloads from the file.
        /// </summary>
        public static void Unload()
        {
            if (_SingleInstance != null)
            {
                _SingleInstance.SaveToCache();
                _SingleInstance = null;
                LoadedFromCache = false;
            }
        }

        /// <summary>
        /// True when some alert is neither read nor expired.
        /// </summary>
        public static bool UnreadAlertsExist
        {
            get
            {
                foreach (AlertItem item in Instance.Items)
                {
                    if (!item.Read && !item.IsExpired())
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Runs once per instance; the flag is set first, so a missing or bad file is not retried.
        /// </summary>
        public bool LoadFromCache()
        {
            bool bReturn = true;
            if (!LoadedFromCache)
            {
                LoadedFromCache = true;
                CacheFileTool cache = new CacheFileTool(CacheFileTool.CalcCacheFileName("alerts"));
                bReturn = cache.Load(this);
            }
            return bReturn;
        }

        /// <summary>
        /// Writes nothing until a load has been tried, so an empty list never overwrites the file.
        /// </summary>
        public bool SaveToCache()
        {
            bool bReturn = false;
            if (LoadedFromCache)
            {
                CacheFileTool cache = new CacheFileTool(CacheFileTool.CalcCacheFileName("alerts"));
                bReturn = cache.Save(this);
            }
            return bReturn;
        }

        #region ISerializable Members
        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                writer.Write(Items.Count);
                for (int i = 0; i < Items.Count; i++)
                {
                    Items[i].Serialize(writer);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            try
            {
                Items.Clear();
                int n = reader.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    AlertItem item = new AlertItem();
                    item.Deserialize(reader, version);
                    Items.Add(item);
                }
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
