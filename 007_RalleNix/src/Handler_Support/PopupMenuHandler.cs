/*
 * Keeps a list of popup menu entries and one selected position, draws each entry into a row that a
 * list-drawing control supplies, and moves or fires the selection in response to keys and taps.
 * Entries are stored as objects and shown through ToString. An entry whose text equals the
 * Separator marker is drawn as a horizontal line instead of text. The drawing side reads
 * GetNumItems and GetItemSize and calls DrawItem per row, while MoveUp, MoveDown, MouseDown and
 * Action all read or change the shared Index. Action raises MenuItemClicked with the selected
 * entry's text and position.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Handler_Support
{
    public class PopupMenuHandler : ISupportRenderedList, ISupportTabbing
    {
        /// <summary>
        /// Marker text: an item whose ToString equals this is drawn as a line, and MoveUp and
        /// MoveDown step over it.
        /// </summary>
        public static string Separator = "<<SEPARATOR>>";

        #region ISupportRenderedList Members

        public event MenuItemClicked MenuItemClicked;
        /// <summary>
        /// Raises MenuItemClicked only when a handler is attached; Action is the caller in this
        /// class.
        /// </summary>
        public virtual void OnMenuItemClicked(MenuEventArgs e)
        {
            if (MenuItemClicked != null)
                MenuItemClicked(this, e);
        }


        protected List<Object> Items = new List<Object>();
        /// <summary>
        /// Position of the selected entry. Reset sets it back to 0 and keeps the items, while Clear
        /// sets it to 0 and drops them.
        /// </summary>
        protected int Index = 0;
        /// <summary>
        /// Row height before scaling; GetItemSize passes it through Configuration.ScaleY, and
        /// MouseDown divides tap positions by that scaled value.
        /// </summary>
        private int _ItemHeight = 17;

        public int ItemHeight
        {
            get
            {
                return _ItemHeight; 
            }
            set
            {
                _ItemHeight = value;
            }
        }

        /// <summary>
        /// When true, DrawItem adds a one-pixel line along the bottom of every row, separators
        /// included.
        /// </summary>
        public bool DrawItemSeparators = true;

        public void Reset()
        {
            Index = 0;
        }

        public void Clear()
        {
            Items.Clear();
            Index = 0;
        }

        public void AddItem(object item)
        {
            Items.Add(item);
        }

        public int GetSelectedIndex()
        {
            return Index;
        }
        public Object GetSelectedItem()
        {
            // Returns null instead of throwing when the list is empty or Index is outside it.
            if(Index >= 0 && Index < Items.Count)
                return Items[Index];
            return null;
        }

        public int GetNumItems()
        {
            return Items.Count;
        }

        public int GetItemSize()
        {
            return Configuration.ScaleY(_ItemHeight);
        }

        /// <summary>
        /// Shades the row if it is the selected one, then draws either the entry's text or, for the
        /// Separator marker, a line across the row's vertical middle; ndx must be a valid item
        /// index.
        /// </summary>
        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            string text = Items[ndx].ToString();
            if (text == null)
                return;

            Font font = null;
            font = Constants.FontNormal;

            if (ndx == Index)
            {
                //On our controls, the focus is always on except for the diagnostic
                //console view.
                if (controlHasFocus)
                    g.FillRectangle(Constants.ShadingBrush, rc);
                else
                    g.FillRectangle(Constants.InactiveShadingBrush, rc);
            }
            StringFormat fmt = new StringFormat();
            fmt.Alignment = StringAlignment.Near;
            fmt.LineAlignment = StringAlignment.Center;
            // Moves the text 5 pixels in from the row's left edge; the shading above has already
            // used the unshifted rectangle, and the lines below start at x 0 regardless.
            rc.X += 5;
            if (text.Equals(Separator))
                g.DrawLine(Constants.SeparatorLinePen, 0, rc.Top + rc.Height / 2, rc.Right, rc.Top + rc.Height / 2);
            else
                g.DrawString(text, font, Constants.BlackBrush, rc, fmt);
            if (this.DrawItemSeparators)
                g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }
        #endregion
        #region ISupportTabbing Members

        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Steps one row down and, if that row is a separator, one more so the selection does not
        /// rest on it. With A, separator, B and Index 0, Index goes to 1, then 2. At the last item
        /// nothing moves, and the key always counts as handled.
        /// </summary>
        public bool MoveDown()
        {
            if (Index < GetNumItems() - 1)
            {
                Index++;
                string text = Items[Index].ToString();
                if (text.Equals(Separator))
                    Index++;
            }
            return true;
        }

        /// <summary>
        /// Mirror of MoveDown: with A, separator, B and Index 2, Index goes to 1, then 0; at the
        /// first item nothing moves.
        /// </summary>
        public bool MoveUp()
        {
            if (Index > 0)
            {
                Index--;
                string text = Items[Index].ToString();
                if (text.Equals(Separator))
                    Index--;
            }
            return true;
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
        /// Reports the selected entry's text and position through MenuItemClicked, then returns
        /// false.
        /// </summary>
        public bool Action()
        {
            OnMenuItemClicked(new MenuEventArgs(Items[Index].ToString(), Index));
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
            // Converts the tap's y offset to a row. With a scaled row height of 17, y = 40 gives
            // row 2. Taps below the last row leave the selection unchanged.
            int ndx = e.Y / GetItemSize();
            if (ndx >= GetNumItems())
                return;
            if (ndx != Index)
                Index = ndx;
        }
        #endregion
    }
}
