using System;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls
{
    /// <summary>
    /// Owner-drawn list. The handler (ISupportRenderedList) holds the items and the selection and
    /// draws each row; this control lays the rows out one under the other, scrolls them, and turns
    /// keys and taps into handler calls and list events. Rows are GetItemSize() tall, and the
    /// handler's MouseDown gets the tap in list coordinates, that is with the scrolled-off part
    /// added back, so row = e.Y / GetItemSize().
    /// </summary>
    public class RenderedListControl : UserControl, ISupportTabbing
    {
        #region Events
        public event ListItemSelected ListItemSelected;
        protected virtual void OnListItemSelected(RenderedListEventArgs e)
        {
            if (ListItemSelected != null)
            {
                ListItemSelected(this, e);
            }
        }

        public event ListItemChanged ListItemChanged;
        protected virtual void OnListItemChanged(RenderedListEventArgs e)
        {
            if (ListItemChanged != null)
            {
                ListItemChanged(this, e);
            }
        }

        public event CustomFormChangeFocus CustomFormChangeFocus;
        protected virtual void OnCustomFormChangeFocus(CustomFormChangeFocusArgs e)
        {
            if (CustomFormChangeFocus != null)
            {
                CustomFormChangeFocus(this, e);
            }
        }
        #endregion

        protected ISupportRenderedList handler = null;
        protected DBGraphics memGraphics = new DBGraphics();
        protected bool ControlHasFocus = false;

        private bool _SupportScrolling = true;

        /// <summary>
        /// A popup menu: a tap chooses the row at once. In a plain list the first tap only moves
        /// the selection to the row (ListItemChanged), and a tap on the selected row chooses it.
        /// </summary>
        public bool MenuControl = false;

        // Row pressed by the pointer, or -1; and whether that row was already selected.
        private int pressedRow = -1;
        private bool pressedSelectedRow = false;

        public RenderedListControl()
        {
            this.AutoScroll = true;
        }

        public ISupportRenderedList SupportRenderedListHandler
        {
            get { return handler; }
            set
            {
                handler = value;
                UpdateScrollRange();
                Invalidate();
            }
        }

        /// <summary>
        /// Whether the list offers a scroll range for rows past its bottom edge. Handlers that lay
        /// out text leave room for the scroll bar when this is set.
        /// </summary>
        public bool SupportScrolling
        {
            get { return _SupportScrolling; }
            set
            {
                _SupportScrolling = value;
                UpdateScrollRange();
                Invalidate();
            }
        }

        #region Layout
        protected int GetItemSize()
        {
            int size = handler.GetItemSize();
            return size > 0 ? size : 1;
        }

        /// <summary>
        /// The scroll range is the height of all rows. It is set again whenever it may have
        /// changed, since the handler's items change without telling the control.
        /// </summary>
        protected void UpdateScrollRange()
        {
            Size range = Size.Empty;
            if (handler != null && _SupportScrolling)
            {
                range = new Size(0, handler.GetNumItems() * GetItemSize());
            }

            if (!AutoScrollMinSize.Equals(range))
            {
                AutoScrollMinSize = range;
            }
        }

        /// <summary>
        /// Row under a point given in client coordinates, or -1 below the last row.
        /// </summary>
        protected int RowFromPoint(int y)
        {
            int row = (y - AutoScrollPosition.Y) / GetItemSize();
            if (row < 0 || row >= handler.GetNumItems())
            {
                return -1;
            }

            return row;
        }

        /// <summary>
        /// Scrolls the least distance that brings the whole selected row into view: a row above
        /// the view comes to its top, a row below it to its bottom. Returns true when it scrolled.
        /// The list is repainted either way, so a caller that changed the selection sees it drawn.
        /// </summary>
        public bool EnsureSelectedItemVisible()
        {
            bool scrolled = false;

            if (handler != null)
            {
                UpdateScrollRange();

                int ndx = handler.GetSelectedIndex();
                if (ndx >= 0)
                {
                    int itemSize = GetItemSize();
                    int top = ndx * itemSize;
                    int scroll = -AutoScrollPosition.Y;
                    int newScroll = scroll;

                    if (top < scroll)
                    {
                        newScroll = top;
                    }
                    else if (top + itemSize > scroll + ClientRectangle.Height)
                    {
                        newScroll = top + itemSize - ClientRectangle.Height;
                    }

                    if (newScroll != scroll)
                    {
                        AutoScrollPosition = new Point(-AutoScrollPosition.X, newScroll);
                        scrolled = (-AutoScrollPosition.Y != scroll);
                    }
                }
            }

            Invalidate();
            return scrolled;
        }
        #endregion

        #region Painting
        /// <summary>
        /// Left empty: OnPaint fills the whole client area, and erasing first would flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
            Graphics g = e.Graphics;
            if (memGraphics.CanDoubleBuffer())
            {
                g = memGraphics.g;
            }

            g.FillRectangle(Constants.WhiteBrush, ClientRectangle);

            if (handler != null)
            {
                UpdateScrollRange();

                int itemSize = GetItemSize();
                int numItems = handler.GetNumItems();

                // Only the rows that reach into the view are drawn. Row rectangles are in client
                // coordinates, so a row scrolled partly off the top starts at a negative Y.
                int ndx = Math.Max(0, -AutoScrollPosition.Y / itemSize);
                for (; ndx < numItems; ndx++)
                {
                    Rectangle rc = new Rectangle(0, ndx * itemSize + AutoScrollPosition.Y, ClientRectangle.Width, itemSize);
                    if (rc.Top >= ClientRectangle.Bottom)
                    {
                        break;
                    }

                    handler.DrawItem(g, rc, ndx, ControlHasFocus);
                }
            }

            if (memGraphics.CanDoubleBuffer())
            {
                memGraphics.Render(e.Graphics);
            }
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }
        #endregion

        #region Pointer
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            pressedRow = -1;
            if (handler == null || handler.GetNumItems() == 0)
            {
                return;
            }

            // A tap on a list that does not have the focus asks the owner to give it the focus.
            if (!ControlHasFocus)
            {
                OnCustomFormChangeFocus(new CustomFormChangeFocusArgs(this));
            }

            int oldIndex = handler.GetSelectedIndex();
            pressedRow = RowFromPoint(e.Y);
            pressedSelectedRow = (pressedRow != -1 && pressedRow == oldIndex);

            handler.MouseDown(this, new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y - AutoScrollPosition.Y, e.Delta));

            Invalidate();
            if (handler.GetSelectedIndex() != oldIndex)
            {
                OnListItemChanged(new RenderedListEventArgs(handler.GetSelectedItem(), handler.GetSelectedIndex()));
            }
        }

        /// <summary>
        /// The row is chosen only when the press and the release fall on the same row, so sliding
        /// off a row cancels the tap. Choosing it does what Return does: the handler acts first (a
        /// check box toggles, an ad opens), and only when it does not is ListItemSelected raised.
        /// A list that the press itself hid (a showtimes row's theater name opens its details on
        /// the press) chooses nothing.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            int row = pressedRow;
            pressedRow = -1;
            if (handler == null || row == -1 || !Visible)
            {
                return;
            }

            if (RowFromPoint(e.Y) == row && handler.GetSelectedIndex() == row &&
                (MenuControl || pressedSelectedRow))
            {
                bool acted = handler.Action();
                Invalidate();
                if (!acted)
                {
                    OnListItemSelected(new RenderedListEventArgs(handler.GetSelectedItem(), row, new Point(e.X, e.Y)));
                }
            }
        }
        #endregion

        #region Keys
        /// <summary>
        /// The arrows and Enter belong to the list: the forms read them through KeyPreview and
        /// pass them to the active control, so they must not move the window focus instead.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.Return:
                    return true;
            }

            return base.IsInputKey(keyData);
        }
        #endregion

        #region ISupportTabbing Members
        /// <summary>
        /// Runs one handler move; a move repaints and scrolls the selection into view, and a new
        /// selected row raises ListItemChanged. Returns what the handler returned.
        /// </summary>
        protected bool Move(Func<bool> move)
        {
            if (handler == null)
            {
                return false;
            }

            int oldIndex = handler.GetSelectedIndex();
            bool ret = move();

            if (ret)
            {
                EnsureSelectedItemVisible();
            }

            if (handler.GetSelectedIndex() != oldIndex)
            {
                Invalidate();
                OnListItemChanged(new RenderedListEventArgs(handler.GetSelectedItem(), handler.GetSelectedIndex()));
            }

            return ret;
        }

        public bool MoveDown()
        {
            return Move(delegate { return handler.MoveDown(); });
        }

        public bool MoveUp()
        {
            return Move(delegate { return handler.MoveUp(); });
        }

        public bool MoveLeft(bool bRocker)
        {
            return Move(delegate { return handler.MoveLeft(bRocker); });
        }

        public bool MoveRight(bool bRocker)
        {
            return Move(delegate { return handler.MoveRight(bRocker); });
        }

        /// <summary>
        /// The handler acts first (an ad row, for instance); when it does not take the action,
        /// the selected row is chosen and ListItemSelected raised. Returns true when either
        /// happened, so the owner does not act on the same key again.
        /// </summary>
        public bool Action()
        {
            if (handler == null || handler.GetNumItems() == 0)
            {
                return false;
            }

            bool ret = handler.Action();
            Invalidate();

            if (!ret)
            {
                OnListItemSelected(new RenderedListEventArgs(handler.GetSelectedItem(), handler.GetSelectedIndex()));
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Focus belongs to the list; the handler is not asked (several handlers throw "not
        /// implemented" from their SetFocus and LoseFocus).
        /// </summary>
        public bool SetFocus()
        {
            ControlHasFocus = true;
            Invalidate();

            return true;
        }

        public bool LoseFocus()
        {
            ControlHasFocus = false;
            Invalidate();

            return true;
        }

        public bool HandleKey(KeyEventArgs e)
        {
            if (handler == null)
            {
                return false;
            }

            bool ret = handler.HandleKey(e);
            if (ret)
            {
                Invalidate();
            }

            return ret;
        }
        #endregion

        /// <summary>
        /// The drawing buffer is freed on every dispose path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (memGraphics != null)
            {
                memGraphics.Dispose();
                memGraphics = null;
            }

            base.Dispose(disposing);
        }
    }
}
