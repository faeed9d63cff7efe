/*
 * Keeps one shared list of weather and ski-report locations, persists it in a cache file, and
 * exposes it both as a navigable rendered list and as preference lines and weather requests for
 * the proxy server. The list is loaded at most once per process through LoadFromCache, which the
 * constructor and InternalGetPreferences call, and SaveToCache writes only after that load has
 * run. When weather ads are enabled and an ad is held, row 0 of the rendered list is the ad and
 * every location moves down one row. So Index, GetSelectedItem, GetItem, DrawItem, MouseDown and
 * Action all convert between row numbers and Items positions with that offset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Server.Supercall;

namespace RalleNix.Handler_Support
{
	public class LocationListHandler : ISupportRenderedList, ISupportTabbing, ISerializable
	{
        #region singleton stuff

        /// <summary>
        /// Static, so the cache file is read at most once per process even if another instance is
        /// built; it is set before loading, so a failed load is not retried.
        /// </summary>
        static protected bool LoadedFromCache = false;
        /// <summary>
        /// Written to the cache by Serialize and restored by Deserialize; UpdateAll sets it to the
        /// current time only when there are no locations to request.
        /// </summary>
        static public DateTime DateLastUpdated = DateTime.MinValue;

        /// <summary>
        /// Created on first access; the constructor itself loads the cache.
        /// </summary>
        public static LocationListHandler Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new LocationListHandler();
                }
                return _Instance;
            }
        }

        #endregion

        protected static LocationListHandler _Instance = null;

        public static List<string> GetPreferences()
        {
            return Instance.InternalGetPreferences();
        }

        /// <summary>
        /// Builds key:=value lines: a weather preference header, the location count, then for each
        /// location a 1-based loc number followed by ski fields (resort id, state) or weather
        /// fields (city, state, country, zip). Example: two locations give loc_count:=2, then
        /// loc:=1 and loc:=2, each with its fields. A null entry is skipped but is still counted in
        /// loc_count and still uses up its number.
        /// </summary>
        protected List<string> InternalGetPreferences()
        {
            // Makes sure Items reflects the cache file before it is counted.
            LoadFromCache();

            List<string> list = new List<string>();

            int numLocations = this.Items.Count;

            list.Add("pref:=WEATHER");
            list.Add(String.Format("loc_count:={0}", numLocations.ToString()));

            for (int i = 0; i < numLocations; i++)
            {
                LocationItem li = this.Items[i];
                if (li != null)
                {
                    list.Add(String.Format("loc:={0}", (i + 1)));
                    if (li.LocType == LocationItem.LocationTypeEnum.SkiReport)
                    {
                        list.Add("type:=ski");
                        list.Add(String.Format("skiid:={0}", li.Resort));
                        list.Add(String.Format("state:={0}", li.State));
                    }
                    else
                    {
                        list.Add("type:=wea");
                        list.Add(String.Format("city:={0}", li.City));
                        list.Add(String.Format("state:={0}", li.State));
                        list.Add(String.Format("country:={0}", li.Country));
                        list.Add(String.Format("zip:={0}", li.PostalCode));
                    }
                }
            }
            return list;
        }

        #region item list stuff
        /// <summary>
        /// Holds locations only; the ad row is never stored here.
        /// </summary>
        protected List<LocationItem> Items = new List<LocationItem>();

        /// <summary>
        /// Row index in the rendered list, counting the ad row when one is shown, not a position in
        /// Items.
        /// </summary>
        protected int Index = 0;
        // used to select individual item via smartphone interface
        // also used to draw a focus highlight if list is focused

        public string DefaultUnits = String.Empty;

        public LocationListHandler()
        {
            LoadFromCache();
        }

        /// <summary>
        /// Queues one SupercallWeather request per location on the given proxy server; nothing is
        /// sent here. With no locations it only stamps DateLastUpdated with the current time.
        /// </summary>
        public void UpdateAll(SupercallProxyServer ps)
        {
            DefaultUnits = ExpressSettings.DefaultUnits;
            if (this.Items.Count == 0)
            {
                DateLastUpdated = DateTime.Now;
                return;
            }
            foreach (LocationItem li in Items)
            {
                ps.Items.Add(new SupercallWeather(li));
            }
        }

        /// <summary>
        /// Returns true when the cache was loaded earlier, otherwise the result of
        /// CacheFileTool.Load, which is passed this instance. DefaultUnits falls back to the
        /// setting whenever it is still empty.
        /// </summary>
        public bool LoadFromCache()
        {
            bool rc = true;
            if (!LoadedFromCache)
            {
                LoadedFromCache = true;

                CacheFileTool ToolWeather = new CacheFileTool(CacheFileTool.CalcCacheFileName("weather"));
                rc = ToolWeather.Load(this);
            }
            if (this.DefaultUnits == String.Empty)
                this.DefaultUnits = ExpressSettings.DefaultUnits;

            return rc;
        }

        /// <summary>
        /// Writes nothing and returns false until LoadFromCache has run, so a list that was never
        /// loaded cannot overwrite the stored locations. On smartphones the plugin data change is
        /// signalled whether the save succeeded or not.
        /// </summary>
        public bool SaveToCache()
        {
            bool rc = false;
            if (LoadedFromCache)
            {
                CacheFileTool ToolWeather = new CacheFileTool(CacheFileTool.CalcCacheFileName("weather"));
                rc = ToolWeather.Save(this);

                if (Configuration.IsSmartphone)
                {
                    Utility.SHOnPluginDataChange(ref Constants.guidHomeWeather);
                }
            }
            return rc;
        }

        /// <summary>
        /// Rejects an item that LocationItem.Compare matches against any existing entry and returns
        /// -1. Otherwise it appends the item and returns its position in Items, which is one lower
        /// than its row when an ad is shown.
        /// </summary>
        public int AddItem(LocationItem item)
        {
            foreach (LocationItem li in Items)
            {
                if (li.Compare(item))
                {
                    return -1;
                }
            }
            Items.Add(item);
            return Items.Count - 1;
        }

        /// <summary>
        /// Removes the location under the current row. When the ad row is selected, GetSelectedItem
        /// returns null and nothing is deleted.
        /// </summary>
        public bool DeleteSelectedItem()
        {
            bool rc = false;
            LocationItem li = GetSelectedItem() as LocationItem;
            if (li != null)
            {
                rc = Items.Remove(li);
                if (rc)
                {
                    // Clamps Index after the last entry is removed; when the list becomes empty
                    // this gives -1.
                    if (Index >= Items.Count)
                    {
                        Index = Items.Count - 1;
                    }
                    // When an ad is shown, Index is then moved on by one. Example: ad shown, three
                    // locations, row 3 deleted: Items keeps 2, Index clamps to 1, then becomes 2,
                    // the row of the new last location.
                    if (ShowAd())
                    {
                        Index++;
                    }
                }
            }
            return rc;
        }
        #endregion

        #region ad stuff
        protected AdvertisingItem WeatherAd = null;

        public void GetNextAd()
        {
            // only call this when i'm supposed to be showing ads
            if (ExpressSettings.ShowWeatherAds)
            {
                // Replaces the held ad; a null result turns the ad row off, since ShowAd needs a
                // non-null ad.
                WeatherAd = AdvertisingCache.GetNextWeatherAd();
            }
        }

        /// <summary>
        /// Records an impression only while the ad row is actually shown.
        /// </summary>
        public void CountAdImpression()
        {
            if (ShowAd())
            {
                WeatherAd.Impression();
            }
        }

        /// <summary>
        /// Needs both the setting and a held ad. Every row offset in this class depends on this
        /// result, so a change in either between calls changes which location each row means.
        /// </summary>
        public bool ShowAd()
        {
            return ExpressSettings.ShowWeatherAds && WeatherAd != null;
        }
        #endregion

        #region ISupportRenderedList Members

        public void SetSelectedIndex(int ndx)
        {
            Index = ndx;
        }

        public int GetSelectedIndex()
        {
            return Index;
        }

        /// <summary>
        /// Maps the selected row to its location: row 0 is the ad and gives null, and later rows
        /// step back by one. Any row outside Items, including -1 after the last location is
        /// deleted, also gives null.
        /// </summary>
        public object GetSelectedItem()
        {
            int ndx = Index;
            if (ShowAd())
            {
                if (Index == 0)
                {
                    return null;
                }
                else
                {
                    ndx--;
                }
            }
            if (ndx >= 0 && ndx < Items.Count)
            {
                return Items[ndx];
            }
            return null;
        }

        public int GetNumItems()
        {
            // Row count, one more than the number of locations when the ad row is present.
            int rc = Items.Count + ((ShowAd()) ? 1 : 0);
            return rc;
        }

        /// <summary>
        /// Takes a row index; the ad row, negative rows and rows past the end give null.
        /// </summary>
        public LocationItem GetItem(int ndx)
        {
            if (ndx < ((ShowAd()) ? 1 : 0) || ndx >= GetNumItems())
            {
                return null;
            }
            if (ShowAd())
            {
                ndx--;
            }
            return (Items[ndx]);
        }

        /// <summary>
        /// All rows share one height: 26 unscaled, raised to the ad image height when that is
        /// taller, then passed through Configuration.ScaleY. Example: a 40-pixel ad image makes
        /// every row 40 before scaling.
        /// </summary>
        public int GetItemSize()
        {
            int height = 26; // CE 1, font, font, separator
            if (ShowAd())
            {
                if (WeatherAd.Image != null)
                {
                    int thisHeight = WeatherAd.Image.Height;
                    if (thisHeight > height)
                    {
                        height = thisHeight;
                    }
                }
            }
            return Configuration.ScaleY(height);
        }

        /// <summary>
        /// ndx is a row index; the selected row gets active or inactive shading before its content
        /// is drawn on top.
        /// </summary>
        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            StringFormat f = new StringFormat();
            f.Alignment = StringAlignment.Near;

            if (ndx == Index)
            {
                if (controlHasFocus)
                    g.FillRectangle(Constants.ShadingBrush, rc);
                else
                    g.FillRectangle(Constants.InactiveShadingBrush, rc);
            }

            if (ShowAd())
            {
                if (ndx == 0)
                {
                    if (WeatherAd.Image != null)
                    {
                        // Centres the ad image within the row rectangle.
                        int y = rc.Top + rc.Height / 2 - WeatherAd.Image.Height / 2;
                        int x = rc.Left + rc.Width / 2 - WeatherAd.Image.Width / 2;

                        g.DrawImage(WeatherAd.Image, x, y);
                    }
                    else
                    {
                        f.Alignment = StringAlignment.Center;
                        f.LineAlignment = StringAlignment.Center;
                        g.DrawString((WeatherAd.adText), Constants.FontBold, Constants.BlackBrush, rc, f);
                    }

                    g.DrawLine(RalleNix.Miscellaneous.Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
                    // The ad row ends here; later rows step ndx back by one into Items.
                    return;
                }
                ndx--;
            }

            LocationItem li = Items[ndx];
            if (li == null) return;

            SolidBrush fontBrush = Constants.BlackBrush;
            // Locations with alerts draw both text lines in red.
            if (li.AlertsAvailable) fontBrush = Constants.RedBrush;

            // The upper half holds the type text on the left and, when cached data exists, its
            // timestamp right-aligned in the same rectangle; the lower half holds the bold
            // location description, kept to one line.
            Rectangle r = new Rectangle(rc.X + 2, rc.Y, rc.Width - 2, rc.Height / 2);
            g.DrawString(li.LocTypeString, Constants.FontNormal, fontBrush, r, f);

            if (li.CacheAvailable)
            {
                Rectangle r2 = r;
                f.Alignment = StringAlignment.Far;
                g.DrawString(li.Timestamp, Constants.FontNormal, Constants.BlackBrush, r2, f);
            }

            f.Alignment = StringAlignment.Near;
            f.FormatFlags = StringFormatFlags.NoWrap;

            r.Y += rc.Height / 2;
            g.DrawString(li.LocationDesc, Constants.FontBold, fontBrush, r, f);

            g.DrawLine(RalleNix.Miscellaneous.Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }

        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Bounded by GetNumItems, so the ad row is one of the stops.
        /// </summary>
        public bool MoveDown()
        {
            if (Index < (GetNumItems() - 1))
            {
                Index++;
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool MoveUp()
        {
            if (Index > 0)
            {
                Index--;
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool MoveLeft(bool bRocker)
        {
            return false;
        }

        public bool MoveRight(bool bRocker)
        {
            return false;
        }

        /// <summary>
        /// Only the ad row has an action; a selected location row returns false. The ad's out value
        /// is discarded.
        /// </summary>
        public bool Action()
        {
            bool rc = false;
            bool bTemp = false;
            if (ShowAd() && Index == 0)
            {
                rc = WeatherAd.Action(out bTemp);
            }
            return rc;
        }

        public bool SetFocus()
        {
            return true;
        }

        public bool LoseFocus()
        {
            return true;
        }

        /// <summary>
        /// Finds the tapped row by dividing Y by the uniform row height, for example Y 60 with
        /// 26-pixel rows gives row 2. Taps below the last row are ignored.
        /// </summary>
        public void MouseDown(object sender, MouseEventArgs e)
        {
            int ndx = e.Y / GetItemSize();
            if (ndx >= GetNumItems())
                return;
            if (ndx != Index)
            {
                Index = ndx;
            }
        }
        #endregion

        #region ISerializable Members

        /// <summary>
        /// Layout: the DefaultUnits string, an Int32 count, each location's own serialization, then
        /// DateLastUpdated as Int64 ticks. Deserialize reads the same order for version 3.2 and
        /// later.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            bool rc = true;
            writer.Write(DefaultUnits);
            writer.Write(Items.Count);
            for (int i = 0; i < Items.Count; i++)
            {
                LocationItem li = Items[i];
                ISerializable s = li;
                rc = s.Serialize(writer);
            }
            writer.Write(DateLastUpdated.Ticks);
            return rc;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            // Parsed with the invariant culture, so the decimal point is read the same on every
            // device locale.
            float ver = float.Parse(version, System.Globalization.CultureInfo.InvariantCulture);

            DefaultUnits = reader.ReadString();
            // Older files have no count: locations are read until one fails to deserialize, and no
            // timestamp is read.
            if (ver < 3.2)
            {
                for (; ; )
                {
                    LocationItem i = new LocationItem();
                    ISerializable s = i;
                    if (!s.Deserialize(reader, version)) break;
                    AddItem(i);
                }
            }
            else
            {
                int count = reader.ReadInt32();
                Items.Capacity = count + 5;
                for (int i = 0; i < count; i++)
                {
                    LocationItem li = new LocationItem();
                    ISerializable s = li;
                    // An item that fails to deserialize is dropped, but the loop still runs count
                    // times; duplicates are dropped by AddItem.
                    if (s.Deserialize(reader, version))
                    {
                        // do not restore any style other than weather forecast/ski report
                        if (li.LocType != LocationItem.LocationTypeEnum.WeatherForecast && li.LocType != LocationItem.LocationTypeEnum.SkiReport)
                        {
                            li.ClearCache(0xff);
                            li.LocType = LocationItem.LocationTypeEnum.WeatherForecast;
                        }

                        AddItem(li);
                    }
                }
                // A file without the trailing ticks leaves DateLastUpdated unchanged.
                try
                {
                    long ticks = reader.ReadInt64();
                    DateLastUpdated = new DateTime(ticks);
                }
                catch { /* likely no data there - ignore */ }
            }
            return true;
        }
        #endregion
    }
}
