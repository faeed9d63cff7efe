/*
 * Keeps a list of flight results and gives a rendered list control what it needs to show and
 * navigate it: item count, row height, drawing of each item, and moving the selection up, down or
 * by mouse click. The caller fills Data; setting Sort reorders Data in place through Compare and
 * moves the selection back to the first item. Index is the only selection state, read by DrawItem
 * and GetSelectedItem and changed by the move methods, MouseDown and the Sort setter. GetItemSize
 * and DrawItem both branch on Configuration.SupportsSmartphoneOrientation, so their row counts
 * must match.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using RalleNix.Data;


namespace Travel.Handler_Support
{
    internal class FlightResultsListHandler : ISupportRenderedList, ISupportTabbing
    {
        public enum SortOrder : int
        {
            Duration,
            Airline,
            DepartureTime,
            ArrivalTime,
            Stops
        }

        /// <summary>
        /// Row height and border are in unscaled pixels; GetItemSize scales the total, and DrawItem
        /// scales the vertical offsets.
        /// </summary>
        protected const int iRowSize = 14;
        protected const int iBorderSize = 2;

        /// <summary>
        /// GetNumItems reports 0 for null, but DrawItem, GetSelectedItem and the Sort setter read
        /// Data directly and expect it to be set.
        /// </summary>
        public List<FlightItem> Data;
        /// <summary>
        /// Position of the selected flight in Data, starting at 0.
        /// </summary>
        protected int Index;

        protected FlightResultsListHandler.SortOrder sort;
        public FlightResultsListHandler.SortOrder Sort
        {
            get { return sort; }
            set
            {
                // The field is set before sorting because Compare reads the Sort property; sorting
                // first would apply the previous order.
                sort = value;

                Data.Sort(Compare);
                // Positions have changed after the reorder, so the selection returns to the top.
                Index = 0;
            }
        }

        #region Sort Support
        /// <summary>
        /// Sorts ascending on the key chosen by Sort, then on two fixed tie-breakers; under
        /// Duration, for example, two flights of equal length are ordered by carrier name and then
        /// by departure time. rtnVal stays 0 only when all three keys match.
        /// </summary>
        private int Compare(FlightItem flt1,FlightItem flt2)
        {
            int rtnVal = 0;

            switch (Sort)
            {
                case SortOrder.Duration:
                    rtnVal = flt1.Duration.CompareTo(flt2.Duration);
                    if (rtnVal == 0)
                        rtnVal = flt1.CarrierName.CompareTo(flt2.CarrierName);
                    if (rtnVal == 0)
                        rtnVal = flt1.DepartureDateTime.CompareTo(flt2.DepartureDateTime);
                    break;

                case SortOrder.Airline:
                    rtnVal = flt1.CarrierName.CompareTo(flt2.CarrierName);
                    if (rtnVal == 0)
                        rtnVal = flt1.Duration.CompareTo(flt2.Duration);
                    if (rtnVal == 0)
                        rtnVal = flt1.DepartureDateTime.CompareTo(flt2.DepartureDateTime);
                    break;

                case SortOrder.DepartureTime:
                    rtnVal = flt1.DepartureDateTime.CompareTo(flt2.DepartureDateTime);
                    if (rtnVal == 0)
                        rtnVal = flt1.Duration.CompareTo(flt2.Duration);
                    if (rtnVal == 0)
                        rtnVal = flt1.CarrierName.CompareTo(flt2.CarrierName);
                    break;

                case SortOrder.ArrivalTime:
                    rtnVal = flt1.ArrivalDateTime.CompareTo(flt2.ArrivalDateTime);
                    if (rtnVal == 0)
                        rtnVal = flt1.Duration.CompareTo(flt2.Duration);
                    if (rtnVal == 0)
                        rtnVal = flt1.CarrierName.CompareTo(flt2.CarrierName);
                    break;

                case SortOrder.Stops:
                    rtnVal = flt1.StopCount.CompareTo(flt2.StopCount);
                    if (rtnVal == 0)
                        rtnVal = flt1.Duration.CompareTo(flt2.Duration);
                    if (rtnVal == 0)
                        rtnVal = flt1.DepartureDateTime.CompareTo(flt2.DepartureDateTime);
                    break;
            }

            return rtnVal;
        }
        #endregion

        public int GetSelectedIndex()
        {
            return Index;
        }
        public object GetSelectedItem()
        {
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
            int itemSize;
            int rows = 2;

            // General - one row for airports and airline, one for times and duration.
            // Smartphone layout puts the airline on its own row.
            if (Configuration.SupportsSmartphoneOrientation)
                rows = 3;

            // With 2 rows this is 2*14+2*2 = 32 unscaled pixels; the smartphone layout's 3 rows
            // give 3*14+4 = 46.
            itemSize = rows * iRowSize + (iBorderSize * 2);

            // Account for high resolution screens
            return Configuration.ScaleY(itemSize);
        }
        /// <summary>
        /// Writes departure and arrival in short time format joined by " - ", using
        /// NotAvailableAbbr for a time equal to DateTime.MinValue, then adds an optional day-offset
        /// suffix.
        /// </summary>
        protected string FormatTimes(FlightItem res)
        {
            StringBuilder sb = new StringBuilder();

            if (res.DepartureDateTime != System.DateTime.MinValue)
                sb.Append(res.DepartureDateTime.ToShortTimeString());
            else
                sb.Append(Travel.Data.Strings.NotAvailableAbbr);

            sb.Append(" - ");

            if (res.ArrivalDateTime != System.DateTime.MinValue)
                sb.Append(res.ArrivalDateTime.ToShortTimeString());
            else
                sb.Append(Travel.Data.Strings.NotAvailableAbbr);

            // Only calendar dates are subtracted, so the result is whole days; two MinValue times
            // give 0 and no suffix.
            System.TimeSpan timeSpanBetween = res.ArrivalDateTime.Date.Subtract(res.DepartureDateTime.Date);

            // A day suffix is added only for a difference of 1 to 3 calendar days; for example, 22:00
            // to 06:00 the next day shows "(+1)".
            if (System.Math.Abs(timeSpanBetween.Days) > 0 && System.Math.Abs(timeSpanBetween.Days) <= 3)
            {
                // Both dates are at midnight, so the sign of Ticks matches Days; an arrival date
                // one day before the departure date gives Days = -1 and the suffix "(-1)".
                if (timeSpanBetween.Ticks < 0)
                    sb.Append("(-");
                else
                    sb.Append("(+");
                sb.Append(System.Math.Abs(timeSpanBetween.Days));
                sb.Append(")");
            }

            return sb.ToString();
        }
        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            // Handle the shading for the selected item.
            if (ndx == Index)
            {
                // Shading comes before the range check, so a selected slot past the end of Data is
                // still shown as selected.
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

            // Setup the format used when drawing the time. 
            StringFormat fmtRight = new StringFormat();
            Rectangle rcBorder = rc;

            fmtRight.Alignment = StringAlignment.Far;
            fmtRight.FormatFlags = StringFormatFlags.NoWrap;

            // 2 pixel exterior border for the main items.
            rc.X += iBorderSize;
            rc.Width -= (iBorderSize * 2);
            rc.Y += Configuration.ScaleY(iBorderSize);
            // Each text line is one scaled row high; rc.Y moves down by one row per line.
            rc.Height = Configuration.ScaleY(iRowSize);

            // AirportCodes.
            g.DrawString(Data[ndx].AirportCodes, Constants.FontBold, Constants.BlackBrush, rc);

            // Carrier name.
            if (Configuration.SupportsSmartphoneOrientation)
            {
                // The smartphone layout puts codes, carrier, and then times with the duration in
                // parentheses on one row each, matching the 3 rows of GetItemSize.
                rc.Y += Configuration.ScaleY(iRowSize);
                g.DrawString(Data[ndx].CarrierName, Constants.FontBold, Constants.BlackBrush, rc);

                rc.Y += Configuration.ScaleY(iRowSize);
                g.DrawString(String.Format("{0} ({1})", FormatTimes(Data[ndx]),FlightItem.FormatDuration(Data[ndx].Duration)),
                    Constants.FontNormal, Constants.BlackBrush, rc);
            }
            else
            {
                // Handle the width check for the carrier name so we don't overflow the 
                // available area.
                SizeF szCode = g.MeasureString(Data[ndx].AirportCodes, Constants.FontBold);
                Rectangle rcCarrier = rc;

                // The carrier area starts after the measured airport codes plus a border gap and
                // covers the rest of the row.
                rcCarrier.X += (int)szCode.Width + iBorderSize;
                rcCarrier.Width -= ((int)szCode.Width + iBorderSize);

                SizeF szCarrier = g.MeasureString(Data[ndx].CarrierName, Constants.FontBold);
                StringFormat fmtCarrier;

                // A name that fits is right-aligned; a wider one is drawn left-aligned without
                // wrapping, so its start stays beside the codes and the rest is clipped at the row
                // edge.
                if (szCarrier.Width > rcCarrier.Width)
                    fmtCarrier = new StringFormat(StringFormatFlags.NoWrap);
                else
                    fmtCarrier = fmtRight;

                g.DrawString(Data[ndx].CarrierName, Constants.FontBold, Constants.BlackBrush, rcCarrier, fmtCarrier);

                // Flight duration and target on the next row.
                rc.Y += Configuration.ScaleY(FlightResultsListHandler.iRowSize);
                // Times are left-aligned and the duration right-aligned, so both share the second
                // row.
                g.DrawString(FormatTimes(Data[ndx]),
                    Constants.FontNormal, Constants.BlackBrush, rc);
                g.DrawString(FlightItem.FormatDuration(Data[ndx].Duration),
                    Constants.FontNormal, Constants.BlackBrush, rc, fmtRight);
            }

            // Border between items.
            g.DrawLine(Constants.SeparatorLinePen, 0, rcBorder.Bottom - 1, rcBorder.Right, rcBorder.Bottom - 1);      
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        // ISupportTabbing Implementation
        #region ISupportTabbing Implementation
        public bool HandleKey(KeyEventArgs e)
        {
            // Key handling, sideways moves, Action and focus changes do nothing here and return
            // false.
            return false;
        }
        /// <summary>
        /// Returns true after moving down one item, or false at the last item; an empty list gives
        /// a bound of -1, so nothing moves.
        /// </summary>
        public bool MoveDown()
        {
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
            // size of 32, a click at y = 70 selects row 2. Clicks below the last flight leave the
            // selection unchanged.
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
