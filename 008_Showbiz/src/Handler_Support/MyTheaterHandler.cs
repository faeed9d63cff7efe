/*
 * Shows the user's saved theaters from the shared settings dictionary as a rendered list, with a
 * selection index that keys and mouse clicks move. An item is found by position, by enumerating
 * the dictionary's Values, so Index refers to enumeration order and not to a key. DrawItem pulls
 * Index back into range if the dictionary has shrunk, and the selection shading depends on whether
 * the list has focus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Interfaces;
using RalleNix.Data;
using Showbiz.Data;
using RalleNix.Miscellaneous;

namespace Showbiz.Handler_Support
{
    public class MyTheaterHandler : ISupportRenderedList, ISupportTabbing
    {
        /// <summary>
        /// Starts at 0. MoveUp and MoveDown keep it within 0 to count-1, but removed theaters can
        /// leave it past the end until DrawItem clamps it.
        /// </summary>
        int Index;

        public MyTheaterHandler()
        {
        }

        #region ISupportRenderedList Members
        public int GetSelectedIndex() { return Index; }
        /// <summary>
        /// A linear walk to the Index-th value; an out-of-range Index gives null.
        /// </summary>
        public object GetSelectedItem()
        {
            if (Index >= 0 && Index < ShowbizSettings.Instance.MyTheaters.Count)
            {
                int x = 0;
                foreach (ShowbizTheater T in ShowbizSettings.Instance.MyTheaters.Values)
                {
                    if (x == Index) { return T; }
                    x++;
                }
            }
            return null;
        }
        public int GetNumItems() { return ShowbizSettings.Instance.MyTheaters.Count; }
        public int GetItemSize() { return Configuration.ScaleY(55); }
        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            // A row number past the end leaves itm null, so nothing is drawn for that row.
            ShowbizTheater itm = null;
            int x = 0;
            foreach (ShowbizTheater T in ShowbizSettings.Instance.MyTheaters.Values)
            {
                if (x == ndx) { itm = T; break; }
                x++;
            }
            if (itm == null) { return; }

            // For example, with Index 4 and only 2 theaters left, Index becomes 1 before shading
            // is decided.
            if (Index >= ShowbizSettings.Instance.MyTheaters.Count) { Index = ShowbizSettings.Instance.MyTheaters.Count - 1; }
            if (ndx == Index)
            {
                if (controlHasFocus) { g.FillRectangle(Constants.ShadingBrush, rc); }
                else { g.FillRectangle(Constants.InactiveShadingBrush, rc); }
            }

            StringFormat format = new StringFormat();
            format.FormatFlags = StringFormatFlags.NoWrap;
            // Text starts 5 pixels in, and each following line is placed one normal-font height
            // lower.
            Rectangle rcText = rc;
            rcText.X += 5;
            g.DrawString(itm.Name, Constants.FontBold, Constants.BlackBrush, rcText, format);
            int iHeight = Constants.FontNormalHeight;
            rcText.Y += iHeight;
            g.DrawString(itm.Location, Constants.FontNormal, Constants.BlackBrush, rcText, format);
            rcText.Y += iHeight;
            g.DrawString(itm.City + ", " + itm.State, Constants.FontNormal, Constants.BlackBrush, rcText, format);
            rcText.Y += iHeight;
            g.DrawString(itm.MovieLine, Constants.FontNormal, Constants.BlackBrush, rcText, format);
            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }
        #endregion

        #region ISupportTabbing Members
        public bool HandleKey(KeyEventArgs e) { return false; }

        /// <summary>
        /// With 3 theaters, Index stops at 2 and a further call returns false so the caller can
        /// move focus.
        /// </summary>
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

        public bool MoveLeft(bool bRocker) { return false; }

        public bool MoveRight(bool bRocker) { return false; }

        public bool Action() { return false; }

        public bool SetFocus() { return true; }

        public bool LoseFocus() { return true; }
        #endregion

        /// <summary>
        /// The row is the click height divided by the row height, so a Y of 120 with 55-pixel rows
        /// picks row 2. Clicks below the last row are ignored.
        /// </summary>
        public void MouseDown(object sender, MouseEventArgs e)
        {
            int item = e.Y / GetItemSize();
            if (item >= GetNumItems()) { return; }
            if (item != Index) { Index = item; }
        }
    }
}
