/*
 * Keeps one shared list of channel items keyed by alias, and moves channel preference lists
 * between their "key:=value" string form and the per-channel settings objects. Incoming lists go
 * through UpdateChannelPreferences, which picks a Handle*Prefs method by alias. Each handler
 * resets that channel's flags, applies the entries in order and saves that channel's settings to
 * its cache. Outgoing lists come from GetChannelPreferences, which asks the matching settings
 * class. The channel list is stored in a cache file by LoadFromCache and SaveToCache through the
 * ISerializable methods, and SaveToCache writes nothing until LoadFromCache has run once.
 * Tracking, launch, update and trial queries all go through GetChannel, which adds an item for any
 * alias it has not seen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using RalleNix.Debug;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Server;
using RalleNix.Server.Supercall;

namespace RalleNix.Data
{
    /// <summary>
    /// Implements ISerializable so CacheFileTool can write and read the channel list; that list is
    /// the only instance field, and every other field here is static.
    /// </summary>
    public class ChannelManagement : ISerializable
    {
        /// <summary>
        /// Backing field for the singleton; it stays null until Instance is first read, which
        /// matters for ClearCache below.
        /// </summary>
        private static ChannelManagement _Instance = null;
        /// <summary>
        /// Creates the one shared instance on first access; the static channel methods below, apart
        /// from ClearCache, reach the list through this property.
        /// </summary>
        public static ChannelManagement Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new ChannelManagement();
                }

                return _Instance;
            }
        }

        /// <summary>
        /// Set as soon as LoadFromCache is called, whether or not the load succeeds; LoadFromCache
        /// uses it to read the file only once, and SaveToCache refuses to write while it is false,
        /// so a list that was never loaded cannot overwrite the cache file.
        /// </summary>
        static private bool LoadedFromCache = false;

        /// <summary>
        /// Channel items in the order they were deserialised or first requested; GetChannel only
        /// appends an alias it did not find.
        /// </summary>
        private List<ChannelItem> channels = new List<ChannelItem>();

        #region handling channel preferences

        /// <summary>
        /// Evaluated once when the type is initialised: incoming preferences are logged only when
        /// the configuration property "logpreferences" is exactly "1", and a later change to that
        /// property has no effect in this process.
        /// </summary>
        static private bool bLogPrefs = (Configuration.GetProperty("logpreferences").Equals("1") == true);

        /// <summary>
        /// Applies page-one preferences. Each entry is a "key:=value" string split on ":="; unknown
        /// keys are ignored, and the settings are saved after the loop even if nothing matched.
        /// </summary>
        static protected void HandlePageOnePrefs(List<string> prefs)
        {
            if (bLogPrefs == true)
            {
                Logging.Log("Preferences(PAGEONE)");
            }

            for (int i = 0; i < prefs.Count; i++)
            {
                string[] pair = System.Text.RegularExpressions.Regex.Split(prefs[i], ":=");
                if (bLogPrefs == true)
                {
                    Logging.Log(prefs[i]);
                }

                switch (pair[0])
                {
                    case "updatechannels":
                        // "updatechannels" replaces the whole selection: every registered plugin
                        // is switched off first, then only the comma-separated aliases in the
                        // value are switched on. Aliases for which GetPlugin returns null are
                        // skipped, so "updatechannels:=NEWS,XYZ" leaves only NEWS on when XYZ is
                        // not registered.
                        for (int j = 0; j < ExpressSettings.Plugins.Count; j++)
                        {
                            ExpressSettings.Plugins[j].Update = false;
                        }
                        string[] vals = pair[1].Split(',');
                        foreach (string channel in vals)
                        {
                            RegisteredPlugin rp = ExpressSettings.Instance.GetPlugin(channel);
                            if (rp != null)
                            {
                                rp.Update = true;
                            }
                        }
                        break;
                    case "country":
                        ExpressSettings.Country = pair[1];
                        break;
                    case "units":
                        ExpressSettings.DefaultUnits = pair[1];
                        break;
                    case "emailaddress":
                        ExpressSettings.DefaultEMail = pair[1];
                        break;
                    case "toolbar":
                        ExpressSettings.ShowToolbar = pair[1].Equals("on");
                        break;
                    case "alphapostalcode":
                        ExpressSettings.AllowAlphaNumericPostalCodes = pair[1].Equals("on");
                        break;
                    case "every":
                        // The value has the form "start/interval": "06:30/12" gives BeginTime
                        // 06:30 and Every12Hours. Only 4, 6, 12 and 24 change AutoUpdateType; any
                        // other interval keeps the previous type but still sets BeginTime. A start
                        // time that TimeSpan.Parse cannot read throws out of the handler before
                        // anything is saved.
                        string[] prts = pair[1].Split('/');
                        ExpressSettings.BeginTime = TimeSpan.Parse(prts[0]);
                        switch (prts[1])
                        {
                            case "4":
                                ExpressSettings.AutoUpdateType = ExpressSettings.AutoUpdateTypes.Every4Hours;
                                break;
                            case "6":
                                ExpressSettings.AutoUpdateType = ExpressSettings.AutoUpdateTypes.Every6Hours;
                                break;
                            case "12":
                                ExpressSettings.AutoUpdateType = ExpressSettings.AutoUpdateTypes.Every12Hours;
                                break;
                            case "24":
                                ExpressSettings.AutoUpdateType = ExpressSettings.AutoUpdateTypes.Every24Hours;
                                break;
                        }
                        break;
                    // "custom" only switches the update type; its value is not read.
                    case "custom":
                        ExpressSettings.AutoUpdateType = ExpressSettings.AutoUpdateTypes.Custom;
                        break;

                }
            }

            // Saved once, after every entry has been applied.
            ExpressSettings.SaveToCache();
        }

        /// <summary>
        /// Applies news preferences on top of the cached news settings. The article count and the
        /// full/summary choice change only when their keys are present, while the category flags
        /// are rebuilt from scratch.
        /// </summary>
        static protected void HandleNewsPrefs(List<string> prefs)
        {
            if (bLogPrefs == true)
            {
                Logging.Log("Preferences(NEWS)");
            }

            // Loading first means keys that are absent from the list keep their cached values.
            NewsSettings.Instance.LoadFromCache();

            // Every category starts off so that only "cat" entries in this list turn categories
            // on; cached categories never carry over.
            NewsSettings.TopNews = false;
            NewsSettings.USNews = false;
            NewsSettings.WorldNews = false;
            NewsSettings.Politics = false;
            NewsSettings.Technology = false;
            NewsSettings.StrangeNews = false;
            NewsSettings.HealthAndWellness = false;
            NewsSettings.FeatureStories = false;
            NewsSettings.Science = false;
            NewsSettings.ReadRed = false;

            // Records whether the list had a "categories" marker; only its presence matters, and
            // its value is ignored.
            bool haveCategories = false;
            
            for (int i = 0; i < prefs.Count; i++)
            {
                string[] pair = System.Text.RegularExpressions.Regex.Split(prefs[i], ":=");
                if (bLogPrefs == true)
                {
                    Logging.Log(prefs[i]);
                }

                switch (pair[0])
                {
                    case "articles":
                        NewsSettings.NumStories = Utility.ParseInteger(pair[1]);
                        break;
                    case "type":
                        // Only the exact value "full" turns summary mode off; any other value,
                        // including "Full", selects summaries.
                        if (pair[1].Equals("full"))
                        {
                            NewsSettings.SummaryOnly = false;
                        }
                        else
                        {
                            NewsSettings.SummaryOnly = true;
                        }
                        break;
                    case "categories":
                        haveCategories = true;
                        break;
                    // "cat" entries add up, so several can be listed; "ALL" switches every
                    // category on, and unrecognised names are ignored.
                    case "cat":
                        if (pair[1].Equals("TOP"))
                        {
                            NewsSettings.TopNews = true;
                        }
                        else if (pair[1].Equals("US"))
                        {
                            NewsSettings.USNews = true;
                        }
                        else if (pair[1].Equals("INTL"))
                        {
                            NewsSettings.WorldNews = true;
                        }
                        else if (pair[1].Equals("POLITICS"))
                        {
                            NewsSettings.Politics = true;
                        }
                        else if (pair[1].Equals("TECHNOLOGY"))
                        {
                            NewsSettings.Technology = true;
                        }
                        else if (pair[1].Equals("STRANGE"))
                        {
                            NewsSettings.StrangeNews = true;
                        }
                        else if (pair[1].Equals("HEALTH"))
                        {
                            NewsSettings.HealthAndWellness = true;
                        }
                        else if (pair[1].Equals("SCIENCE"))
                        {
                            NewsSettings.Science = true;
                        }
                        else if (pair[1].Equals("FEATURES"))
                        {
                            NewsSettings.FeatureStories = true;
                        }
                        else if (pair[1].Equals("REDNEWS"))
                        {
                            NewsSettings.ReadRed = true;
                        }
                        else if (pair[1].Equals("ALL"))
                        {
                            NewsSettings.TopNews = true;
                            NewsSettings.USNews = true;
                            NewsSettings.WorldNews = true;
                            NewsSettings.Politics = true;
                            NewsSettings.Technology = true;
                            NewsSettings.StrangeNews = true;
                            NewsSettings.HealthAndWellness = true;
                            NewsSettings.Science = true;
                            NewsSettings.FeatureStories = true;
                            NewsSettings.ReadRed = true;
                        }
                        break;
                }
            }

            // Without a "categories" marker every category is enabled. With the marker but no
            // "cat" entries all categories stay off: ["categories:=", "articles:=5"] gives five
            // articles and no categories.
            if (haveCategories == false)
            {
                NewsSettings.TopNews = true;
                NewsSettings.USNews = true;
                NewsSettings.WorldNews = true;
                NewsSettings.Politics = true;
                NewsSettings.Technology = true;
                NewsSettings.StrangeNews = true;
                NewsSettings.HealthAndWellness = true;
                NewsSettings.Science = true;
                NewsSettings.FeatureStories = true;
                NewsSettings.ReadRed = true;
            }

            NewsSettings.Instance.SaveToCache();

            
        }

        /// <summary>
        /// Applies weather preferences as a sequence of location records, which are added to the
        /// cached location list; existing entries are not removed here.
        /// </summary>
        static protected void HandleWeatherPrefs(List<string> prefs)
        {
            if (bLogPrefs == true)
            {
                Logging.Log("Preferences(WEATHER)");
            }

            // Loads the cached list first, so the new records are added to the locations already
            // stored.
            RalleNix.Handler_Support.LocationListHandler.Instance.LoadFromCache();

            // The record being built; it is added to the list only when the next record starts or
            // after the loop ends.
            LocationItem li = null;

            for (int i = 0; i < prefs.Count; i++)
            {
                string[] pair = System.Text.RegularExpressions.Regex.Split(prefs[i], ":=");
                if (bLogPrefs == true)
                {
                    Logging.Log(prefs[i]);
                }

                switch (pair[0])
                {
                    // "loc" closes the previous record and opens a new one, and its value is not
                    // read. ["loc:=1", "type:=ski", "skiid:=X", "loc:=2", "zip:=10001"] adds two
                    // items: a ski report for resort X, then one with postal code 10001.
                    case "loc":
                        if (li != null)
                        {
                            RalleNix.Handler_Support.LocationListHandler.Instance.AddItem(li);
                        }
                        li = new LocationItem();
                        break;
                    case "type":
                        // Any type other than "ski" is treated as a weather forecast. This case
                        // and the field cases below need an open record from an earlier "loc" or
                        // "zip".
                        if (pair[1].Equals("ski"))
                        {
                            li.LocType = LocationItem.LocationTypeEnum.SkiReport;
                        }
                        else
                        {
                            li.LocType = LocationItem.LocationTypeEnum.WeatherForecast;
                        }
                        break;
                    case "zip":
                        // Only a "zip" with no open record starts a new forecast location. A later
                        // "zip" without a "loc" in between overwrites that record's postal code
                        // instead of starting another one.
                        if (li == null)
                        {
                            li = new LocationItem();
                            li.LocType = LocationItem.LocationTypeEnum.WeatherForecast;
                        }
                        li.PostalCode = pair[1];
                        break;
                    case "city":
                        li.City = pair[1];
                        break;
                    case "state":
                        li.State = pair[1];
                        break;
                    case "country":
                        li.Country = pair[1];
                        break;
                    case "skiid":
                        li.Resort = pair[1];
                        break;
                }
            }

            // Adds the last record, because no later "loc" entry flushed it.
            if (li != null)
            {
                RalleNix.Handler_Support.LocationListHandler.Instance.AddItem(li);
            }

            RalleNix.Handler_Support.LocationListHandler.Instance.SaveToCache();
        }

        /// <summary>
        /// Applies money preferences. Stock symbols are added to the cached list without removing
        /// existing ones, and the three news categories follow the same marker rule as the news
        /// channel.
        /// </summary>
        static protected void HandleMoneyPrefs(List<string> prefs)
        {
            if (bLogPrefs == true)
            {
                Logging.Log("Preferences(MONEY)");
            }

            // Loads cached money settings first, so stocks already held stay in the list.
            MoneySettings.Instance.LoadFromCache();

            MoneySettings.BurnsNews = false;
            MoneySettings.BusinessNews = false;
            MoneySettings.MarketNews = false;

            bool haveCategories = false;

            for (int i = 0; i < prefs.Count; i++)
            {
                string[] pair = System.Text.RegularExpressions.Regex.Split(prefs[i], ":=");
                if (bLogPrefs == true)
                {
                    Logging.Log(prefs[i]);
                }

                switch (pair[0])
                {
                    case "sym":
                        // Symbols already held are skipped. Continue moves on to the next entry,
                        // which has the same effect as break here because nothing follows the
                        // switch.
                        if (MoneySettings.Instance.StockItemExists(pair[1]) == true)
                        {
                            continue;
                        }
                        MoneySettings.Instance.Items.Add(new StockItem(pair[1]));
                        break;
                    case "categories":
                        haveCategories = true;
                        break;
                    case "cat":
                        if (pair[1].Equals("BURNS"))
                        {
                            MoneySettings.BurnsNews = true;
                        }
                        else if (pair[1].Equals("BUSINESS"))
                        {
                            MoneySettings.BusinessNews = true;
                        }
                        else if (pair[1].Equals("MARKET"))
                        {
                            MoneySettings.MarketNews = true;
                        }
                        else if (pair[1].Equals("ALL"))
                        {
                            MoneySettings.BurnsNews = true;
                            MoneySettings.BusinessNews = true;
                            MoneySettings.MarketNews = true;
                        }
                        break;
                }
            }

            // With no "categories" marker all three categories are enabled; with the marker, only
            // the listed "cat" values are on.
            if (haveCategories == false)
            {
                MoneySettings.BurnsNews = true;
                MoneySettings.BusinessNews = true;
                MoneySettings.MarketNews = true;
            }

            MoneySettings.Instance.SaveToCache();
        }

        /// <summary>
        /// Applies showbiz preferences: theater records plus six news categories. It calls no cache
        /// load before changing the settings, and it passes theaters to ShowbizSettings.AddTheater.
        /// </summary>
        static protected void HandleMoviesPrefs(List<string> prefs)
        {
            if (bLogPrefs == true)
            {
                Logging.Log("Preferences(MOVIES)");
            }

            ShowbizSettings.TVNews = false;
            ShowbizSettings.MusicNews = false;
            ShowbizSettings.FilmNews = false;
            ShowbizSettings.Astrology = false;
            ShowbizSettings.DearAbby = false;
            ShowbizSettings.WeirdNews = false;

            bool haveCategories = false;

            // The theater being built. An "id" entry flushes the previous theater and starts a new
            // one, and the other theater fields apply to the latest one, so they need an "id"
            // before them.
            ShowbizTheater st = null;

            for (int i = 0; i < prefs.Count; i++)
            {
                string[] pair = System.Text.RegularExpressions.Regex.Split(prefs[i], ":=");
                if (bLogPrefs == true)
                {
                    Logging.Log(prefs[i]);
                }

                switch (pair[0])
                {
                    case "id":
                        if (st != null)
                        {
                            ShowbizSettings.Instance.AddTheater(st);
                        }

                        st = new ShowbizTheater();
                        st.ID = pair[1];
                        break;
                    case "name":
                        st.Name = pair[1];
                        break;
                    case "tix":
                        st.Ticketing = pair[1];
                        break;
                    case "loc":
                        st.Location = pair[1];
                        break;
                    case "addr":
                        st.Address = pair[1];
                        break;
                    case "city":
                        st.City = pair[1];
                        break;
                    case "state":
                        st.State = pair[1];
                        break;
                    case "zip":
                        st.ZIP = pair[1];
                        break;
                    case "phone":
                        st.MovieLine = pair[1];
                        break;
                    case "categories":
                        haveCategories = true;
                        break;
                    case "cat":
                        if (pair[1].Equals("TV"))
                        {
                            ShowbizSettings.TVNews = true;
                        }
                        else if (pair[1].Equals("MUSIC"))
                        {
                            ShowbizSettings.MusicNews = true;
                        }
                        else if (pair[1].Equals("FILM"))
                        {
                            ShowbizSettings.FilmNews = true;
                        }
                        else if (pair[1].Equals("ASTRO"))
                        {
                            ShowbizSettings.Astrology = true;
                        }
                        else if (pair[1].Equals("DABBY"))
                        {
                            ShowbizSettings.DearAbby = true;
                        }
                        else if (pair[1].Equals("WEIRD"))
                        {
                            ShowbizSettings.WeirdNews = true;
                        }
                        else if (pair[1].Equals("ALL"))
                        {
                            ShowbizSettings.TVNews = true;
                            ShowbizSettings.MusicNews = true;
                            ShowbizSettings.FilmNews = true;
                            ShowbizSettings.Astrology = true;
                            ShowbizSettings.DearAbby = true;
                            ShowbizSettings.WeirdNews = true;
                        }
                        break;
                }
            }

            if (haveCategories == false)
            {
                ShowbizSettings.TVNews = true;
                ShowbizSettings.MusicNews = true;
                ShowbizSettings.FilmNews = true;
                ShowbizSettings.Astrology = true;
                ShowbizSettings.DearAbby = true;
                ShowbizSettings.WeirdNews = true;
            }

            // Adds the last theater, because no later "id" flushed it; the category defaults above
            // do not depend on this step.
            if (st != null)
            {
                ShowbizSettings.Instance.AddTheater(st);
            }

            ShowbizSettings.SaveToCache();
        }

        /// <summary>
        /// Applies sports preferences. The order of entries matters: "league" sets the current
        /// sport, and later "updatestandings", "updateweekly", "id" and "conf" entries apply to
        /// that sport until the next "league".
        /// </summary>
        static protected void HandleSportsPrefs(List<string> prefs)
        {
            if (bLogPrefs == true)
            {
                Logging.Log("Preferences(SPORTS)");
            }

            // Loads cached sports settings first, so team and conference data that this list does
            // not touch keep their cached values.
            SportsSettings.Instance.LoadFromCache();

            // Every league and category flag starts off; only "league" and "cat" entries in this
            // list switch them back on.
            SportsSettings.MLB = false;
            SportsSettings.NBA = false;
            SportsSettings.NHL = false;
            SportsSettings.NFL = false;
            SportsSettings.NCAAB = false;
            SportsSettings.NCAAW = false;
            SportsSettings.NCAAF = false;
            SportsSettings.Racing = false;
            SportsSettings.FeaturesSports = false;
            SportsSettings.SportsNews = false;
            SportsSettings.ReadRed = false;

            bool haveCategories = false;

            // The sport that the per-league entries that follow refer to; its integer value
            // indexes ConfAllTeams and WeeklyIncDetails.
            SportsConstants.Sport currentSport = SportsConstants.Sport.UNINITIALIZED;

            for (int i = 0; i < prefs.Count; i++)
            {
                string[] pair = System.Text.RegularExpressions.Regex.Split(prefs[i], ":=");
                if (bLogPrefs == true)
                {
                    Logging.Log(prefs[i]);
                }

                switch (pair[0])
                {
                    case "league":
                        // Each recognised league switches its own flag on and becomes the current
                        // sport. "motor" enables racing but resets the current sport to
                        // UNINITIALIZED, and an unrecognised value leaves the current sport
                        // unchanged.
                        if (pair[1].Equals("mlb"))
                        {
                            currentSport = SportsConstants.Sport.MLB;
                            SportsSettings.MLB = true;
                        }
                        else if (pair[1].Equals("nba"))
                        {
                            currentSport = SportsConstants.Sport.NBA;
                            SportsSettings.NBA = true;
                        }
                        else if (pair[1].Equals("nhl"))
                        {
                            currentSport = SportsConstants.Sport.NHL;
                            SportsSettings.NHL = true;
                        }
                        else if (pair[1].Equals("nfl"))
                        {
                            currentSport = SportsConstants.Sport.NFL;
                            SportsSettings.NFL = true;
                        }
                        else if (pair[1].Equals("ncaab"))
                        {
                            currentSport = SportsConstants.Sport.NCAAB;
                            SportsSettings.NCAAB = true;
                        }
                        else if (pair[1].Equals("ncaaw"))
                        {
                            currentSport = SportsConstants.Sport.NCAAW;
                            SportsSettings.NCAAW = true;
                        }
                        else if (pair[1].Equals("ncaaf"))
                        {
                            currentSport = SportsConstants.Sport.NCAAF;
                            SportsSettings.NCAAF = true;
                        }
                        else if (pair[1].Equals("motor"))
                        {
                            currentSport = SportsConstants.Sport.UNINITIALIZED;
                            SportsSettings.Racing = true;
                        }
                        // A newly selected league turns standings for all teams and weekly details
                        // on by default. For example, "league:=nfl" followed by "updateweekly:=0"
                        // leaves NFL standings on and NFL weekly details off.
                        if (currentSport != SportsConstants.Sport.UNINITIALIZED)
                        {
                            SportsSettings.ConfAllTeams[(int)currentSport] = true;
                            SportsSettings.WeeklyIncDetails[(int)currentSport] = true;
                        }
                        break;
                    case "categories":
                        haveCategories = true;
                        break;
                    case "cat":
                        if (pair[1].Equals("SPORTS"))
                        {
                            SportsSettings.SportsNews = true;
                        }
                        else if (pair[1].Equals("FEATURED"))
                        {
                            SportsSettings.FeaturesSports = true;
                        }
                        else if (pair[1].Equals("REDSPORTS"))
                        {
                            SportsSettings.ReadRed = true;
                        }
                        else if (pair[1].Equals("ALL"))
                        {
                            SportsSettings.FeaturesSports = true;
                            SportsSettings.SportsNews = true;
                            SportsSettings.ReadRed = true;
                        }
                        break;
                    case "updatestandings":
                        // Only the value "1" enables this for the current sport; any other value
                        // disables it.
                        SportsSettings.ConfAllTeams[(int)currentSport] = pair[1].Equals("1");
                        break;
                    case "updateweekly":
                        SportsSettings.WeeklyIncDetails[(int)currentSport] = pair[1].Equals("1");
                        break;
                    case "id":
                        // Team and conference choices are passed along with the current sport, so
                        // they attach to the most recent "league" entry.
                        SportsSettings.SelectTeam(currentSport, pair[1]);
                        break;
                    case "conf":
                        SportsSettings.SelectConference(currentSport, pair[1]);
                        break;
                }

            }

            // Without a "categories" marker only sports news and featured sports are enabled, and
            // ReadRed stays off, unlike the news channel's default.
            if (haveCategories == false)
            {
                SportsSettings.FeaturesSports = true;
                SportsSettings.SportsNews = true;
            }

            // Saves both the settings and the sports cache, in that order.
            SportsSettings.Instance.SaveToCache();
            SportsCache.Instance.SaveToCache();
        }

        #endregion

        #region get and set channel preferences

        /// <summary>
        /// Builds the outgoing preference list for a channel by asking its settings class. The
        /// alias must match exactly, including case; any other alias returns null.
        /// </summary>
        static public List<string> GetChannelPreferences(string alias)
        {
            List<string> prefs = null;
            if (alias.Equals("PAGEONE"))
            {
                prefs = ExpressSettings.GetPreferences();
            }
            else if (alias.Equals("NEWS"))
            {
                prefs = NewsSettings.GetPreferences();
            }
            else if (alias.Equals("WEATHER"))
            {
                prefs = RalleNix.Handler_Support.LocationListHandler.GetPreferences();
            }
            else if (alias.Equals("SPORTS"))
            {
                prefs = SportsSettings.GetPreferences();
            }
            else if (alias.Equals("MONEY"))
            {
                prefs = MoneySettings.GetPreferences();
            }
            else if (alias.Equals("MOVIES"))
            {
                prefs = ShowbizSettings.GetPreferences();
            }
            return prefs;
        }

        /// <summary>
        /// Sends an incoming preference list to the handler for its alias; an unknown alias is
        /// ignored and nothing is saved. The aliases are the same ones GetChannelPreferences
        /// accepts.
        /// </summary>
        static public void UpdateChannelPreferences(string alias, List<string> prefs)
        {
            if (alias.Equals("PAGEONE"))
            {
                HandlePageOnePrefs(prefs);
            }
            else if (alias.Equals("NEWS"))
            {
                HandleNewsPrefs(prefs);
            }
            else if (alias.Equals("WEATHER"))
            {
                HandleWeatherPrefs(prefs);
            }
            else if (alias.Equals("SPORTS"))
            {
                HandleSportsPrefs(prefs);
            }
            else if (alias.Equals("MONEY"))
            {
                HandleMoneyPrefs(prefs);
            }
            else if (alias.Equals("MOVIES"))
            {
                HandleMoviesPrefs(prefs);
            }
        }

        #endregion
        
        #region premium channels

        /// <summary>
        /// A fixed comma-separated list of premium channel aliases that depends on no state.
        /// </summary>
        static public string PremiumChannels
        {
            get
            {
                string prems = string.Empty;

                prems = "MONEY,HWOOD,411,FLIGHT,MAPS,NOAD";

                return prems;
            }
        }

        #endregion

        #region get channel tracking data
        
        static public string GetTrackingData(DateTime dt)
        {
            return ChannelManagement.Instance.InternalGetTrackingData(dt);
        }

        /// <summary>
        /// Joins each channel's tracking string for the given time in list order, then trims any
        /// run of trailing "!", "@" and "~" characters from the whole result, so "x1~y2!~" becomes
        /// "x1~y2". With no channels the result is empty.
        /// </summary>
        protected string InternalGetTrackingData(DateTime dt)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < channels.Count; i++)
            {
                sb.Append(channels[i].GetTrackingData(dt));
                
            }

            return sb.ToString().TrimEnd(new char[] { '!', '@', '~' });
        }

        /// <summary>
        /// Resets every channel's tracking data and then saves; the save only writes if
        /// LoadFromCache has already run.
        /// </summary>
        static public void ResetTrackingData()
        {
            ChannelManagement.Instance.InternalResetTrackingData();
            ChannelManagement.SaveToCache();
        }

        protected void InternalResetTrackingData()
        {
            for (int i = 0; i < channels.Count; i++)
            {
                channels[i].ResetTrackingData();
            }
        }
        
        #endregion

        /// <summary>
        /// Records an action on a channel. GetChannel creates the channel when the alias is new, so
        /// tracking an unknown alias adds it to the list.
        /// </summary>
        static public void TrackAction(string alias, string action)
        {
            ChannelItem ci = ChannelManagement.Instance.GetChannel(alias);
            if (ci != null)
            {
                ci.TrackAction(action);
            }
        }

        public static int DaysInCache
        {
            get { return ChannelManagement.Instance.InternalDaysInCache(); }
        }

        /// <summary>
        /// Returns the largest DaysInCache across all channels, or 0 for an empty list: channels
        /// reporting 3, 7 and 2 give 7, and negative values never push the result below 0.
        /// </summary>
        protected int InternalDaysInCache()
        {
            int max = 0;
            for (int i = 0; i < channels.Count; i++)
            {
                max = Math.Max(max, channels[i].DaysInCache);
            }
            return max;
        }

        /// <summary>
        /// Searches the list in order, using string ==, which is ordinal and case-sensitive. A miss
        /// appends a new ChannelItem for that alias and returns it, so the list gains an entry for
        /// every distinct alias that is queried.
        /// </summary>
        public ChannelItem GetChannel(string alias)
        {
            ChannelItem item = null;
            bool bFound = false;
            for (int i = 0; i < channels.Count; i++)
            {
                ChannelItem tmp = channels[i];
                if (tmp.Alias == alias)
                {
                    bFound = true;
                    item = tmp;
                    break;
                }
            }
            if (bFound == false)
            {
                ChannelItem ci = new ChannelItem(alias);
                this.channels.Add(ci);
                item = ci;
            }
            return item;
        }

        /// <summary>
        /// Empties the list through the backing field, so the singleton must already exist.
        /// LoadedFromCache stays set, so a later LoadFromCache does not reload the file and a later
        /// SaveToCache writes the empty list.
        /// </summary>
        static public void ClearCache()
        {
            ChannelManagement._Instance.channels.Clear();
        }

        /// <summary>
        /// Loads the list from the "chnlmgmt" cache file at most once per process. The flag is set
        /// before loading, so a failed load is not retried, and later calls return true without
        /// reading.
        /// </summary>
        static public bool LoadFromCache()
        {
            bool bRet = true;
            if (LoadedFromCache == false)
            {
                LoadedFromCache = true;
                CacheFileTool cft = new CacheFileTool(CacheFileTool.CalcCacheFileName("chnlmgmt"));
                bRet = cft.Load(ChannelManagement.Instance);
            }
            return bRet;
        }

        /// <summary>
        /// Writes the singleton to the same cache file, but only after LoadFromCache has run;
        /// before that it returns false and writes nothing.
        /// </summary>
        static public bool SaveToCache()
        {
            bool bRet = false;
            if (LoadedFromCache == true)
            {
                CacheFileTool cft = new CacheFileTool(CacheFileTool.CalcCacheFileName("chnlmgmt"));
                bRet = cft.Save(ChannelManagement.Instance);
            }
            return bRet;
        }

        /// <summary>
        /// GetChannel does not return null here, so asking about an unknown alias first adds that
        /// channel and then asks the new item.
        /// </summary>
        static public bool CanLaunch(string alias)
        {
            ChannelItem ci = ChannelManagement.Instance.GetChannel(alias);
            return (ci != null && ci.CanLaunch());
        }

        /// <summary>
        /// As with CanLaunch, an unknown alias is added to the list before the item is asked.
        /// </summary>
        static public bool CanUpdate(string alias)
        {
            ChannelItem ci = ChannelManagement.Instance.GetChannel(alias);
            return (ci != null && ci.CanUpdate());
        }

        static public bool NewTrialStarted(string alias)
        {
            ChannelItem ci = ChannelManagement.Instance.GetChannel(alias);
            return (ci != null && ci.NewTrialStarted);
        }

        /// <summary>
        /// Sets the trial expiration, creating the channel if the alias is new. The value is not
        /// saved here, so it reaches the cache file only when SaveToCache is called later.
        /// </summary>
        static public void UpdateChannelTrialExpiration(string alias, long expiration)
        {
            ChannelItem ci = ChannelManagement.Instance.GetChannel(alias);
            if (ci != null)
            {
                ci.TrialExpiration = expiration;
            }
        }
        
        //
        // this function will run a supercall that should be independent of any other supercalls
        //
        private void UpdateNow()
        {
            // Sends a single channel-status request and saves the cache only when ProcessResponse
            // returns true; that save still depends on LoadedFromCache.
            SupercallProxyServer proxy = new SupercallProxyServer(true);
            proxy.Items.Add(new SupercallChannelStatus());
            if (proxy != null)
            {
                proxy.Process();
                if (proxy.ProcessResponse() == true)
                {
                    SaveToCache();
                }
            }
        }

        #region ISerializable Members

        /// <summary>
        /// Writes the channel count as an Int32, then each channel in list order. Deserialize reads
        /// the same layout, so the two must change together. It always returns true.
        /// </summary>
        public Boolean Serialize(BinaryWriter writer)
        {
            writer.Write(this.channels.Count);
            for (int i = 0; i < channels.Count; i++)
            {
                channels[i].Serialize(writer);
            }

            return true;
        }

        /// <summary>
        /// Reads the count and then that many channels, appending them to the current list without
        /// clearing it first.
        /// </summary>
        public Boolean Deserialize(BinaryReader reader, String version)
        {
            try
            {
                int n = reader.ReadInt32();
                // Reserves room for the channels to be read plus five more. A negative count makes
                // this setter throw, and the exception lands in the catch below.
                this.channels.Capacity = n + 5;
                for (int i = 0; i < n; i++)
                {
                    ChannelItem ci = new ChannelItem();
                    ci.Deserialize(reader, version);
                    this.channels.Add(ci);
                }
            }
            catch
            {
                // On any read failure the channels read so far stay in the list, and UpdateNow is
                // queued with TaskManager so that channel status is fetched through the proxy.
                TaskManager.AddTask(new TaskManager.TaskCallback(UpdateNow), 0, true, "ChannelManagement.UpdateNow");
            }

            // True is returned even after a failure, so a caller cannot tell from the result; the
            // queued update is the only reaction.
            return true;
        }

        #endregion
    }
}
