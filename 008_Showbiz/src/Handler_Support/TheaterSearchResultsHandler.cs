/*
 * Shows theater search results with a checkbox on each row. ApplySearchResults copies the checked
 * theaters into the saved theaters and skips IDs already saved, so an existing entry is kept.
 * Initialize must run with the results before drawing, because it builds CheckStateItems, which
 * runs in step with Items. DrawItem and ToggleItemCheck index both lists by row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Interfaces;
using RalleNix.Data;
using Showbiz.Data;
using RalleNix.Miscellaneous;

namespace Showbiz.Handler_Support
{
    public class TheaterSearchResultsHandler : ISupportRenderedList, ISupportTabbing
    {
        /// <summary>
        /// Items and CheckStateItems share positions: entry n of CheckStateItems is the check state
        /// of theater n.
        /// </summary>
        List<ShowbizTheater> Items = new List<ShowbizTheater>();
        int Index;
        List<bool> CheckStateItems = new List<bool>();
        protected Image imgCheckOn;
        protected Image imgCheckOff;


        public TheaterSearchResultsHandler()
        {
            // Both images are loaded once here; the unchecked image's size is used for layout in
            // either state.
            imgCheckOn = Utility.LoadImage("ExpressResources.Shared.check_on.png");
            imgCheckOff = Utility.LoadImage("ExpressResources.Shared.check_off.png");
        }

        /// <summary>
        /// Keeps the list reference it is given, resets the selection, and starts every row
        /// unchecked; 3 results give three false entries.
        /// </summary>
        public void Initialize(List<ShowbizTheater> list)
        {
            Items = list;
            Index = 0;
            CheckStateItems.Clear();
            foreach (ShowbizTheater M in Items) { CheckStateItems.Add(false); }
        }

        /// <summary>
        /// An index outside the list is ignored, and toggling a row twice restores it.
        /// </summary>
        public void ToggleItemCheck(int ndx) { if (ndx >= 0 && ndx < CheckStateItems.Count) { CheckStateItems[ndx] = !CheckStateItems[ndx]; } }

        public void ApplySearchResults()
        {
            for (int x = 0; x < CheckStateItems.Count; x++)
            {
                if (CheckStateItems[x])
                {
                    ShowbizTheater itm = Items[x];
                    if (!ShowbizSettings.Instance.MyTheaters.ContainsKey(itm.ID))
                    {
                        ShowbizSettings.Instance.MyTheaters.Add(itm.ID, itm);
                    }
                }
            }
        }

        #region ISupportRenderedList Members
        public int GetSelectedIndex() { return Index; }
        public object GetSelectedItem() { if (Index >= 0 && Index < Items.Count) { return Items[Index]; } else { return null; } }
        public int GetNumItems() { return Items.Count; }
        public int GetItemSize() { return Configuration.ScaleY(55); }
        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            // ndx must be a valid position in both Items and CheckStateItems.
            ShowbizTheater itm = Items[ndx];
            if (itm == null) { return; }
            bool bIsCheckedITem = CheckStateItems[ndx];
            if (ndx == Index)
            {
                if (controlHasFocus) { g.FillRectangle(Constants.ShadingBrush, rc); }
                else { g.FillRectangle(Constants.InactiveShadingBrush, rc); }
            }

            StringFormat format = new StringFormat();
            // Centers the checkbox vertically. A 55-pixel row and a 16-pixel image give 27 - 8 =
            // 19, so the image is drawn 19 pixels below the row top.
            int iTop = rc.Y + ((rc.Height / 2) - (imgCheckOff.Height / 2));
            rc.X += 2;
            g.DrawImage(bIsCheckedITem ? imgCheckOn : imgCheckOff, rc.X, iTop);

            format.FormatFlags = StringFormatFlags.NoWrap;
            Rectangle rcText = rc;
            // Text starts after the checkbox width plus 5 pixels, counted from rc.X, which has
            // already moved 2 pixels.
            rcText.X += imgCheckOff.Width + 5;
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
        /// Same row mapping as the saved-theater list. A click only moves the selection and does
        /// not toggle the check.
        /// </summary>
        public void MouseDown(object sender, MouseEventArgs e)
        {
            int item = e.Y / GetItemSize();
            if (item >= GetNumItems()) { return; }
            if (item != Index) { Index = item; }
        }
    }
}
