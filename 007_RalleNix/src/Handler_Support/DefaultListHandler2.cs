using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using RalleNix.Miscellaneous;
using RalleNix.Data;
using RalleNix.Interfaces;

namespace RalleNix.Handler_Support
{
    // Given a collection of items on the left, and a collection of
    // strings on the right, create a list wtih a string on the left
    // and a string on the right at each position. Items are drawn with
    // ToString; "!@~" splits an item's text into lines.
    public class DefaultListHandler : ISupportRenderedList, ISupportTabbing
    {
        protected const int ItemHeightDefault = 20;

        public int Index = 0;

        public int ItemHeight = ItemHeightDefault;

        public bool UseBoldFont = false;

        // Placement of the left text; vertically centred and left aligned unless a caller
        // changes it.
        public StringFormat stringFormat = new StringFormat();

        // Separates the lines of one item's text.
        protected const string Delimiter = "!@~";

        public List<object> Items = new List<object>()
        {

        };

        // The right side strings to be rendered
        public List<string> ItemsRight = new List<string>()
        {

        };

        public DefaultListHandler()
        {
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.LineAlignment = StringAlignment.Center;
        }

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

        /// <summary>
        /// Sizes every row from the line count of the first item, so all entries are expected to
        /// have the same number of lines: 3 lines with FontBoldHeight 12 give 12 * 3 + 8 = 44. A
        /// single-line list gets the default height of 20.
        /// </summary>
        public int CalcItemHeight()
        {
            int retval = ItemHeightDefault;
            if (Items.Count > 0)
            {
                int numlines = SplitLines(Items[0]).Length;
                if (numlines > 1)
                    retval = Constants.FontBoldHeight * numlines + 8;
            }

            ItemHeight = retval;
            return retval;
        }

        protected string[] SplitLines(object item)
        {
            return Regex.Split(item.ToString(), Delimiter);
        }

        public object SelectedItem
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

        public object GetSelectedItem()
        {
            return SelectedItem;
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
            object item = Items[ndx];
            if (item == null)
            {
                return;
            }

            // A row has a right string only where ItemsRight reaches it.
            string szBufferRight = null;
            if (ndx < ItemsRight.Count)
            {
                szBufferRight = ItemsRight[ndx];
            }

            Font font = null;
            font = UseBoldFont ? Constants.FontBold : Constants.FontNormal;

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

            // Right string is drawn in the full row less 5 pixels of right padding.
            rectBuffer.Width -= 5;
            if (szBufferRight != null)
            {
                // Draw the "Right" string
                sf.Alignment = StringAlignment.Far;
                sf.LineAlignment = StringAlignment.Center;

                g.DrawString(szBufferRight, font, Constants.BlackBrush, rectBuffer, sf);
            }

            // Draw the Left string
            rectBuffer.X += 5;
            // Left string area is shifted 5 right and narrowed by both paddings plus the widest
            // right string; with a 240 wide row and a 60 pixel right maximum, the left text gets
            // 240 - 10 - 60 = 170 pixels.
            rectBuffer.Width -= 10 + CalcMaxWidthRight(g, font);

            string[] lines = SplitLines(item);
            if (lines.Length == 1)
            {
                g.DrawString(lines[0], font, Constants.BlackBrush, rectBuffer, stringFormat);
            }
            else
            {
                // Several lines stack from the top of the row, each FontNormalHeight tall; the
                // first one is bold.
                Rectangle rcLine = new Rectangle(rectBuffer.X, rectBuffer.Y, rectBuffer.Width, 0);
                Font curFont = Constants.FontBold;
                for (int i = 0; i < lines.Length; i++)
                {
                    rcLine = new Rectangle(rcLine.Left, rcLine.Bottom, rcLine.Width, Constants.FontNormalHeight);
                    g.DrawString(lines[i], curFont, Constants.BlackBrush, rcLine, stringFormat);
                    curFont = Constants.FontNormal;
                }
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
