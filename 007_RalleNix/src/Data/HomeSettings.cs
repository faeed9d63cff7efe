/*
 * Holds process-wide shell-screen settings (which of three plugins to show, a weather location, a
 * placement priority and a stocks expiration) in static fields persisted to a "home" preferences
 * file. ProcessChanges and CheckChannelStatus adjust those fields from plugin and channel data and
 * save when something changed. EnableShellScreen picks the Today registry item or the Home scheme:
 * the Home path loads the current scheme XML, removes and re-adds the three plugin elements at a
 * priority-based position, saves a new file, points the registry at it and broadcasts
 * WM_SETTINGCHANGE.
 */
using System;
using System.IO;
using RalleNix.Interfaces;
using System.Xml;
using Microsoft.Win32;

namespace RalleNix.Data
{
    public class HomeSettings : ISerializable
    {
        public const int MaxPriority = 19;

        private const int HWND_BROADCAST = 0xFFFF;
        private const int WM_SETTINGCHANGE = 0x1A;

        /// <summary>
        /// Determines the priority of PocketExpress plugins when added to Home.xml.
        /// This is a value between 0 and 19, where 0 means highest priority (so PX
        /// plugins go first) and 19 means lowest priority.
        /// </summary>
        public static int Priority
        {
            // Clamps rather than rejects: -3 becomes 0 and 25 becomes MaxPriority (19).
            // Deserialize also assigns through this setter, so an out-of-range stored value is
            // clamped as well.
            set
            {
                if (value < 0)
                    _Priority = 0;
                else if (value > MaxPriority)
                    _Priority = MaxPriority;
                else
                    _Priority = value;
            }
            get { return _Priority; }
        }
        protected static int _Priority = 5;

        /// <summary>
        /// Only Instance creates it; the object carries no fields of its own and serves as the
        /// ISerializable target that reads and writes the static fields.
        /// </summary>
        protected HomeSettings()
        {
        }

        public static HomeSettings Instance
        {
            get
            {
                if (_Instance == null)
                    _Instance = new HomeSettings();
                return _Instance;
            }
        }

        protected static HomeSettings _Instance = null;

        /// <summary>
        /// Writes the static fields through Instance.Serialize into the "home" preferences file and
        /// returns CacheFileTool's result.
        /// </summary>
        public static bool SaveToCache()
        {
            RalleNix.Miscellaneous.CacheFileTool tool = new RalleNix.Miscellaneous.CacheFileTool(RalleNix.Miscellaneous.CacheFileTool.CalcPreferencesFileName("home"));
            bool result = tool.Save(Instance);
            return result;
        }

        /// <summary>
        /// Derives an expiration from the "MONEY" channel, preferring the purchase expiration over
        /// the trial one and converting from DateTime ticks to a file time; 0 means neither is set.
        /// It saves only when the value changed and the preferences file already exists, so this
        /// call never creates that file. Nothing happens when the channel is missing.
        /// </summary>
        public static void CheckChannelStatus()
        {
            ChannelItem channel = ChannelManagement.Instance.GetChannel("MONEY");
            if (channel != null)
            {
                long expiration = 0;
                if (channel.PurchaseExpiration > 0)
                {
                    DateTime dt = new DateTime(channel.PurchaseExpiration);
                    expiration = dt.ToFileTime();
                }
                else if (channel.TrialExpiration > 0)
                {
                    DateTime dt = new DateTime(channel.TrialExpiration);
                    expiration = dt.ToFileTime();
                }
                if (expiration != StocksExpiration)
                {
                    StocksExpiration = expiration;

                    string cache = RalleNix.Miscellaneous.CacheFileTool.CalcPreferencesFileName("home");
                    if (System.IO.File.Exists(cache))
                    {
                        SaveToCache();
                    }
                }
            }
        }

        /// <summary>
        /// Turns off any shown plugin whose enabled check fails; it never turns one back on. The
        /// file is saved once, and only if at least one flag changed.
        /// </summary>
        public static void ProcessChanges()
        {
            bool changed = false;

            if (ShowNews && !IsNewsEnabled())
            {
                ShowNews = false;
                changed = true;
            }

            if (ShowStocks && !IsStocksEnabled())
            {
                ShowStocks = false;
                changed = true;
            }

            if (ShowWeather && !IsWeatherEnabled())
            {
                ShowWeather = false;
                changed = true;
            }

            if (changed)
            {
                SaveToCache();
            }
        }

        /// <summary>
        /// News additionally requires NewsSettings.TopNews, on top of a registered plugin with
        /// Update set.
        /// </summary>
        public static bool IsNewsEnabled()
        {
            if (!RalleNix.Data.NewsSettings.TopNews)
            {
                return false;
            }

            RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin("NEWS");

            if (plugin == null || !plugin.Update)
            {
                return false;
            }

            return true;
        }

        public static bool IsStocksEnabled()
        {
            RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin("STOCKS");

            if (plugin == null || !plugin.Update)
            {
                return false;
            }

            return true;
        }

        public static bool IsWeatherEnabled()
        {
            RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin("WEATHER");

            if (plugin == null || !plugin.Update)
            {
                return false;
            }

            return true;
        }

        public static bool ShowNews = true;
        public static bool ShowStocks = true;
        public static bool ShowWeather = true;
        public static string WeatherLocation = string.Empty;
        public static long StocksExpiration = 0;

        /// <summary>
        /// Replaces the root's title elements with a single new one carrying a lang attribute,
        /// placed after the first version element, else contacturl, else author, or first in the
        /// root when none of these exist.
        /// </summary>
        private static void ChangeSchemeName(XmlDocument doc)
        {
            XmlElement root = doc.DocumentElement;

            XmlNodeList titles = root.GetElementsByTagName("title");

            // Goes backwards over the live node list so removals do not skip entries; RemoveChild
            // is called on root, so title elements are expected directly under it.
            for (int i = titles.Count - 1; i >= 0; i--)
            {
                root.RemoveChild(titles[i]);
            }

            XmlNode node = doc.CreateElement("title");
            
            node.InnerText = "Pocket Express";

            XmlAttribute attrib = doc.CreateAttribute("lang");
            attrib.Value = "0x0409";

            node.Attributes.Append(attrib);

            XmlNodeList version = root.GetElementsByTagName("version");

            if (version == null || version.Count == 0)
            {
                version = root.GetElementsByTagName("contacturl");
            }

            if (version == null || version.Count == 0)
            {
                version = root.GetElementsByTagName("author");
            }

            if (version == null || version.Count == 0)
            {
                root.PrependChild(node);
            }
            else
            {
                root.InsertAfter(node, version.Item(0));
            }
        }

        /// <summary>
        /// Deletes each plugin element whose clsid matches one of the three that AddExpressPlugins
        /// creates, so running both in order never duplicates them; plugin elements without a clsid
        /// are kept.
        /// </summary>
        private static void RemoveExpressPlugins(XmlDocument doc)
        {
            XmlElement root = doc.DocumentElement;
            XmlNodeList plugins = root.GetElementsByTagName("plugin");

            for (int i = plugins.Count - 1; i >= 0; i--)
            {
                XmlNode plugin = plugins[i];
                XmlAttribute attrib = plugin.Attributes["clsid"];

                string clsid = null;
                if (attrib != null)
                {
                    clsid = attrib.Value;
                }

                if (clsid != null)
                {
                    if (clsid.CompareTo("{8783A169-A7C9-426d-8EC6-F189A2026714}") == 0 || 
                        clsid.CompareTo("{12FD7EDF-E232-4bd2-A036-72D525B11522}") == 0 || 
                        clsid.CompareTo("{B3332592-A7F3-41cc-991C-753AF8247882}") == 0)
                    {
                        root.RemoveChild(plugin);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a plugin element with clsid, name and a fixed height of 25, holding a
        /// background/format child that sets the selected-state background color to
        /// COLOR_HOMEHIGHLIGHT.
        /// </summary>
        private static XmlElement CreatePluginElement(XmlDocument doc, string strCLSID, string strName)
        {
            XmlElement plugin = doc.CreateElement("plugin");

            // Add attributes
            XmlAttribute attrib;

            // Add CLSID
            attrib = doc.CreateAttribute("clsid");
            attrib.Value = strCLSID;
            plugin.Attributes.Append(attrib);

            // Add name
            attrib = doc.CreateAttribute("name");
            attrib.Value = strName;
            plugin.Attributes.Append(attrib);

            // Add height
            attrib = doc.CreateAttribute("height");
            attrib.Value = "25";
            plugin.Attributes.Append(attrib);

            XmlElement bg = doc.CreateElement("background");
            plugin.AppendChild(bg);

            XmlElement fmt = doc.CreateElement("format");
            bg.AppendChild(fmt);

            attrib = doc.CreateAttribute("state");
            attrib.Value = "selected";
            fmt.Attributes.Append(attrib);

            attrib = doc.CreateAttribute("bgcolor");
            attrib.Value = "COLOR_HOMEHIGHLIGHT";
            fmt.Attributes.Append(attrib);

            return plugin;
        }

        private static void AddExpressPlugins(XmlDocument doc)
        {
            XmlElement root = doc.DocumentElement;
            XmlNodeList plugins = root.GetElementsByTagName("plugin");

            // Maps Priority 0..19 onto the existing plugins: with 10 plugins and Priority 5, index
            // is 5*10/20 = 2, so the new elements follow the third plugin. Since Priority is at
            // most 19, index stays below the count whenever plugins exist.
            int index = Priority * plugins.Count / 20;
            XmlNode plugin = plugins[index];

            // With no plugin elements at all the anchor is null, so insertion starts after the
            // root's first child.
            if (plugin == null)
            {
                plugin = root.FirstChild;
            }

            if (ShowNews)
            {
                XmlElement newpl = CreatePluginElement(doc, "{8783A169-A7C9-426d-8EC6-F189A2026714}", "Express News");
                if (newpl != null)
                {
                    root.InsertAfter(newpl, plugin);
                    // Each new element becomes the anchor, so news, stocks and weather end up
                    // consecutive in that order.
                    plugin = newpl;
                }
            }

            if (ShowStocks)
            {
                XmlElement newpl = CreatePluginElement(doc, "{12FD7EDF-E232-4bd2-A036-72D525B11522}", "Express Stocks");
                if (newpl != null)
                {
                    root.InsertAfter(newpl, plugin);
                    plugin = newpl;
                }
            }

            if (ShowWeather)
            {
                XmlElement newpl = CreatePluginElement(doc, "{B3332592-A7F3-41cc-991C-753AF8247882}", "Express Weather");
                if (newpl != null)
                {
                    root.InsertAfter(newpl, plugin);
                    plugin = newpl;
                }
            }
        }

        /// <summary>
        /// Returns quietly if the Home key or its Scheme value can't be read, or if disabling is
        /// asked while the scheme file name has no "express" in it.
        /// </summary>
        public static void EnableHomeScreen(bool bEnable)
        {
            string currentfile;
            RegistryKey home;
            try
            {
                home = Registry.CurrentUser.OpenSubKey("ControlPanel\\Home", true);
                if (home == null)
                    return;
                currentfile = (string)home.GetValue("Scheme");
                if (currentfile == null)
                    return;
            }
            catch
            {
                return;   // This will happen if the registry is garbled or the Home key isn't there
            }

            if (!bEnable && currentfile.IndexOf("express", StringComparison.OrdinalIgnoreCase) == -1)
            {
                return;   // Home screen is already as we want it; do nothing
            }

            string newfile;

            // Alternates between two file names so the new file is never the one being read:
            // express.home.xml becomes express2.home.xml and back, and any other scheme gets
            // express.home.xml in its own folder.
            if (currentfile.IndexOf("express.home.xml", StringComparison.OrdinalIgnoreCase) != -1)
            {
                int pos = currentfile.IndexOf("express.home.xml", StringComparison.OrdinalIgnoreCase);
                newfile = currentfile.Substring(0, pos) + "express2.home.xml" + currentfile.Substring(pos + "express.home.xml".Length);
            }
            else if (currentfile.IndexOf("express2.home.xml", StringComparison.OrdinalIgnoreCase) != -1)
            {
                int pos = currentfile.IndexOf("express2.home.xml", StringComparison.OrdinalIgnoreCase);
                newfile = currentfile.Substring(0, pos) + "express.home.xml" + currentfile.Substring(pos + "express2.home.xml".Length);
            }
            else
            {
                newfile = currentfile.Substring(0, currentfile.LastIndexOf('\\') + 1) + "express.home.xml";
            }

            // Resets attributes such as read-only so doc.Save can overwrite a leftover file of
            // that name.
            if (System.IO.File.Exists(newfile))
            {
                FileInfo file = new FileInfo(newfile);
                file.Attributes = FileAttributes.Normal;
            }

            if (System.IO.File.Exists(currentfile))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(currentfile);

                // Only a scheme not written by this method gets its title replaced; an earlier
                // output already has it.
                if (currentfile.IndexOf("express", StringComparison.OrdinalIgnoreCase) == -1)
                {
                    ChangeSchemeName(doc);
                }

                RemoveExpressPlugins(doc);
                AddExpressPlugins(doc);

                doc.Save(newfile);
            }

            // The registry is switched before the old file is deleted, and the old file is deleted
            // only if its name contains "express", so the device's own scheme file is left in
            // place.
            home.SetValue("Scheme", newfile);

            if (currentfile.IndexOf("express", StringComparison.OrdinalIgnoreCase) != -1)
            {
                FileInfo file = new FileInfo(currentfile);
                file.Attributes = FileAttributes.Normal;
                file.Delete();
            }

            // Broadcast so the shell picks up the new scheme; it is posted rather than sent, so
            // this call does not wait for receivers.
            Microsoft.WindowsCE.Forms.Message msg = Microsoft.WindowsCE.Forms.Message.Create(new IntPtr(HWND_BROADCAST), WM_SETTINGCHANGE, new IntPtr(242), IntPtr.Zero);
            Microsoft.WindowsCE.Forms.MessageWindow.PostMessage(ref msg);
        }

        public static void EnableTodayScreen(bool bEnable)
        {
            try
            {
                // Any failure here, including a missing or non-integer Enabled value, is swallowed
                // by the empty catch below.
                RegistryKey today = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Today\\Items\\Pocket Express", true);
                if (today == null)
                    return;

                int enabled = (int)today.GetValue("Enabled");

                // Writes and broadcasts only when the stored flag differs from the wanted one,
                // avoiding needless shell refreshes.
                if (enabled != (bEnable ? 1 : 0))
                {
                    today.SetValue("Enabled", bEnable ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);

                    Microsoft.WindowsCE.Forms.Message msg = Microsoft.WindowsCE.Forms.Message.Create(new IntPtr(HWND_BROADCAST), WM_SETTINGCHANGE, new IntPtr(242), IntPtr.Zero);
                    Microsoft.WindowsCE.Forms.MessageWindow.PostMessage(ref msg);
                }
            }
            catch
            {
            }
        }

        public static void EnableShellScreen(bool bEnable)
        {
            if (RalleNix.Miscellaneous.Configuration.IsPocketPC)
            {
                EnableTodayScreen(bEnable);
            }
            else
            {
                EnableHomeScreen(bEnable);
            }
        }

        #region ISerializable Members

        /// <summary>
        /// Field order must match Deserialize exactly, since the stream carries no names or tags.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                writer.Write(ShowNews);
                writer.Write(ShowStocks);
                writer.Write(ShowWeather);
                writer.Write(WeatherLocation);
                writer.Write(Priority);
                writer.Write(StocksExpiration);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// On a read failure it returns false, but fields read before the failure keep their new
        /// values.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            bool result = true;

            try
            {
                ShowNews = reader.ReadBoolean();
                ShowStocks = reader.ReadBoolean();
                ShowWeather = reader.ReadBoolean();
                WeatherLocation = reader.ReadString();
                Priority = reader.ReadInt32();
                StocksExpiration = reader.ReadInt64();
            }
            catch
            {
                result = false;
            }

            return result;
        }

        #endregion
    }
}
