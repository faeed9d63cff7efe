/*
 * Supplies a selectable list of detailed forecast rows to a rendered-list control and tracks the
 * selected row. Setting Location rebuilds Items: for non-satellite locations at most one watch
 * item comes first. Then every forecast item follows, from the detail cache, or from the local
 * Doppler cache for satellite locations. SetDayOfWeekIndex lets a caller move the selection to a
 * given day, and the list and tabbing members share Index. Forecast rows are drawn as an icon plus
 * label lines built from whichever fields are present; watch items draw themselves, with selection
 * shading.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using RalleNix.Data;

namespace Weather.Handler_Support
{
    public class TwoDayDetailedHandler : ISupportRenderedList, ISupportTabbing
    {
        LocationItem location = new LocationItem();

        List<object> Items = new List<object>();

        public TwoDayDetailedHandler()
        {
        }

        public LocationItem Location
        {
            set
            {
                location = value;

                Items.Clear();

                // Selection returns to the first row so it cannot point past the new, possibly
                // shorter list.
                Index = 0;

                // Satellite locations get no watch item row.
                if (location.LocType != LocationItem.LocationTypeEnum.Satellite)
                {
                    System.Collections.IEnumerator e = location.GetEnumerator(LocationItem.CacheTypeEnum.WatchItemsCache);
                    if (e != null && e.MoveNext())
                    {
                        WeaWatchItem weaItem = new WeaWatchItem((WeaWatchItem)e.Current);
                        if (weaItem != null)
                        {
                            Items.Add(weaItem);
                        }
                    }
                }

                // Which cache supplies the forecasts depends on the location type; both caches are
                // read as WeaForecastItem.
                LocationItem.CacheTypeEnum ct = LocationItem.CacheTypeEnum.DetailItemsCache;
                if (location.LocType == LocationItem.LocationTypeEnum.Satellite)
                    ct = LocationItem.CacheTypeEnum.LocalDoppler;

                System.Collections.IEnumerator e2 = location.GetEnumerator(ct);
                if (e2 != null)
                {
                    while (e2.MoveNext())
                    {
                        WeaForecastItem weaItem = new WeaForecastItem((WeaForecastItem)e2.Current);
                        if (weaItem != null)
                        {
                            Items.Add(weaItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects the first forecast item whose DayOfWeek equals the given string exactly. Watch
        /// items are skipped, and with no match Index keeps its old value.
        /// </summary>
        public void SetDayOfWeekIndex(string DayOfWeek)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                WeaForecastItem weaItem = Items[i] as WeaForecastItem;
                if (weaItem != null)
                {
                    if (weaItem.DayOfWeek == DayOfWeek)
                    {
                        Index = i;
                        break;
                    }
                }
            }
        }

        #region ISupportRenderedList Members

        public int GetSelectedIndex()
        {
            return Index;
        }

        public object GetSelectedItem()
        {
            if (Index >= 0 && Index < Items.Count)
            {
                return Items[Index];
            }
            return null;
        }

        public int GetNumItems()
        {
            return Items.Count;
        }

        public int GetItemSize()
        {
            int px = 0;
            if (Configuration.UseMotoQLogic)
            {
                // pick a height that breaks evenly.  5 lines @ 20 is 100.
                px = 100;
            }
            else
            {
                // 6 lines @ 20 + 1 line @ 24 = 144, but we like it slightly smaller
                px = 125;
            }

            // The chosen height is scaled for the display; MouseDown divides by this same value.
            return Configuration.ScaleY(px);
        }

        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            // Forecast rows return before the shading step, so only a watch item row shows
            // selection shading.
            WeaForecastItem weaItem = Items[ndx] as WeaForecastItem;
            if (weaItem != null)
            {
                DrawForecastItem(g, rc, weaItem);
                return;
            }

            WeaWatchItem watItem = Items[ndx] as WeaWatchItem;
            if (watItem != null)
            {
                if (ndx == Index)
                {
                    if (controlHasFocus)
                    {
                        g.FillRectangle(Constants.ShadingBrush, rc);
                    }
                    else
                    {
                        g.FillRectangle(Constants.InactiveShadingBrush, rc);
                    }
                }

                watItem.Draw(g, rc);
            }
        }

        public void DrawForecastItem(Graphics g, Rectangle rc, WeaForecastItem weaItem)
        {
            // If the image resource fails to load, the error is swallowed and rcImg stays empty,
            // so the text starts 10 px from the left edge.
            Rectangle rcImg = new Rectangle(0, 0, 0, 0);
            Image img = null;
            try
            {
                string resId = string.Format("ExpressResources.Weather.lg_{0}.png", weaItem.Image);
                img = Utility.LoadImage(resId);
            }
            catch
            {
            }

            if (img != null)
            {
                ImageAttributes ia = new ImageAttributes();
                ia.SetColorKey(Color.FromArgb(255, 0, 255), Color.FromArgb(255, 0, 255)); // All magenta pixels will become transparent

                rcImg = new Rectangle(2, rc.Top + 10, img.Width, img.Height);
                g.DrawImage(img, rcImg, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, ia); 
                img.Dispose();
            }

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;

            List<string> strList = new List<string>();

            // The first line, day and segment, is drawn bold; every later line uses the normal
            // font.
            strList.Add(string.Format("{0} {1}", weaItem.DayOfWeek, weaItem.DaySegment));
                        strList.Add(string.Format("{0}", weaItem.Description));

            // A field equal to "*" counts as absent and adds no text. With Moto Q logic,
            // temperature and humidity share one line joined by ", ", suiting the shorter 100 px
            // row. If both are present they form one line; with only humidity, that line holds the
            // humidity alone; with neither, no line is added.
            if (Configuration.UseMotoQLogic)
            {
                string s = string.Empty;

                if (weaItem.HighTemp != "*")
                {
                    s = string.Format(Weather.Data.Strings.TempFormat, weaItem.HighTemp, weaItem.UsesMetric ? "C" : "F");
                }

                if (weaItem.Humidity != "*")
                {
                    if (s != string.Empty) s += ", ";
                    s += string.Format(Weather.Data.Strings.HumidityFormat, weaItem.Humidity);
                }

                if (s != string.Empty)
                    strList.Add(s);
            }
            else
            {
                if (weaItem.HighTemp != "*")
                {
                    strList.Add(string.Format(Weather.Data.Strings.TempFormat, weaItem.HighTemp, weaItem.UsesMetric ? "C" : "F"));
                }

                if (weaItem.Humidity != "*")
                {
                    strList.Add(string.Format(Weather.Data.Strings.HumidityFormat, weaItem.Humidity));
                }
            }

            // Comfort, wind, dew point and visibility each add their own line when present, with
            // units chosen by UsesMetric.
            if (weaItem.Comfort != "*")
            {
                strList.Add(string.Format(Weather.Data.Strings.ComfortFormat, weaItem.Comfort, weaItem.UsesMetric ? "C" : "F"));
            }

            if (weaItem.WindSpeed != "*")
            {
                strList.Add(string.Format(Weather.Data.Strings.WindFormat, weaItem.WindSpeed, weaItem.UsesMetric ? "kph" : "mph", weaItem.WindDirection));
            }

            if (weaItem.DewPoint != "*")
            {
                strList.Add(string.Format(Weather.Data.Strings.DewPointFormat, weaItem.DewPoint, weaItem.UsesMetric ? "C" : "F"));
            }

            if (weaItem.Visibility != "*")
            {
                strList.Add(string.Format(Weather.Data.Strings.VisibilityFormat, weaItem.Visibility, weaItem.UsesMetric ? "km" : "mi"));
            }

            int i = 0;
            foreach (string s in strList)
            {
                // Every line, bold or not, is spaced FontBoldHeight + 2 px apart, starting at
                // rc.Top; if FontBoldHeight were 20, lines would sit 0, 22 and 44 px below the row
                // top.
                Rectangle rcT = new Rectangle(rcImg.Right + 10, rc.Top + (i * (Constants.FontBoldHeight + 2)), rc.Width - rcImg.Right - 4, Constants.FontBoldHeight);
                Font fnt = i > 0 ? Constants.FontNormal : Constants.FontBold;
                g.DrawString(s, fnt, Constants.BlackBrush, rcT);
                i++;
            }

            // One-pixel separator along the row's bottom edge.
            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }

        public void MouseDown(object sender, MouseEventArgs e)
        {
            int itemHeight = GetItemSize();
            // Row from the click's Y: with 125 px rows, Y = 260 gives row 2. Clicks past the last
            // row are ignored.
            int n = e.Y / itemHeight;

            if (n >= GetNumItems())
            {
                return;
            }

            if (n != Index)
            {
                Index = n;
            }
        }

        #endregion

        #region ISupportTabbing Members

        /// <summary>
        /// Selected row; set by the Location setter, SetDayOfWeekIndex, MouseDown, MoveDown and
        /// MoveUp.
        /// </summary>
        int Index = 0;
        public bool MoveDown()
        {
            // On an empty list GetNumItems() - 1 is -1, so nothing moves and false is returned.
            if (Index < GetNumItems() - 1)
            {
                Index++;
                return true;
            }
            return false;
        }

        public bool MoveUp()
        {
            if (Index > 0)
            {
                Index--;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The remaining tabbing members are not handled and report false.
        /// </summary>
        public bool MoveLeft(bool bRocker)
        {
            return false;
        }

        public bool MoveRight(bool bRocker)
        {
            return false;
        }

        public bool Action()
        {
            return false;
        }

        public bool SetFocus()
        {
            return false;
        }

        public bool LoseFocus()
        {
            return false;
        }

        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }

        #endregion
    }
}
