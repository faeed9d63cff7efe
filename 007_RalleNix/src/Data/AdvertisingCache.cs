/*
 * Keeps a single process-wide list of advertising items, loaded from a binary cache file the first
 * time Instance is read and refreshed through an advertising proxy server once the scheduled
 * next-run time has passed. Callers pull ads by category through static GetNext methods, which
 * take the csItems lock and advance a per-category cursor into the shared list. Serialize and
 * Deserialize fix the file layout: next-run ticks, last-updated ticks, item count, then each item
 * in list order. After a processed update, the next run is set to the start of the day after the
 * last update, and the cache is saved.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Server;

namespace RalleNix.Data
{
    public class AdvertisingCache : ISerializable
    {
        #region Class Members
        /// <summary>
        /// List order is the rotation order for every category, because each static cursor indexes
        /// straight into this list.
        /// </summary>
        private List<AdvertisingItem> Items = new List<AdvertisingItem>();
        /// <summary>
        /// NeedsUpdating compares this against DateTime.Now, and it is the first value written to
        /// the cache file.
        /// </summary>
        private DateTime dtNextRun = DateTime.MinValue;  // Constant for Immediate
        /// <summary>
        /// Only the LastUpdated setter and Deserialize assign this here; UpdateNow reads its date
        /// part to schedule the next run.
        /// </summary>
        private DateTime dtLastUpdated = DateTime.MinValue;

        #endregion

        #region Properties
        /// <summary>
        /// The first read creates the instance and calls LoadFromCache(false), so merely touching
        /// Instance can read the cache file and queue a background update.
        /// </summary>
        public static AdvertisingCache Instance
        {
            get
            {
                if (_SingleInstance == null)
                {
                    _SingleInstance = new AdvertisingCache();
                    _SingleInstance.LoadFromCache(false);
                }
                return _SingleInstance;
            }
        }

        public string FormattedLastUpdated
        {
            get
            {
                // Builds a zero-padded year-month-day hour:minute:second string from the
                // individual components instead of using the culture's date pattern.
                return string.Format("{0,4:0000}-{1,2:00}-{2,2:00} {3,2:00}:{4,2:00}:{5,2:00}",
                    dtLastUpdated.Year, dtLastUpdated.Month, dtLastUpdated.Day,
                    dtLastUpdated.Hour, dtLastUpdated.Minute, dtLastUpdated.Second);
            }
        }

        public DateTime LastUpdated
        {
            get { return dtLastUpdated; }
            set { dtLastUpdated = value; }
        }

        public static int DaysInCache
        {
            get
            {
                // The result is the largest DaysInCache of any item, or 0 when the list is empty.
                int nItems = Instance.Items.Count;
                int nMax = 0;
                for (int i = 0; i < nItems; i++)
                {
                    nMax = Math.Max(Instance.Items[i].DaysInCache, nMax);
                }

                return nMax;
            }
        }
        #endregion

        #region Static Methods
        public static string GetTrackingData(DateTime dt)
        {
            // This is the result when no item has tracking data; after the TrimEnd below it
            // becomes "ADS!@~0".
            string data = "ADS!@~0!@~";
            lock (csItems)
            {
                StringBuilder sb = new StringBuilder();

                int nCount = Instance.Items.Count;
                int nAvail = 0;
                for (int i = 0; i < nCount; i++)
                {
                    AdvertisingItem ad = Instance.Items[i];
                    string tracking = ad.GetTrackingData(dt);
                    // Only items that return non-empty tracking text are appended and counted, so
                    // the number in the header counts contributing items, not all items.
                    if (tracking != string.Empty)
                    {
                        sb.Append(tracking);
                        nAvail++;
                    }
                }

                if (nAvail > 0)
                {
                    data = string.Format("ADS!@~{0}!@~{1}",
                        nAvail, sb.ToString());
                }

                // TrimEnd removes any trailing run of these three characters in any order, which
                // also strips a trailing separator left by the last appended tracking string.
                char[] trimEnd = new char[] { '!', '@', '~' };
                data = data.TrimEnd(trimEnd);
            }

            return data;
        }

        public static void ResetTrackingData()
        {
            lock (csItems)
            {
                int nCount = Instance.Items.Count;
                for (int i = 0; i < nCount; i++)
                {
                    AdvertisingItem ad = Instance.Items[i];
                    ad.ResetTracking();
                }

                // The reset tracking is persisted right away, but SaveToCache writes nothing until
                // a load has been attempted.
                Instance.SaveToCache();
            }
        }

        // For Ad Rollback
        public static void ResetBannerAds()
        {
            lock (csItems)
            {
                // Sending the banner cursor back to -1 makes the next GetNextBannerAd scan from
                // the first item again.
                ndxBanner = -1;
            }
        }

        public static AdvertisingItem GetNextBannerAd()
        {
            // Unlike the other categories, banners return null when no further fitting item
            // exists, and nothing remembers the last banner shown.
            AdvertisingItem ret = null;
            lock (csItems)
            {
                ret = Instance.GetNextAd(AdvertisingItem.AdType.BANNER, ref ndxBanner);
            }
            return ret;
        }

        public static AdvertisingItem GetNextNewsAd()
        {
            lock (csItems)
            {
                AdvertisingItem oNewAd = Instance.GetNextAd(AdvertisingItem.AdType.NEWS, ref ndxNews);
                if (oNewAd != null)
                {
                    // When the scan finds nothing, the previously returned news ad is handed back;
                    // this is null until one has been found, or after ClearCache. The other
                    // non-banner getters below follow the same pattern.
                    curNewsAd = oNewAd;
                }
            }
            return curNewsAd;
        }

        public static AdvertisingItem GetNextSportsAd()
        {
            
            lock (csItems)
            {
                AdvertisingItem oNewAd = Instance.GetNextAd(AdvertisingItem.AdType.SPORTS, ref ndxSports);
                if (oNewAd != null)
                {
                    curSportsAd = oNewAd;
                }
            }
            return curSportsAd;
        }

        public static AdvertisingItem GetNextWeatherAd()
        {
            lock (csItems)
            {
                AdvertisingItem oNewAd = Instance.GetNextAd(AdvertisingItem.AdType.WEATHER, ref ndxWeather);
                if (oNewAd != null)
                {
                    curWeatherAd = oNewAd;
                }
            }
            return curWeatherAd;
        }

        public static AdvertisingItem GetNextMoneyAd()
        {
            lock (csItems)
            {
                AdvertisingItem oNewAd = Instance.GetNextAd(AdvertisingItem.AdType.MONEY, ref ndxMoney);
                if (oNewAd != null)
                {
                    curMoneyAd = oNewAd;
                }
            }
            return curMoneyAd;
        }

        public static AdvertisingItem GetNextEntertainAd()
        {
            lock (csItems)
            {
                AdvertisingItem oNewAd = Instance.GetNextAd(AdvertisingItem.AdType.ENTERTAIN, ref ndxEntertain);
                if (oNewAd != null)
                {
                    curEntertainAd = oNewAd;
                }
            }
            return curEntertainAd;
        }

        public static AdvertisingItem GetNextSearchAd()
        {
            lock (csItems)
            {
                // The search category is selected by the Four11 ad type.
                AdvertisingItem oNewAd = Instance.GetNextAd(AdvertisingItem.AdType.Four11, ref ndxSearch);
                if (oNewAd != null)
                {
                    curSearchAd = oNewAd;
                }
            }
            return curSearchAd;
        }

        public static AdvertisingItem GetNextTravelAd()
        {
            lock (csItems)
            {
                AdvertisingItem oNewAd = Instance.GetNextAd(AdvertisingItem.AdType.TRAVEL, ref ndxTravel);
                if (oNewAd != null)
                {
                    curTravelAd = oNewAd;
                }
            }
            return curTravelAd;
        }

        public static AdvertisingItem GetNextAssistAd()
        {
            lock (csItems)
            {
                // The assist category is selected by the CALLNOW ad type.
                AdvertisingItem oNewAd = Instance.GetNextAd(AdvertisingItem.AdType.CALLNOW, ref ndxAssist);
                if (oNewAd != null)
                {
                    curAssistAd = oNewAd;
                }
            }
            return curAssistAd;
        }

        public static AdvertisingItem GetNextMapsAd()
        {
            lock (csItems)
            {
                AdvertisingItem oNewAd = Instance.GetNextAd(AdvertisingItem.AdType.MAPS, ref ndxMaps);
                if (oNewAd != null)
                {
                    curMapsAd = oNewAd;
                }
            }
            return curMapsAd;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Callers must hold csItems. The cursor always ends just past the last item examined, so
        /// the next call resumes after the returned ad. One call never wraps around: with 3 items
        /// and the news cursor at 2, if item 2 is not a news ad, the cursor becomes 3 and null is
        /// returned. The next call then resets the cursor to 0, because only non-banner cursors
        /// reset when they reach the end. A banner cursor stays at the end until ResetBannerAds or
        /// ClearCache.
        /// </summary>
        private AdvertisingItem GetNextAd(AdvertisingItem.AdType type, ref int ndx)
        {
            if (ndx < 0)
            {
                ndx = 0;
            }
            else if (ndx >= Items.Count &&
                (type != AdvertisingItem.AdType.BANNER))
            {
                ndx = 0;
            }

            AdvertisingItem ret = null;
            bool loop = true;
            while (loop)
            {
                if (ndx < Items.Count)
                {
                    AdvertisingItem item = Items[ndx++];
                    // An item qualifies only if it supports the requested type and has not
                    // expired; skipped items are still passed over by the cursor.
                    if (item.IsAdSupported(type) && !item.IsExpired())
                    {
                        loop = false;
                        ret = item;
                    }
                }
                else
                {
                    loop = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Linear scan under the lock; the first matching item wins, and null is returned when none
        /// matches.
        /// </summary>
        public AdvertisingItem FindAd(string ID)
        {
            AdvertisingItem ret = null;
            lock (csItems)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    AdvertisingItem ad = Items[i];
                    if (ad.adID.Equals(ID))
                    {
                        ret = ad;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Capacity only ever grows, so Deserialize can add nItems entries without repeated
        /// reallocation; a smaller or negative count changes nothing.
        /// </summary>
        public void AdjustCapacity(int nItems)
        {
            if (nItems > Items.Capacity)
            {
                Items.Capacity = nItems;
            }
        }

        public void ClearCache()
        {
            // Cursors, last-shown ads and the list are all reset inside one lock, so no GetNext
            // call can see a cursor that points into removed items.
            lock (csItems)
            {
                // Reset earlier ads played
                curNewsAd = null;
                curSportsAd = null;
                curWeatherAd = null;
                curAssistAd = null;
                curEntertainAd = null;
                curMapsAd = null;
                curMoneyAd = null;
                curSearchAd = null;
                curTravelAd = null;

                // Reset indeces to -1 to indicate "take first fit"
                ndxBanner = -1;
                ndxNews = -1;
                ndxSports = -1;
                ndxWeather = -1;
                ndxAssist = -1;
                ndxEntertain = -1;
                ndxMaps = -1;
                ndxMoney = -1;
                ndxSearch = -1;
                ndxTravel = -1;

                Items.Clear();
            }
        }

        public void AddItem(AdvertisingItem item)
        {
            lock (csItems)
            {
                Items.Add(item);
            }
        }

        /// <summary>
        /// The static LoadedFromCache flag limits this body to one run per process; later calls
        /// return true and ignore bForceUpdate. The flag is set before loading, so SaveToCache
        /// works even after a failed load.
        /// </summary>
        public bool LoadFromCache(bool bForceUpdate)
        {
            bool ret = true;
            if (!LoadedFromCache)
            {
                LoadedFromCache = true;
                CacheFileTool tool = new CacheFileTool(
                    CacheFileTool.CalcCacheFileName("ads"));
                try
                {
                    ret = tool.Load(this);
                }
                catch
                {
                    // If loading throws, ret stays true and the next-run time is cleared, which
                    // makes NeedsUpdating true below.
                    dtNextRun = DateTime.MinValue;
                }

                // Unless otherwise directed, only update
                // report if it is time.
                if (bForceUpdate)
                {
                    dtNextRun = DateTime.MinValue;
                }

                if (NeedsUpdating)
                {
                    // Okay, time to do the update
                    TaskManager.AddTask(new TaskManager.TaskCallback(UpdateNow), 0, true, "AdvertisingCache.UpdateNow");
                    // Setting this right after queuing makes NeedsUpdating return false until
                    // UpdateNow finishes, so the update is not queued twice.
                    bUpdatingNow = true;
                }
            }
            return ret;
        }

        public bool SaveToCache()
        {
            bool ret = false;
            // Nothing is written until a load has been attempted, so an existing cache file is not
            // replaced before it has been read.
            if (LoadedFromCache)
            {
                CacheFileTool tool =
                    new CacheFileTool(CacheFileTool.CalcCacheFileName("ads"));
                ret = tool.Save(this);
            }
            return ret;
        }

        public bool NeedsUpdating
        {
            get
            {
                if (bUpdatingNow)
                {
                    return false;
                }
                // The comparison is strict, and DateTime.MinValue makes it true at any real time.
                return DateTime.Now > dtNextRun;
            }
        }

        public void UpdateNow()
        {
            AdvertisingProxyServer server =
                new AdvertisingProxyServer();
            if (server != null)
            {
                bUpdatingNow = true;
                server.Process(false);

                // If processing fails, dtNextRun is left unchanged, so the next NeedsUpdating
                // check asks for another update.
                if (server.ProcessResponse())
                {
                    // Schedules the next run at midnight after the last update's day; for example,
                    // an update at 14:30 on a given day schedules the next run for 00:00 the
                    // following day.
                    dtNextRun = dtLastUpdated.Date.Add(
                        TimeSpan.FromDays(1));
                    SaveToCache();
                }
                bUpdatingNow = false;
            }
        }
        #endregion

        #region ISerializable Methods

        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                // The write order here must match the read order in Deserialize: two Int64 tick
                // counts, an Int32 item count, then the items.
                writer.Write(dtNextRun.Ticks);
                writer.Write(dtLastUpdated.Ticks);

                int nCount = Items.Count;
                writer.Write(nCount);
                for (int i = 0; i < nCount; i++)
                {
                    Items[i].Serialize(writer);
                }
            }
            catch
            {
                // Any exception returns false, and whatever had already been written stays in the
                // writer.
                return false;
            }
            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            try
            {
                long dt = reader.ReadInt64();
                dtNextRun = new DateTime(dt);
                
                dt = reader.ReadInt64();
                dtLastUpdated = new DateTime(dt);

                int nItems = reader.ReadInt32();
                // The current list is cleared only when the stored count is positive; a stored
                // count of zero leaves the current list in place.
                if (nItems > 0)
                {
                    Items.Clear();
                }
                AdjustCapacity(nItems);
                for (int i = 0; i < nItems; i++)
                {
                    AdvertisingItem ad = new AdvertisingItem();
                    // The file version string is passed on, so each item can read its own layout.
                    ad.Deserialize(reader, version);
                    Items.Add(ad);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Static Members
        static private AdvertisingCache _SingleInstance = null;
        /// <summary>
        /// Static and set once per process by LoadFromCache; SaveToCache checks it before writing.
        /// </summary>
        static bool LoadedFromCache = false;
        /// <summary>
        /// Lock object guarding the list, the cursors and the last-shown ads.
        /// </summary>
        static readonly object csItems = new object();

        /// <summary>
        /// Last ad returned for each non-banner category, handed back when a rotation pass finds
        /// nothing new.
        /// </summary>
        static private AdvertisingItem curNewsAd = null;
        static private AdvertisingItem curSportsAd = null;
        static private AdvertisingItem curWeatherAd = null;
        static private AdvertisingItem curMoneyAd = null;
        static private AdvertisingItem curEntertainAd = null;
        static private AdvertisingItem curSearchAd = null;
        static private AdvertisingItem curTravelAd = null;
        static private AdvertisingItem curAssistAd = null;
        static private AdvertisingItem curMapsAd = null;

        /// <summary>
        /// Cursor per category into Items; -1 means start at the first item, and otherwise it holds
        /// the index after the last item examined.
        /// </summary>
        static int ndxBanner = -1;
        static int ndxNews = -1;
        static int ndxSports = -1;
        static int ndxWeather = -1;
        static int ndxMoney = -1;
        static int ndxEntertain = -1;
        static int ndxSearch = -1;
        static int ndxTravel = -1;
        static int ndxAssist = -1;
        static int ndxMaps = -1;

        /// <summary>
        /// Instance flag that makes NeedsUpdating false while an update is queued or running.
        /// </summary>
        bool bUpdatingNow = false;

        #endregion
    }
}
