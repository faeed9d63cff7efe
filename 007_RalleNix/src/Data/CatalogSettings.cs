/*
 * Keeps the product catalog, items and categories, as one lazily created shared instance that is
 * filled from a cache file and refreshed in the background. The first Instance access loads the
 * cache and, if the stored next-run time has passed, queues UpdateNow on TaskManager. UpdateNow
 * fetches data through CatalogProxyServer, moves the next run to the start of the following day
 * and saves the cache. Unload saves and drops the instance so the next access reloads it. The
 * lookups scan the lists linearly and return new lists; the tile methods group categories by
 * numeric ID into 1–8, 9–16 and 17–24.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Server;

namespace RalleNix.Data {
    public class CatalogSettings : ISerializable {
        public List<CatalogItem> Items = new List<CatalogItem>();
        public List<CatalogCategory> Categories = new List<CatalogCategory>();

        /// <summary>
        /// Time after which the catalog counts as stale; MinValue means a refresh is due. It is
        /// stored in the cache file between the items and the categories.
        /// </summary>
        private DateTime dtNextRun = DateTime.MinValue;

        /// <summary>
        /// Static rather than per instance: it blocks a second load, gates SaveToCache, and is
        /// reset only by Unload.
        /// </summary>
        private static bool LoadedFromCache = false;

        /// <summary>
        /// Set while a refresh is queued or running, so NeedsUpdating reports false and no second
        /// task is queued.
        /// </summary>
        bool bUpdatingNow = false;

        static CatalogSettings _SingleInstance = null;
        public static CatalogSettings Instance {
            get {
                if (_SingleInstance == null) {
                    _SingleInstance = new CatalogSettings();
                    // Loads before returning, so the first caller already sees cached data (or
                    // empty lists) and may have queued a refresh.
                    _SingleInstance.LoadFromCache(false);
                }
                return _SingleInstance;
            }
        }

        public static void Unload() {
            if (_SingleInstance != null) {
                // Saves before dropping the instance and clearing LoadedFromCache, so the next
                // Instance access builds a new object and reads the file again.
                _SingleInstance.SaveToCache();
                _SingleInstance = null;
                LoadedFromCache = false;
            }
        }

        public int GetCategoryItemCount(string category) {
            int nCount = 0;
            int nSize = Items.Count;
            for (int i = 0; i < nSize; i++) {
                CatalogItem item = Items[i];
                if (item.Category.Equals(category))
                    nCount++;
            }
            return nCount;
        }
        public CatalogItem GetItemByID(string catID) {
            int nSize = Items.Count;
            for (int i = 0; i < nSize; i++) {
                CatalogItem item = Items[i];
                if (item.ID.Equals(catID))
                    return item;
            }
            return null;
        }
        public List<CatalogItem> GetItemsByCategory(string category) {
            List<CatalogItem> list = new List<CatalogItem>(20);
            int nSize = Items.Count;
            for (int i = 0; i < nSize; i++) {
                CatalogItem item = Items[i];
                // Exact, case-sensitive match of CatalogItem.Category against the category ID;
                // CatalogCategory.ProductsVerified treats a non-empty result as verified.
                if (item.Category.Equals(category)) {
                    list.Add(item);
                }
            }
            return list;
        }
        public List<CatalogItem> GetFeaturedItems() {
            List<CatalogItem> list = new List<CatalogItem>(6);
            int nSize = Items.Count;
            for (int i = 0; i < nSize; i++) {
                CatalogItem item = Items[i];
                // Items marked "Y" without an icon are left out.
                if (item.Featured.Equals("Y") && item.Icon != null)
                    list.Add(item);
            }
            return list;
        }

        public List<CatalogCategory> GetTile1Categories() {
            List<CatalogCategory> list = new List<CatalogCategory>(8);
            int nSize = Categories.Count;
            for (int i = 0; i < nSize; i++) {
                CatalogCategory item = Categories[i];
                // The category ID is read as a tile number: ID "10" gives 10 and belongs to
                // GetTile2Categories. A category is listed only when it has at least one item.
                int nTile = Utility.ParseInteger(item.ID);
                if (((nTile >= 1) && (nTile <= 8))&&(item.ProductsVerified))
                    list.Add(item);
            }
            return list;
        }
        public List<CatalogCategory> GetTile2Categories() {
            List<CatalogCategory> list = new List<CatalogCategory>(8);
            int nSize = Categories.Count;
            for (int i = 0; i < nSize; i++) {
                CatalogCategory item = Categories[i];
                int nTile = Utility.ParseInteger(item.ID);
                if (((nTile >= 9) && (nTile <= 16))&&(item.ProductsVerified))
                    list.Add(item);
            }
            return list;
        }
        public List<CatalogCategory> GetTile3Categories() {
            List<CatalogCategory> list = new List<CatalogCategory>(8);
            int nSize = Categories.Count;
            for (int i = 0; i < nSize; i++) {
                CatalogCategory item = Categories[i];
                int nTile = Utility.ParseInteger(item.ID);
                if (((nTile >= 17) && (nTile <= 24))&&(item.ProductsVerified))
                    list.Add(item);
            }
            return list;
        }

        public bool LoadFromCache(bool bForceUpdate) {
            bool bReturn = true;

            // Repeated calls do nothing until Unload. The flag is set before loading, so even a
            // failed load counts as loaded and lets SaveToCache write.
            if (!LoadedFromCache) {
                LoadedFromCache = true;

                CacheFileTool cache = new CacheFileTool(CacheFileTool.CalcCatalogFileName("catalog"));
                try {
                    bReturn = cache.Load(this);
                }
                catch {
                    // A read error resets the next-run time, so a refresh is queued below.
                    dtNextRun = DateTime.MinValue;
                }

                // bForceUpdate queues a refresh even when the cached next-run time is still ahead.
                if (bForceUpdate) dtNextRun = DateTime.MinValue;

                if (NeedsUpdating) {
                    // The refresh runs as a TaskManager task rather than inline. bUpdatingNow
                    // keeps NeedsUpdating false until UpdateNow finishes.
                    TaskManager.AddTask(new TaskManager.TaskCallback(UpdateNow), 0, true, "CatalogSettings.UpdateNow");
                    bUpdatingNow = true;
                }
            }

            return bReturn;
        }

        public bool SaveToCache() {
            bool bReturn = false;
            if (LoadedFromCache) {
                CacheFileTool cache = new CacheFileTool(CacheFileTool.CalcCatalogFileName("catalog"));
                bReturn = cache.Save(this);
            }
            return bReturn;
        }

        public bool NeedsUpdating {
            get {
                if (bUpdatingNow) return false; 
                // With dtNextRun at MinValue, as on a fresh instance or after a failed load, this
                // is true.
                return (DateTime.Now > dtNextRun);
            }
        }

        public void UpdateNow() {
            CatalogProxyServer obj = new CatalogProxyServer();
            if (obj != null) {
                bUpdatingNow = true;
                obj.Silent = true;
                obj.Process(false);
                // Only a successful ApplyData moves the next run and saves; otherwise dtNextRun
                // stays as it was.
                if (obj.ApplyData()) {
                    // Midnight at the start of the next day: an update at 15:30 sets the next run
                    // to 00:00 of the following day.
                    dtNextRun = DateTime.Now.Date.Add(TimeSpan.FromDays(1));
                    SaveToCache();
                }
                // Cleared after the attempt whatever the outcome, so NeedsUpdating can report true
                // again.
                bUpdatingNow = false;
            }
        }

        #region ISerializable Members
        public bool Serialize(BinaryWriter writer) {
            try {
                // Layout: item count, items, next-run ticks, category count, categories.
                // Deserialize reads the same order and reads categories only for version 4.0 and
                // later.
                writer.Write(Items.Count);
                for (int i = 0; i < Items.Count; i++) {
                    Items[i].Serialize(writer);
                }
                writer.Write(dtNextRun.Ticks);

                writer.Write(Categories.Count);
                for (int i = 0; i < Categories.Count; i++) {
                    Categories[i].Serialize(writer);
                }
            }
            catch {
                // A write error gives false instead of an exception; bytes already written stay in
                // the stream.
                return false;
            }
            return true;
        }

        public bool Deserialize(BinaryReader reader, string version) {
            float fVersion = float.Parse(version, System.Globalization.CultureInfo.InvariantCulture);
            // Items is cleared before reading, but Categories is only added to, so it starts empty
            // only on a fresh instance.
            Items.Clear();
            int n = reader.ReadInt32();
            Items.Capacity = n;
            for (int i = 0; i < n; i++) {
                CatalogItem item = new CatalogItem();
                item.Deserialize(reader, version);
                Items.Add(item);
            }
            long ldt = reader.ReadInt64();
            dtNextRun = new DateTime(ldt);
            // Streams older than 4.0 carry no categories, so on a fresh instance the tile lists
            // come back empty.
            if (fVersion >= 4.0) {
                n = reader.ReadInt32();
                Categories.Capacity = n;
                for (int i = 0; i < n; i++) {
                    CatalogCategory item = new CatalogCategory();
                    item.Deserialize(reader, version);
                    Categories.Add(item);
                }
            }
            return true;
        }
        #endregion
    }
}
