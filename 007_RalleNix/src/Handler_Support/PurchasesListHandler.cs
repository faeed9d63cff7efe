/*
 * Draws the purchased items held by the PurchasedItemsCache singleton as a list of two-line rows
 * and tracks which row is selected. Items are fetched from the cache by position at every draw, so
 * the rows follow the cache's current contents. The only state kept here is Index. MoveUp,
 * MoveDown and MouseDown change it, and DrawItem uses it to shade the selected row.
 */
using System;
using RalleNix.Interfaces;
using RalleNix.Data;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Miscellaneous;

namespace RalleNix.Handler_Support
{
    public class PurchasesListHandler : ISupportRenderedList, ISupportTabbing
    {
        /// <summary>
        /// Starts at 0. MoveUp and MoveDown keep it within 0 to count-1.
        /// </summary>
        private int Index;

        #region ISupportRenderedList Members

        public RalleNix.Data.PurchasedItem SelectedItem
        {
            get
            {
                return RalleNix.Data.PurchasedItemsCache.Instance.GetItem(
                    Index);
            }
        }

        public int GetSelectedIndex()
        {
            return this.Index;
        }

        public object GetSelectedItem()
        {
            // Returns the boxed index, not the PurchasedItem. SelectedItem gives the item itself.
            return this.Index;
        }

        public int GetNumItems()
        {
            return RalleNix.Data.PurchasedItemsCache.Instance.GetNumItems();
        }

        public int GetItemSize()
        {
            // Every row has the same height: 45 units scaled for the screen.
            return Configuration.ScaleY(45);
        }

        public void DrawItem(Graphics g, Rectangle rc, int ndx,
            bool controlHasFocus)
        {
            PurchasedItem item = 
                RalleNix.Data.PurchasedItemsCache.Instance.GetItem(ndx);

            // If the cache has no item at this position, the row stays blank.
            if (item == null)
            {
                return;
            }

            // If this is the selected item, shade its whole row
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

            Rectangle rectBuffer = rc;


            // Do the Item Left/Right padding
            rectBuffer.X += 5;
            rectBuffer.Width -= 10;

            // The name takes the top two thirds of the row and the expiry line takes the bottom
            // third, using integer division. A scaled height of 45 gives 30 and 15, and so does
            // 46.
            rectBuffer.Height = (GetItemSize() / 3 * 2);
            string strBuffer = string.Empty;

            // Free items show the shared FREE text in brackets. Other items show the price after a
            // dollar sign, so a price of 4.99 gives "Name ($4.99)".
            if (item.IsFree)
            {
                strBuffer = String.Format("{0} ({1})",
                    item.Name,
                    RalleNix.Data.SharedStrings.FREE);
            }
            else
            {
                strBuffer = String.Format("{0} (${1})",
                    item.Name,
                    item.Price);
            }

            g.DrawString(strBuffer, Constants.FontBold,
                Constants.BlackBrush,
                rectBuffer);

            // The second line appears only when ExpDate is not empty. AutoBill must equal "Y"
            // exactly, including case, to pick the renewal wording; any other value picks the
            // expiry wording.
            if (item.ExpDate.Length > 0)
            {
                rectBuffer.Y += rectBuffer.Height;
                rectBuffer.Height = (GetItemSize() / 3);

                string strFormat = string.Empty;
                if (item.AutoBill.Equals("Y"))
                {
                    strFormat = SharedStrings.RenewsFormat;
                }
                else
                {
                    strFormat = SharedStrings.ExpiresFormat;
                }

                strBuffer = String.Format(strFormat,
                        item.ExpDate);

                g.DrawString(strBuffer,
                    Constants.FontNormal,
                    Constants.BlackBrush,
                    rectBuffer);
            }

            // Draw a line under the item
            g.DrawLine(Constants.SeparatorLinePen,
                0, rc.Bottom - 1,
                rc.Right, rc.Bottom - 1);

        }


        public bool HandleKey(System.Windows.Forms.KeyEventArgs e)
        {
            return false;
        }

        #endregion

        #region ISupportTabbing Members

        public bool MoveDown()
        {
            // With no items the bound is -1, so Index never moves.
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

        public bool Action()
        {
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

        #endregion

        // Handle mouse events
        public void MouseDown(object sender, MouseEventArgs e)
        {
            // The row is the tap's Y divided by the scaled row height: Y 100 with 45-unit rows
            // gives row 2. Taps below the last row are ignored.
            int NdxHit = e.Y / GetItemSize();

            if (NdxHit >= GetNumItems())
            {
                return;
            }

            if (NdxHit != this.Index)
            {
                this.Index = NdxHit;
            }
        }
    }
}
