/*
 * Holds one lazily created, cache-backed settings object for a news feed whose stories come from
 * its own NewsProxyServer. The first read of Instance builds the object and loads it from the
 * "dearabby" cache file. Unload writes it back and drops it, so the next read of Instance reloads
 * from disk. The cache layout is the static DateLastUpdated as ticks followed by the proxy's own
 * serialized data, and Serialize and Deserialize must keep that order.
 */
using System;
using System.IO;
using RalleNix.Server;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Data
{
    public class DearAbbySettings : ISerializable
    {
        public static DearAbbySettings Instance
        {
            get
            {
                if (_SingleInstance == null)
                {
                    _SingleInstance = new DearAbbySettings();
                    _SingleInstance.LoadFromCache();
                }
                return _SingleInstance;
            }
        }
        public static void Unload()
        {
            if (_SingleInstance != null)
            {
                // Saving must come before the flag is cleared, since SaveToCache writes nothing
                // while LoadedFromCache is false.
                SaveToCache();
                _SingleInstance = null;
                LoadedFromCache = false;
            }
        }

        public NewsProxyServer ProxyUClick = new NewsProxyServer();
        public static DateTime DateLastUpdated = DateTime.MinValue;

        protected static bool LoadedFromCache = false;
        private static DearAbbySettings _SingleInstance = null;

        public DearAbbySettings()
        {
            ProxyUClick.BasePage = "express30_uclick.php?";
            ProxyUClick.Command = "n_ucl";
        }
        public int UnreadStories
        {
            get
            {
				int i = 0;
				foreach (NewsItem item in ProxyUClick.Stories)
				{
					if (!item.ReadStory)
						i++;
				}
				return i;
			}
        }
        protected bool LoadFromCache()
        {
            bool bRetCode = true;
            if (LoadedFromCache == false)
            {
                // The flag is set before the load is tried, so a missing or unreadable cache file
                // still lets SaveToCache write later.
                LoadedFromCache = true;
                CacheFileTool cacheFile = new CacheFileTool(CacheFileTool.CalcCacheFileName("dearabby"));
                bRetCode = cacheFile.Load(this);
            }
            return bRetCode;
        }
        public static bool SaveToCache()
        {
            bool bRetCode = false;
            if (LoadedFromCache == true)
            {
                CacheFileTool cacheFile = new CacheFileTool(CacheFileTool.CalcCacheFileName("dearabby"));
                bRetCode = cacheFile.Save(_SingleInstance);
            }
                return bRetCode;
        }
        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                writer.Write(DateLastUpdated.Ticks); // must use value type object compatible with Deserialize, else crash

                ProxyUClick.Serialize(writer);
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
                // If reading throws after this line, DateLastUpdated already holds the new ticks
                // while the proxy data was not fully read, and the method returns false.
                DateLastUpdated = new DateTime(reader.ReadInt64());

                ProxyUClick.Deserialize(reader, version);
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
