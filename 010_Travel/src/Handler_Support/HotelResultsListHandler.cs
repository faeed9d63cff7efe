/*
 * Holds hotel search results, sorts them in one of four orders, and gives a rendered list control
 * the item count, row height, drawing and selection movement. The caller fills Data; the Sort
 * setter reorders it in place through Compare and resets Index to the first item. DrawItem lays
 * out name, location, rate and stars in two or three rows using the same orientation test as
 * GetItemSize. The static DrawStars is also used by HotelRecentListHandler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using RalleNix.Data;


namespace Travel.Handler_Support
{
    internal class HotelResultsListHandler : ISupportRenderedList, ISupportTabbing
    {
        public enum SortOrder : int
        {
            Location,
            Rating,
            Price,
            Name,
        }

        protected const int iRowSize = 14;
        protected const int iBorderSize = 2;
        /// <summary>
        /// GetNumItems and GetSelectedItem treat null as empty, while the Sort setter and DrawItem
        /// read Data directly.
        /// </summary>
        public List<HotelItem> Data;
        public int Index;

        protected HotelResultsListHandler.SortOrder sort;
        public HotelResultsListHandler.SortOrder Sort
        {
            get { return sort; }
            set 
            { 
                // The field is set before sorting because Compare switches on the Sort property;
                // the selection then returns to the top because positions have changed.
                sort = value;

                Data.Sort(Compare);
                Index = 0;
            }
        }


        #region Sort Support
        /// <summary>
        /// Each case returns at the first key that differs. Location and Name sort ascending,
        /// Rating puts higher ratings first by comparing hotel2 to hotel1, and every case falls
        /// back to Name or Distance when its main key ties.
        /// </summary>
        private int Compare(HotelItem hotel1,HotelItem hotel2)
        {
            switch (Sort)
            {
                case SortOrder.Location:
                    {
                        int compareResult = hotel1.Distance.CompareTo(hotel2.Distance);
                        if (compareResult != 0)
                        {
                            return compareResult;
                        }
                        return hotel1.Name.CompareTo(hotel2.Name);
                    }
                case SortOrder.Rating:
                    {
                        int ratingResult = hotel2.StarRating.CompareTo(hotel1.StarRating);
                        if (ratingResult != 0)
                        {
                            return ratingResult;
                        }
                        return hotel1.Distance.CompareTo(hotel2.Distance);
                    }
                case SortOrder.Price:
                    {
                        // Rate is compared as text. "Unknown" rates sort after known ones. If both
                        // are "Unknown", the nearer one comes first.
                        if (hotel1.Rate.Equals("Unknown"))
                        {
                            if (hotel2.Rate.Equals("Unknown"))
                            {
                                return hotel1.Distance.CompareTo(hotel2.Distance);
                            }
                            return 1;
                        }
                        if (hotel2.Rate.Equals("Unknown"))
                        {
                            return -1;
                        }
                        // Known rates are ordered by length first and then as text: "$95" comes
                        // before "$120" because it is shorter, and "$89" before "$99" by character
                        // comparison.
                        if (hotel1.Rate.Length > hotel2.Rate.Length)
                        {
                            return 1;
                        }
                        if (hotel1.Rate.Length < hotel2.Rate.Length)
                        {
                            return -1;
                        }
                        int priceResult = hotel1.Rate.CompareTo(hotel2.Rate);
                        if (priceResult != 0)
                        {
                            return priceResult;
                        }
                        return hotel1.Distance.CompareTo(hotel2.Distance);
                    }
                case SortOrder.Name:
                    {
                        int result = hotel1.Name.CompareTo(hotel2.Name);
                        if (result != 0)
                        {
                            return result;
                        }
                        return hotel1.Distance.CompareTo(hotel2.Distance);
                    }
                default:
                    // Any other order value treats two hotels as equal.
                    return 0;
            }
        }
        #endregion

        public int GetSelectedIndex()
        {
            return Index;
        }
        public object GetSelectedItem()
        {
          // Returns null for a missing list or an Index outside it, for example after Data is
          // replaced by a shorter list.
          if (Data == null || Index < 0 || Index >= Data.Count)
          {
              return null;
          }

            return Data[Index];
        }
        public int GetNumItems()
        {
            if (Data == null)
                return 0;
            return Data.Count;
        }
        public int GetItemSize()
        {
            int ItemSize;
            int rows = 3;

            if ((Configuration.SupportsLandscapeOrientation == true) &&
                (Configuration.SupportsPortLand == false))
            {
                rows = 2;
            }

            // Two rows give 2*14+2*2 = 32 unscaled pixels and three rows give 46, before
            // Configuration.ScaleY.
            ItemSize = rows * iRowSize + (iBorderSize * 2);

            return Configuration.ScaleY(ItemSize);
        }

        // Returns the ammount of space the stars will take.
        public static int DrawStars(Graphics g, int X, int Y, float fStars)
        {
            // Stars are drawn right to left from X, which is the right edge: one full image for
            // each whole star, then a half image if the fraction exceeds 0.25. A rating of 3.5
            // gives three full stars and a half; 3.25 gives only three, since 0.25 is not greater
            // than 0.25. A rating of 0 draws nothing and returns 0.
            int iFull   = (int) fStars;
            int nextX  = X;
            // Each image is loaded on every call and disposed once its stars are drawn.
            Image iFullStar = Utility.LoadImage("ExpressResources.Travel.hotel-rating-full.png");
            for (int i=0; i<iFull; i++)
            {
                nextX -= iFullStar.Width;
                Utility.DrawImageTransparent(g, iFullStar, nextX, Y);
            }
            iFullStar.Dispose();

            if (fStars - iFull > 0.25)
            {
                Image iHalfStar = Utility.LoadImage("ExpressResources.Travel.hotel-rating-half.png");
                nextX -= iHalfStar.Width;
                Utility.DrawImageTransparent(g, iHalfStar, nextX, Y);
                iHalfStar.Dispose();
            }


            // X - nextX is the total width of the drawn images, which callers subtract from the
            // text area.
            return (X - nextX);
        }


        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            // Handle the shading for the selected item.
            if (ndx == Index)
            {
                if (controlHasFocus)
                    g.FillRectangle(Constants.ShadingBrush, rc);
                else
                    g.FillRectangle(Constants.InactiveShadingBrush, rc);
            }

            // Handle the case where no items are in the list.  This prevents an exception where we
            // attempt to draw a non-existant item.  This will allow the list to be displayed with
            // no items if required.
            if (ndx >= Data.Count)
                return;

            StringFormat fmtRight = new StringFormat();
            Rectangle rcBorder = rc;

            fmtRight.Alignment = StringAlignment.Far;

            // 2 pixel exterior border for the main items.
            rc.X += iBorderSize;
            rc.Width -= (iBorderSize * 2);
            rc.Y += Configuration.ScaleY(iBorderSize);

            // Default text format to handle truncation.
            StringFormat fmt = new StringFormat(StringFormatFlags.NoWrap);
            // When City is empty only State is shown, and when State is empty only City; otherwise
            // the text is "City, State". For example, City "Springfield" with an empty State shows
            // just "Springfield".
            string strSze = string.Empty;

            // City and State display
            if (Data[ndx].City == string.Empty)
            {
                strSze = Data[ndx].State;
            }
            else if (Data[ndx].State == string.Empty)
            {
                strSze = Data[ndx].City;
            }
            else
            {
                strSze = String.Format("{0}, {1}", Data[ndx].City, Data[ndx].State);
            }

            // Handle the 2 row version.
            if ((Configuration.SupportsLandscapeOrientation == true) && (Configuration.SupportsPortLand == false))
            {
                // In the two-row layout the stars sit at the right of the first row and their
                // width narrows the name's rectangle, so a long name is cut off before the stars;
                // location and rate share the second row.
                int iWidth = DrawStars(g, rc.X + rc.Width, rc.Y, Data[ndx].StarRating);
                RectangleF txtLoc = new RectangleF(rc.X, rc.Y, rc.Width - iWidth, rc.Height);
                g.DrawString(Data[ndx].Name, Constants.FontBold, Constants.BlackBrush, txtLoc, fmt);
                rc.Y += Configuration.ScaleY(iRowSize);
                g.DrawString(strSze, Constants.FontNormal, Constants.BlackBrush, rc);


                g.DrawString(Data[ndx].Rate, Constants.FontNormal, Constants.BlackBrush, rc,
                    fmtRight);
            }
            else
            {
                // The three-row layout draws the name, then the location, then the rate with the
                // stars at the right end of the third row.
                g.DrawString(Data[ndx].Name, Constants.FontBold, Constants.BlackBrush, rc, fmt);
                rc.Y += Configuration.ScaleY(iRowSize);
                g.DrawString(strSze, Constants.FontNormal, Constants.BlackBrush, rc);
                rc.Y += Configuration.ScaleY(iRowSize);
                g.DrawString(Data[ndx].Rate, Constants.FontNormal, Constants.BlackBrush, rc);
                DrawStars(g, rc.X + rc.Width, rc.Y, Data[ndx].StarRating);
            }

            // Border between items.
            g.DrawLine(Constants.SeparatorLinePen, 0, rcBorder.Bottom - 1, rcBorder.Right, rcBorder.Bottom - 1);      
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        #region ISupportTabbing Implementation
        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }
        public bool MoveDown()
        {
            // Stops at the last hotel; with an empty list the bound is -1, so nothing moves.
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
        public void MouseDown(object sender, MouseEventArgs e)
        {
            // Integer division maps the click height to a row counted from y = 0; with an item
            // size of 32, a click at y = 40 selects row 1. Clicks below the last hotel are
            // ignored.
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
