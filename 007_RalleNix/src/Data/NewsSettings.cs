/*
 * Holds the news preferences as static fields behind a lazily created single instance, saves them
 * to a local "news" preferences cache file through ISerializable, and turns them into category
 * lists and server preference lines. The first access to Instance creates the object and loads the
 * cache once, which also asks the shared proxy to load its own cache. Unload saves and then drops
 * the instance. GetPreferences loads first and then builds its lines from GetSelectedItems.
 * Serialize and Deserialize must keep the same field order, and both skip the category flags and
 * titles unless NewsType is General, so a file written under one NewsType reads back correctly
 * only under the same one.
 */
namespace RalleNix.Data {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using RalleNix.Interfaces;
    using RalleNix.Miscellaneous;
    using RalleNix.Server;
    using RalleNix.Server.Supercall;

    /// <summary>
    /// The instance carries only the load-guard flag; every preference value is static and shared,
    /// so the instance mainly drives cache loading and saving.
    /// </summary>
    public class NewsSettings : ISerializable {
        /// <summary>
        /// Stays null until the first access to Instance, and becomes null again after Unload.
        /// </summary>
        private static NewsSettings _SingleInstance = null;

        /// <summary>
        /// LoadFromCache forwards a load to this proxy once per instance.
        /// </summary>
        public static NewsProxyServer proxy = new NewsProxyServer();

        public enum NewsTypes {
            /// <summary>
            /// TOP and CatalogNews have the same value as General, so a NewsType set through either
            /// alias passes every General check below. Any other type makes the three list builders
            /// return empty lists and shortens the cache record.
            /// </summary>
            General, Stock, Sports, Weather,
            // The News channel and the PageOne ticker read the general categories under these names.
            TOP = General, CatalogNews = General
        };

        public static NewsTypes NewsType = NewsTypes.General;

        /// <summary>
        /// Saved as ticks. It keeps MinValue until a cache file supplies a value.
        /// </summary>
        public static DateTime DateLastUpdated = DateTime.MinValue;
        /// <summary>
        /// Each category flag keeps its true default until a cache file overwrites it.
        /// </summary>
        public static bool TopNews = true;
        public static bool USNews = true;
        public static bool WorldNews = true;
        public static bool Politics = true;
        public static bool Technology = true;
        public static bool StrangeNews = true;
        public static bool HealthAndWellness = true;
        public static bool FeatureStories = true;
        public static bool Science = true;
        /// <summary>
        /// ReadRed is saved at the end of the record, after the titles, and not with the other nine
        /// flags.
        /// </summary>
        public static bool ReadRed = true;
        /// <summary>
        /// These two titles are the display names of the FEATURES and REDNEWS categories, and they
        /// are also saved in the cache.
        /// </summary>
        public static string FeaturedNewsTitle = "Feature Stories";
        public static string FeaturedRedsTitle = "Red";

        /// <summary>
        /// The display converter knows only 3 and 10 and shows any other value as "5 Stories",
        /// while GetPreferences sends the raw number.
        /// </summary>
        public static int NumStories = 5;
        public static bool SummaryOnly = true;

        /// <summary>
        /// Guards both directions: the cache loads at most once per instance, and SaveToCache
        /// writes nothing until a load has been attempted.
        /// </summary>
        protected bool LoadedFromCache = false;

        public static NewsSettings Instance {
            get {
                if(_SingleInstance == null) {
                    _SingleInstance = new NewsSettings();
                    _SingleInstance.LoadFromCache();
                }
                return _SingleInstance;
            }
        }

        /// <summary>
        /// Saves and then clears the instance. The next access to Instance builds a new one, which
        /// reads the file again and calls the proxy's load again.
        /// </summary>
        public static void Unload() {
            if(_SingleInstance != null) {
                _SingleInstance.SaveToCache();
                _SingleInstance = null;
            }
        }

        public bool LoadFromCache() {
            bool success = true;
            if(LoadedFromCache == false) {
                // The flag is set before the load, so a failed load is not retried and later calls
                // return true.
                LoadedFromCache = true;

                // load locally…
                CacheFileTool cft = new CacheFileTool(CacheFileTool.
                    CalcPreferencesFileName("news"));
                // Only the first call returns the real load result.
                success = cft.Load(this);

                // Propagate to server...
                proxy.LoadFromCache();
            }
            return success;
        }

        public bool SaveToCache() {
            bool success = false;
            // Without a prior load attempt, nothing is written and the method returns false.
            if(LoadedFromCache == true) {
                CacheFileTool cft = new CacheFileTool(CacheFileTool.
                     CalcPreferencesFileName("news"));
                success = cft.Save(this);
            }
            return success;
        }

        /// <summary>
        /// Makes sure the preferences are loaded before a SupercallNews item is queued on the given
        /// proxy server.
        /// </summary>
        public void UpdateAll(SupercallProxyServer ps) {
            LoadFromCache();
            ps.Items.Add(new SupercallNews());
        }


        public static string ConvertSummaryOnlyToString() {
            return SummaryOnly ? "Summary" : "Full Story";
        }

        public static string ConvertNumStoriesToString() {
            string stringValue;

            // For example, NumStories 7 falls to the default and shows as "5 Stories".
            switch(NumStories) {
                case 3: {
                        stringValue = "3 Stories"; break;
                    }
                case 10: {
                        stringValue = "10 Stories"; break;
                    }
                default: {
                        stringValue = "5 Stories"; break;
                    }
            }
            return stringValue;
        }

        /// <summary>
        /// Returns the selected items in a list
        /// </summary>
        /// <returns> a List of the current values </returns>
        public static List<CategoryItem> GetSelectedItems() {
            List<CategoryItem> selectedItems = new List<CategoryItem>(9);

            // The order of the adds sets the display order and the order of the cat:= lines in
            // GetPreferences. Red is checked between World and Features here, unlike the
            // serialization order.
            if(NewsType == NewsTypes.General) {

                if(TopNews == true) {
                    // The last argument is the category ID that GetPreferences sends as cat:=.
                    selectedItems.Add(new CategoryItem("Top News",
                        "ExpressResources.News.top_large.png", "ExpressResources.News.top_small.png", "TOP"));
                }

                if(USNews == true) {
                    selectedItems.Add(new CategoryItem("US News",
                        "ExpressResources.News.us_large.png", "ExpressResources.News.us_small.png", "US"));
                }

                if(WorldNews == true) {
                    selectedItems.Add(new CategoryItem("World News",
                        "ExpressResources.News.world_large.png", "ExpressResources.News.world_small.png", "INTL"));
                }

                if(ReadRed == true) {
                    // The title is read from the static field, so a title loaded from the cache
                    // shows here.
                    selectedItems.Add(new CategoryItem(FeaturedRedsTitle,
                        "ExpressResources.News.red_large.png", "ExpressResources.News.red_small.png", "REDNEWS"));
                }

                if(FeatureStories == true) {
                    selectedItems.Add(new CategoryItem(FeaturedNewsTitle,
                        "ExpressResources.News.features_large.png", "ExpressResources.News.features_small.png", "FEATURES"));
                }

                if(Politics == true) {
                    selectedItems.Add(new CategoryItem("Politics",
                        "ExpressResources.News.politics_large.png", "ExpressResources.News.politics_small.png", "POLITICS"));
                }

                if(Technology == true) {
                    selectedItems.Add(new CategoryItem("Technology",
                        "ExpressResources.News.technology_large.png", "ExpressResources.News.technology_small.png", "TECHNOLOGY"));
                }

                if(StrangeNews == true) {
                    selectedItems.Add(new CategoryItem("Strange News",
                        "ExpressResources.News.strange_large.png", "ExpressResources.News.strange_small.png", "STRANGE"));
                }

                if(HealthAndWellness == true) {
                    selectedItems.Add(new CategoryItem("Health & Wellness",
                        "ExpressResources.News.health_large.png", "ExpressResources.News.health_small.png", "HEALTH"));
                }

                if(Science == true) {
                    selectedItems.Add(new CategoryItem("Science",
                        "ExpressResources.News.science_large.png", "ExpressResources.News.science_small.png", "SCIENCE"));
                }

            }

            return selectedItems;
        }

        /// <summary>
        /// Returns ALL items in a list
        /// </summary>
        public static List<CategoryItem> GetAllItems() {
            // Adds all ten categories whatever the flags say, in the same order as
            // GetSelectedItems.
            List<CategoryItem> allItems = new List<CategoryItem>(9);

            // Preferences only hold general news setting. all other types of news are treated differently
            if(NewsType == NewsTypes.General) {

                allItems.Add(new CategoryItem("Top News",
                    "ExpressResources.News.top_large.png", "ExpressResources.News.top_small.png", "TOP"));

                allItems.Add(new CategoryItem("US News",
                    "ExpressResources.News.us_large.png", "ExpressResources.News.us_small.png", "US"));

                allItems.Add(new CategoryItem("World News",
                    "ExpressResources.News.world_large.png", "ExpressResources.News.world_small.png", "INTL"));

                allItems.Add(new CategoryItem(FeaturedRedsTitle,
                    "ExpressResources.News.red_large.png", "ExpressResources.News.red_small.png", "REDNEWS"));

                allItems.Add(new CategoryItem(FeaturedNewsTitle,
                    "ExpressResources.News.features_large.png", "ExpressResources.News.features_small.png", "FEATURES"));

                allItems.Add(new CategoryItem("Politics",
                    "ExpressResources.News.politics_large.png", "ExpressResources.News.politics_small.png", "POLITICS"));

                allItems.Add(new CategoryItem("Technology",
                    "ExpressResources.News.technology_large.png", "ExpressResources.News.technology_small.png", "TECHNOLOGY"));

                allItems.Add(new CategoryItem("Strange News",
                    "ExpressResources.News.strange_large.png", "ExpressResources.News.strange_small.png", "STRANGE"));

                allItems.Add(new CategoryItem("Health & Wellness",
                    "ExpressResources.News.health_large.png", "ExpressResources.News.health_small.png", "HEALTH"));

                allItems.Add(new CategoryItem("Science",
                    "ExpressResources.News.science_large.png", "ExpressResources.News.science_small.png", "SCIENCE"));

            }

            return allItems;
        }

        /// <summary>
        /// Builds the same Top News item as the lists, with the same ID, "TOP".
        /// </summary>
        public static CategoryItem GetTopNewsCategoryItem() {
            return new CategoryItem("Top News",
                "ExpressResources.News.top_large.png", "ExpressResources.News.top_small.png", "TOP");
        }

        public static List<string> GetPreferences() {
            // Makes sure the flags hold saved values. After the first load this call changes
            // nothing.
            Instance.LoadFromCache();
            List<string> settings = new List<string>(10);

            // only load settings that are shared by the server
            if(NewsType == NewsTypes.General) {
                List<CategoryItem> selectedItems = GetSelectedItems();
                int numSelectedItems = selectedItems.Count;

                settings.Add("pref:=NEWS");
                // For example, with only TopNews and Science selected, NumStories 3 and
                // SummaryOnly true, the lines are pref:=NEWS, categories:=2, cat:=TOP,
                // cat:=SCIENCE, articles:=3 and type:=summary.
                settings.Add("categories:=" + numSelectedItems.ToString());
                for(int i = 0; i < selectedItems.Count; i++) {
                    settings.Add("cat:=" + selectedItems[i].CategoryID);
                }
                settings.Add("articles:=" + NumStories.ToString());
                settings.Add(SummaryOnly ? "type:=summary" : "type:=full");
            }

            return settings;
        }

        #region Serializer
        /// <summary>
        /// The record layout is the nine flags (General only), then NumStories, SummaryOnly and the
        /// date ticks, then the two titles and ReadRed (General only). Deserialize reads it in
        /// exactly this order.
        /// </summary>
        public bool Serialize(BinaryWriter writer) {
            try {
                // news categories and 'red' only
                if(NewsType == NewsTypes.General) {
                    // The order of these flags must match the reads in Deserialize.
                    writer.Write(TopNews);
                    writer.Write(USNews);
                    writer.Write(WorldNews);
                    writer.Write(Politics);
                    writer.Write(Technology);
                    writer.Write(StrangeNews);
                    writer.Write(HealthAndWellness);
                    writer.Write(FeatureStories);
                    writer.Write(Science);
                }

                // shared
                writer.Write(NumStories);
                writer.Write(SummaryOnly);
                // The date is stored as Int64 ticks and rebuilt with new DateTime(ticks).
                writer.Write(DateLastUpdated.Ticks);

                // news categories and 'red' only
                if(NewsType == NewsTypes.General) {
                    // BinaryWriter writes each string with a length prefix, which ReadString
                    // expects.
                    writer.Write(FeaturedNewsTitle);
                    writer.Write(FeaturedRedsTitle);
                    writer.Write(ReadRed);
                }

            } catch {
                // Any write failure returns false, though the fields written before it stay in the
                // stream.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads before the try block are not caught, so a short or mismatched file throws to the
        /// caller.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version) {
            // news categories and 'red' only
            if(NewsType == NewsTypes.General) {
                TopNews = reader.ReadBoolean();
                USNews = reader.ReadBoolean();
                WorldNews = reader.ReadBoolean();
                Politics = reader.ReadBoolean();
                Technology = reader.ReadBoolean();
                StrangeNews = reader.ReadBoolean();
                HealthAndWellness = reader.ReadBoolean();
                FeatureStories = reader.ReadBoolean();
                Science = reader.ReadBoolean();
            }

            // shared
            NumStories = reader.ReadInt32();
            SummaryOnly = reader.ReadBoolean();
            DateLastUpdated = new DateTime(reader.ReadInt64());

            // news categories and 'red' only
            try {
                // If the file ends after the date, the titles and ReadRed keep their current
                // values.
                if(NewsType == NewsTypes.General) {
                    FeaturedNewsTitle = reader.ReadString();
                    FeaturedRedsTitle = reader.ReadString();
                    ReadRed = reader.ReadBoolean();
                }
            } catch {
                // new data in an older file - eat the error
            }

            // Reaching this line always returns true, because earlier read failures throw instead
            // of returning false.
            return true;
        }
        #endregion

    }
}
