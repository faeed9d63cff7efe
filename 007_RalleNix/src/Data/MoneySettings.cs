/*
 * Holds the money channel's settings and cached data as one lazily created instance: watched
 * stocks, three index items, news proxy servers, company news stories and static news-category
 * flags. The Instance getter creates it and loads the cache file. Unload saves it, drops it and
 * resets LoadedFromCache so the next access reloads. Serialize and Deserialize define the cache
 * layout and must keep the same field order. GetPreferences turns the stock list and enabled
 * categories into "key:=value" lines, and UpdateAll queues the money supercall requests on a proxy
 * server.
 */
using System;
using System.Collections.Generic;
using System.IO;

using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using RalleNix.Server;
using RalleNix.Server.Supercall;

namespace RalleNix.Data
{
    public class MoneySettings: ISerializable
    {
        public const string DJ_Ticker_Symbol = ".DJI";
        public const string NASDAQ_Ticker_Symbol = ".IXIC";
        public const string SP500_Ticker_Symbol = ".SPX";
        private bool _Read = false;

        ////////////////////////////////////////////////////////////////////////////////////

        public static MoneySettings Instance
        {
            get
            {
                // The first access creates the instance and loads the cache. Later accesses return
                // the same object until Unload.
                if (_SingleInstance == null)
                {
                    _SingleInstance = new MoneySettings();
                    _SingleInstance.LoadFromCache();
                }
                return _SingleInstance;
            }
        }

        /// <summary>
        /// Saves before dropping the instance. Clearing LoadedFromCache makes the next Instance
        /// access read the file again.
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

        ////////////////////////////////////////////////////////////////////////////////////

        public static List<string> GetPreferences()
        {
            return Instance.InternalGetPreferences();
        }

        /// <summary>
        /// Example: stocks AAA and BBB with business news off give "pref:=MONEY", "symbol:=2",
        /// "sym:=AAA", "sym:=BBB", "categories:=2", "cat:=BURNS", "cat:=MARKET".
        /// </summary>
        protected List<string> InternalGetPreferences()
        {
            LoadFromCache();
            List<string> pref = new List<string>();

            int ncount = Items.Count;
            pref.Add("pref:=MONEY");
            pref.Add(String.Format("symbol:={0}", ncount));
            for (int i = 0; i < ncount; i++) pref.Add(String.Format("sym:={0}", _Items[i].Symbol));

            ncount = 0;
            // The category count is written before the cat lines, so it must match how many
            // follow.
            if (BurnsNews) ncount++;
            if (BusinessNews) ncount++;
            if (MarketNews) ncount++;
            pref.Add(String.Format("categories:={0}", ncount)); 

            if (BurnsNews) pref.Add("cat:=BURNS");
            if (BusinessNews) pref.Add("cat:=BUSINESS");
            if (MarketNews) pref.Add("cat:=MARKET");
            
            return pref;
        }

        ////////////////////////////////////////////////////////////////////////////////////

        public string TickerString
        {
            get {
                return _TickerString;
            }
            set { 
                _TickerString = value; 
            }
        }

        public List<StockItem> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        /// <summary>
        /// Index items with fixed symbols, serialized separately from Items.
        /// </summary>
        public StockItem DJ = new StockItem(MoneySettings.DJ_Ticker_Symbol);
        public StockItem NASDAQ = new StockItem(MoneySettings.NASDAQ_Ticker_Symbol);
        public StockItem SP = new StockItem(MoneySettings.SP500_Ticker_Symbol);

        /// <summary>
        /// Only ProxyUClick, ProxyAP and ProxyHotStocks are part of the cache layout, while
        /// ProxyCNews is not.
        /// </summary>
        public NewsProxyServer ProxyAP = new NewsProxyServer();
        public NewsProxyServer ProxyUClick = new NewsProxyServer();
        public NewsProxyServer ProxyHotStocks = new NewsProxyServer();
        public NewsProxyServer ProxyCNews = new NewsProxyServer();
     
        /// <summary>
        /// Static, so it is shared across instances. It is set before the load runs, so a failed
        /// load is not retried until Unload resets it.
        /// </summary>
        public static bool LoadedFromCache = false;

        /// <summary>
        /// These flags are static yet stored in the instance's cache file, at the end of the
        /// layout.
        /// </summary>
        public static bool MarketNews = true;
        public static bool BusinessNews = true;
        public static bool BurnsNews = true;
        public static bool AutoUpdatePortfolio = false;

        public DateTime DateLastUpdated = DateTime.MinValue;

        private class CompanyNewsItem 
        {
            public NewsItem Story;
            public string Symbol = String.Empty;
        }

        /// <summary>
        /// Keyed by story Number, so a story is held once, under the symbol it was first added
        /// with.
        /// </summary>
        private Dictionary<string, CompanyNewsItem> CompanyNewsItems = new Dictionary<string, CompanyNewsItem>();

        /// <summary>
        /// Filters by exact, case-sensitive symbol, in the dictionary's enumeration order.
        /// </summary>
        public List<NewsItem> LoadCompanyNewsStories(string symbol)
        {
            List<NewsItem> ns = new List<NewsItem>();
            foreach (CompanyNewsItem cni in CompanyNewsItems.Values)
            {
                if (cni.Symbol.Equals(symbol)) ns.Add(cni.Story);
            }
            return ns;
        }

        public void AddCompanyNewsStory(string symbol, NewsItem story)
        {
            // A known Number keeps the stored entry and symbol, and only calls CopyOnEqual on the
            // new story with the stored one.
            if (CompanyNewsItems.ContainsKey(story.Number))
            {
                CompanyNewsItem cnitem = CompanyNewsItems[story.Number];
                story.CopyOnEqual(cnitem.Story);
            }
            else
            {
                CompanyNewsItem cnItem = new CompanyNewsItem();
                if (null != cnItem)
                {  
                    cnItem.Story = story;
                    cnItem.Symbol = symbol;
                    CompanyNewsItems.Add(story.Number,cnItem);
                }
            }
        }

        private static MoneySettings _SingleInstance = null;
        private string _TickerString = string.Empty;

        private List<StockItem> _Items = new List<StockItem>();

        ////////////////////////////////////////////////////////////////////////////////////

        public MoneySettings()
        {
            ProxyUClick.BasePage = "express30_uclick.php?";
            ProxyUClick.Command = "n_ucl";
        }

        public bool StocksNeedUpdate
        {
            get
            {
                // True when auto-update is on, the portfolio is empty, or a new "MONEY" trial has
                // started.
                if (MoneySettings.AutoUpdatePortfolio ||
                    Items.Count == 0 ||
                    ChannelManagement.NewTrialStarted("MONEY"))
                    return true;
                else
                    return false;
            }
        }

        public bool StockItemExists(string Symbol)
        {
            for (int i = 0; i < _Items.Count; i++)
            {
                // Case-insensitive comparison, so "aaa" matches "AAA".
                if (string.Compare(_Items[i].Symbol, Symbol, true) == 0) return true;
            }
            return false;
        }

        public StockItem GetStockItem(string Symbol)
        {
            for (int i = 0; i < _Items.Count; i++)
            {
                StockItem item = _Items[i];
                // Returns the first case-insensitive match, or null.
                if (String.Compare(item.Symbol, Symbol, true) == 0) return item;
            }
            return null;
        }

        public bool Read { get { return _Read; } }

        /// <summary>
        /// Maps a row of the Money entry list to its fixed slot: 0 portfolio (always the first
        /// row), 1 market news, 2 business news, 3 Scott Burns. The news rows follow in that order,
        /// each only while its flag is on, so with market news off row 1 gives 2. A row past the
        /// last gives -1.
        /// </summary>
        public int GetActualIndex(int ndx)
        {
            // Trace with market news off, ndx 2: slot 0 leaves 1, slot 1 is skipped, slot 2 leaves
            // 0, and slot 3 is returned.
            bool[] shown = { true, MarketNews, BusinessNews, BurnsNews };
            for (int i = 0; i < shown.Length; i++)
            {
                if (!shown[i]) continue;
                if (ndx == 0) return i;
                ndx--;
            }
            return -1;
        }

        ////////////////////////////////////////////////////////////////////////////////////

        public bool LoadFromCache()
        {
            // Once loaded, it returns true without reading the file.
            bool retval = true;
            if (!LoadedFromCache)
            {
                LoadedFromCache = true;

                CacheFileTool ctool = new CacheFileTool(CacheFileTool.CalcCacheFileName("money"));
                retval = ctool.Load(this);
            }
            return retval;
        }

        public bool SaveToCache()
        {
            bool retval = false;
            // Nothing is written unless a load was attempted, so default values never overwrite a
            // file that was not read.
            if (LoadedFromCache)
            {
                CacheFileTool ctool = new CacheFileTool(CacheFileTool.CalcCacheFileName("money"));
                retval = ctool.Save(this);

                    // notify the smartphone of the change
                if (Configuration.IsSmartphone) 
                    Utility.SHOnPluginDataChange(ref Constants.guidHomeStocks);
            }
            return retval;
        }

        ////////////////////////////////////////////////////////////////////////////////////

        public void UpdateAll(SupercallProxyServer ps)
        {
            // Makes sure cached settings are present before the four requests are queued.
            if (!LoadedFromCache) LoadFromCache();

            ps.Items.Add(new SupercallMoneyStocks());
            ps.Items.Add(new SupercallMoneyAPNews());
            ps.Items.Add(new SupercallMoneyUClickNews());
            ps.Items.Add(new SupercallMoneyHotStocks());
        }

        ////////////////////////////////////////////////////////////////////////////////////

        public bool Serialize(BinaryWriter writer)
        {
            // Any exception returns false, and the writer may hold a partial record.
            try
            {
                writer.Write(DateLastUpdated.Ticks);
                writer.Write(Items.Count);
                for (int i = 0; i < Items.Count; i++)
                    Items[i].Serialize(writer);

                DJ.Serialize(writer);
                NASDAQ.Serialize(writer);
                SP.Serialize(writer);

                ProxyUClick.Serialize(writer);
                ProxyAP.Serialize(writer);
                ProxyHotStocks.Serialize(writer);

                writer.Write(MarketNews);
                writer.Write(BusinessNews);
                writer.Write(BurnsNews);
                writer.Write(AutoUpdatePortfolio);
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
                // Items is cleared first, so a failed read leaves a partial list.
                Items.Clear();

                DateLastUpdated = new DateTime(reader.ReadInt64());
                int count = reader.ReadInt32();
                // A negative count throws here and the method returns false.
                Items.Capacity = count;
                for (int i = 0; i < count; i++)
                    Items.Add(new StockItem(reader, version));

                DJ.Deserialize(reader, version);
                NASDAQ.Deserialize(reader, version);
                SP.Deserialize(reader, version);

                ProxyUClick.Deserialize(reader, version);
                ProxyAP.Deserialize(reader, version);
                ProxyHotStocks.Deserialize(reader, version);

                // A file that ends before the four flags still loads. Flags not read keep their
                // current values.
                try
                {
                    MarketNews = reader.ReadBoolean();
                    BusinessNews = reader.ReadBoolean();
                    BurnsNews = reader.ReadBoolean();
                    AutoUpdatePortfolio = reader.ReadBoolean();
                }
                catch { }
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
