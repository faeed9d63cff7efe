/*
 * Shows one sport's scoreboard as a scrolling list of drawn rows with a single selected row,
 * driven by navigation calls and mouse clicks. Reset and Reload refill the shared cache for
 * SportMode and rebuild Items through CalcTotalHeight. They then stretch a hidden 1-pixel panel to
 * the summed row height so AutoScroll has the right range, and scroll to the selection. Painting
 * draws rows into an off-screen buffer from the current scroll offset and records the first and
 * last visible indices, which EnsureSelectedItemVisible and HitTarget then read. Selection changes
 * raise GameItemChanged, and Action or a press and release on the same row raise GameItemSelected.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace Sports.UserControls
{
    public class ScoreboardControl : UserControl, ISupportTabbing
    {
        #region UserControl Fields

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// One draw entry per scoreboard item, in the order the cache returns them; list positions
        /// are the indices used by SelectedIndex and the visibility fields.
        /// </summary>
        private List<ScoreboardDrawItemData> Items = new List<ScoreboardDrawItemData>();
        /// <summary>
        /// Off-screen buffer that painting draws into before copying to the screen; OnResize
        /// rebuilds it when the client size changes, and Dispose releases it whether or not
        /// disposing is true.
        /// </summary>
        private DBGraphics memGraphics = new DBGraphics();

        /// <summary>
        /// Client size the buffer was last built for; starting at 0x0 means the first non-empty
        /// resize always builds one.
        /// </summary>
        private Size thisSize = new Size(0,0);
        /// <summary>
        /// The rows are drawn rather than hosted as child controls, so this panel's height is what
        /// gives AutoScroll its scroll range.
        /// </summary>
        private Panel hiddenPanel = new Panel();

        /// <summary>
        /// Can become -1 when Reload finds an empty list, since the clamp sets it to Items.Count-1.
        /// </summary>
        private int SelectedIndex;
        /// <summary>
        /// Filled by CalcTotalHeight; stays 0 when no row qualifies as today or later.
        /// </summary>
        private int TodaysIndex;

        /// <summary>
        /// Both set only while painting, so before the first paint they hold their defaults.
        /// </summary>
        private int FirstVisibleIndex;
        /// <summary>
        /// Updated only when a row's top falls past the client bottom; if the list ends inside the
        /// view it keeps its earlier value.
        /// </summary>
        private int LastVisibleIndex;

        private int TotalHeight;

        private bool ControlHasFocus;

        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (memGraphics != null)
            {
                memGraphics.Dispose();
                memGraphics = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ScoreboardControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "ScoreboardControl";
            this.Paint += new PaintEventHandler(ScoreboardControl_Paint);
            this.ResumeLayout(false);

        }
        #endregion

        #region Events
        private event SBGameItemSelected GameItemSelectedEvent;
        public event SBGameItemSelected GameItemSelected
        {
            add { GameItemSelectedEvent += value; }
            remove { GameItemSelectedEvent -= value; }
        }
        public virtual void OnSBGameItemSelected(SBListEventArgs e)
        {
            if (GameItemSelectedEvent != null)
                GameItemSelectedEvent(this, e);
        }

        private event SBGameItemChanged GameItemChangedEvent;
        public event SBGameItemChanged GameItemChanged
        {
            add { GameItemChangedEvent += value; }
            remove { GameItemChangedEvent -= value; }
        }
        public virtual void OnSBGameItemChanged(SBListEventArgs e)
        {
            if (GameItemChangedEvent != null)
                GameItemChangedEvent(this, e);
        }

        /// <summary>
        /// Changing the sport reloads through Reset; assigning the value it already has does
        /// nothing.
        /// </summary>
        private SportsConstants.Sport _SportMode = SportsConstants.Sport.NHL;
        public SportsConstants.Sport SportMode
        {
            get { return _SportMode;}
            set
            {
                if (_SportMode != value)
                {
                    _SportMode = value;
                    Reset();
                }
            }
        }


        #endregion

        #region Constructors

        public ScoreboardControl()
        {
            InitializeComponent();

            // The panel starts at 1x1 and only gets its real height once Reset or Reload has run.
            hiddenPanel.Location = new Point(0,0);
            hiddenPanel.Size = new Size(1,1);
            this.Controls.Add(hiddenPanel);

            this.AutoScroll = true;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Rebuilds from the cache and moves the selection to TodaysIndex, discarding any earlier
        /// selection.
        /// </summary>
        public void Reset()
        {
            Cursor.Current = Cursors.WaitCursor;

            SportsCache.Instance.LoadFromCache(_SportMode);

            TotalHeight = CalcTotalHeight();

            if (TotalHeight != hiddenPanel.Size.Height)
            {
                hiddenPanel.Size = new Size(1, TotalHeight);
            }

            SelectedIndex = TodaysIndex;

            Cursor.Current = Cursors.Default;

            SetInitialScrollPosition();
        }

        /// <summary>
        /// Rebuilds but keeps the selection, clamping it: a selection of 12 with 10 new rows
        /// becomes 9, and an empty list leaves -1.
        /// </summary>
        public void Reload()
        {
            Cursor.Current = Cursors.WaitCursor;

            SportsCache.Instance.LoadFromCache(_SportMode);

            TotalHeight = CalcTotalHeight();

            if (TotalHeight != hiddenPanel.Size.Height)
            {
                hiddenPanel.Size = new Size(1, TotalHeight);
            }

            if (SelectedIndex >= Items.Count)
            {
                SelectedIndex = Items.Count-1;
            }
            else if (SelectedIndex < 0 && Items.Count > 0)
            {
                SelectedIndex = 0;
            }

            Cursor.Current = Cursors.Default;

            SetInitialScrollPosition();
        }

        /// <summary>
        /// Rebuilds Items and returns the sum of row heights; it also resets and recomputes
        /// TodaysIndex as a side effect.
        /// </summary>
        private int CalcTotalHeight()
        {
            DateTime lastDate = DateTime.MinValue;
            bool foundFuture = false;
            int totalHeight = 0;
            int ndx = 0;
            TodaysIndex = 0;

            Items.Clear();

            List<ScoreboardItem> items = SportsCache.GetScoreboardScores(_SportMode);
            foreach (ScoreboardItem item in items)
            {
                ScoreboardDrawItemData drawData = new ScoreboardDrawItemData();

                drawData.sbItem = item;

                // An unparsable date is swallowed, so tmp stays MinValue, no date header is drawn
                // and the row can never count as today.
                DateTime tmp = DateTime.MinValue;
                try
                {
                    tmp = DateTime.Parse(item.Date);
                    // A row draws a date header only when its date differs from the previous
                    // parsed one; dates A, A, B give true, false, true.
                    if (tmp != lastDate)
                    {
                        drawData.DrawDate = true;
                        lastDate = tmp;
                    }
                }
                catch
                {
                }

                // The first row dated today or later whose day type is CURRENT or FUTURE becomes
                // TodaysIndex; foundFuture stops later rows replacing it.
                if (tmp.Date >= DateTime.Today.Date && !foundFuture)
                {
                    if (item.DayType == ScoreboardItem.DayTypes.CURRENT ||
                        item.DayType == ScoreboardItem.DayTypes.FUTURE)
                    {
                        foundFuture = true;
                        TodaysIndex = ndx;
                    }
                }

                totalHeight += drawData.Height;
                Items.Add(drawData);
                ndx++;
            }

            return totalHeight;
        }
        #endregion

        #region Paint
        protected override void OnResize(EventArgs e)
        {
            Rectangle clientRect = this.ClientRectangle;

            if (!clientRect.IsEmpty)
            {
                // The buffer is rebuilt only for a non-empty client area whose size actually
                // changed.
                if (!thisSize.Equals(this.ClientRectangle.Size))
                {
                    Graphics g = this.CreateGraphics();
                    memGraphics.CreateDoubleBuffer(g, this.ClientRectangle.Width, this.ClientRectangle.Height);
                    thisSize = this.ClientRectangle.Size;
                    g.Dispose();
                }
            }
        }

        /// <summary>
        /// Left empty because the paint handler fills the whole client area with white inside the
        /// buffer itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected void ScoreboardControl_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = memGraphics.g;

            g.FillRectangle(Constants.WhiteBrush, 0,0, this.ClientRectangle.Width, this.ClientRectangle.Height);

            Rectangle itemRect = this.ClientRectangle;
            // AutoScrollPosition.Y is zero or negative, so after scrolling 150 pixels the first
            // row starts at -150, above the view.
            itemRect.Y = this.AutoScrollPosition.Y;
            itemRect.Height = 0;

            int nItems = Items.Count;
            bool bFirst = false;
            for (int i = 0; i < nItems; i++)
            {
                ScoreboardDrawItemData item = Items[i];

                itemRect.Height = item.Height;
                bool bHighlighted = false;
                if (SelectedIndex == i)
                {
                    bHighlighted = true;
                }

                // Rows that end at or above the top edge are skipped; the first one reaching into
                // view is recorded as FirstVisibleIndex.
                if (itemRect.Bottom > 0)
                {
                    if (!bFirst)
                    {
                        bFirst = true;
                        FirstVisibleIndex = i;
                    }
                    item.Render(g, itemRect, bHighlighted, ControlHasFocus);
                }

                itemRect.Y += item.Height;

                // Once the next row would start below the view, row i was the last one drawn, and
                // the loop stops.
                if (itemRect.Top > this.ClientRectangle.Bottom)
                {
                    LastVisibleIndex = i;
                    break;
                }

            }
            // Copies the finished buffer to the screen in one step.
            memGraphics.Render(e.Graphics);
        }


        #endregion

        #region Scroll

        protected void SetInitialScrollPosition()
        {
            int yPos = CalcItemScrollPosition(SelectedIndex);

            // The setter takes a positive distance even though the getter reports it as negative.
            this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, yPos);
        }

        /// <summary>
        /// Returns the content-space top of row ndx; heights 40, 40 and 60 with ndx 2 give 80.
        /// </summary>
        protected int CalcItemScrollPosition(int ndx)
        {
            int yPos = 0;
            for (int i=0; i<ndx; i++)
            {
                yPos += Items[i].Height;
            }

            return yPos;
        }

        /// <summary>
        /// Picks a new scroll distance when the selected row is outside the range recorded by the
        /// last paint or sticks out of the view, and returns whether it scrolled.
        /// </summary>
        protected bool EnsureSelectedItemVisible()
        {
            Point thisPanelOffset = this.AutoScrollPosition;

            // Turns the negative offset into a positive distance scrolled so it can be compared
            // with and adjusted against row positions.
            int currentScrollPosition = Math.Abs(thisPanelOffset.Y);

            Rectangle r = Rectangle.Empty;
            bool bScroll = false;

            if (SelectedIndex >= 0)
            {
                if (SelectedIndex < Items.Count)
                {
                    // r stays empty when the selection is out of range, so the top and bottom
                    // tests below compare against zero.
                    r = Items[SelectedIndex].rcItem;
                }

                if (SelectedIndex < FirstVisibleIndex || SelectedIndex > LastVisibleIndex)
                {
                    currentScrollPosition = CalcItemScrollPosition(SelectedIndex);
                    bScroll = true;
                }
            }

            // Checked in order: the first row forces the very top, a last row beyond the view
            // forces the very bottom, a row above the top snaps to its own top, and a row below
            // the bottom scrolls by the overflow.
            if (SelectedIndex == 0 && currentScrollPosition != 0 )
            {
                currentScrollPosition = 0;
                bScroll = true;
            }
            else if (SelectedIndex == (Items.Count - 1) && SelectedIndex > LastVisibleIndex)
            {
                // Scrolls to the end: with a content height of 1000 and a client height of 300
                // this gives 701.
                currentScrollPosition = hiddenPanel.Size.Height - this.ClientRectangle.Height + 1;
                bScroll = true;
            }
            else if (r.Top < this.ClientRectangle.Top)
            {
               currentScrollPosition = CalcItemScrollPosition(SelectedIndex);
               bScroll = true;
            }
            else if (r.Bottom > ClientRectangle.Bottom)
            {
                // Scrolls down by exactly the number of pixels the row extends past the bottom.
                currentScrollPosition += r.Bottom - ClientRectangle.Bottom;
                bScroll = true;
            }

            if (bScroll)
            {
                this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, currentScrollPosition);
                this.Invalidate();
            }

            return bScroll;
        }
        #endregion

        #region IPEXUserControl Methods

        /// <summary>
        /// Moves the selection one row down, scrolls it into view, repaints and reports the change;
        /// at the last row it does nothing and returns false.
        /// </summary>
        public bool MoveDown()
        {
            if (SelectedIndex < Items.Count - 1)
            {
                SelectedIndex++;
                EnsureSelectedItemVisible();
                Invalidate();
                OnSBGameItemChanged(new SBListEventArgs(Items[SelectedIndex].sbItem, SelectedIndex));
                return true;
            }

            return false;
        }

        public bool MoveUp()
        {
            if (SelectedIndex > 0)
            {
                SelectedIndex--;
                EnsureSelectedItemVisible();
                Invalidate();
                OnSBGameItemChanged(new SBListEventArgs(Items[SelectedIndex].sbItem, SelectedIndex));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sideways moves are not handled; false tells the caller the key was not used.
        /// </summary>
        public bool MoveLeft(bool bRocker)
        {
            return false;
        }

        public bool MoveRight(bool bRocker)
        {
            return false;
        }

        /// <summary>
        /// Raises GameItemSelected for the current row only when the list has rows.
        /// </summary>
        public bool Action()
        {
            if (Items.Count > 0)
            {
                OnSBGameItemSelected(new SBListEventArgs(Items[SelectedIndex].sbItem, SelectedIndex));
                return true;
            }

            return false;
        }

        public bool SetFocus()
        {
            // The focus flag is passed to each row's Render, so toggling it needs a repaint to
            // show.
            ControlHasFocus = true;

            if (Visible)
            {
                Invalidate();
            }
            return true;
        }

        public bool LoseFocus()
        {
            ControlHasFocus = false;

            if (Visible)
            {
                Invalidate();
            }
            return true;
        }

        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }

        #endregion

        #region Mouse

        /// <summary>
        /// Set on press and cleared on release, so a second press before a release is ignored.
        /// </summary>
        private bool inMouseDown = false;
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (inMouseDown)
            {
                return;
            }

            inMouseDown = true;

            // A press only changes the selection; choosing the row is left to the release.
            int item = HitTarget(e);
            if (item != -1)
            {
                if (SelectedIndex != item)
                {
                    SelectedIndex = item;
                    this.Invalidate();

                    OnSBGameItemChanged(new SBListEventArgs(Items[SelectedIndex].sbItem, SelectedIndex));
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (inMouseDown)
            {
                inMouseDown = false;

                int item = HitTarget(e);
                if (item != -1)
                {
                    // The release raises GameItemSelected only if the pointer is still over the
                    // selected row, so one click on a new row raises both the changed and the
                    // selected events.
                    if (SelectedIndex == item)
                    {
                        OnSBGameItemSelected(new SBListEventArgs(Items[SelectedIndex].sbItem, SelectedIndex));
                    }
                }
            }
        }

        /// <summary>
        /// Scans from the first visible row to the end of the list and returns the first row whose
        /// rcItem contains the point, or -1 if none does.
        /// </summary>
        protected int HitTarget(MouseEventArgs e)
        {
            Point pt = new Point(e.X, e.Y);

            for (int i = FirstVisibleIndex; i < Items.Count; i++ )
            {
                ScoreboardDrawItemData item = Items[i];
                if (item.rcItem.Contains(pt))
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

    }
}
