using System;
using System.Collections.Generic;
using System.IO;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
    /// <summary>
    /// The account's purchases as SupercallPurchaseStatus and SupercallCancelSubscription last
    /// reported them, kept in the "purchases" cache file for the settings' purchases page.
    /// </summary>
    public class PurchasedItemsCache : ISerializable
    {
        private List<PurchasedItem> Items = new List<PurchasedItem>();

        private static PurchasedItemsCache _SingleInstance = null;
        private static bool LoadedFromCache = false;

        /// <summary>
        /// Created on first use and loaded from the cache file.
        /// </summary>
        public static PurchasedItemsCache Instance
        {
            get
            {
                if (_SingleInstance == null)
                {
                    _SingleInstance = new PurchasedItemsCache();
                    _SingleInstance.LoadFromCache();
                }
                return _SingleInstance;
            }
        }

        public void AddItem(PurchasedItem item)
        {
            Items.Add(item);
        }

        public void ClearCache()
        {
            Items.Clear();
        }

        public int GetNumItems()
        {
            return Items.Count;
        }

        /// <summary>
        /// Null for an index outside the list.
        /// </summary>
        public PurchasedItem GetItem(int ndx)
        {
            if (ndx >= 0 && ndx < Items.Count)
                return Items[ndx];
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
                CacheFileTool cache = new CacheFileTool(CacheFileTool.CalcCacheFileName("purchases"));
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
                CacheFileTool cache = new CacheFileTool(CacheFileTool.CalcCacheFileName("purchases"));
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
                    PurchasedItem item = new PurchasedItem();
                    if (!item.Deserialize(reader, version))
                        return false;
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
