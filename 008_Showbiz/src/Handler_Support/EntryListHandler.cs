using System;
using System.Collections.Generic;
using RalleNix.Interfaces;
using System.Windows.Forms;
using System.Drawing;
using RalleNix.Miscellaneous;
using RalleNix.Data;
using Showbiz.Data;

namespace Showbiz.Handler_Support
{
    /// <summary>
    /// Main entertainment menu. When an ad shows it takes row 0, so list rows sit one above Items
    /// positions.
    /// </summary>
    public class EntryListHandler : ISupportRenderedList, ISupportTabbing
    {
        /// <summary>
        /// Holds section keys in display order; "MOVIES" is always first and the rest follow the
        /// ShowbizSettings flags.
        /// </summary>
        protected List<string> Items = new List<string>(7);
        protected AdvertisingItem EntertainAd;
        protected int Index = 0;

        /// <summary>
        /// The ad is fetched before building items because UpdateAvailableItems uses ShowAd to pick
        /// the starting row.
        /// </summary>
        public EntryListHandler()
        {
            GetNextAd();
            UpdateAvailableItems();
        }

        /// <summary>
        /// Rebuilds the key list and resets the selection to the first section row: 1 with an ad, 0
        /// without.
        /// </summary>
        public void UpdateAvailableItems()
        {
            Items.Clear();

            Items.Add("MOVIES");

            if (ShowAd() == true)
                Index = 1;
            else
                Index = 0;
           
           
            if (ShowbizSettings.Astrology)
                Items.Add("ASTRO");

            if (ShowbizSettings.DearAbby)
                Items.Add("DABBY");

            if (ShowbizSettings.WeirdNews)
                Items.Add("WEIRD");

            if (ShowbizSettings.TVNews)
                Items.Add("TV");

            if (ShowbizSettings.MusicNews)
                Items.Add("MUSIC");

            if (ShowbizSettings.FilmNews)
                Items.Add("FILM");
        }

        #region ISupportRenderedList Members

        /// <summary>
        /// Leaves the previous ad in place when entertainment ads are turned off.
        /// </summary>
        public void GetNextAd()
        {
            if (ExpressSettings.ShowEntertainAds == true)
                EntertainAd = AdvertisingCache.GetNextEntertainAd();
        }

        /// <summary>
        /// Counts an impression only when the ad row is actually part of the list.
        /// </summary>
        public void CountAdImpression()
        {
            if (ShowAd() == true)
                EntertainAd.Impression();
        }

        /// <summary>
        /// Both the setting and a fetched ad are needed; either missing removes the ad row from all
        /// index maths.
        /// </summary>
        public bool ShowAd()
        {
            return ExpressSettings.ShowEntertainAds == true
                && EntertainAd != null;
        }

        public int GetSelectedIndex()
        {
            return Index;
        }

        /// <summary>
        /// Maps the list row to a key. Example: with an ad, row 3 gives Items[2]. The ad row itself
        /// gives null.
        /// </summary>
        public object GetSelectedItem()
        {
            int n = this.Index;
            if (ShowAd() == true)
            {
                if (Index == 0)
                    return null;
                n--;
            }

            if (n >= 0 && n < Items.Count)
                return Items[n];

            return null;
        }

        /// <summary>
        /// One extra row for the ad.
        /// </summary>
        public int GetNumItems()
        {
            return Items.Count + (ShowAd() == true ? 1 : 0);
        }

        /// <summary>
        /// Every row shares one height: at least 20, raised to the ad image height, then scaled for
        /// DPI.
        /// </summary>
        public int GetItemSize()
        {
            int height = 20;

            if (ShowAd() == true)
                if (EntertainAd.Image != null)
                    if (EntertainAd.Image.Height > height)
                        height = EntertainAd.Image.Height;

            return Configuration.ScaleY(height);
        }

        /// <summary>
        /// Draws row ndx. The ad row returns early; other rows draw icon, optional read/total
        /// count, label and separator.
        /// </summary>
        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            StringFormat sf = new StringFormat();

            // draw the selection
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

            int top, left;
            // Shifts ndx down by one past the ad row so it indexes Items.
            if (ShowAd() == true)
            {
                if (ndx == 0)
                {
                    if (EntertainAd.Image != null)
                    {
                        // Centres the unscaled image in the row, e.g. a 40-high image in a 60-high
                        // row starts 10 below the top.
                        top = rc.Top + rc.Height / 2 - EntertainAd.Image.Height / 2;
                        left = rc.Left + rc.Width / 2 - EntertainAd.Image.Width / 2;
                        g.DrawImage(EntertainAd.Image, left, top);
                    }
                    else
                    {
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;
                        g.DrawString(EntertainAd.adText, Constants.FontBold, Constants.BlackBrush, rc, sf);
                    }
                    g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
                    return;
                }
                else
                    ndx--;
            }

            Font font = Constants.FontBold;
            Image image = null;
            string text = string.Empty;
            // Defaults keep bold text and no count for rows without stories; totalStories of -1
            // hides the count.
            int unreadCount = 1;
            int totalStories = -1;
            List<NewsItem> items;
            switch (Items[ndx])
            {
                case "MOVIES":
                    text = Strings.MovieShowtimesReviews;
                    image = Utility.LoadImage("ExpressResources.Showbiz.movies_small.png");
                    break;
                case "TVGUIDE":
                    text = Strings.TVGuide;
                    image = Utility.LoadImage("ExpressResources.Showbiz.tvguide_small.png");
                    break;
                case "ASTRO":
                    text = Strings.Astrology;
                    image = Utility.LoadImage("ExpressResources.Showbiz.astrology_small.png");
                    break;
                case "DABBY":
                    // This row sets no text, so only the icon and count are drawn.
                    image = Utility.LoadImage("ExpressResources.Showbiz.dearabby.png");
                    items = DearAbbySettings.Instance.ProxyUClick.Stories;
                    unreadCount = DearAbbySettings.Instance.UnreadStories;
                    totalStories = items.Count;
                    break;
                case "WEIRD":
                    text = Strings.NewsOfTheWeird;
                    image = Utility.LoadImage("ExpressResources.Showbiz.weirdnews_small.png");
                    items = WeirdNewsSettings.Instance.ProxyUClick.Stories;
                    unreadCount = WeirdNewsSettings.Instance.UnreadStories;
                    totalStories = items.Count;
                    break;
                case "TV":
                    text = Strings.TVNews;
                    image = Utility.LoadImage("ExpressResources.Showbiz.tvnews_small.png");
                    items = ShowbizSettings.Instance.ProxyAP.GetItemsForCategory("TV", ref unreadCount);
                    totalStories = items.Count;
                    break;
                case "MUSIC":
                    text = Strings.MusicNews;
                    image = Utility.LoadImage("ExpressResources.Showbiz.musicnews_small.png");
                    items = ShowbizSettings.Instance.ProxyAP.GetItemsForCategory("MUSIC", ref unreadCount);
                    totalStories = items.Count;
                    break;
                case "FILM":
                    text = Strings.FilmNews;
                    image = Utility.LoadImage("ExpressResources.Showbiz.filmnews_small.png");
                    // Film news is read from the AP category "MOVIES".
                    items = ShowbizSettings.Instance.ProxyAP.GetItemsForCategory("MOVIES", ref unreadCount);
                    totalStories = items.Count;
                    break;
            }

            // Rows with nothing unread are drawn in the normal font instead of bold.
            if (unreadCount == 0)
                font = Constants.FontNormal;

            if (image != null)
            {
                // Uses the scaled row height so the icon stays centred when rows are taller than
                // 20.
                int top2 = rc.Y + (GetItemSize() - image.Height) / 2;
                Utility.DrawImageTransparent(g, image, 2, top2);
            }

            if (totalStories > -1)
            {
                sf.Alignment = StringAlignment.Far;
                sf.LineAlignment = StringAlignment.Center;

                // Shown as (unread/total), e.g. "(3/12)", right-aligned.
                string unreadString = "(" + unreadCount.ToString() + "/" + totalStories.ToString() + ")";

                g.DrawString(unreadString, font, Constants.BlackBrush, rc, sf);
            }

            if (text != string.Empty)
            {
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;

                // Moves the text right past the icon plus a 5 pixel gap.
                rc.X += (image.Width + 5);

                g.DrawString(text, font, Constants.BlackBrush, rc, sf);
            }

            if (image != null)
                image.Dispose();

            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }
        #endregion

        #region ISupportTabbing Members

        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }

        public bool MoveDown()
        {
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

        public bool MoveLeft(bool bRocker)
        {
            return false;
        }

        public bool MoveRight(bool bRocker)
        {
            return false;
        }

        /// <summary>
        /// Only the ad row has an action; section rows return false.
        /// </summary>
        public bool Action()
        {
            bool shifted = false;
            bool handled = false;
            if (ShowAd() == true && Index == 0)
                handled = EntertainAd.Action(out shifted);

            return handled;
        }

        public bool SetFocus()
        {
            return false;
        }

        public bool LoseFocus()
        {
            return false;
        }

        /// <summary>
        /// Selects the row under the tap; taps below the last row are ignored.
        /// </summary>
        public void MouseDown(object sender, MouseEventArgs e)
        {
            // Every row has the same height, so dividing by it gives the row number.
            int ndx = e.Y / GetItemSize();

            if (ndx >= GetNumItems())
                return;

            // move the selection before executing the action
            if (ndx != Index)
                Index = ndx;
        }
        #endregion
    }
}
