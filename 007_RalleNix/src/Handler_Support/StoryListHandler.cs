/*
 * Drives a RenderedListControl that lists the story titles of one category. Each row shows the
 * category icon and a title that stays bold until the story is read. The handler holds the
 * selected Index and the row height, and the control asks it for the item count, row size and
 * selected item and calls DrawItem for each row. Row height comes from the icon height and from
 * how many lines the longest title needs, so CategoryItem should be set before Stories for the
 * icon to count. Key moves and taps change Index, which stays within the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Interfaces;
using RalleNix.Controls;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace RalleNix.Handler_Support
{
    public class StoryListHandler : ISupportRenderedList, ISupportTabbing
    {
        protected RenderedListControl RenderedList = null;
        protected CategoryItem categoryItem = null;
        protected Image imgCategory = null;

        /// <summary>
        /// The selected row, zero-based; it is reset to 0 when the category changes or Reset is
        /// called.
        /// </summary>
        protected int Index = 0;

        public CategoryItem CategoryItem
        {
            get
            {
                return categoryItem;
            }
            set
            {
                // Only a different CategoryID reloads anything, so assigning the same category
                // again keeps the selection and the icon.
                if (categoryItem == null || categoryItem.CategoryID != value.CategoryID)
                {
                    categoryItem = value;
                    Index = 0;

                    // Falls back to the small icon when no large one loads; with neither, rows get
                    // no icon and no text offset.
                    imgCategory = Utility.LoadImage(categoryItem.LargeIconName);

                    if (imgCategory == null)
                    {
                        imgCategory = Utility.LoadImage(categoryItem.SmallIconName);
                    }

                    if (imgCategory != null)
                    {
                        ItemSize = Math.Max(imgCategory.Height, ItemSize);

                        // The two extra pixels are skipped on a 320x240 screen, where
                        // Configuration.UseMotoQLogic is true.
                        if (!Configuration.UseMotoQLogic)
                        {
                            ItemSize += 2;
                        }
                    }
                }
            }
        }

        public List<NewsItem> Stories
        {
            get
            {
                return _Stories;
            }
            set
            {
                _Stories = value;
                CalcItemSize();
            }
        }

        public int LastType = -1; // hack
        public List<NewsItem> _Stories = new List<NewsItem>();




        protected int ItemSize = 24;


        public StoryListHandler(Control rlControl)
        {
            RenderedList = rlControl as RenderedListControl;
        }

         public void Reset()
        {
            Index = 0;
        }

        

        /// <summary>
        /// Picks the longest title by character count after removing newlines and trimming. It then
        /// measures how many lines that title wraps to in the usable width: the control width, less
        /// the icon width plus 7, and less 20 more when the list scrolls. With a bold font height
        /// of 12, two lines and a 32-pixel icon, ItemSize is max(32, 24) plus 2, which is 34.
        /// </summary>
        protected void CalcItemSize()
        {
            if (_Stories != null)
            {
                string strLongest = string.Empty;

                int iNumItems = _Stories.Count;

                for (int ndx = 0; ndx < iNumItems; ndx ++)
                {
                    NewsItem item = _Stories[ndx];
                    if (item != null)
                    {
                        string strCompare = item.Title.Replace("\n", string.Empty);
                        strCompare = strCompare.Trim();

                        if (strCompare != string.Empty &&
                            strCompare.Length > strLongest.Length)
                        {
                            strLongest = strCompare;
                        }
                    }
                }

                Graphics tempGraphics = RenderedList.CreateGraphics();

                int col_width = RenderedList.Width;

                if (imgCategory != null)
                {
                    col_width -= imgCategory.Width + 7;
                }
                if (RenderedList.SupportScrolling)
                {
                    col_width -= 20;
                }

                int iNumLines = Utility.CalcLinesRequiredForString(tempGraphics, Constants.FontBold, strLongest, col_width);

                ItemSize = Math.Max((imgCategory != null) ? imgCategory.Height : 0, Constants.FontBoldHeight * iNumLines);

                if (!Configuration.UseMotoQLogic)
                {
                    ItemSize += 2;
                }

                tempGraphics.Dispose();
            }
        }


        #region ISupportRenderedList Implementation

        public int GetSelectedIndex()
        {
            return Index;
        }

        public void SetSelectedItem(NewsItem story)
        {
            if (story == null) return;

            for (int ndx = 0; ndx < Stories.Count; ndx++)
            {
                NewsItem curr = Stories[ndx];
                if (curr.Equals(story))
                {
                    Index = ndx;
                    break;
                }
            }

            
        }

        public object GetSelectedItem()
        {
            if (Index >= 0 && Index < Stories.Count)
            {
                NewsItem item = Stories[Index];
                return item;
            }
            else
            {
                return null;
            }
        }
        public int GetNumItems()
        {
            return Stories.Count;
        }

        public int GetItemSize()
        {
            // The unscaled row height is scaled by the vertical DPI factor, so at 192 DPI a size
            // of 34 becomes 68.
            return Configuration.ScaleY(ItemSize);
        }

        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            NewsItem item = Stories[ndx];
            if (item == null) return;

            Font fontStory = null;

            if (item.ReadStory)
            {
                fontStory = Constants.FontNormal;
            }
            else
            {
                fontStory = Constants.FontBold;
            }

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


            int ndxOffset = 0;

            if (imgCategory != null)
            {
                ndxOffset = imgCategory.Width;
                
                // Centers the icon vertically in the scaled row. The icon is drawn at x 2, while
                // the text starts the icon width plus 5 pixels into the row.
                int ndxCategoryY = rc.Y + ((GetItemSize() - imgCategory.Height) / 2);

                Utility.DrawImageTransparent(g, imgCategory, 2, ndxCategoryY);
            }

            StringFormat sf = new StringFormat();

            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;

            rc.X += ndxOffset + 5;
            rc.Width -= (ndxOffset + 5);

            string strText = item.Title.Trim();

            strText = strText.Replace("\n", string.Empty);

            // A title that wraps is aligned to the top so its first line is not pushed above the
            // row; a single line stays vertically centered.
            if (Utility.CalcLinesRequiredForString(g, fontStory, strText, rc.Width) > 1)
            {
                sf.LineAlignment = StringAlignment.Near;
            }

            g.DrawString(strText, fontStory, Constants.BlackBrush, rc, sf);

            // A separator is drawn along the last pixel row of each item.
            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }


        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }


        /// <summary>
        /// At the last row this returns false and leaves Index unchanged; MoveUp does the same at
        /// row 0.
        /// </summary>
        public bool MoveDown()
        {
            if (Index < GetNumItems() - 1)
            {
                Index++;
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool MoveUp()
        {
            if (Index > 0)
            {
                Index--;
               
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool MoveLeft(bool bRocker)
        {
            return false;
        }

        public bool MoveRight(bool bRocker)
        {
            return false;
        }

        /// <summary>
        /// Left, right and activation are not handled by this list and report false.
        /// </summary>
        public bool Action()
        {
            return false;
        }

        #endregion

        #region ISupportTabbing Implementation
        public bool SetFocus()
        {
            return true;
        }
        public bool LoseFocus()
        {
            return true;
        }

        #endregion

        public void MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Maps the tap to a row by integer division: Y 80 with rows of 34 gives row 2. Taps
            // below the last row leave the selection unchanged.
            int index = e.Y / GetItemSize();

            if (index >= GetNumItems())
            {
                return;
            }

            if (index != Index)
            {
                Index = index;
                
            }
        }


    }
}
