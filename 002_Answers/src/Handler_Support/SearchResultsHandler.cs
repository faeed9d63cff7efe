/*
 * Supplies the rows of a search results list to a list control that calls through the
 * rendered-list and tabbing interfaces. It draws each entry and tracks the selected row. Reset
 * copies either the recommended or the remaining results out of the shared proxy's Results into
 * Items, so it must run after the proxy has processed a reply; until then the list shows what it
 * last copied. Index is the selected row within Items. MoveUp, MoveDown and MouseDown change it,
 * and DrawItem reads it to shade the selection. Left, right, activation, focus and key handling
 * return false here.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using Answers.Data;

namespace Answers.Handler_Support
{
    // ==============================================================================
    // Search Results Handler:
    class SearchResultsHandler : ISupportRenderedList, ISupportTabbing
    {
        // Private Representation -------------------------------------------
        protected int Index;
        protected bool UseRecommended = true;
        /// <summary>
        /// References to the result objects the proxy holds, filtered by Recommended; rows are
        /// numbered by their position here.
        /// </summary>
        protected List<Four11Result> Items = new List<Four11Result>();

        // ============================================================================
        // Constructor
        public SearchResultsHandler()
        {
        }

        // ============================================================================
        // Reset the SearchResults based upon the recommended flag:
        public void Reset(bool bRecommended)
        {
            // Selection returns to the first row and old rows are dropped before refilling, so an
            // old selection cannot point past the new list. A result is added only when its
            // Recommended flag equals bRecommended; with no match Items is empty and
            // GetSelectedItem returns null.
            UseRecommended = bRecommended;
            Index = 0;
            Items.Clear();

            // Only add some items: -----------------------------------------
            for (int i = 0; i < Answers.Data.Four11Settings.Proxy.Results.Count; i++)
            {
                Four11Result res = Answers.Data.Four11Settings.Proxy.Results[i];

                if (bRecommended == true)
                {
                    if (res.Recommended == true)
                        Items.Add(res);
                }
                else
                {
                    if (res.Recommended == false)
                        Items.Add(res);
                }
            }
        }

        // ============================================================================
        // Check if recommended results exist:
        public bool RecommendedResultsExist
        {
            get
            {
                // Scans the proxy's full result list, not Items, so the answer does not depend on
                // which filter Reset last applied. It stops at the first recommended result.
                bool bReturn = false;

                for (int i = 0; i < Answers.Data.Four11Settings.Proxy.Results.Count; i++)
                {
                    if (Answers.Data.Four11Settings.Proxy.Results[i].Recommended == true)
                    {
                        bReturn = true;
                        break;
                    }
                }

                return bReturn;
            }
        }

        // ============================================================================
        // Return the selected index
        public int GetSelectedIndex()
        {
            return Index;
        }
        // Return the selected item
        public object GetSelectedItem()
        {
            // Index is 0 even when Items is empty, so this range check is what turns an empty list
            // into null.
            if (Index >= 0 && Index < Items.Count)
                return Items[Index];
            return null;
        }

        // Return the number of items
        public int GetNumItems()
        {
            return Items.Count;
        }

        // ============================================================================
        // Render the item size
        public int GetItemSize()
        {
            return Configuration.ScaleY(16);
        }

        // ============================================================================
        // Render this item:
        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            // Get our data
            Four11Result item = Items[ndx];

            // The distance column is drawn only when the primary screen is exactly 240 pixels
            // tall.
            bool b320x480 = Screen.PrimaryScreen.Bounds.Height == 240 ? true : false;

            // Render the text
            string txt = string.Empty;
            StringFormat fmt = new StringFormat();

            rc.X += 2;

            fmt.LineAlignment = StringAlignment.Center;

            // Draw the selection
            if (ndx == Index)
            {
                if (controlHasFocus == true)
                {
                    g.FillRectangle(Constants.ShadingBrush, rc);
                }
                else
                {
                    g.FillRectangle(Constants.InactiveShadingBrush, rc);
                }
            }

            // The distance is drawn right-aligned first. The width is then cut by its measured
            // width plus 4, so the name, drawn left-aligned into the narrowed rectangle, stops
            // short of it. A result whose distance was 'Unknown' was blanked by the proxy and
            // shows no distance.
            if ((b320x480 == true) && (item.Distance.Equals(string.Empty) == false))
            {
                // Units were copied from the settings when the reply was parsed, so the
                // abbreviation matches the units the result was fetched with.
                string fmtType = item.Units.Equals("Metric") ? Strings.KiloAbbrFormat : Strings.MilesAbbrFormat;
                fmt.Alignment = StringAlignment.Far;
                txt = string.Format(fmtType, item.Distance);
                g.DrawString(txt, Constants.FontNormal, Constants.BlackBrush, rc, fmt);
                rc.Width -= ((int)g.MeasureString(txt, Constants.FontNormal).Width + 4);
            }

            fmt.Alignment = StringAlignment.Near;
            // Rows are numbered from 1: row index 0 with the name "x" draws "1 - x".
            txt = string.Format("{0} - {1}", (ndx + 1), item.Name);
            g.DrawString(txt, Constants.FontNormal, Constants.BlackBrush, rc, fmt);
        }

        // ============================================================================
        // Handle Mouse Down events:
        public void MouseDown(object sender, MouseEventArgs e)
        {
            // Rows share one height, so the row is Y divided by it with integer truncation; with
            // an item size of 16, Y = 40 gives row 2. A row past the last item leaves the
            // selection unchanged.
            int ndx = e.Y / GetItemSize();

            if (ndx >= GetNumItems())
                return;

            if (ndx != Index)
            {
                Index = ndx;
            }
        }

        // ============================================================================
        // Move selection down:
        public bool MoveDown()
        {
            // Stops at the last row; on an empty list the bound is -1, so nothing moves.
            if (Index < GetNumItems() - 1)
            {
                ++Index;
                return true;
            }
            return false;
        }

        // Move selection up
        public bool MoveUp()
        {
            if (Index > 0)
            {
                --Index;
                return true;
            }
            return false;
        }

        // Move selection left:
        public bool MoveLeft(bool bRocker)
        {
            return false;
        }

        // Move selection right:
        public bool MoveRight(bool bRocker)
        {
            return false;
        }

        // Activate:
        public bool Action()
        {
            return false;
        }

        // Set focus:
        public bool SetFocus()
        {
            return false;
        }

        // Lose focus:
        public bool LoseFocus()
        {
            return false;
        }

        // ============================================================================
        // Handle any key events:
        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }
    }
}
