/*
 * Holds and draws a list of checkable rows for a control that renders lists and moves focus
 * between them. Each item string can hold several text lines split by Delimiter, and
 * CheckStateItems holds the checked flag for the item at the same position in Items. The hosting
 * control calls GetItemSize and DrawItem for each row, and calls MoveUp, MoveDown and MouseDown to
 * change Index. CalcItemHeight sets the row height from the first item, so it should be called
 * after Items is filled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RalleNix.Interfaces;
using System.Drawing;
using RalleNix.Miscellaneous;
using System.Text.RegularExpressions;

namespace RalleNix.Handler_Support
{
    public class CheckListHandler : ISupportRenderedList, ISupportTabbing
    {
        #region Members and Constructors

        public const int ItemHeightDefault = 20;
        public int ItemHeight = ItemHeightDefault;

        public List<string>         Items = new List<string>();
        /// <summary>
        /// Index is the selected row. It is not kept in range when Items changes, which is why
        /// SelectedItem returns null for an out-of-range index.
        /// </summary>
        public int                  Index = 0;
        public string SelectedItem { get { if (this.Index >= Items.Count) return null; return Items[this.Index]; } }

        /// <summary>
        /// A single-character delimiter is split literally. A longer one is passed to Regex.Split,
        /// so it is read as a regular expression.
        /// </summary>
        public string               Delimiter = "!@~";
        public List<string>         RightItems;
        public List<bool>           CheckStateItems = new List<bool>();

        protected Image imgCheckOn, imgCheckOff;

        public CheckListHandler()
        {
            imgCheckOn = Miscellaneous.Utility.LoadImage("ExpressResources.Shared.check_on.png");
            imgCheckOff = Miscellaneous.Utility.LoadImage("ExpressResources.Shared.check_off.png");
        }

        #endregion

        #region Support Functions

        /// <summary>
        /// Only Items[0] is measured, so every row gets the same height. With n &gt; 1 parts the
        /// height is FontBoldHeight * n + 8; for example, 3 parts at a bold height of 14 give 50.
        /// One part, or an empty list, gives 20.
        /// </summary>
        public int CalcItemHeight()
        {
            int retval = 0;
            if (Items.Count > 0)
            {
                string s = Items[0];
                string[] parts = null;
                if (Delimiter.Length == 1)
                    parts = s.Split(new char[] { Delimiter[0] });
                else
                    parts = Regex.Split(s, Delimiter);

                if (parts.GetUpperBound(0) > 0)
                {
                    int numlines = parts.GetUpperBound(0) + 1;
                    retval = Constants.FontBoldHeight * numlines + 8;
                }
                else
                    retval = ItemHeightDefault;
            }
            else
                retval = ItemHeightDefault;

            ItemHeight = retval;
            return retval;
        }

        public void ToggleItemCheck(int ndx)
        {
            // Indexes outside CheckStateItems are ignored.
            if (ndx >= 0 && ndx < CheckStateItems.Count)
            {
                CheckStateItems[ndx] = !CheckStateItems[ndx];
            }
        }
        public void UncheckAllItems()
        {
            for (int i = 0; i < CheckStateItems.Count; i++)
            {
                CheckStateItems[i] = false;
            }
        }

        #region ISupportRenderedList Members

        public int GetSelectedIndex()
        {
            return this.Index;
        }

        /// <summary>
        /// This returns the index, boxed, not the item string.
        /// </summary>
        public object GetSelectedItem()
        {
            return this.Index;
        }

        public int GetNumItems()
        {
            return Items.Count;
        }

        public int GetItemSize()
        {
            // ItemHeight is in unscaled units and is scaled to the screen here. MouseDown divides
            // by this same value.
            return (Configuration.ScaleY(ItemHeight));
        }

        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            string s = Items[ndx];
            if (s == null)
                return;

            string[] parts = null;
            if (Delimiter.Length == 1)
                parts = s.Split(new char[] { Delimiter[0] });
            else
                parts = Regex.Split(s, Delimiter);

            // CheckStateItems must have an entry for every drawn index, or this read throws.
            bool bChecked = CheckStateItems[ndx];

            if (ndx == this.Index)
            {
                if (controlHasFocus)
                    g.FillRectangle(Constants.ShadingBrush, rc);
                else
                    g.FillRectangle(Constants.InactiveShadingBrush, rc);
            }

            StringFormat sf = new StringFormat();

            bool bTwoLines = parts.GetUpperBound(0) > 0;

            int imgTop = 0;
            // Multi-line rows put the check box near the top, while single-line rows centre it
            // vertically.
            if (bTwoLines)
                imgTop = rc.Y + 2;
            else
                imgTop = rc.Y + (rc.Height / 2 - imgCheckOff.Height / 2);

            rc.X += 2;
            g.DrawImage(bChecked ? imgCheckOn : imgCheckOff, rc.X, imgTop);

            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;
            rc.X += imgCheckOff.Width + 5;

            // The zero height makes the first line start at rc.Y, and each loop pass then stacks
            // the next line under the previous one.
            Rectangle rcLine = new Rectangle(rc.X, rc.Y, rc.Width, 0);
            Font curFont = Constants.FontNormal;
            int lineheight = rc.Height;
            // In multi-line rows, the first line is bold and each line is one normal font height
            // tall. A single line fills the whole row height.
            if (bTwoLines)
            {
                lineheight = Constants.FontNormalHeight;
                curFont = Constants.FontBold;
            }
            for (int i = 0; i <= parts.GetUpperBound(0); i++)
            {
                rcLine = new Rectangle(rcLine.Left, rcLine.Bottom, rcLine.Width, lineheight);
                g.DrawString(parts[i], curFont, Constants.BlackBrush, rcLine, sf);
                // Only the first line can be bold; every later line is normal.
                curFont = Constants.FontNormal;
            }

            // Separator line
            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }

        #endregion

        #region ISupportTabbing Members

        public bool HandleKey(KeyEventArgs e)
        {
            // Returning false tells the caller this handler does not use the key.
            return false;
        }

        public bool MoveDown()
        {
            // Returns false at the last row, so the caller can handle reaching the end.
            if (Index < GetNumItems() - 1)
            {
                this.Index++;
                return true;
            }
            return false;
        }
        
        public bool MoveUp()
        {
            if (Index > 0)
            {
                this.Index--;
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

        public void MouseDown(object sender, MouseEventArgs e)
        {
            // Row = Y / scaled row height; for example, Y = 45 with a height of 20 gives row 2. No
            // scroll offset is applied, so Y must be relative to the first row.
            int row = e.Y / GetItemSize();

            if (row >= GetNumItems())
                return;
            if (row != Index)
                Index = row;
        }

        #endregion
    }
}
