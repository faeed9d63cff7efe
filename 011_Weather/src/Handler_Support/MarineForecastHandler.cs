/*
 * Supplies a selectable list of marine forecast rows to a rendered-list control and tracks the
 * selected row. Setting Location rebuilds Items from at most one watch item, followed by every
 * marine forecast item in the location's detailed cache. Index is shared by the list members and
 * the tabbing members. Rows have one fixed scaled height, which MouseDown also uses to map a click
 * to a row. DrawItem shades the selected row, then draws either a marine forecast, with its wave
 * image and text lines, or a watch item through its own Draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using RalleNix.Data;

namespace Weather.Handler_Support
{
    public class MarineForecastHandler : ISupportRenderedList, ISupportTabbing
    {
        LocationItem location = new LocationItem();

        /// <summary>
        /// Holds WeaWatchItem and WeaMarineForecastItem objects; DrawItem tells them apart by type.
        /// </summary>
        List<object> Items = new List<object>();

        public MarineForecastHandler()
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

                System.Collections.IEnumerator e = location.GetEnumerator(LocationItem.CacheTypeEnum.WatchItemsCache);
                // Only the first watch item is taken, and it is placed ahead of all forecasts.
                if (e != null && e.MoveNext())
                {
                    WeaWatchItem weaItem = new WeaWatchItem((WeaWatchItem)e.Current);
                    if (weaItem != null)
                    {
                        Items.Add(weaItem);
                    }
                }

                System.Collections.IEnumerator e2 = location.GetEnumerator(LocationItem.CacheTypeEnum.Detailed);
                if (e2 != null)
                {
                    while (e2.MoveNext())
                    {
                        WeaMarineForecastItem weaItem = new WeaMarineForecastItem((WeaMarineForecastItem)e2.Current);
                        if (weaItem != null)
                        {
                            Items.Add(weaItem);
                        }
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
            // An out-of-range Index, as on an empty list, yields null.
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
            // Fixed 80 px row height, scaled for the display; MouseDown divides by this same
            // value.
            return Configuration.ScaleY(80);
        }

        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            // Shading depends on whether the hosting control has focus, and it is drawn first so
            // the item's content paints over it.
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

            WeaMarineForecastItem weaItem = Items[ndx] as WeaMarineForecastItem;
            if (weaItem != null)
            {
                DrawMarineItem(g, rc, weaItem);
                return;
            }
            WeaWatchItem watItem = Items[ndx] as WeaWatchItem;
            if (watItem != null)
            {
                watItem.Draw(g, rc);
            }
        }

        /// <summary>
        /// Draws the wave image at the left, then text to its right: day and segment in bold, wind
        /// description, wind speed and direction, then the sea text wrapped to the remaining width.
        /// </summary>
        public void DrawMarineItem(Graphics g, Rectangle rc, WeaMarineForecastItem weaItem)
        {
            Font boldfont = Constants.FontBold;
            Font regfont = Constants.FontNormal;

            // If the image resource fails to load, the error is swallowed and rcImg stays empty,
            // so the text starts 10 px from the left edge.
            Rectangle rcImg = new Rectangle(0, 0, 0, 0);
            Image img = null;
            try
            {
                string resId = string.Format("ExpressResources.Weather.lg_marine_{0}.png", weaItem.WaveImage);
                img = Utility.LoadImage(resId);
            }
            catch
            {
            }

            if (img != null)
            {
                Bitmap bmp = new Bitmap(img);
                // The top-left pixel's color becomes the transparent key, so the image's
                // background is not painted.
                Color c = bmp.GetPixel(0, 0);
                System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();
                ia.SetColorKey(c, c);

                rcImg = new Rectangle(2, rc.Top + 10, img.Width, img.Height);
                g.DrawImage(img, rcImg, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, ia);
                img.Dispose();
            }

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;

            List<string> strList = new List<string>();
            List<string> strListW = Utility.SegmentStringAcrossLines(g, regfont, string.Format(Weather.Data.Strings.SeaFormat, weaItem.SeaState, weaItem.WaveDescription), rc.Width - rcImg.Right - 4);

            strList.Add(string.Format("{0} {1}", weaItem.DayOfWeek, weaItem.DaySegment));
            strList.Add(string.Format("{0}", weaItem.WindDescription));
            strList.Add(string.Format(Weather.Data.Strings.WindFormat, weaItem.WindSpeed, weaItem.UsesMetric ? "kph" : "mph", weaItem.WindDirection));
            foreach (string s in strListW)
            {
                strList.Add(s);
            }

            int i = 0;
            foreach (string s in strList)
            {
                int ht = (i == 0) ? Constants.FontBoldHeight : Constants.FontNormalHeight;
                Rectangle rcT = new Rectangle(rcImg.Right + 10, rc.Top + 10 + (i * ht), rc.Width - rcImg.Right - 4, ht);
                Font fnt = i > 0 ? regfont : boldfont;
                g.DrawString(s, fnt, Constants.BlackBrush, rcT);
                i++;
            }

            // One-pixel separator along the row's bottom edge.
            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }

        public void MouseDown(object sender, MouseEventArgs e)
        {
            int itemHeight = GetItemSize();
            // Row from the click's Y: with 80 px rows, Y = 170 gives row 2. Clicks below the last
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
        /// Selected row, shared by the list members and the tabbing members.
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
