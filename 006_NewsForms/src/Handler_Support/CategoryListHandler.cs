using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace News.Handler_Support
{
    /// <summary>
    /// Handler for the news category list: one row per selected category, led by the news ad
    /// row while an ad is shown.
    /// </summary>
    internal class CategoryListHandler : ISupportRenderedList, ISupportTabbing
    {
        protected AdvertisingItem NewsAd = null;

        /// <summary>
        /// Index counts display rows. While an ad is shown, row 0 is the ad and Items[n] is row
        /// n + 1.
        /// </summary>
        protected int Index = 0;
        protected List<CategoryItem> Items = new List<CategoryItem>(10);

        public CategoryListHandler()
        {
            // The ad is fetched first: InitializeItems asks ShowAd where the selection starts.
            if (ExpressSettings.ShowNewsAds)
            {
                NewsAd = AdvertisingCache.GetNextNewsAd();
            }
            InitializeItems();
        }

        /// <summary>
        /// Rebuilds the rows from the categories chosen in the news settings and puts the
        /// selection on the first category.
        /// </summary>
        public void InitializeItems()
        {
            Items = NewsSettings.GetSelectedItems();
            Index = ShowAd() ? 1 : 0;
        }

        /// <summary>
        /// Selects the row of the category with the same ID. The selection is left as it is when
        /// the category is not listed.
        /// </summary>
        public void SetSelectedItem(CategoryItem item)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].CategoryID == item.CategoryID)
                {
                    Index = i + (ShowAd() ? 1 : 0);
                    break;
                }
            }
        }

        public void CountAdImpression()
        {
            if (ShowAd())
            {
                NewsAd.Impression();
            }
        }

        protected bool ShowAd()
        {
            return ExpressSettings.ShowNewsAds && NewsAd != null;
        }

        #region ISupportRenderedList Members

        public int GetSelectedIndex()
        {
            return Index;
        }

        /// <summary>
        /// The selected CategoryItem, or null on the ad row.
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
                ndx--;
            }
            if (ndx >= 0 && ndx < Items.Count)
            {
                return Items[ndx];
            }
            return null;
        }

        public int GetNumItems()
        {
            return Items.Count + (ShowAd() ? 1 : 0);
        }

        /// <summary>
        /// All rows share one height: at least 20 before scaling, or the ad image height if that
        /// is larger.
        /// </summary>
        public int GetItemSize()
        {
            int height = 20;
            if (ShowAd() && NewsAd.Image != null)
            {
                if (NewsAd.Image.Height > height)
                {
                    height = NewsAd.Image.Height;
                }
            }
            return Configuration.ScaleY(height);
        }

        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            StringFormat sf = new StringFormat();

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

            if (ShowAd())
            {
                if (ndx == 0)
                {
                    if (NewsAd.Image != null)
                    {
                        int y = rc.Top + rc.Height / 2 - NewsAd.Image.Height / 2;
                        int x = rc.Left + rc.Width / 2 - NewsAd.Image.Width / 2;
                        g.DrawImage(NewsAd.Image, x, y);
                    }
                    else
                    {
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;
                        g.DrawString(NewsAd.adText, Constants.FontBold, Constants.BlackBrush, rc, sf);
                    }
                    g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
                    return;
                }
                ndx--;
            }

            CategoryItem item = Items[ndx];

            // Unread stories keep the row bold; "(unread/total)" is drawn at the right.
            int unread = 0;
            List<NewsItem> stories = NewsSettings.proxy.GetItemsForCategory(item.CategoryID, ref unread);
            Font font = (unread == 0) ? Constants.FontNormal : Constants.FontBold;

            Image image = Utility.LoadImage(item.SmallIconName);
            int namex = 0;
            if (image != null)
            {
                int imgy = rc.Top + (GetItemSize() - image.Height) / 2;
                Utility.DrawImageTransparent(g, image, 2, imgy);
                namex = image.Width;
                image.Dispose();
            }

            sf.Alignment = StringAlignment.Far;
            sf.LineAlignment = StringAlignment.Center;
            g.DrawString("(" + unread.ToString() + "/" + stories.Count.ToString() + ")", font, Constants.BlackBrush, rc, sf);

            sf.Alignment = StringAlignment.Near;
            rc.X += namex + 5;
            g.DrawString(item.ToString(), font, Constants.BlackBrush, rc, sf);
            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }

        public void MouseDown(object sender, MouseEventArgs e)
        {
            int pos = e.Y / GetItemSize();
            if (pos >= GetNumItems()) return;
            Index = pos;
        }

        #endregion

        #region ISupportTabbing Members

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
        /// Only the ad row acts here; category rows return false so the form opens the category.
        /// </summary>
        public bool Action()
        {
            bool adClicked = false;
            if (ShowAd() && Index == 0)
            {
                return NewsAd.Action(out adClicked);
            }
            return false;
        }

        public bool SetFocus()
        {
            return true;
        }

        public bool LoseFocus()
        {
            return true;
        }

        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }

        #endregion
    }
}
