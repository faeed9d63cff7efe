/*
 * Tracks a selection index over the email accounts that Utility.GetEMailAccounts returns when the
 * handler is built, and serves a rendered list that asks for item count, row height and row
 * drawing. MoveUp, MoveDown and MouseDown move Index within the list's bounds. DrawItem shades the
 * row at Index, using the darker brush when the list has focus.
 */
using System.Windows.Forms;
using System.Drawing;
using RalleNix.Interfaces;
using System.Collections.Generic;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace RalleNix.Handler_Support {
    public class OutlookAccountHandler : ISupportRenderedList, ISupportTabbing {
        public int       Index;

        public OutlookAccount SelectedItem {
            get {
                // Index past the end, such as when there are no accounts and Index stays 0, gives
                // null instead of throwing.
                if (Index >= Items.Count) {
                    return null;
                } else {
                    return Items[Index];
                }
            }
        }

        private List<OutlookAccount> Items = Utility.GetEMailAccounts();

        //---------------------------------------------------------------------
        // ISupportRenderedList methods
        //---------------------------------------------------------------------

        public OutlookAccountHandler() {
        }

        public int GetSelectedIndex() {
            return Index;
        }

        /// <summary>
        /// Gives the index as an object; SelectedItem gives the OutlookAccount itself.
        /// </summary>
        public object GetSelectedItem() {
            return Index;
        }

        public int GetNumItems() {
            return Items.Count;
        }

        /// <summary>
        /// MouseDown uses this same scaled height to map a click to a row.
        /// </summary>
        public int GetItemSize() {
            return Configuration.ScaleY(20);
        }

        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus) {

            OutlookAccount account = Items[ndx];

            if (account == null) {
                return;
            }


            // Darken the background of the selected item
            if (ndx == Index) {
                if (controlHasFocus) {
                    g.FillRectangle(Constants.ShadingBrush, rc);
                } else {
                    g.FillRectangle(Constants.InactiveShadingBrush, rc);
                }
            }
            
            // Title
            g.DrawString(account.Name, Constants.FontBold, Constants.BlackBrush, rc);

            // Draw separator line
            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }

        public bool HandleKey(KeyEventArgs e) {
            return false;
        }

        public bool MoveDown() {
            // Stops at the last item, so this path never takes Index past Count - 1.
            if (Index < GetNumItems() - 1) {
                Index++;
                return true;
            } 
            return false;
        }
        public bool MoveUp() {
            if (Index > 0) {
                Index--;
                return true;
            }
            return false;
        }
        public bool MoveLeft(bool bRocker) {
            return false;
        }
        public bool MoveRight(bool bRocker) {
            return false;
        }
        public bool Action() {
            return false;
        }
        public bool SetFocus() {
            return true;
        }
        public bool LoseFocus() {
            return true;
        }
        public void MouseDown(object sender, MouseEventArgs e) {
            // Integer division maps y to a row: with 20-pixel rows, a click at y = 45 gives row 2.
            // No scroll offset is added.
            int ndx = e.Y / GetItemSize();

            // Check out of range
            if (ndx >= GetNumItems()) {
                return;
            }

            if (ndx != Index) {
                Index = ndx;
            }
        }
    }
}
