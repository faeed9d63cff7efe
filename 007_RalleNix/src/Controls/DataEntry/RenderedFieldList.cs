using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Handler_Support;
using RalleNix.Miscellaneous;
using RalleNix.Data;

namespace RalleNix.Controls.DataEntry
{
    /// <summary>
    /// A text field with a drop-down arrow on its right; the arrow opens a popup list of earlier
    /// entries for this field name plus any extra menu items.
    /// </summary>
    public class RenderedFieldList : RenderedField
    {
        /// <summary>
        /// Shared by every instance and loaded once by the first constructor; if the load yields
        /// null, no arrow is drawn and the field behaves as a plain edit field.
        /// </summary>
        static Image imgArrow = null;
        Rectangle rcDropArrow = Rectangle.Empty;
        bool ArrowSelected = false;

        List<string> HistoricalItems = new List<string>();
        /// <summary>
        /// Extra entries shown below the history after a separator; ShowHistory iterates them as
        /// strings, so a non-string item throws an InvalidCastException there.
        /// </summary>
        List<object> OtherItems = new List<object>();

        // RenderedListControl containing history items
        RenderedListControl rlHistory = null;

        public RenderedFieldList(string fieldName, string strFieldValue, int nFieldValue, string strFieldLabel)
            : base(RenderedBase.FieldType.typeEditList, fieldName, strFieldValue, nFieldValue, strFieldLabel)
        {
            // Get our bitmap
            if (imgArrow == null)
                imgArrow = Utility.LoadImage("ExpressResources.Shared.arrow.png");
        }

        public RenderedFieldList(string fieldName, string strFieldValue, int nFieldValue, string strFieldLabel, StringAlignment alignLabel)
            : base(RenderedBase.FieldType.typeEditList, fieldName, strFieldValue, nFieldValue, strFieldLabel, alignLabel)
        {
            // Get our bitmap
            if (imgArrow == null)
                imgArrow = Utility.LoadImage("ExpressResources.Shared.arrow.png");
        }

        #region RenderedListItemSelected
        public event RenderedListItemSelected RenderedListItemSelected;
        protected virtual void OnRenderedListItemSelected(RenderedListEventArgs e)
        {
            if (RenderedListItemSelected != null)
                RenderedListItemSelected(this, e);
        }
        #endregion

        #region RenderedListHistoryText
        public event RenderedListHistoryText RenderedListHistoryText;
        protected virtual void OnRenderedListHistoryText(RenderedListHistoryTextEventArgs e)
        {
            if (RenderedListHistoryText != null)
                RenderedListHistoryText(this, e);
        }
        #endregion

        #region RenderedListPrepareForm
        public event RenderedListPrepareForm RenderedListPrepareForm;
        protected virtual void OnRenderedListPrepareForm(RenderedListPrepareFormEventArgs e)
        {
            if (RenderedListPrepareForm != null)
                RenderedListPrepareForm(this, e);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Stores the current value in the shared cache under this field's name; count is passed
        /// through to the cache as its limit.
        /// </summary>
        public void AppendHistory(int count)
        {
            string currFieldValue = base.StrFieldValue;

            // If the field value is empty, it should *never* be added to the
            // history.  This only happens when a CE of a cascading field resets
            // it without calling ClearHistory(), which is a convenience function
            // to call for situations like that.
            if (currFieldValue.Equals(string.Empty))
                return;

            RenderedFieldCache.Instance.AppendHistory(base.Name, currFieldValue, count);
        }

        public void ClearHistory()
        {
            RenderedFieldCache.Instance.ClearHistory(base.Name);
        }
        #endregion

        public void AddMenuItem(object item)
        {
            OtherItems.Add(item);
        }

        /// <summary>
        /// Draws the arrow at the right edge, then lets the base draw the field in the narrowed
        /// bounds, so the field text cannot run under the arrow.
        /// </summary>
        public override void Draw(Graphics g, Rectangle rcBounds, bool selected, bool formHasFocus)
        {
            // What is our drop down box supposed to look like?
            if (imgArrow != null)
            {
                rcDropArrow = rcBounds;
                rcDropArrow.X = rcBounds.Right - imgArrow.Width - 2;
                // Centres the arrow vertically in the row, then shifts it 4 pixels down; for a
                // 20-high row and an 8-high image, Y = Top + 10 - 4 + 4 = Top + 10.
                rcDropArrow.Y = rcBounds.Top + (rcDropArrow.Height / 2) - (imgArrow.Height / 2) + 4;
                rcDropArrow.Width = imgArrow.Width;
                rcDropArrow.Height = imgArrow.Height;

                // Draw the arrow first
                g.DrawImage(imgArrow, rcDropArrow.X, rcDropArrow.Y);

                // Push back the width
                rcBounds.Width -= rcDropArrow.Width;

                if (ArrowSelected)
                {
                    g.DrawRectangle(Constants.ShadingPen, rcDropArrow);
                    // With the arrow highlighted, the field itself is drawn unselected so that
                    // only one of the two looks focused.
                    selected = false;
                }
            }

            base.Draw(g, rcBounds, selected, formHasFocus);

            // Allow for the arrow rect
            RCBounds = Rectangle.Union(RCBounds, rcDropArrow);
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            if (rcDropArrow.Contains(p))
            {
                ArrowSelected = true;

                // Stop processing form mouse events at the parent level
                inMouseDown = true;

                // Refresh the display
                this.InvalidateContainer();
            }
            else
            {
                base.OnMouseDown(sender, e);
                ArrowSelected = false;
            }
        }

        /// <summary>
        /// Outside edit mode, left closes an open list, reporting index -1 as "nothing chosen", and
        /// moves the highlight from the arrow back to the field.
        /// </summary>
        public override bool MoveLeft(bool bRocker)
        {
            // We're doing our own thing so don't let the form handle it
            if (!EditMode)
            {
                if (rlHistory != null)
                {
                    OnRenderedListItemSelected(new RenderedListEventArgs(null, -1));
                    CloseHistory();
                }

                if (ArrowSelected)
                {
                    // Refresh the display
                    ArrowSelected = false;
                    this.InvalidateContainer();
                    return true;
                }
            }

            return base.MoveLeft(bRocker);
        }

        /// <summary>
        /// Outside edit mode, right closes an open list and moves the highlight onto the arrow; the
        /// first press is consumed, and a later press while on the arrow passes to the base.
        /// </summary>
        public override bool MoveRight(bool bRocker)
        {
            // We're doing our own thing so don't let the form handle it
            if (!EditMode)
            {
                if (rlHistory != null)
                {
                    OnRenderedListItemSelected(new RenderedListEventArgs(null, -1));
                    CloseHistory();
                }

                if (!ArrowSelected)
                {
                    // Refresh the display
                    ArrowSelected = true;
                    this.InvalidateContainer();
                    return true;
                }
                else
                {
                    // Refresh the display
                    ArrowSelected = true;
                    this.InvalidateContainer();
                }
            }

            return base.MoveRight(bRocker);
        }

        /// <summary>
        /// While the list is open, up and down go to the list instead of the form.
        /// </summary>
        public override bool MoveUp()
        {
            // We're doing our own thing so don't let the form handle it
            if (!EditMode)
            {
                if (rlHistory != null)
                {
                    // Let the control handle it
                    return rlHistory.MoveUp();
                }

                if (ArrowSelected)
                {
                    // Refresh the display
                    ArrowSelected = false;
                    this.InvalidateContainer();
                    return true;
                }
            }

            return base.MoveUp();
        }

        /// <summary>
        /// Outside edit mode, down toggles the arrow highlight; it is consumed only when turning
        /// the highlight on.
        /// </summary>
        public override bool MoveDown()
        {
            // We're doing our own thing so don't let the form handle it
            if (!EditMode)
            {
                if (rlHistory != null)
                {
                    // Let the control handle it
                    return rlHistory.MoveDown();
                }

                if (!ArrowSelected)
                {
                    // Refresh the display
                    ArrowSelected = true;
                    this.InvalidateContainer();
                    return true;
                }
                else
                {
                    // Refresh the display
                    ArrowSelected = false;
                    this.InvalidateContainer();
                }
            }

            return base.MoveDown();
        }

        public override bool LoseFocus()
        {
            // Close the history
            if (rlHistory != null)
                CloseHistory();

            //Refresh the display
            if (ArrowSelected)
                ArrowSelected = false;

            base.LoseFocus();
            // Always reports the focus loss as not consumed, whatever the base returned.
            return false;
        }

        /// <summary>
        /// An open, visible list takes the action first; otherwise the action opens the list only
        /// when the arrow is highlighted.
        /// </summary>
        public override bool Action()
        {
            // Are we responsible?
            if (rlHistory != null && rlHistory.Visible)
                return rlHistory.Action();

            if (ArrowSelected)
            {
                // Show the history
                ShowHistory();
                return true;
            }

            return base.Action();
        }

        /// <summary>
        /// Builds the popup inside the container, sized to the widest entry, right-aligned to the
        /// arrow and kept within the container's client area. Nothing happens if the container is
        /// not a RenderedControl.
        /// </summary>
        private void ShowHistory()
        {
            RenderedControl rc = this.Container as RenderedControl;

            if (rc != null)
            {
                // Load the historical items
                RenderedFieldCache.Instance.LoadHistory(base.Name, ref HistoricalItems);

                rlHistory = new RenderedListControl();

                // create the menu handler
                PopupMenuHandler mh = new PopupMenuHandler();
                bool override_supportscrolling = false;

                // Prep the font here
                int width = 0;

                // Adjust row height for WM5/MotoQ device
                string deviceOEM = Configuration.OEMInfo;
                // The Motorola Q ID from Utility gets a smaller item height.
                if (deviceOEM.Equals(Utility.OEMID_MOTOQ, StringComparison.OrdinalIgnoreCase))
                    mh.ItemHeight = 12;

                // Dummy control to get a graphics handle
                Control ctrl = new Control();
                // A throwaway control is used only for MeasureString, because there is no paint
                // Graphics here; both are disposed after measuring.
                Graphics g = ctrl.CreateGraphics();

                // Add the historical items
                int hitem = 0;
                foreach (string s in HistoricalItems)
                {
                    RenderedListHistoryTextEventArgs e = new RenderedListHistoryTextEventArgs(s, hitem++);
                    // Listeners may change the displayed text; the stored history value is
                    // unchanged, and a selection copies the stored value, not the displayed one.
                    OnRenderedListHistoryText(e);
                    string text = e.HistoryItem;

                    // Measure the width of the text
                    SizeF sf = g.MeasureString(text, Constants.FontNormal);
                    width = Math.Max((int)sf.Width, width);

                    // Add it to the handler
                    mh.AddItem(text);
                }

                // Build the other items, if any
                if (OtherItems.Count > 0)
                {
                    // Add a separator
                    if (mh.GetNumItems() > 0)
                        mh.AddItem(PopupMenuHandler.Separator);

                    foreach (string s in OtherItems)
                    {
                        // Measure the width of the text
                        SizeF sf = g.MeasureString(s, Constants.FontNormal);
                        width = Math.Max((int)sf.Width, width);

                        // Add it to the handler
                        mh.AddItem(s);
                    }
                }

                // Account for the arrow on the right side
                width += 10;

                // We're done with our dummy variables
                ctrl.Dispose();
                ctrl = null;
                g.Dispose();
                g = null;

                // Start off at the bottom-left corner of the control
                int y = rcDropArrow.Y;

                // Get our height
                int height = mh.GetNumItems() * mh.GetItemSize();

                // Does our height extend past the bottom of the control?
                if (rcDropArrow.Y + height > rc.ClientRectangle.Bottom)
                {
                    // Subtract so we don't hit the bottom of the form
                    y = rc.ClientRectangle.Bottom - height - 2;
                }

                // Make sure we don't go off the top of the form
                if (y < 0)
                    y = 0;

                // Try to line up our right edge with the drop down arrow
                int x = rcDropArrow.X - width;

                // Make sure we don't move past either edge
                if (x < rc.ClientRectangle.X)
                    x = rc.ClientRectangle.X;

                // rlHistory should only go as large as we want it
                rlHistory.Location = new Point(x, y);
                rlHistory.Size = new Size(width, height);
                // Scrolling stays off, so every item must fit in the computed height.
                rlHistory.SupportScrolling = override_supportscrolling;
                rlHistory.AutoScroll = override_supportscrolling;
                rlHistory.SupportRenderedListHandler = mh;
                rlHistory.MenuControl = true;
                rlHistory.BorderStyle = BorderStyle.FixedSingle;
                rlHistory.ListItemSelected += new ListItemSelected(rlHistory_ListItemSelected);
                mh.DrawItemSeparators = false;

                // On-demand prep of our form
                RenderedListPrepareFormEventArgs e2 = new RenderedListPrepareFormEventArgs(rlHistory, mh);
                OnRenderedListPrepareForm(e2);

                rc.Controls.Add(rlHistory);
                // Focus moves to the list before it is shown, so the next key press goes to the
                // list.
                rlHistory.SetFocus();
                rlHistory.Show();
            }
        }

        private void CloseHistory()
        {
            if (rlHistory == null)
                return;

            RenderedControl rc = this.Container as RenderedControl;

            if (rc != null)
            {
                // Detaches the handler before disposing; rlHistory is reset to null only when the
                // container is a RenderedControl, so otherwise the list stays open.
                rlHistory.SupportRenderedListHandler = null;
                rc.Controls.Remove(rlHistory);
                rlHistory.Dispose();
                rlHistory = null;
            }
        }

        /// <summary>
        /// Closes the list before acting. Indices at or beyond the history count are the separator
        /// or the extra items; they do not change the value but are still passed on to listeners.
        /// </summary>
        void rlHistory_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            CloseHistory();

            // Did the user select an History Item?
            if (e.Item != null && e.SelectedIndex >= 0 && e.SelectedIndex < HistoricalItems.Count)
            {
                // Get our current selection
                string selection_text = HistoricalItems[e.SelectedIndex];

                // The history cache may return a placeholder entry when empty; choosing it leaves
                // the value alone.
                if (!selection_text.Equals(SharedStrings.NoHistory))
                {
                    // Copy the field over to our display area
                    base.StrFieldValue = selection_text;

                    // Refresh the display
                    ArrowSelected = false;
                    this.InvalidateContainer();
                }
            }

            OnRenderedListItemSelected(e);
        }
    }
}
