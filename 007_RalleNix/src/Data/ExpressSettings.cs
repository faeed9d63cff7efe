/*
 * Holds the application's settings, mostly as static fields, plus one lazily created instance that
 * owns the serialization entry points and the plugin lookups. Constructing that instance registers
 * the built-in plugins and blank custom update slots. Deserialize then overlays saved values onto
 * them, so construction must come first, and it reads fields in exactly the order Serialize writes
 * them. LoadNativeSettings can seed the account fields from a local-machine registry key, and
 * GetPreferences turns the current state into key:=value strings. Carrier names and ID strings are
 * mapped both ways, and SaveToCache persists the instance through the cache file tool.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
    /// <summary>
    /// Static fields are shared by the whole process. Only GpsStatus is per instance, yet the
    /// constructor fills the static Plugins list and the CustomAutoUpdates array.
    /// </summary>
    public class ExpressSettings : ISerializable
    {
        /// <summary>
        /// Serialize writes these values as int and Deserialize casts them back, so stored files
        /// depend on each member's numeric value. New members must go at the end, and existing ones
        /// must never be reordered.
        /// </summary>
        public enum AutoUpdateTypes
        {
            None = 0,
            Every4Hours,
            Every6Hours,
            Every12Hours,
            Every24Hours,
            Custom,
            /// <summary>
            /// Every10Minutes and Every30Minutes take the values 6 and 7, after Custom.
            /// GetPreferences gives them no every:= line, only autoupdates:=on.
            /// </summary>
            Every10Minutes,
            Every30Minutes
        }

        // GPS status
        public enum GPS_Status
        {
            /// <summary>
            /// Stored as an int by Serialize. Deserialize falls back to AutoDetect when the value
            /// is absent.
            /// </summary>
            On = 0,
            Off,
            AutoDetect
        }

        /// <summary>
        /// LoadNativeSettings opens this path under HKEY_LOCAL_MACHINE. The constants that follow
        /// are value names inside that key.
        /// </summary>
        public const string REG_LOCATION_PREFS = @"Software\Dranerel\Express\Preferences";
        public const string REG_LOCATION_NEWINSTALL = "ExpressNewInstall";
        public const string REG_LOCATION_BOOTPHONE = "ExpressPhone";
        public const string REG_LOCATION_BOOTCARRIER = "ExpressCarrier";
        public const string REG_LOCATION_BOOTUSER = "ExpressUser";
        public const string REG_LOCATION_BOOTZIP = "ExpressDefaultZip";
        public const string REG_LOCATION_BOOTAUTOUPDATE = "ExpressEnableAutoUpdate";

        /// <summary>
        /// Sets the size of CustomAutoUpdates, the number of slots the constructor creates, and the
        /// count:= value sent by GetPreferences.
        /// </summary>
        public const int MAX_UPDATETIMES = 7;
        /// <summary>
        /// Set from the version argument of Deserialize. It stays empty until a saved file has been
        /// loaded, and IsNewerVersion treats empty as newer.
        /// </summary>
        public static string FileVersion = string.Empty;

        public static string EMail = string.Empty;
        public static string LegacyEMail = string.Empty;
        public static string Phone = string.Empty;
        /// <summary>
        /// Filled by LoadDeviceUid, or by Deserialize from the saved file. Empty means no ID has
        /// been cached yet, so no device-change check is made.
        /// </summary>
        static string CachedDeviceId = string.Empty;
        public static bool AccountAuthorized = true;
        public static bool NewInstall = false;
        public static string ZIP = string.Empty;
        public static string Country = "United States";
        public static string DefaultUnits = "English";
        public static bool AllowAlphaNumericPostalCodes = false;
        public static string CarrierID = string.Empty;


        /// <summary>
        /// Returns true when no settings file has been loaded, or when the loaded file's version
        /// parses to a smaller float than the running version. For example, a file version of "1.4"
        /// against a current "2.0" gives true.
        /// </summary>
        public static bool IsNewerVersion()
        {
            if (FileVersion == string.Empty)
                return true;

            float iCurFileVersion = Utility.ParseFloat(FileVersion);
            float iCurFENBENIXVersion = Utility.ParseFloat(Constants.CurrentVersion);

            if (iCurFileVersion < iCurFENBENIXVersion)
                return true;

            return false;
        }

        public static bool IsWiFiAccount
        {
            // Defined purely by the absence of a phone, so any phone-less device counts as a Wi-Fi
            // account.
            get { return !Configuration.HasPhone; }
        }

        /// <summary>
        /// Determines whether the phone number or device ID differs from the one in our cache.
        /// If so, the user needs to be logged off.
        /// </summary>
        public static bool CheckForNewMdnOrDeviceUid()
        {
            bool res = false;

            // The phone numbers are compared only when a cached number exists, the device has a
            // phone, and a current number is available. A first run with an empty cache therefore
            // never reports a change.
            if ((Phone != string.Empty) && (Configuration.HasPhone) && (Configuration.PhoneNumber != string.Empty))
            {
                // If we have an old mdn, compare it to the current one.
                res = (Phone != Configuration.PhoneNumber);
            }

            // Check for new device ID
            String sDeviceId = Configuration.GetDeviceID();
            // This check can only raise the result to true, never clear it. A device ID change
            // overrides an unchanged phone number.
            if ((CachedDeviceId != string.Empty) && (CachedDeviceId != sDeviceId))
                res = true;

            return res;
        }

        /// <summary>
        /// Loads the device uid.
        /// </summary>
        public static void LoadDeviceUid()
        {
            // Captures the current device ID as the baseline for CheckForNewMdnOrDeviceUid.
            // Deserialize also calls this when the saved file has no cached ID.
            CachedDeviceId = Configuration.GetDeviceID();
        }

        protected static ExpressSettings _Instance = null;
        /// <summary>
        /// Created on first access. Its constructor appends to the static Plugins list, so the
        /// plugin list is empty until this getter or ResetSettings has run.
        /// </summary>
        public static ExpressSettings Instance
        {
            get
            {
                if (_Instance == null)
                    _Instance = new ExpressSettings();
                return _Instance;
            }
        }

        /// <summary>
        /// Builds one "key:=value" string per preference, in a fixed order. The channel list reads
        /// the static Plugins list, so it comes out empty if Instance has not yet been constructed.
        /// </summary>
        public static List<string> GetPreferences()
        {
            List<string> prefs = new List<string>();

            prefs.Add("pref:=PAGEONE");

            string sUpdateChannels = string.Empty;
            // Every plugin with Update set contributes its alias followed by a comma. With NEWS
            // and SPORTS enabled, the value becomes "NEWS,SPORTS," including the trailing comma.
            foreach (RegisteredPlugin plugin in ExpressSettings.Plugins)
            {
                if (plugin.Update)
                    sUpdateChannels += plugin.Alias + ",";
            }
            prefs.Add(string.Format("updatechannels:={0}", sUpdateChannels));
            prefs.Add(string.Format("country:={0}", Country));
            prefs.Add(string.Format("units:={0}", DefaultUnits));
            prefs.Add(string.Format("emailaddress:={0}", DefaultEMail));
            prefs.Add(string.Format("toolbar:={0}", ShowToolbar ? "on" : "off"));
            prefs.Add(string.Format("alphapostalcode:={0}", AllowAlphaNumericPostalCodes ? "on" : "off"));

            // Any type other than None reports "on", including Every10Minutes and Every30Minutes,
            // which add no schedule line below.
            prefs.Add(string.Format("autoupdates:={0}", AutoUpdateType == ExpressSettings.AutoUpdateTypes.None ? "off" : "on"));

            // Index 0 is Sunday through index 6, Saturday. A slot with only Monday and Friday set
            // becomes "-M---F-".
            string[] sDays = new string[7] { "S", "M", "T", "W", "T", "F", "S" };
            string[] sNoDays = new string[7] { "-", "-", "-", "-", "-", "-", "-" };

            switch (AutoUpdateType)
            {
                case ExpressSettings.AutoUpdateTypes.Every24Hours:
                    // Hours and minutes are written without zero padding, so the default begin
                    // time of 5:00 produces "every:=5:0/24".
                    prefs.Add(String.Format("every:={0}:{1}/24", BeginTime.Hours, BeginTime.Minutes));
                    break;

                case ExpressSettings.AutoUpdateTypes.Every12Hours:
                    prefs.Add(String.Format("every:={0}:{1}/12", BeginTime.Hours, BeginTime.Minutes));
                    break;

                case ExpressSettings.AutoUpdateTypes.Every4Hours: // Legacy entry
                    prefs.Add(String.Format("every:={0}:{1}/4", BeginTime.Hours, BeginTime.Minutes));
                    break;

                case ExpressSettings.AutoUpdateTypes.Every6Hours:  // Legacy entry
                    prefs.Add(String.Format("every:={0}:{1}/6", BeginTime.Hours, BeginTime.Minutes));
                    break;

                case ExpressSettings.AutoUpdateTypes.Custom:
                    // The count is always MAX_UPDATETIMES, and one custom:= line follows for every
                    // slot, including slots with no days set.
                    prefs.Add(string.Format("count:={0}", ExpressSettings.MAX_UPDATETIMES.ToString()));
                    foreach (AutoUpdateCustom custom in ExpressSettings.CustomAutoUpdates)
                    {
                        string sDates = string.Empty;
                        for (int i = 0; i < 7; ++i)
                        {
                            if (custom.DayOfWeek[i])
                                sDates += sDays[i];
                            else
                                sDates += sNoDays[i];
                        }
                        prefs.Add(String.Format("custom:={0}:{1}/{2}", custom.StartTime.Hours, custom.StartTime.Minutes, sDates));

                    }

                    break;
            }

            return prefs;
        }

        /// <summary>
        /// Appends the thirteen built-in plugins to the static Plugins list and puts a fresh
        /// AutoUpdateCustom in each of the seven custom slots. Calling it again without clearing
        /// Plugins would add a second copy of each plugin.
        /// </summary>
        public ExpressSettings()
        {
            RegisteredPlugin plg = null;
            plg = new RegisteredPlugin("NEWS", SharedStrings.NEWS, SharedStrings.BREAKING_NEWS, SharedStrings.PHOTOS_OPINION,
                "ExpressResources.Shared.news_small.png", "ExpressResources.Shared.news.png", true, true);
            ExpressSettings.Plugins.Add(plg);

            plg = new RegisteredPlugin("SPORTS", SharedStrings.SPORTS, SharedStrings.SCORES_DETAILS, SharedStrings.NEWS_OPINION,
                "ExpressResources.Shared.sports_small.png", "ExpressResources.Shared.sports.png", true, true);
            ExpressSettings.Plugins.Add(plg);

            plg = new RegisteredPlugin("WEATHER", SharedStrings.WEATHER, SharedStrings.LOCAL_GLOBAL, SharedStrings.FORECASTS,
                "ExpressResources.Shared.weather_small.png", "ExpressResources.Shared.weather.png", true, true);
            ExpressSettings.Plugins.Add(plg);

            plg = new RegisteredPlugin("STOCKS", SharedStrings.STOCKS, SharedStrings.MARKET_NEWS, SharedStrings.AND_PORTFOLIO,
                "ExpressResources.Shared.stocks_small.png", "ExpressResources.Shared.stocks.png", true, true);
            ExpressSettings.Plugins.Add(plg);

            plg = new RegisteredPlugin("SHOWBIZ", SharedStrings.ENTERTAIN, SharedStrings.SHOWTIMES_AND,
                 SharedStrings.ENTERTAINMENT,
                 "ExpressResources.Shared.movies_small.png", "ExpressResources.Shared.showbiz.png", true, true);
            ExpressSettings.Plugins.Add(plg);

            plg = new RegisteredPlugin("INFO", SharedStrings.SEARCH, SharedStrings.Four11_LISTINGS_AND, SharedStrings.OXFORD_REFERENCE,
                "ExpressResources.Shared.e411_small.png", "ExpressResources.Shared.info.png", false, false);
            ExpressSettings.Plugins.Add(plg);

            plg = new RegisteredPlugin("MAPS", SharedStrings.MAPS, SharedStrings.DETAILED_MAPS, SharedStrings.AND_DIRECTIONS,
                "ExpressResources.Shared.maps_small.png", "ExpressResources.Shared.maps.png", false, false);
            ExpressSettings.Plugins.Add(plg);

            plg = new RegisteredPlugin("BLOG", SharedStrings.INBOX, SharedStrings.INSIGHTS_AND, SharedStrings.OPINIONS, "shared_extras_small", "shared_extras", true, true);
            ExpressSettings.Plugins.Add(plg);

            plg = new RegisteredPlugin("CNOW", SharedStrings.ASSIST, SharedStrings.TwentyFourBy7_ANSWERS, SharedStrings.AND_ASSISTANCE,
                "ExpressResources.Shared.live_assist_small.png", "ExpressResources.Shared.live_assist.png", false, false);
            ExpressSettings.Plugins.Add(plg);

            plg = new RegisteredPlugin("TILE1", SharedStrings.GAMES, SharedStrings.GET_GAMES, SharedStrings.FOR_THIS_DEVICE, 
                "ExpressResources.Shared.get_games_small.png", "ExpressResources.Shared.get_games.png", false, false);
            ExpressSettings.Plugins.Add(plg);

            plg = new RegisteredPlugin("TILE2", SharedStrings.RINGTONES, SharedStrings.GET_RINGTONES, SharedStrings.FOR_THIS_DEVICE,
                "ExpressResources.Shared.get_ringers_small.png", "ExpressResources.Shared.get_ringers.png", false, false);
            ExpressSettings.Plugins.Add(plg);

            plg = new RegisteredPlugin("TILE3", SharedStrings.MORE, SharedStrings.GET_MORE, SharedStrings.FOR_THIS_DEVICE,
                "ExpressResources.Shared.get_more_small.png", "ExpressResources.Shared.get_more.png", false, false);
            ExpressSettings.Plugins.Add(plg);

            plg = new RegisteredPlugin("TRAVEL", SharedStrings.TRAVEL, SharedStrings.FLIGHTS_HOTELS, SharedStrings.TRAVEL_INSIGHTS, "ExpressResources.Shared.travel_small.png", "ExpressResources.Shared.travel.png", true, true);
            ExpressSettings.Plugins.Add(plg);
        
            // Deserialize reads saved custom entries into these existing objects rather than
            // creating new ones, so the slots must exist before any load.
            for (int i = 0; i < MAX_UPDATETIMES; ++i)
            {
                ExpressSettings.CustomAutoUpdates[i] = new AutoUpdateCustom();
            }
        }

        /// <summary>
        /// Only the instance, its plugins and its custom slots are replaced. Other static settings
        /// keep their current values.
        /// </summary>
        public static void ResetSettings()
        {
            // Clearing first keeps the constructor's appends from duplicating plugins. The new
            // instance also resets GpsStatus to AutoDetect.
            ExpressSettings.Plugins.Clear();
            _Instance = new ExpressSettings();
        }

        public static DockStyle TabDockStyle = DockStyle.Left;

        /// <summary>
        /// Upper-cases the alias, maps legacy names onto current ones, then returns the first
        /// plugin whose alias matches exactly, or null if none does. The alias must not be null,
        /// because ToUpper is called on it.
        /// </summary>
        public RegisteredPlugin GetPlugin(string alias)
        {
            alias = alias.ToUpper();

            // Map legacy aliases onto the current ones
            switch (alias)
            {
                case "NOAD":
                    alias = "DICTIONARY";
                    break;

                case "MONEY":
                    alias = "STOCKS";
                    break;

                case "ALERTS":
                    alias = "BLOG";
                    break;

                case "HWOOD":
                    alias = "SHOWBIZ";
                    break;

                case "MOVIES":
                    alias = "SHOWBIZ";
                    break;

                case "411":
                    alias = "INFO";
                    break;
            }


            foreach (RegisteredPlugin plugin in ExpressSettings.Plugins)
            {
                if (plugin.Alias.Equals(alias))
                    return plugin;
            }
            return null;
        }

        /// <summary>
        /// Returns the first plugin whose Shortdesc equals desc with an exact, case-sensitive
        /// comparison, or null if none matches.
        /// </summary>
        public RegisteredPlugin GetPluginFromDesc(string desc)
        {
            foreach (RegisteredPlugin plugin in ExpressSettings.Plugins)
            {
                if (plugin.Shortdesc.Equals(desc))
                    return plugin;
            }
            return null;
        }

        /// <summary>
        /// Copies the phone number and, when the registry marks a new install, reads legacy
        /// carrier, user, ZIP and auto-update values. It returns false only when the preferences
        /// key is missing. Otherwise it returns whether the terms screen should be shown: a ZIP is
        /// known, a Wi-Fi account has a legacy email, or this is a new install.
        /// </summary>
        public static bool LoadNativeSettings()
        {
            ExpressSettings.Phone = Configuration.PhoneNumber;

            String sCarrier = String.Empty;
            String sLegacyEmail = String.Empty;
            String sLegacyZip = String.Empty;
            Int32 iAutoUpdate = 0;

            // If the user hasn't configured his account yet, we need to dip into the registry and pull his info
            // while we phase out our native client.
            // Greab the account and prefs from the hive
            RegistryKey lm = Registry.LocalMachine;
            // OpenSubKey returns null when the key does not exist. In that case nothing beyond
            // Phone is changed.
            RegistryKey k = lm.OpenSubKey(REG_LOCATION_PREFS);
            if (k == null)
                return false;

            //////////////////////////////////
            // Get install info
            try
            {
                // A missing value yields the default 0, so NewInstall becomes false. A value of
                // another type makes the cast throw, and NewInstall keeps its previous value.
                NewInstall = ((Int32)k.GetValue(REG_LOCATION_NEWINSTALL, 0) != 0);
            }
            catch { }

            if (NewInstall)
            {
                // Each value is read in its own try block, so one failed read or cast leaves only
                // that local at its default and does not skip the rest.
                try
                {
                    // Load carrier
                    sCarrier = (String)k.GetValue(REG_LOCATION_BOOTCARRIER, string.Empty);
                    // Called for its side effect: it sets the static CarrierID, and the returned
                    // string is not used here.
                    ConvertCarrierToID(sCarrier);
                }
                catch { }

                try
                {
                    // Load the email legacy email for free users
                    sLegacyEmail = (String)k.GetValue(REG_LOCATION_BOOTUSER, string.Empty);
                }
                catch { }

                try
                {
                    // Load Zip
                    sLegacyZip = (String)k.GetValue(REG_LOCATION_BOOTZIP, string.Empty);
                }
                catch { }

                try
                {
                    // Load autoupdate
                    iAutoUpdate = (Int32)k.GetValue(REG_LOCATION_BOOTAUTOUPDATE, string.Empty);
                }
                catch { }
            }

            // Empty registry strings never overwrite values already held in ZIP or LegacyEMail.
            if (sLegacyZip.Length > 0)
                ZIP = sLegacyZip;

            if (sLegacyEmail.Length > 0)
                LegacyEMail = sLegacyEmail;

            // Only the exact value 1 changes the type. Any other value leaves AutoUpdateType as it
            // was.
            if (iAutoUpdate == 1)
                ExpressSettings.AutoUpdateType = ExpressSettings.AutoUpdateTypes.Every24Hours;

            bool bAccpted = false;
            // This checks the ZIP field, not the local, so a ZIP set before this call also counts.
            if (ZIP != string.Empty)
                bAccpted = true;


            // A Wi-Fi account without an email of its own takes the legacy email as its address.
            if (ExpressSettings.IsWiFiAccount)
            {
                if (LegacyEMail != string.Empty)
                    bAccpted = true;

                if (EMail == string.Empty)
                    EMail = LegacyEMail;
            }

            // If it is a new install, we should show the terms screen regardless
            if(NewInstall)
                bAccpted = true;

            return bAccpted;
        }

        /// <summary>
        /// Maps a carrier display name to its ID string, stores it in the static CarrierID and
        /// returns it. The match is exact and case-sensitive.
        /// </summary>
        public static string ConvertCarrierToID(string carrier)
        {
            switch (carrier)
            {
                case "Alltel":
                    CarrierID = "11";
                    break;

                case "AT&T Wireless":
                    CarrierID = "5";
                    break;

                case "AT&T (Cingular)":
                    CarrierID = "4";
                    break;

                case "Earthlink":
                    CarrierID = "8";
                    break;

                case "Nextel":
                    CarrierID = "7";
                    break;
                case "Rogers Wireless":
                    CarrierID = "12";
                    break;

                case "Sprint":
                    CarrierID = "1";
                    break;

                case "T-Mobile":
                    CarrierID = "3";
                    break;

                case "Telus":
                    CarrierID = "14";
                    break;

                case "US Cellular":
                    CarrierID = "13";
                    break;

                case "Verizon":
                    CarrierID = "2";
                    break;

                case "Virgin Mobile":
                    CarrierID = "6";
                    break;

                // Any unrecognized or empty name gets "9". CarrierDesc has no case for "9", so it
                // reports such a carrier as "Other".
                default:
                    CarrierID = "9";
                    break;
            }
            return CarrierID;
        }
        /// <summary>
        /// Reverses ConvertCarrierToID for the current CarrierID. Unknown IDs, including the empty
        /// string, give "Other".
        /// </summary>
        public static string CarrierDesc
        {
            get
            {
                string strDescription = string.Empty;

                switch (CarrierID)
                {
                    case "11":
                        strDescription = "Alltel";
                        break;

                    case "5":
                        strDescription = "AT&T Wireless";
                        break;
                    case "4":
                        strDescription = "AT&T (Cingular)";
                        break;
                    case "8":
                        strDescription = "Earthlink";
                        break;
                    case "7":
                        strDescription = "Nextel";
                        break;
                    case "12":
                        strDescription = "Rogers Wireless";
                        break;
                    case "1":
                        strDescription = "Sprint";
                        break;
                    case "3":
                        strDescription = "T-Mobile";
                        break;
                    case "2":
                        strDescription = "Verizon";
                        break;
                    case "6":
                        strDescription = "Virgin Mobile";
                        break;
                    case "13":
                        strDescription = "US Cellular";
                        break;

                    case "14":
                        strDescription = "Telus";
                        break;

                    default:
                        strDescription = "Other";
                        break;
                }
                return strDescription;
            }
        }

        /// <summary>
        /// Filled only by the constructor. Deserialize updates the entries in place but never adds
        /// or removes any.
        /// </summary>
        public static List<RegisteredPlugin> Plugins = new List<RegisteredPlugin>();

        public static string DefaultEMail = string.Empty;
        /// <summary>
        /// New installs start with a daily update at BeginTime. Deserialize restores this default
        /// for files older than 4.0 that saved None.
        /// </summary>
        public static AutoUpdateTypes AutoUpdateType = AutoUpdateTypes.Every24Hours;
        public static TimeSpan BeginTime = new TimeSpan(5, 0, 0);
        /// <summary>
        /// Slots stay null until an ExpressSettings is constructed.
        /// </summary>
        public static AutoUpdateCustom[] CustomAutoUpdates = new AutoUpdateCustom[MAX_UPDATETIMES];

        public static bool ShowToolbar = true;
        /// <summary>
        /// Neither Serialize nor Deserialize touches these ad and ticker flags, so they keep their
        /// initializer values unless other code sets them.
        /// </summary>
        public static bool ShowBannerAds = true;
        public static bool ShowNewsAds = true;
        public static bool ShowSportsAds = true;
        public static bool ShowWeatherAds = true;
        public static bool ShowMoneyAds = true;
        public static bool ShowEntertainAds = true;
        public static bool ShowSearchAds = true;
        public static bool ShowTravelAds = true;
        public static bool ShowAssistAds = true;
        public static bool ShowMapAds = true;
        public static bool ShowTopNewsTicker = true;

        /// <summary>
        /// new DateTime() is zero ticks, the same as DateTime.MinValue. Both dates are stored as
        /// raw ticks.
        /// </summary>
        public static DateTime MonthlyLastUpdated = new DateTime();
        public static DateTime DailyLastUpdated = new DateTime();

        public static bool UpgradeOptional = false;
        public static bool UpgradeRequired = false;
        public static bool UpgradeCritical = false;
        public static string UpgradeURL = string.Empty;
        public static string UpgradeMessage = string.Empty;
        public static DateTime UpgradeLastChecked = DateTime.MinValue;

        /// <summary>
        /// Starts as the running version, but Deserialize first clears it to empty. A file lacking
        /// this field therefore leaves it empty.
        /// </summary>
        public static string TermsVersion = Constants.CurrentVersion;

        public static bool LogGeneral = false;

        /// <summary>
        /// The only per-instance setting. It is serialized last.
        /// </summary>
        public GPS_Status GpsStatus = GPS_Status.AutoDetect;

        /// <summary>
        /// Writes the settings as a fixed sequence that Deserialize reads back in the same order.
        /// Any write exception makes it return false, possibly after part of the data has been
        /// written.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                writer.Write(Phone);
                writer.Write(EMail);
                writer.Write(ZIP);
                writer.Write(Country);
                writer.Write(DefaultUnits);

                writer.Write(ExpressSettings.Plugins.Count);
                foreach (RegisteredPlugin plugin in ExpressSettings.Plugins)
                    plugin.Serialize(writer);

                writer.Write(DefaultEMail);

                writer.Write((int)AutoUpdateType);
                // Stored as text, for example "05:00:00", which Deserialize restores with
                // TimeSpan.Parse.
                writer.Write(BeginTime.ToString());
                writer.Write(CustomAutoUpdates.Length);
                foreach (AutoUpdateCustom custom in CustomAutoUpdates)
                    custom.Serialize(writer);

                writer.Write(ShowToolbar);

                writer.Write(DailyLastUpdated.Ticks);
                writer.Write(MonthlyLastUpdated.Ticks);

                writer.Write(UpgradeRequired);
                writer.Write(UpgradeURL);

                // Added for 1.4
                writer.Write(CachedDeviceId);

                // Add for 2.0
                writer.Write(UpgradeOptional);
                writer.Write(UpgradeCritical);
                writer.Write(CarrierID);
                writer.Write(UpgradeLastChecked.Ticks);
                writer.Write(UpgradeMessage);
                writer.Write(AllowAlphaNumericPostalCodes);

                writer.Write(TermsVersion);

                writer.Write((int)GpsStatus);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads fields in the order Serialize wrote them. A failure in the core block makes it
        /// return false, while the later blocks are best-effort for files that lack the trailing
        /// fields. Each later block starts wherever the reader stopped.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            FileVersion = version;
            // This parse sits outside any try block, so a non-numeric version throws to the caller
            // before any field is read.
            float origversion = Single.Parse(version, System.Globalization.CultureInfo.InvariantCulture);

            bool bRet = true;

            try
            {

                Phone = reader.ReadString();
                EMail = reader.ReadString();
                ZIP = reader.ReadString();
                Country = reader.ReadString();
                DefaultUnits = reader.ReadString();
                int i = 0;
                int nCount = reader.ReadInt32();

                for (i = 0; i < nCount; ++i)
                {
                    // Every saved plugin must be read in full to advance the stream, even when no
                    // registered plugin matches its alias.
                    RegisteredPlugin saved = new RegisteredPlugin();
                    saved.Deserialize(reader, version);

                    // Only Update and CacheLoc are taken from the saved plugin. Aliases saved
                    // under legacy names are mapped by GetPlugin, and unmatched entries are
                    // discarded.
                    RegisteredPlugin registered = GetPlugin(saved.Alias);
                    if (registered != null)
                    {
                        registered.Update = saved.Update;
                        registered.CacheLoc = saved.CacheLoc;
                    }
                }
                DefaultEMail = reader.ReadString();

                AutoUpdateType = (AutoUpdateTypes)reader.ReadInt32();
                BeginTime = TimeSpan.Parse(reader.ReadString());
                nCount = reader.ReadInt32();
                for (i = 0; i < nCount; ++i)
                {
                    // Reads into the slots the constructor created. If the saved count exceeds the
                    // array length, the indexing throws and the catch below handles it.
                    CustomAutoUpdates[i].Deserialize(reader, version);
                }
                ShowToolbar = reader.ReadBoolean();

                DailyLastUpdated = new DateTime(reader.ReadInt64());
                MonthlyLastUpdated = new DateTime(reader.ReadInt64());
                // The monthly date is still read so the stream stays aligned, then discarded for
                // files older than 4.0.
                if (origversion < 4.0)
                    MonthlyLastUpdated = DateTime.MinValue;

                UpgradeRequired = reader.ReadBoolean();
                UpgradeURL = reader.ReadString();

            }
            catch
            {
                // Fields not reached keep their previous values. The remaining blocks still try to
                // read from the current stream position.
                bRet = false;
            }

            try
            {
                // Added for 1.4
                CachedDeviceId = reader.ReadString();
            }
            catch
            {
                // With no stored ID, the current device ID becomes the cache, so no device change
                // is reported afterwards.
                LoadDeviceUid();
            }


            try
            {
                // Add for 2.0
                UpgradeOptional = reader.ReadBoolean();
                UpgradeCritical = reader.ReadBoolean();
                CarrierID = reader.ReadString();
                UpgradeLastChecked = new DateTime(reader.ReadInt64());
                UpgradeMessage = reader.ReadString();
                AllowAlphaNumericPostalCodes = reader.ReadBoolean();
            }
            catch // Might not be present on older settings
            {
            }

            // Defaults are set before the read, so a file that ends here leaves TermsVersion empty
            // and GpsStatus at AutoDetect.
            TermsVersion = string.Empty;
            GpsStatus = GPS_Status.AutoDetect;
            try
            {
                TermsVersion = reader.ReadString();
                GpsStatus = (GPS_Status)reader.ReadInt32();
            }
            catch // Might not be present on older settings, nothing needs to be loaded
            {

            }

            // For example, a "3.9" file saved with None comes back as Every24Hours starting at
            // 05:00.
            if (origversion < 4.0 && AutoUpdateType == AutoUpdateTypes.None)
            {
                AutoUpdateType = AutoUpdateTypes.Every24Hours;
                BeginTime = new TimeSpan(5, 0, 0);
            }

            return bRet;
        }

        /// <summary>
        /// Saves the lazily created Instance to the preferences file named from "express" and
        /// returns the cache tool's success flag.
        /// </summary>
        public static bool SaveToCache()
        {
            CacheFileTool cache = new CacheFileTool(CacheFileTool.CalcPreferencesFileName("express"));
            return cache.Save(Instance);
        }
    }
}
