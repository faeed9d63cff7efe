using System;
using System.Collections.Generic;
using System.IO;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
    /// <summary>
    /// The premium products and their prices, filled by SupercallPremiumPurchaseInfo during the
    /// daily account update and kept in the "premium" cache file.
    /// </summary>
    public class PremiumSettings : ISerializable
    {
        public List<PremiumItem> Items = new List<PremiumItem>();

        private static PremiumSettings _SingleInstance = null;
        private static bool LoadedFromCache = false;

        /// <summary>
        /// Created on first use and loaded from the cache file.
        /// </summary>
        public static PremiumSettings Instance
        {
            get
            {
                if (_SingleInstance == null)
                {
                    _SingleInstance = new PremiumSettings();
                    _SingleInstance.LoadFromCache();
                }
                return _SingleInstance;
            }
        }

        public PremiumItem FindPremiumItemFromAlias(string alias)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Alias.Equals(alias))
                    return Items[i];
            }
            return null;
        }

        public PremiumItem GetItemByID(string id)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].ID.Equals(id))
                    return Items[i];
            }
            return null;
        }

        /// <summary>
        /// Runs once; the flag is set first, so a missing or bad file is not retried.
        /// </summary>
        public bool LoadFromCache()
        {
            bool bReturn = true;
            if (!LoadedFromCache)
            {
                LoadedFromCache = true;
                CacheFileTool cache = new CacheFileTool(CacheFileTool.CalcCacheFileName("premium"));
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
                CacheFileTool cache = new CacheFileTool(CacheFileTool.CalcCacheFileName("premium"));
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
                    PremiumItem item = new PremiumItem();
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
