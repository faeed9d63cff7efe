/*
 * Keeps a per-control history of entered text values, shared through a lazily created single
 * instance and persisted to a cache file named from "fieldhistory". Constructing the instance
 * loads that file through CacheFileTool, which fills Items via Deserialize; SaveToCache writes the
 * list back through Serialize, but only after a load was attempted. LoadHistory reads one
 * control's values, AppendHistory adds a new value at the front and trims that control's oldest
 * entries to a limit, and ClearHistory drops them. All controls share one flat list in which each
 * entry is tagged with its control name.
 */
using System;
using System.Collections.Generic;
using RalleNix.Data;
using RalleNix.Interfaces;
using System.IO;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls.DataEntry
{
    public class RenderedFieldCache : ISerializable
    {
        /// <summary>
        /// One remembered value paired with the control name it belongs to; Serialize and
        /// Deserialize use the order value then ctrl, so both must keep that order for saved files
        /// to read back.
        /// </summary>
        protected class HistoryItem : ISerializable
        {
            public bool Serialize(BinaryWriter writer)
            {
                writer.Write(value);
                writer.Write(ctrl);

                return true;
            }

            public bool Deserialize(BinaryReader reader, string version)
            {
                value = reader.ReadString();
                ctrl = reader.ReadString();

                return true;
            }

            public string value = string.Empty;
            public string ctrl = string.Empty;
        }

        /// <summary>
        /// Static, so the cache file is read at most once per process even if another
        /// RenderedFieldCache is constructed; SaveToCache also checks it so nothing is written
        /// before a load was attempted.
        /// </summary>
        protected static bool LoadedFromCache = false;

        protected static RenderedFieldCache _Instance = null;

        public static RenderedFieldCache Instance
        {
            get
            {
                if (_Instance == null)
                    _Instance = new RenderedFieldCache();
                return _Instance;
            }
        }

        /// <summary>
        /// Newest entries come first because AppendHistory inserts at index 0; entries for
        /// different controls are interleaved in this one list.
        /// </summary>
        protected List<HistoryItem> Items = new List<HistoryItem>();

        public RenderedFieldCache()
        {
            LoadFromCache();
        }

        /// <summary>
        /// Fills the caller's list with this control's values, newest first; if there are none it
        /// holds only SharedStrings.NoHistory, so the caller never gets an empty list.
        /// </summary>
        public void LoadHistory(string ctrl_name, ref List<string> values)
        {
            values.Clear();

            foreach (HistoryItem item in Items)
            {
                if (item.ctrl.Equals(ctrl_name))
                {
                    values.Add(item.value);
                }
            }

            if (values.Count == 0)
            {
                values.Add(SharedStrings.NoHistory);
            }
        }

        /// <summary>
        /// Returns false for an empty value or one already stored for this control, and the
        /// existing entry is not moved. Otherwise it inserts the value first and removes this
        /// control's oldest entries, scanning from the end, until at most count remain. Example:
        /// count 3 with A, B, C stored; adding D gives D, A, B, C, numbefore becomes 4, and the
        /// scan removes C.
        /// </summary>
        public bool AppendHistory(string ctrl_name, string value, int count)
        {
            if (value == string.Empty)
            {
                return false;
            }

            int numbefore = 0;
            bool found = false;

            foreach (HistoryItem item in Items)
            {
                if (item.ctrl.Equals(ctrl_name))
                {
                    if (item.value.Equals(value))
                    {
                        found = true;
                    }

                    numbefore++;
                }
            }

            if (!found)
            {
                HistoryItem newitem = new HistoryItem();

                newitem.ctrl = ctrl_name;
                newitem.value = value;

                Items.Insert(0, newitem);

                int j = Items.Count - 1;

                // Counts the entry just inserted so the trim compares the full total against
                // count.
                numbefore++;

                while (numbefore > count && j >= 0)
                {
                    HistoryItem item = Items[j];

                    if (item.ctrl.Equals(ctrl_name))
                    {
                        Items.Remove(item);
                        numbefore--;
                        j--;
                    }
                    else
                    {
                        j--;
                    }
                }

                return true;
            }

            return false;
        }

        public void ClearHistory(string ctrl_name)
        {
            // Walks backwards so RemoveAt does not shift entries that are still to be checked.
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                if (Items[i].ctrl.Equals(ctrl_name))
                {
                    Items.RemoveAt(i);
                }
            }
        }

        protected bool LoadFromCache()
        {
            bool result = true;

            if (!LoadedFromCache)
            {
                // Set before loading, so a failed load is not retried by a later instance.
                LoadedFromCache = true;

                CacheFileTool tool = new CacheFileTool(CacheFileTool.CalcCacheFileName("fieldhistory"));

                result = tool.Load(this);
            }

            return result;
        }

        public bool SaveToCache()
        {
            bool result = false;

            if (LoadedFromCache)
            {
                CacheFileTool tool = new CacheFileTool(CacheFileTool.CalcCacheFileName("fieldhistory"));

                result = tool.Save(this);
            }

            return result;
        }

        #region ISerializable Members

        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(Items.Count);

            for (int i = 0; i < Items.Count; i++)
            {
                Items[i].Serialize(writer);
            }

            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            // The count written first by Serialize says how many items follow; items are appended
            // to whatever Items already holds, and any item whose read reports false is dropped.
            int nCount = reader.ReadInt32();

            for (int i = 0; i < nCount; i++)
            {
                HistoryItem item = new HistoryItem();
                if (item.Deserialize(reader, version))
                {
                    Items.Add(item);
                }
            }

            return true;
        }

        #endregion ISerializable Members
    }
}
