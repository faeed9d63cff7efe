using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Miscellaneous;
using RalleNix.Data;
using RalleNix.Interfaces;

namespace RalleNix.Handler_Support
{
    // Given a collection of strings on the left, and a collection of
    // strings on the right, create a list wtih a string on the left
    // and a string on the right at each position
    public class DefaultListHandler2 : ISupportRenderedList, ISupportTabbing
    {
        public int Index = 0;

        public int ItemHeight = 20;

        public List<string> Items = new List<string>()
        {

        };

        // The right side strings to be rendered
        public List<string> ItemsRight = new List<string>()
        {

        };

        #region IDefaultListContextMenuHandler Members

        public event MenuItemClicked MenuItemClicked;

        public virtual void OnMenuItemClicked(MenuEventArgs e)
        {
            if (MenuItemClicked != null)
            {
                MenuItemClicked(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Widest right-column string in pixels across all rows, so every row reserves the same
        /// right column and the left strings line up. Returns 0 when ItemsRight is empty.
        /// </summary>
        public int CalcMaxWidthRight(Graphics g, Font font)
        {
            int NMaxWidth = 0;

            for (int i = 0; i < ItemsRight.Count; i++)
            {
                int NTempWidth = g.MeasureString(ItemsRight[i], font).ToSize().Width;

                if (NTempWidth > NMaxWidth)
                {
                    NMaxWidth = NTempWidth;
                }
            }

            return NMaxWidth;
        }

        public string SelectedItem
        {
            get
            {
                // Returns null when Index is past the end, which includes an empty list with Index
                // 0.
                if (Index >= Items.Count) return null;

                return Items[Index];
            }
        }

        #region ISupportRenderedList Members

        public int GetSelectedIndex()
        {
            return Index;
        }

        /// <summary>
        /// Returns the index boxed as an object, not the string; callers wanting the text use
        /// SelectedItem.
        /// </summary>
        public object GetSelectedItem()
        {
            return Index;
        }

        public int GetNumItems()
        {
            return Items.Count;
        }

        public int GetItemSize()
        {
            // Row height is scaled for screen DPI, so a 20 pixel row becomes 40 at a ScaleY factor
            // of 2.
            return Configuration.ScaleY(ItemHeight);
        }

        public void DrawItem(Graphics g, Rectangle rc, int ndx,
            bool controlHasFocus)
        {
            // Items and ItemsRight must have the same count, since ndx indexes both.
            string szBuffer = Items[ndx];
            if (szBuffer == null)
            {
                return;
            }

            string szBufferRight = ItemsRight[ndx];
            if (szBufferRight == null)
            {
                return;
            }

            Font font = null;
            font = Constants.FontNormal;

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

            StringFormat sf = new StringFormat();
            Rectangle rectBuffer = rc;

            // Draw the "Right" string
            sf.Alignment = StringAlignment.Far;
            sf.LineAlignment = StringAlignment.Center;

            // Right string is drawn in the full row less 5 pixels of right padding.
            rectBuffer.Width -= 5;
            g.DrawString(szBufferRight, font, Constants.BlackBrush, rectBuffer, sf);

            // Draw the Left string
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;

            rectBuffer.X += 5;
            // Left string area is shifted 5 right and narrowed by both paddings plus the widest
            // right string; with a 240 wide row and a 60 pixel right maximum, the left text gets
            // 240 - 10 - 60 = 170 pixels.
            rectBuffer.Width -= 10 + CalcMaxWidthRight(g, font);
            g.DrawString(szBuffer, font, Constants.BlackBrush, rectBuffer, sf);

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
            // Row under the tap is the y offset divided by the scaled row height; this assumes the
            // list is not scrolled and e.Y starts at the first row.
            int NdxHit = e.Y / GetItemSize();

            // Taps below the last row leave the selection unchanged.
            if (NdxHit >= GetNumItems())
            {
                return;
            }

            if (NdxHit != Index)
            {
                Index = NdxHit;
            }
        }
    }
}
