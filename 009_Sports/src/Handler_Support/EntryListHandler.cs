/*
 * Builds and draws a vertical menu of sports entries, optionally headed by an advertisement row,
 * and tracks which row is selected. The constructor fetches an ad, then fills Items with string
 * keys chosen from SportsSettings flags and, for the news categories, from whether ProxyAP returns
 * any items. Index, drawing, navigation and mouse clicks all count the ad row as row 0 whenever
 * ShowAd is true, so in that case each row number is one higher than its position in Items.
 * GetNextAd has to run before UpdateAvilableItems, because the latter reads ShowAd to choose the
 * starting Index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace Sports.Handler_Support
{
    /// <summary>
    /// Handler for items entries in results list.
    /// </summary>
    class EntryListHandler : ISupportRenderedList, ISupportTabbing
    {
        /// <summary>
        /// Current ad, or null when ads are off or none has been fetched; ShowAd checks it before
        /// any use.
        /// </summary>
        protected AdvertisingItem SportsAd;
        /// <summary>
        /// Selected row in display terms, which include the ad row when ShowAd is true.
        /// </summary>
        protected int Index;
        /// <summary>
        /// Holds keys rather than display text; DrawItem's switch maps each key to a caption and
        /// icon, so a key added here needs a matching case there.
        /// </summary>
        protected List<string> Items = new List<string>(15);

        public EntryListHandler()
        {
            // get ads for this list
            GetNextAd();
            // Runs after GetNextAd so that ShowAd reflects the freshly fetched ad when the
            // starting Index is chosen.
            UpdateAvilableItems();
        }

        /// <summary>
        /// Called whenever browser.aspx is changed.  The nodes available under this branch need updated.
        /// </summary>
        public void UpdateAvilableItems()
        {
            // Rebuilt from scratch on each call, so repeated calls never duplicate keys.
            Items.Clear();

            // setup list location
            if (ShowAd())
            {
                // With an ad present, row 0 is the ad, so the selection starts on the first real
                // entry: Index 1 maps to Items[0], which is always SCOREBOARD.
                Index = 1;
            }
            else
            {
                Index = 0;
            }

            // add the scoreboard
            Items.Add("SCOREBOARD");

            // is sports news enabled - and is there content
            if (SportsSettings.SportsNews)
            {
                // A news category is listed only when it is enabled and returns at least one item,
                // so an empty feed hides its row.
                List<NewsItem> newsItems = SportsSettings.ProxyAP.GetItemsForCategory("SPORTS");
                if (newsItems.Count > 0)
                {
                    Items.Add("SPORTSNEWS");
                }
            }

            // is red sports enabled - and is there content
            if (SportsSettings.ReadRed)
            {
                List<NewsItem> redItems = SportsSettings.ProxyAP.GetItemsForCategory("REDSPORTS");
                if (redItems.Count > 0)
                {
                    Items.Add("REDSPORTS");
                }
            }

            // is Featured sports news enabled - and is there content
            if (SportsSettings.FeaturesSports)
            {
                List<NewsItem> sportsNewsFeatures = SportsSettings.ProxyAP.GetItemsForCategory("FEATURESSPORTS");
                if (sportsNewsFeatures.Count > 0)
                {
                    Items.Add("FEATURED");
                }
            }

            // add the each sport if it is enabled
            if (SportsSettings.NFL) Items.Add("NFL");
            if (SportsSettings.MLB) Items.Add("MLB");
            if (SportsSettings.NBA) Items.Add("NBA");
            if (SportsSettings.NHL) Items.Add("NHL");
            if (SportsSettings.Racing) Items.Add("RACING");
            if (SportsSettings.NCAAF) Items.Add("NCAAF");
            if (SportsSettings.NCAAB) Items.Add("NCAAB");
            if (SportsSettings.NCAAW) Items.Add("NCAAW");

        }

        /// <summary>
        /// Called when moveing in browse.aspx (before returning to main menu)
        /// </summary>
        public void GetNextAd()
        {
            // When ads are off, SportsAd keeps whatever it held before; ShowAd still hides it
            // because it also checks the setting.
            if (ExpressSettings.ShowSportsAds)
            {
                SportsAd = AdvertisingCache.GetNextSportsAd();
            }
        }

        /// <summary>
        /// Calls impression for current ad (if showing ad)
        /// </summary>
        public void CountAdImpression()
        {
            // Counts only when the ad row is actually displayed, using the same test as the
            // drawing code.
            if (ShowAd())
            {
                SportsAd.Impression();
            }
        }

        public bool ShowAd()
        {
            // Needs both the setting and a fetched ad; every ad-row offset in this class depends
            // on this result, so it must give the same answer between computing a row number and
            // using it.
            return ExpressSettings.ShowSportsAds && SportsAd != null;
        }

        #region ISupportRenderedList Members

        public int GetSelectedIndex()
        {
            return Index;
        }

        public object GetSelectedItem()
        {
            // Converts the display row to a position in Items: with an ad, row 3 becomes Items[2],
            // and row 0 is the ad and yields null.
            int actualNdx = Index;
            if (ShowAd())
            {
                if (Index == 0)
                {
                    return null;
                }
                actualNdx--;
            }

            // Out-of-range rows return null instead of throwing.
            if (actualNdx >= 0 && actualNdx < Items.Count)
            {
                return Items[actualNdx];
            }
            else
            {
                return null;
            }
        }

        public int GetNumItems()
        {
            // For example, four keys plus an ad gives five rows.
            return Items.Count + (ShowAd() ? 1 : 0);
        }

        public int GetItemSize()
        {
            // Base height of 20 before scaling; an ad image taller than that sets the height of
            // every row, not just the ad row.
            int ret = 20; 
            if (ShowAd() && SportsAd.Image != null)
            {
                int adImgHeight = SportsAd.Image.Height;
                if (adImgHeight > ret) ret = adImgHeight;
            }

            return Configuration.ScaleY(ret);
        }


        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            // One StringFormat is reused for every string in the row; alignments are set again
            // before each DrawString.
            StringFormat sf = new StringFormat();

            // inverse if needed
            if (ndx == Index)
            {
                // Focused and inactive shading keep the selection visible even when the list lacks
                // focus.
                if (controlHasFocus)
                {
                    g.FillRectangle(Constants.ShadingBrush, rc);
                }
                else
                {
                    g.FillRectangle(Constants.InactiveShadingBrush, rc);
                }
            }
            if (ShowAd())
            {
                if (ndx == 0)
                {
                    int top;
                    int left;
                    // is ad image
                    if (SportsAd.Image != null)
                    {
                        // Centers the image in the row: for a 240x60 row and a 200x40 image, left
                        // is rc.Left + 20 and top is rc.Top + 10.
                        top = rc.Top + (rc.Height / 2 - SportsAd.Image.Height / 2);
                        left = rc.Left + (rc.Width / 2- SportsAd.Image.Width / 2);
                        g.DrawImage(SportsAd.Image,left, top);
                    }
                    else
                    {
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;

                        g.DrawString(SportsAd.adText, Constants.FontBold, Constants.BlackBrush, rc, sf);
                    }
                    // Draws the separator, then returns, because row 0 has no entry in Items.
                    g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
                    return;
                }
                // Remaining rows shift down by one to index into Items.
                ndx--;
            }
            Font drawFont = Constants.FontBold;
            Image itemImage=null;
            List<NewsItem> itemContent=null;
            String displayName=string.Empty;
            // Only the three news keys pass numRead to ProxyAP by ref; every other key leaves it
            // at 0.
            int numRead = 0;
            int numUnread = 0;
            switch (Items[ndx])
            {
                case "SCOREBOARD":
                    displayName = Sports.Data.Strings.Scoreboard;
                    itemImage= Utility.LoadImage("ExpressResources.Sports.scoreboard_small.png");
                    break;
                case "SPORTSNEWS":
                    displayName = Sports.Data.Strings.SportsNews;
                    itemImage= Utility.LoadImage("ExpressResources.Sports.racing_news_small.png");
                    itemContent = SportsSettings.ProxyAP.GetItemsForCategory("SPORTS",ref numRead);
                    // numUnread takes the returned list's count, and the label later shows numRead
                    // first, as "(numRead/numUnread)".
                    numUnread = itemContent.Count;
                    break;
                case "REDSPORTS":
                    displayName = SportsSettings.FeaturedRedsTitle;
                    itemImage= Utility.LoadImage("ExpressResources.Sports.red_small.png");
                    itemContent = SportsSettings.ProxyAP.GetItemsForCategory("REDSPORTS",ref numRead);
                    numUnread = itemContent.Count;
                    break;
                case "FEATURED":
                    displayName = SportsSettings.FeaturedNewsTitle;
                    itemImage= Utility.LoadImage("ExpressResources.Sports.racing_news_small.png");
                    itemContent = SportsSettings.ProxyAP.GetItemsForCategory("FEATURESSPORTS",ref numRead);
                    numUnread = itemContent.Count;
                    break;
                case "NFL":
                    displayName = Sports.Data.Strings.FootballNFL;
                    itemImage= Utility.LoadImage("ExpressResources.Sports.football_small.png");
                    break;
                case "MLB":
                    displayName = Sports.Data.Strings.BaseballMLB;
                    itemImage= Utility.LoadImage("ExpressResources.Sports.baseball_small.png");
                    break;
                case "NBA":
                    displayName = Sports.Data.Strings.BasketballNBA;
                    itemImage= Utility.LoadImage("ExpressResources.Sports.basketball_small.png");
                    break;
                case "NHL":
                    displayName = Sports.Data.Strings.HockeyNHL;
                    itemImage= Utility.LoadImage("ExpressResources.Sports.hockey_small.png");
                    break;
                case "PGA":
                    displayName = Sports.Data.Strings.GolfPGA;
                    itemImage= Utility.LoadImage("ExpressResources.Sports.golf_small.png");
                    break;
                case "RACING":
                    displayName = Sports.Data.Strings.AutoRacing;
                    itemImage= Utility.LoadImage("ExpressResources.Sports.auto_racing_small.png");
                    break;
                case "NCAAF":
                    displayName = Sports.Data.Strings.FootballNCAA;
                    itemImage= Utility.LoadImage("ExpressResources.Sports.football_small.png");
                    break;
                case "NCAAB":
                    displayName = Sports.Data.Strings.BasketballNCAAM;
                    itemImage= Utility.LoadImage("ExpressResources.Sports.basketball_small.png");
                    break;
                case "NCAAW":
                    displayName = Sports.Data.Strings.BasketballNCAAW;
                    itemImage= Utility.LoadImage("ExpressResources.Sports.basketball_small.png");
                    break;
            }

            // if there are unread items - then draw image with bold text
            if (numRead == 0)
            {
                // Sport rows keep numRead at 0 and so always use FontNormal; news rows use the
                // bold font only when numRead is nonzero.
                drawFont = Constants.FontNormal;
            }

            // draw and adjust the rectangle for drawing sport name
            if (itemImage != null)
            {
                // The vertical center uses GetItemSize rather than rc.Height, so it relies on rows
                // being drawn at that height; x is fixed at 2 pixels from the left of the graphics
                // surface, not from rc.
                int y = rc.Y + (GetItemSize() - itemImage.Height)/2;
                Utility.DrawImageTransparent(g, itemImage, 2, y);
            }

            // draw unread and total items for aggregate items
            if (Items[ndx].Equals("SPORTSNEWS") || Items[ndx].Equals("FEATURED") || Items[ndx].Equals("REDSPORTS"))
            {
                sf.Alignment = StringAlignment.Far;
                sf.LineAlignment = StringAlignment.Center;
                // With numRead 3 and a seven-item list this gives "(3/7)", right-aligned in the
                // full row before rc is narrowed.
                string itemCountText = "(" + numRead.ToString() + "/" + numUnread.ToString() + ")";
                g.DrawString(itemCountText, drawFont, Constants.BlackBrush, rc, sf);
            }

            // draw name text
            if (itemImage != null)
            {
                // Moves the name text past the icon plus a 10-pixel gap; the icon is loaded on
                // every draw and disposed here once it has been used.
                rc.X+= itemImage.Width + 10;
                itemImage.Dispose();
            }

            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;
            g.DrawString(displayName, drawFont, Constants.BlackBrush, rc, sf);
            // The line runs from x 0 to rc.Right, so the earlier shift of rc.X does not shorten
            // it.
            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }

        #endregion

        #region ISupportTabbing Members

        public bool HandleKey(KeyEventArgs e)
        {
            // Keys are not consumed; returning false leaves them to the caller.
            return false;
        }

        public bool MoveDown()
        {
            // The bound comes from GetNumItems, which includes the ad row, so the selection can
            // move onto and off the ad.
            if (Index < GetNumItems() - 1)
            {
                Index++;
                return true;
            }
            return false;
        }

        public bool MoveUp()
        {
            // Moving up stops at row 0, which is the ad whenever one is shown.
            if (Index > 0)
            {
                Index--;
                return true;
            }
            return false;
        }

        public bool MoveLeft(bool bRocker)
        {
            // Horizontal moves are not handled and report false.
            return false;
        }

        public bool MoveRight(bool bRocker)
        {
            return false;
        }

        public bool Action()
        {
            bool nullOk;
            bool done = false;
            // Only the ad row triggers an action here; any other row returns false, and the out
            // flag from SportsAd.Action is ignored.
            if (ShowAd() && Index==0)
            {
                done = SportsAd.Action(out nullOk);
            }
            return done;
        }

        public bool SetFocus()
        {
            // Focus is always accepted, and LoseFocus always lets it go.
            return true;
        }

        public bool LoseFocus()
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Allows focus to be restored properly when clicked with nav
        /// </summary>
        public void MouseDown(object sender, MouseEventArgs e)
        {
            // Maps the click height to a row: with 20-pixel rows, y 45 gives row 2, counted with
            // the ad row included when one is shown.
            int ndx = e.Y / GetItemSize();
            if (ndx != this.Index)
                this.Index = ndx;
        }
    }
}
