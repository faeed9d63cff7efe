/*
 * A scrollable WinForms list that shows one team's schedule, one 20-pixel row per game, with past
 * results followed by upcoming games. Setting SelectedTeam rebuilds Items from the SportsCache
 * schedules for the current SportMode. It also preselects the last game dated today or earlier and
 * sizes a hidden panel so AutoScroll gives the right scroll range. Painting draws only the rows
 * that cross the client area, offset by the scroll position, and uses a double buffer when one is
 * available. Mouse clicks and the ISupportTabbing members move the selection, keep it scrolled
 * into view and open the chosen game on the MainForm two parents up.
 */
using System;

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Controls;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace Sports.UserControls
{
    public class ScheduleControl : UserControl, ISupportTabbing
    {
        private SportsConstants.Sport _SportMode = SportsConstants.Sport.None;
        public SportsConstants.Sport SportMode
        {
            get { return _SportMode; }
            set
            {
                // Changing sport drops the team and the built rows; TotalHeight, the panel size
                // and the display are refreshed only when SelectedTeam next changes.
                if (_SportMode != value)
                {
                    _SelectedTeam = string.Empty;
                    Items.Clear();
                }
                _SportMode = value;
            }
        }

        private int _SelectedRow = 0;
        /// <summary>
        /// Writing this public field directly skips the rebuild, resize and repaint done by the
        /// SelectedTeam setter.
        /// </summary>
        public string _SelectedTeam = string.Empty;

        public string SelectedTeam
        {
            get { return _SelectedTeam; }
            set 
            {
                // Setting the same team skips the rebuild but still scrolls the current selection
                // into view below.
                if (_SelectedTeam != value)
                {
                    // Reset before rebuilding; CalcTotalHeight may move it to the latest game on
                    // or before today, otherwise row 0 stays selected.
                    _SelectedRow = 0;

                    _SelectedTeam = value; // must be done before TotalHeight is calculated

                    TotalHeight = CalcTotalHeight();

                    // AutoScroll measures this panel's height, so it defines the scroll range; for
                    // example, 30 games give 600 pixels.
                    hiddenPanel.Size = new Size(1, TotalHeight);

                    Invalidate();
                }

                EnsureSelectedItemVisible();
            }
        }
        
        private int TotalHeight = 0;

        /// <summary>
        /// Holds ScheduleItemPast entries followed by ScheduleItemFuture entries; the list index
        /// equals the row number.
        /// </summary>
        private List<object> Items = new List<object>();

        private DBGraphics _memGraphics = new DBGraphics();

        /// <summary>
        /// One pixel wide and never drawn on; it only gives the control a scrollable extent.
        /// </summary>
        private Panel hiddenPanel = new Panel();

        /// <summary>
        /// Adds the 1x1 panel at the origin; SelectedTeam later stretches it to the content height.
        /// </summary>
        public ScheduleControl()
        {
            InitializeComponent();

            hiddenPanel.Location = new Point(0, 0);
            hiddenPanel.Size = new Size(1, 1);

            Controls.Add(hiddenPanel);

            this.AutoScroll = true;
        }
 
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ScheduleControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "ScheduleControl";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ScheduleControl_Paint);
            this.ResumeLayout(false);
        }
        
        public event CustomFormChangeFocus CustomFormChangeFocus;

        /// <summary>
        /// Raises the event only when a handler is attached; OnMouseDown uses it to request focus.
        /// </summary>
        protected virtual void OnCustomFormChangeFocus(CustomFormChangeFocusArgs e)
        {
            if (CustomFormChangeFocus != null)
            {
                CustomFormChangeFocus(this, e);
            }
        }
   
        /// <summary>
        /// Rebuilds Items for SelectedTeam under the current SportMode and returns 20 pixels per
        /// row. Items is cleared first, so every early return of 0 leaves an empty list: unknown
        /// sport, missing or empty schedule cache, or team not found.
        /// </summary>
        private int CalcTotalHeight()
        {
            int height = 0;

            TeamSchedules teamSchedules = null;

            Items.Clear();

            switch (SportMode)
            {
                case SportsConstants.Sport.MLB:
                    teamSchedules = SportsCache.MLBTeamSchedules_;
                    break;

                case SportsConstants.Sport.NBA:
                    teamSchedules = SportsCache.NBATeamSchedules_;
                    break;

                case SportsConstants.Sport.NHL:
                    teamSchedules = SportsCache.NHLTeamSchedules_;
                    break;

                case SportsConstants.Sport.NFL:
                    teamSchedules = SportsCache.NFLTeamSchedules_;
                    break;

                case SportsConstants.Sport.NCAAB:
                    teamSchedules = SportsCache.NCAABTeamSchedules_;
                    break;

                case SportsConstants.Sport.NCAAW:
                    teamSchedules = SportsCache.NCAAWTeamSchedules_;
                    break;

                case SportsConstants.Sport.NCAAF:
                    teamSchedules = SportsCache.NCAAFTeamSchedules_;
                    break;

                default:
                    return 0;
            }

            if (teamSchedules == null)
            {
                return 0;
            }

            if (teamSchedules.TeamSchedulesList.Count == 0)
            {
                return 0;
            }

            TeamSchedule teamSchedule = teamSchedules.GetTeamSchedule(SelectedTeam);

            if (teamSchedule == null)
            {
                return 0;
            }

            // Each date on or before today moves the selection to this item's index, so after both
            // loops the last such game is selected.
            foreach (ScheduleItemPast scheduleItemPast in teamSchedule.ScheduleItemsPast)
            {
                // A date that cannot be converted or parsed is ignored for selection, but the item
                // is still added below.
                try
                {
                    string sDate = Utility.ConvertMMDDDateToLongDateString(scheduleItemPast.Date, true);

                    DateTime dateTime = DateTime.Parse(sDate);

                    if (dateTime <= DateTime.Today)
                    {
                        _SelectedRow = Items.Count;
                    }
                }
                catch
                {

                }

                Items.Add(scheduleItemPast);
            }

            foreach (ScheduleItemFuture scheduleItemFuture in teamSchedule.ScheduleItemsFuture)
            {
                try
                {
                    // Future items use the same test with false as the conversion flag, so a
                    // future entry dated today or earlier can also become the selection.
                    string sDate = Utility.ConvertMMDDDateToLongDateString(scheduleItemFuture.Date, false);

                    DateTime dateTime = DateTime.Parse(sDate);

                    if (dateTime <= DateTime.Today)
                    {
                        _SelectedRow = Items.Count;
                    }
                }
                catch
                {

                }

                Items.Add(scheduleItemFuture);
            }

            // Rows are a fixed 20 pixels, the same height used by painting, hit testing and
            // scrolling; for example, 12 items give 240.
            height = Items.Count * 20;

            return height;
        }
        
        /// <summary>
        /// Left empty because the Paint handler fills the whole client area in white itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }

        protected void ScheduleControl_Paint(object sender, PaintEventArgs e)
        {
            // Drawing goes to the buffer's graphics when one is available and is copied to the
            // screen at the end; otherwise it goes straight to e.Graphics.
            _memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);

            Graphics g = e.Graphics;

            if (_memGraphics.CanDoubleBuffer())
            {
                g = _memGraphics.g;
            }

            g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

            Rectangle rc = ClientRectangle;

            // AutoScrollPosition.Y is zero or negative, so row i is drawn at i*20 plus that
            // offset; with a scroll of -100, row 5 lands at y 0.
            rc.Y = AutoScrollPosition.Y;

            rc.Height = 20;

            int count = Items.Count;

            for (int i = 0; i < count; ++i)
            {
                // Rows wholly above the client area are skipped; in that example row 4 ends at 0
                // and is not drawn.
                if (rc.Bottom > 0)
                {
                    DrawItem(g, rc, i);
                }

                rc.Y += 20;

                // Stops once the next row starts below the visible area, so only visible rows are
                // drawn.
                if (rc.Top > ClientRectangle.Bottom)
                {
                    break;
                }
            }

            if (_memGraphics.CanDoubleBuffer())
            {
                _memGraphics.Render(e.Graphics);
            }
        }

        /// <summary>
        /// Shades the selected row with the active or inactive brush according to _HasFocus. It
        /// then writes the date, the score or time, and the opponent city in columns at 5, 50 and
        /// 120 pixels, prefixing "at " for away games, and draws a separator along the row's
        /// bottom.
        /// </summary>
        protected void DrawItem(Graphics g, Rectangle rc, int ndx)
        {
            if (ndx == _SelectedRow)
            {
                if (_HasFocus)
                {
                    g.FillRectangle(RalleNix.Miscellaneous.Constants.ShadingBrush, rc);
                }
                else
                {
                    g.FillRectangle(RalleNix.Miscellaneous.Constants.InactiveShadingBrush, rc);
                }
            }

            // Rectangle is a struct, so this indent changes only this call's copy.
            rc.X += 5;

            ScheduleItemPast scheduleItemPast = Items[ndx] as ScheduleItemPast;

            if (scheduleItemPast != null)
            {
                g.DrawString(scheduleItemPast.Date, RalleNix.Miscellaneous.Constants.FontNormal, Constants.BlackBrush, rc);

                g.DrawString(scheduleItemPast.Score, Constants.FontNormal, Constants.BlackBrush, rc.X + 45, rc.Y);

                g.DrawString(scheduleItemPast.HomeGame ? scheduleItemPast.Opponent.City : "at " + scheduleItemPast.Opponent.City, Constants.FontNormal, Constants.BlackBrush, rc.X + 115, rc.Y);

                g.DrawLine(RalleNix.Miscellaneous.Constants.SeparatorLinePen, 0, rc.Bottom, rc.Right, rc.Bottom);

                return;
            }

            ScheduleItemFuture scheduleItemFuture = Items[ndx] as ScheduleItemFuture;

            if (scheduleItemFuture != null)
            {
                g.DrawString(scheduleItemFuture.Date, Constants.FontNormal, Constants.BlackBrush, rc);

                g.DrawString(scheduleItemFuture.Time, Constants.FontNormal, Constants.BlackBrush, rc.X + 45, rc.Y);

                g.DrawString(scheduleItemFuture.HomeGame ? scheduleItemFuture.Opponent.City : "at " + scheduleItemFuture.Opponent.City, Constants.FontNormal, Constants.BlackBrush, rc.X + 115, rc.Y);

                g.DrawLine(RalleNix.Miscellaneous.Constants.SeparatorLinePen, 0, rc.Bottom, rc.Right, rc.Bottom);
            }
        }

        /// <summary>
        /// Compares the row's rectangle in content space with the visible window shifted by the
        /// scroll offset; returns true only when the whole row fits.
        /// </summary>
        private bool SelectedItemVisible()
        {
            int top = _SelectedRow * 20;

            Rectangle selectedRect = new Rectangle(ClientRectangle.Left, top, ClientRectangle.Width, 20);

            Rectangle visibleRect = ClientRectangle;

            visibleRect.Y = System.Math.Abs(AutoScrollPosition.Y);

            return visibleRect.Contains(selectedRect);
        }

        /// <summary>
        /// Scrolls only when the selected row is not fully visible: a row above the window is moved
        /// to the top, any other row to one row below the top.
        /// </summary>
        private void EnsureSelectedItemVisible()
        {
            if (!SelectedItemVisible())
            {
                int top = _SelectedRow * 20;

                if (top < System.Math.Abs(AutoScrollPosition.Y))
                {
                    MoveUpEnsureSelectedItemVisible();
                }
                else
                {
                    MoveDownEnsureSelectedItemVisible();
                }
            }
        }

        private void MoveUpEnsureSelectedItemVisible()
        {
            int iTop = _SelectedRow * 20;

            // AutoScrollPosition is set with positive offsets but reads back negated, hence the
            // Math.Abs calls elsewhere.
            AutoScrollPosition = new Point(AutoScrollPosition.X, iTop);
        }

        private void MoveDownEnsureSelectedItemVisible()
        {
            int iTop = _SelectedRow * 20;

            // Scrolls to one row above the selection; for row 10 the position becomes 180.
            int iNewPos = iTop - 20;

            AutoScrollPosition = new Point(AutoScrollPosition.X, iNewPos);
        }

        /// <summary>
        /// Raises CustomFormChangeFocus first if unfocused, selects the clicked row and then runs
        /// Action, so a single click opens the game.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!_HasFocus)
            {
                CustomFormChangeFocusArgs customFormChangeFocusArgs = new CustomFormChangeFocusArgs(this);

                OnCustomFormChangeFocus(customFormChangeFocusArgs);
            }

            // Converts the click to a row in content space: a click at y 35 with scroll -100 gives
            // (35+100)/20 = 6. Clicks below the last row give an index past Items, which Action
            // ignores.
            int iRow = (e.Y + System.Math.Abs(AutoScrollPosition.Y)) / 20;

            if (_SelectedRow != iRow)
            {
                _SelectedRow = iRow;

                Invalidate();
            }

            Action();
        }

        #region Implementation of ISupportTabbing

        /// <summary>
        /// Opens the selected game on the MainForm two parents up and returns true. Returns false
        /// when the selection is past the end of Items.
        /// </summary>
        public bool Action()
        {
            if (_SelectedRow < Items.Count)
            {
                if (Items[_SelectedRow] is ScheduleItemPast)
                {
                    ScheduleItemPast scheduleItemPast = Items[_SelectedRow] as ScheduleItemPast;

                    Sports.Forms.MainForm mainForm = this.Parent.Parent as Sports.Forms.MainForm;

                    // For a home game the opponent is passed before the selected team; for an away
                    // game the order is swapped. The last argument is true for past items.
                    if (scheduleItemPast.HomeGame)
                    {
                        mainForm.LoadGameView(scheduleItemPast.Opponent, SportsCache.GetTeamFromID(SportMode, SelectedTeam), scheduleItemPast.Date, true);
                    }
                    else
                    {
                        mainForm.LoadGameView(SportsCache.GetTeamFromID(SportMode, SelectedTeam), scheduleItemPast.Opponent, scheduleItemPast.Date, true);
                    }

                    return true;
                }
                else if (Items[_SelectedRow] is ScheduleItemFuture)
                {
                    ScheduleItemFuture scheduleItemFuture = Items[_SelectedRow] as ScheduleItemFuture;

                    Sports.Forms.MainForm mainForm = this.Parent.Parent as Sports.Forms.MainForm;

                    if (scheduleItemFuture.HomeGame)
                    {
                        // Same argument order as for past games, but with false as the last
                        // argument.
                        mainForm.LoadGameView(scheduleItemFuture.Opponent, SportsCache.GetTeamFromID(SportMode, SelectedTeam), scheduleItemFuture.Date, false);
                    }
                    else
                    {
                        mainForm.LoadGameView(SportsCache.GetTeamFromID(SportMode, SelectedTeam), scheduleItemFuture.Opponent, scheduleItemFuture.Date, false);
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// No keys are handled here.
        /// </summary>
        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }

        public bool MoveDown()
        {
            // Stops at the last row; with an empty list it returns false without moving.
            if (_SelectedRow < Items.Count - 1)
            {
                ++_SelectedRow;

                Invalidate();

                EnsureSelectedItemVisible();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Horizontal movement is not handled, so this and MoveRight return false.
        /// </summary>
        public bool MoveLeft(bool bRocker)
        {
            return false;
        }

        public bool MoveRight(bool bRocker)
        {
            return false;
        }

        public bool MoveUp()
        {
            // Stops at row 0 and returns false there.
            if (_SelectedRow > 0)
            {
                --_SelectedRow;

                Invalidate();

                EnsureSelectedItemVisible();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Set only by SetFocus and LoseFocus; it picks the highlight brush and decides whether a
        /// click requests focus.
        /// </summary>
        private bool _HasFocus = false;

        /// <summary>
        /// Both focus methods repaint so the selected row's shading switches brush.
        /// </summary>
        public bool SetFocus()
        {
            _HasFocus = true;

            Invalidate();

            return true;
        }

        public bool LoseFocus()
        {
            _HasFocus = false;

            Invalidate();

            return true;
        }

        #endregion
    }
}
