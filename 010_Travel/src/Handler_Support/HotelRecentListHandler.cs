/*
 * Shows the saved recent hotels from TravelSettings.Instance.RecentHotels as a list that can be
 * navigated by key or mouse, reading that shared list each time rather than holding a copy. Index
 * is the only state here; it is read for shading and selection and moved by MoveUp, MoveDown and
 * MouseDown. GetItemSize and DrawItem choose between a 2-row and a 3-row layout from the same
 * orientation test, and the star drawing comes from HotelResultsListHandler.DrawStars.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using RalleNix.Data;

namespace Travel.Handler_Support
{
    internal class HotelRecentListHandler : ISupportRenderedList, ISupportTabbing
    {

        protected const int iRowSize = 14;
        protected const int iBorderSize = 2;

        /// <summary>
        /// This field is public, so callers may set the selection directly as well as through the
        /// move methods.
        /// </summary>
        public int Index;

        #region ISupportRenderedList Implementation
        public int GetSelectedIndex()
        {
            return Index;
        }
        public object GetSelectedItem()
        {
            // An Index outside the list, such as any Index while the list is empty, yields null
            // instead of an item.
            if (Index < 0 || Index >= TravelSettings.Instance.RecentHotels.Count)
            {
                return null;
            }

            return TravelSettings.Instance.RecentHotels[Index];
        }
        public int GetNumItems()
        {
            return (TravelSettings.Instance.RecentHotels.Count);
        }
        /// <summary>
        /// Uses two rows (2*14+4 = 32 unscaled pixels) when landscape is supported but PortLand is
        /// not, and three rows (46) otherwise, before scaling.
        /// </summary>
        public int GetItemSize()
        {
            int ItemSize;
            int rows = 3;

            if ((Configuration.SupportsLandscapeOrientation == true) &&
                (Configuration.SupportsPortLand == false))
            {
                rows = 2;
            }

            ItemSize = rows * iRowSize + (iBorderSize * 2);

            return Configuration.ScaleY(ItemSize);
        }
        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            // Handle the shading for the selected item.
            if (ndx == Index)
            {
                // This runs before the range check, so the selected slot is shaded even when no
                // hotel is drawn in it.
                if (controlHasFocus)
                    g.FillRectangle(Constants.ShadingBrush, rc);
                else
                    g.FillRectangle(Constants.InactiveShadingBrush, rc);
            }

            // Handle the case where no items are in the list.  This prevents an exception where we
            // attempt to draw a non-existant item.  This will allow the list to be displayed with
            // no items if required.
            if ((ndx < 0) || (ndx >= TravelSettings.Instance.RecentHotels.Count))
                return;

            HotelItem res = TravelSettings.Instance.RecentHotels[ndx];

            StringFormat fmtRight = new StringFormat();

            fmtRight.Alignment = StringAlignment.Far;


            // 2 pixel exterior border for the main items.
            rc.X += iBorderSize;
            rc.Width -= (iBorderSize * 2);
 	        rc.Y += Configuration.ScaleY(iBorderSize);

            // Default text format to handle truncation.
            StringFormat fmt = new StringFormat(StringFormatFlags.NoWrap);

            if ((Configuration.SupportsLandscapeOrientation == true) &&
                (Configuration.SupportsPortLand == false))
            {
                // The stars are drawn first at the top row's right edge; their returned width
                // narrows the name's rectangle, so a long name is clipped before it reaches them.
                int iWidth = HotelResultsListHandler.DrawStars(g, rc.X + rc.Width, rc.Y, res.StarRating);
                RectangleF txtLoc = new RectangleF(rc.X, rc.Y, rc.Width - iWidth, rc.Height);
                g.DrawString(res.Name, Constants.FontBold, Constants.BlackBrush, txtLoc, fmt);

                // City/State on bottom row
                rc.Y += Configuration.ScaleY(iRowSize);
    		    // City and State are joined with ", " as they are; the rate shares this second
    		    // row, right-aligned.
    		    g.DrawString(String.Format("{0}, {1}", res.City, res.State), Constants.FontBold,
                    Constants.BlackBrush, rc);
                
                // Room Rates on bottom row
                g.DrawString(res.Rate, Constants.FontNormal, Constants.BlackBrush, rc,
                    fmtRight);
            }
            else
            {
                // The three-row layout draws the name, then City/State, then the rate with the
                // stars at the right end of that third row.
                g.DrawString(res.Name, Constants.FontBold, Constants.BlackBrush, rc,
                    fmt);

                // City/State on next row
                rc.Y += Configuration.ScaleY(iRowSize);
    		    g.DrawString(String.Format("{0}, {1}", res.City, res.State), Constants.FontBold,
                    Constants.BlackBrush, rc);

                // Room Rates on next row
                rc.Y += Configuration.ScaleY(iRowSize);
                g.DrawString(res.Rate, Constants.FontNormal, Constants.BlackBrush, rc);

                // Star rating.
                HotelResultsListHandler.DrawStars(g, rc.X + rc.Width, rc.Y, res.StarRating);
            }
        }
        #endregion

        /////////////////////////////////////////////////////////////////////////////////////////
        #region ISupportTabbing Implementation
        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }
        public bool MoveDown()
        {
            // Stops at the last hotel; an empty list gives a bound of -1, so nothing moves.
            if (Index < (GetNumItems() - 1))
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
        /// <summary>
        /// The row number is e.Y divided by the item height; with a height of 46, a click at y =
        /// 100 picks row 2, and clicks past the last hotel are ignored.
        /// </summary>
        public void MouseDown(object sender, MouseEventArgs e)
        {
            int selectedIndex = e.Y / GetItemSize();
            if (selectedIndex >= GetNumItems())
                return;

            if (selectedIndex != Index)
            {
                Index = selectedIndex;
            }
        }
        #endregion
    }
}
