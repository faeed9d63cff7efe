/*
 * Holds the showbiz channel's data (chosen theaters, their movies, box office and Hollywood news)
 * as one lazily created shared instance. Static flags alongside it record which news categories
 * are on. Instance creates the object and loads it from the "showbiz" cache file once; Unload
 * writes it back and drops it, so the next Instance access loads afresh. GetPreferences turns
 * theaters and flags into key:=value lines, and UpdateAll queues supercall requests on a proxy
 * server. Serialize and Deserialize define the cache layout and must stay in step.
 */
using System;
using RalleNix.Interfaces;
using System.IO;
using RalleNix.Miscellaneous;
using RalleNix.Server.Supercall;
using RalleNix.Server;
using RalleNix.Data;
using System.Collections.Generic;

namespace RalleNix.Data
{
    public class ShowbizSettings : ISerializable
    {
        public NewsProxyServer ProxyAP = new NewsProxyServer();
        public Dictionary<string,ShowbizTheater> MyTheaters = new Dictionary<string,ShowbizTheater>();
        public Dictionary<string,ShowbizMovie> Movies = new Dictionary<string,ShowbizMovie>();
        public List<ShowbizBoxOfficeItem> BoxOfficeItems = new List<ShowbizBoxOfficeItem>();
        public List<NewsItem> HollywoodNewsItems = new List<NewsItem>();

        /// <summary>
        /// These flags are static, so every instance shares them, yet they are written and read
        /// with the instance's cache data.
        /// </summary>
        public static bool TVNews = true;
        public static bool MusicNews = true;
        public static bool FilmNews = true;
        public static bool DearAbby = true;
        public static bool WeirdNews = true;
        public static bool Astrology = true;

        public static DateTime DateLastUpdated = DateTime.MinValue;

        /// <summary>
        /// Guards both directions: loading happens once per Instance lifetime, and the showbiz file
        /// is saved only after a load.
        /// </summary>
        protected static bool LoadedFromCache = false;

        private static ShowbizSettings _SingleInstance = null;
        public static ShowbizSettings Instance
        {
            get
            {
                if (_SingleInstance == null)
                {
                    _SingleInstance = new ShowbizSettings();
                    _SingleInstance.LoadFromCache();
                }
                return _SingleInstance;
            }
        }

        public static void Unload()
        {
            if (_SingleInstance != null)
            {
                // Saves before dropping the instance, since SaveToCache writes _SingleInstance and
                // needs LoadedFromCache still true.
                SaveToCache();
                _SingleInstance = null;
                LoadedFromCache = false;
            }
        }

        public static List<string> GetPreferences()
        {
            return Instance.InternalGetPreferences();
        }

        /// <summary>
        /// Builds lines in a fixed order: the MOVIES preference, the theater count, one id line per
        /// theater, the count of enabled categories, then one cat line per enabled flag. Each count
        /// line precedes and must match the lines after it; with only TVNews and Astrology on it
        /// gives "categories:=2", then "cat:=TV" and "cat:=ASTRO".
        /// </summary>
        protected List<string> InternalGetPreferences()
        {
            // Makes sure theaters and flags come from the cache before they are read.
            LoadFromCache();

            List<string> list = new List<string>(20);

            list.Add("pref:=MOVIES");
            list.Add(string.Format("theaters:={0}", MyTheaters.Count));

            foreach (ShowbizTheater my in MyTheaters.Values)
                list.Add(string.Format("id:={0}", my.ID));

            Int32 categoryCount = 0;
            if (TVNews) categoryCount++;
            if (MusicNews) categoryCount++;
            if (FilmNews) categoryCount++;
            if (DearAbby) categoryCount++;
            if (WeirdNews) categoryCount++;
            if (Astrology) categoryCount++;
            list.Add(string.Format("categories:={0}", categoryCount));

            if (TVNews) list.Add("cat:=TV");
            if (MusicNews) list.Add("cat:=MUSIC");
            if (FilmNews) list.Add("cat:=FILM");
            if (DearAbby) list.Add("cat:=DABBY");
            if (WeirdNews) list.Add("cat:=WEIRD");
            if (Astrology) list.Add("cat:=ASTRO");

            return list;
        }



        /// <summary>
        /// Works on the shared Instance rather than this object and ignores null. Theaters are
        /// keyed by ID, so when the ID is already present the first theater stays and the new one
        /// is ignored.
        /// </summary>
        public void AddTheater(ShowbizTheater theater)
        {
            if (theater == null)
                return;

            if (!Instance.MyTheaters.ContainsKey(theater.ID))
                Instance.MyTheaters.Add(theater.ID, theater);
        }

        private static int SortMoviesByName(ShowbizMovie movie1, ShowbizMovie movie2)
        {
            return movie1.Name.CompareTo(movie2.Name);
        }

        /// <summary>
        /// Lists only movies shown in at least one of MyTheaters, sorted by Name with
        /// string.CompareTo, which compares by the current culture.
        /// </summary>
        public List<ShowbizMovie> GetMovieListByName()
        {
            List<ShowbizMovie> list = new List<ShowbizMovie>();

            foreach (ShowbizMovie m in Movies.Values)
                if (IsMoviePlaying(m.ID))
                    list.Add(m);

            if (list.Count > 0) list.Sort(SortMoviesByName);

            return list;
        }





        /// <summary>
        /// Linear scan that stops at the first theater reporting the movie.
        /// </summary>
        public bool IsMoviePlaying(string ID)
        {
            foreach (ShowbizTheater t in MyTheaters.Values)
                if (t.IsMoviePlaying(ID))
                    return true;
            return false;
        }








        protected bool LoadFromCache()
        {
            bool fRet = true;
            // The flag is set before the load, so a failed load is not tried again until Unload
            // resets it. When the cache is already loaded this returns true without touching the
            // file.
            if (!LoadedFromCache)
            {
                LoadedFromCache = true;
                CacheFileTool cache = new CacheFileTool(CacheFileTool.CalcCacheFileName("showbiz"));
                fRet = cache.Load(this);
            }
            return fRet;
        }

        public static bool SaveToCache()
        {
            bool fRet = true;
            // Writes the showbiz file only after a load, so an instance that never read the cache
            // cannot overwrite it. The three other settings are saved on every call regardless.
            if (LoadedFromCache)
            {
                CacheFileTool cache = new CacheFileTool(CacheFileTool.CalcCacheFileName("showbiz"));
                fRet = cache.Save(_SingleInstance);
            }
            DearAbbySettings.SaveToCache();
            AstrologySettings.SaveToCache();
            WeirdNewsSettings.SaveToCache();
            return fRet;
        }

        public void UpdateAll(RalleNix.Server.Supercall.SupercallProxyServer ps)
        {
            bool allowed = true;

            // don't add movie information if the channel is not enabled
            allowed = ChannelManagement.CanUpdate("MOVIES");

            // Movie-channel requests go out only if ChannelManagement allows MOVIES, and the movie
            // listing only when at least one theater is chosen. The AP news and the three column
            // requests are queued every time.
            if (allowed)
            {
                if (MyTheaters.Values.Count > 0)
                    ps.Items.Add(new SupercallShowbizMovies());

                ps.Items.Add(new SupercallShowbizHollywoodNews());
                ps.Items.Add(new SupercallShowbizBoxOffice());
            }

            ps.Items.Add(new SupercallShowbizAPNews());

            ps.Items.Add(new SupercallDearAbby());
            ps.Items.Add(new SupercallAstrology());
            ps.Items.Add(new SupercallWeirdNews());
        }



        #region Serialization
        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                // Write order here is the file format and must match Deserialize field for field.
                // Any exception returns false, possibly leaving the stream half written.
                if (!ProxyAP.Serialize(writer))
                    return false;

                writer.Write(TVNews);
                writer.Write(MusicNews);
                writer.Write(FilmNews);

                writer.Write(MyTheaters.Count);
                foreach(ShowbizTheater i in MyTheaters.Values)
                    i.Serialize(writer);

                writer.Write(Movies.Count);
                foreach (ShowbizMovie i in Movies.Values)
                    i.Serialize(writer);

                writer.Write(BoxOfficeItems.Count);
                for (int c = 0; c < BoxOfficeItems.Count; c++)
                    BoxOfficeItems[c].Serialize(writer);

                writer.Write(HollywoodNewsItems.Count);
                for (int c = 0; c < HollywoodNewsItems.Count; c++)
                    HollywoodNewsItems[c].Serialize(writer);

                // DateLastUpdated sits between the news items and the last three flags, matching
                // the version check in Deserialize.
                writer.Write(DateLastUpdated.Ticks);
                writer.Write(DearAbby);
                writer.Write(WeirdNews);
                writer.Write(Astrology);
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
                // Parsed with the invariant culture, so a version such as "2.0" reads the same
                // wherever the decimal separator is a comma.
                float fVersion = float.Parse(version, System.Globalization.CultureInfo.InvariantCulture);

                if (!ProxyAP.Deserialize(reader, version))
                    return false;

                TVNews = reader.ReadBoolean();
                MusicNews = reader.ReadBoolean();
                FilmNews = reader.ReadBoolean();

                // Items are read even when their ID is already present, which keeps the stream
                // aligned, and the first item per ID wins. Nothing is cleared first, so loaded
                // entries join whatever the dictionaries already hold.
                Int32 count = reader.ReadInt32();
                for (Int32 c = 0; c < count; c++)
                {
                    ShowbizTheater item = new ShowbizTheater();
                    item.Deserialize(reader, version);
                    if (!MyTheaters.ContainsKey(item.ID))
                        MyTheaters.Add(item.ID, item);
                }

                count = reader.ReadInt32();
                for (Int32 c = 0; c < count; c++)
                {
                    ShowbizMovie item = new ShowbizMovie();
                    item.Deserialize(reader, version);
                    if (!Movies.ContainsKey(item.ID))
                        Movies.Add(item.ID, item);
                }

                count = reader.ReadInt32();
                // A negative stored count makes Capacity throw, which the catch turns into false.
                // The lists are appended to, not cleared.
                BoxOfficeItems.Capacity = count;
                for (Int32 c = 0; c < count; c++)
                {
                    ShowbizBoxOfficeItem item = new ShowbizBoxOfficeItem();
                    item.Deserialize(reader, version);
                    BoxOfficeItems.Add(item);
                }

                count = reader.ReadInt32();
                HollywoodNewsItems.Capacity = count;
                for (Int32 c = 0; c < count; c++)
                {
                    NewsItem item = new NewsItem();
                    item.Deserialize(reader, version);
                    HollywoodNewsItems.Add(item);
                }

                // Data older than 2.0 has no ticks here, so the next bytes read are the last three
                // flags.
                if (fVersion >= 2.0f)
                    DateLastUpdated = new DateTime(reader.ReadInt64());

                DearAbby = reader.ReadBoolean();
                WeirdNews = reader.ReadBoolean();
                Astrology = reader.ReadBoolean();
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
