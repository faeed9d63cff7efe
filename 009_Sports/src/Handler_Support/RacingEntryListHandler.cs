/*
 * Draws and navigates a fixed four-row list of racing categories. DrawItem is called per row: it
 * shades the row equal to Index (a different brush when the control has focus), loads and
 * vertically centres an icon, draws a right-aligned new/total count for rows 0 and 1 from the
 * proxies, and draws the category name for every row except 1. Index is the shared state: MoveUp,
 * MoveDown and MouseDown change it, while DrawItem, GetSelectedIndex and GetSelectedItem read it.
 */
namespace Sports.Handler_Support
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using RalleNix.Interfaces;
    using RalleNix.Miscellaneous;
    using RalleNix.Data;

    class RacingEntryListHandler : ISupportRenderedList, ISupportTabbing
    {
        /// <summary>
        /// Selected row, zero-based, starting at 0; MoveUp and MoveDown keep it within 0..3, and
        /// MouseDown sets it from the click position.
        /// </summary>
        public int Index;

        public RacingEntryListHandler()
        {
        }
        #region ISupportRenderedList Members
        public int GetSelectedIndex()
        {
            return Index;
        }

        public object GetSelectedItem()
        {
            // The rows are fixed categories, so the boxed index itself serves as the selected
            // item.
            return Index;
        }

        public int GetNumItems()
        {
            // Fixed row count, also used by MoveDown as the upper bound.
            return 4;
        }

        public int GetItemSize()
        {
            // Row height of 37 scaled for the display; MouseDown divides the click Y by it.
            return Configuration.ScaleY(37);
        }

        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            Font f = Constants.FontBold;

            // Draw background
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

            StringFormat format = new StringFormat();
            Image image = null;
            // Counts stay 0 for rows 2 and 3, which never draw them.
            int nTotalCount = 0;
            int nNewCount = 0;
            System.Collections.Generic.List<NewsItem> items;

            String itemName = String.Empty;
            String strText;
            int iImageY;

            switch (ndx)
            {
                case 0:
                    itemName = Data.Strings.AutoRacingNews;
                    image = Utility.LoadImage("ExpressResources.Sports.racing_news_large.png");
                    // Returns the category's items and writes the number of new ones into
                    // nNewCount.
                    items = SportsSettings.ProxyAP.GetItemsForCategory("AUTORACING", ref nNewCount);
                    nTotalCount = items.Count;
                    break;

                case 1:
                    itemName = Data.Strings.NASCARInsider;
                    image = Utility.LoadImage("ExpressResources.Sports.nascar_insider.png");
                    items = SportsSettings.ProxyUCL.GetItemsForCategory("NASCARINSIDER", ref nNewCount);
                    nTotalCount = items.Count;
                    break;

                case 2:
                    itemName = Data.Strings.NASCARNextelCup;
                    image = Utility.LoadImage("ExpressResources.Sports.nextel_cup_large.png");
                    break;

                case 3:
                    itemName = Data.Strings.FormulaOne;
                    image = Utility.LoadImage("ExpressResources.Sports.formula_one_large.png");
                    break;
            }

            iImageY = 0;
            // Centre the icon when it fits in the row, otherwise place it 5 pixels below the top;
            // at scale 1 an image 21 high gives rc.Y + (37 - 21) / 2 = rc.Y + 8.
            if (this.GetItemSize() > image.Height)
            {
                iImageY = rc.Y + (this.GetItemSize() - image.Height) / 2;
            }
            else            
            {
                iImageY = rc.Y + 5;
            }

            // Draw Icon
            if (ndx == 1)
            {
                // Row 1's icon treats this particular colour as transparent, while other rows use
                // the default overload.
                Utility.DrawImageTransparent(g, image, 2, iImageY, Color.FromArgb(255, 251, 240));
            }
            else
            {
                Utility.DrawImageTransparent(g, image, 2, iImageY);
            }

            // Draw Count
            format.Alignment = StringAlignment.Far;
            format.LineAlignment = StringAlignment.Center;
            if ((ndx == 0) || (ndx == 1))
            {
                // For example, 3 new out of 10 items shows "(3/10)" at the row's right edge.
                strText = "(" + nNewCount.ToString() + "/" + nTotalCount.ToString() + ")";
                g.DrawString(strText, f, Constants.BlackBrush, rc, format);
            }

            // Row 1 shows only its icon and count, with no name text.
            if (ndx != 1)
            {
                // Draw Text
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Center;
                // Moves the text past the icon plus a 5-pixel gap; rc is a struct copy, so the
                // caller's rectangle is unchanged.
                rc.X += image.Width + 5;
                g.DrawString(itemName, f, Constants.BlackBrush, rc, format);
            }

            // The icon is loaded fresh on every draw and released here.
            image.Dispose();

            // Separator along the row's bottom edge, starting at x = 0.
            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }
        #endregion

        #region ISupportTabbing Members

        /// <summary>
        /// No keys are consumed, so the caller handles them.
        /// </summary>
        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }

        public bool MoveDown()
        {
            // Stops at the last row (index 3) and returns false so the caller knows nothing moved.
            if (Index < GetNumItems() - 1)
            {
                Index++;
                return true;
            }
            return false;
        }

        public bool MoveUp()
        {
            // Stops at row 0 and returns false there.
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

        public bool Action()
        {
            return false;
        }

        public bool SetFocus()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool LoseFocus()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        public void MouseDown(Object sender, MouseEventArgs e)
        {
            // Finds the row by integer division; at scale 1, Y = 80 gives 80 / 37 = row 2.
            int ndx = e.Y / this.GetItemSize();
            // Clicking the row that is already selected leaves Index unchanged.
            if (ndx == this.Index)
            {
                return;
            }

            this.Index = ndx;
        }
    }
}
