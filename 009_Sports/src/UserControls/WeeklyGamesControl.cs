/*
 * Shows a scrollable, owner-drawn list of one sport's weekly games, with date header rows between
 * the games. Setting SportMode rebuilds a flat row list from the sport's cached weekly data,
 * stretches a hidden child panel to the list's height so AutoScroll gets a matching range, and
 * scrolls back to the top. Paint draws only the 20-pixel rows that fall inside the client area,
 * through an off-screen buffer when one is available. A selected row index is changed by clicks
 * and by MoveUp/MoveDown, which scroll to keep it in view, and Action opens the selected game in
 * the main form. SetFocus and LoseFocus only switch the highlight brush.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

using System.Collections.Generic;


using Sports.Data;
using Sports.Forms;

using RalleNix.Controls;

namespace Sports.UserControls
{
    public class WeeklyGamesControl : UserControl, ISupportTabbing
    {

        /// <summary>
        /// Items stays empty until SportMode is assigned, because only its setter builds the list,
        /// so the default mode alone shows nothing.
        /// </summary>
        SportsConstants.Sport _SportMode = SportsConstants.Sport.MLB;
        public SportsConstants.Sport SportMode
        {
            get { return this._SportMode; }
            set
            {
                // The mode must be stored before CalcTotalHeight runs, since that method reads it.
                // The hidden panel then gets the new height so the scroll range matches, and Reset
                // scrolls to the top. Selection goes back to row 0, which is usually a date
                // header.
                this._SportMode = value;
                this._SelectedRow = 0;
                this.TotalHeight = CalcTotalHeight();
                hiddenPanel.Size = new Size(1, this.TotalHeight);
                Reset();
            }
        }

        /// <summary>
        /// Index into Items of the highlighted row. Row n covers content pixels n*20 to n*20+20.
        /// </summary>
        int _SelectedRow = 0;

        /// <summary>
        /// Pixel height of all rows, Items.Count * 20, used as the hidden panel's height.
        /// </summary>
        int TotalHeight = 0;

        /// <summary>
        /// Empty merges every conference, otherwise only the named conference is listed. Only
        /// CalcTotalHeight reads this, so a change shows only after SportMode is next assigned.
        /// </summary>
        public string SelectedCollegeConference = String.Empty;

        /// <summary>
        /// Raised from OnMouseDown when the control is clicked without having focus.
        /// </summary>
        private event CustomFormChangeFocus _CustomFormChangeFocus;
        public event CustomFormChangeFocus CustomFormChangeFocus
        {
            add { this._CustomFormChangeFocus += value; }
            remove { this._CustomFormChangeFocus -= value; }
        }
        protected virtual void OnCustomFormChangeFocus(CustomFormChangeFocusArgs e)
        {
            if (null != _CustomFormChangeFocus)
                _CustomFormChangeFocus(this, e);
        }


        bool _HasFocus = false;
        /// <summary>
        /// Mixed row list: a string is a date header, and a WeeklyLitePreviousItem or
        /// WeeklyLiteCurrentFutureItem is a game. DrawItem and Action decide what to do by type.
        /// </summary>
        private List<object> Items = new List<object>();

        private DBGraphics _memGraphics = new DBGraphics();

        /// <summary>
        /// A 1-pixel-wide child whose height is set to the total row height. AutoScroll takes its
        /// scroll range from child controls, so this panel sets how far the list scrolls.
        /// </summary>
        private Panel hiddenPanel = new Panel();

        public WeeklyGamesControl()
            : base()
        {
            this.InitializeComponent();

            this.hiddenPanel.Location = new Point(0, 0);
            this.hiddenPanel.Size = new Size(1, 1);
            this.Controls.Add(this.hiddenPanel);

            this.AutoScroll = true;
        }

        /// <summary>
        /// Resets only the scroll position; the selected row is unchanged.
        /// </summary>
        public void Reset()
        {
            this.AutoScrollPosition = new Point(0, 0);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "WeeklyGamesControl";
            this.Paint += new System.Windows.Forms.PaintEventHandler(WeeklyGamesControl_Paint);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Clears and rebuilds Items for the current mode and returns its height. Every game's Date
        /// is overwritten with its day's Date, and GameItemExists, CompareItemsByDate and Action
        /// depend on that. For pro sports each previous day gets a header and then its games. A
        /// current or future day gets a header unless its date equals the last previous day's date.
        /// For example, previous days 03/01 and 03/02 with current days 03/02 and 03/03 give
        /// headers 03/01, 03/02 and 03/03, with no second 03/02.
        /// </summary>
        private int CalcTotalHeight()
        {
            string StrDate = string.Empty;

            int iTotalHeight = 0;

            WeeklyLitePro weeklyLitePro = null;
            WeeklyLiteCollege weeklyLiteCollege = null;

            this.Items.Clear();

            // A mode not listed here leaves both sources null, so Items stays empty and the height
            // is 0.
            switch (_SportMode)
            {
                case SportsConstants.Sport.MLB:
                    weeklyLitePro = SportsCache.MLBWeeklyLite;
                    break;
                case SportsConstants.Sport.NBA:
                    weeklyLitePro = SportsCache.NBAWeeklyLite;
                    break;
                case SportsConstants.Sport.NHL:
                    weeklyLitePro = SportsCache.NHLWeeklyLite;
                    break;
                case SportsConstants.Sport.NFL:
                    weeklyLitePro = SportsCache.NFLWeeklyLite;
                    break;
                case SportsConstants.Sport.CBKB:
                    weeklyLiteCollege = SportsCache.NCAABWeeklyLite;
                    break;
                case SportsConstants.Sport.CWBB:
                    weeklyLiteCollege = SportsCache.NCAAWWeeklyLite;
                    break;
                case SportsConstants.Sport.CFB:
                    weeklyLiteCollege = SportsCache.NCAAFWeeklyLite;
                    break;
            }

            if (null != weeklyLitePro)
            {
                foreach (WeeklyLiteDayPrevious special_day in weeklyLitePro.WeeklyPreviousList)
                {
                    Items.Add(Utility.ConvertMMDDDateToLongDateString(special_day.Date, true));
                    StrDate = special_day.Date;
                    foreach (WeeklyLitePreviousItem gms in special_day.WeeklyLitePreviousItems)
                    {
                        gms.Date = special_day.Date;
                        Items.Add(gms);
                    }
                }
                foreach (WeeklyLiteDayCurrentFuture day in weeklyLitePro.WeeklyCurrentFutureList)
                {
                    if (day.Date != StrDate)
                    {
                        Items.Add(Utility.ConvertMMDDDateToLongDateString(day.Date, false));
                    }
                    foreach (WeeklyLiteCurrentFutureItem gms in day.WeeklyLiteCurrentFutureItems)
                    {
                        gms.Date = day.Date;
                        Items.Add(gms);
                    }
                }
            }

            if (null != weeklyLiteCollege)
            {
                // All conferences are merged. A game is dropped when one with the same away team,
                // home team and date is already kept, so a game found under several conferences is
                // listed once. Previous games are gathered first, so they win over a
                // current/future duplicate.
                if (this.SelectedCollegeConference == string.Empty)
                {
                    List<WeeklyLiteItemBase> sortedList = new List<WeeklyLiteItemBase>();

                    foreach (WeeklyLiteCollegeConference conf in weeklyLiteCollege.WeeklyConferenceList)
                    {
                        foreach (WeeklyLiteDayPrevious special_day in conf.WeeklyPreviousList)
                        {
                            foreach (WeeklyLitePreviousItem gms in special_day.WeeklyLitePreviousItems)
                            {
                                gms.Date = special_day.Date;
                                if (!GameItemExists(gms, sortedList))
                                {
                                    sortedList.Add(gms);
                                }
                            }
                        }
                    }

                    foreach (WeeklyLiteCollegeConference conf in weeklyLiteCollege.WeeklyConferenceList)
                    {
                        foreach (WeeklyLiteDayCurrentFuture day in conf.WeeklyCurrentFutureList)
                        {
                            foreach (WeeklyLiteCurrentFutureItem gms in day.WeeklyLiteCurrentFutureItems)
                            {
                                gms.Date = day.Date;
                                if (!GameItemExists(gms, sortedList))
                                {
                                    sortedList.Add(gms);
                                }

                            }
                        }
                    }

                    // List.Sort is not stable, so games that compare equal have no guaranteed
                    // order.
                    sortedList.Sort(CompareItemsByDate);
                    foreach (WeeklyLiteItemBase gms in sortedList)
                    {
                        // A header is inserted whenever the date changes in the sorted list. Its
                        // past or upcoming form comes from the first game sorted on that date.
                        if (gms.Date != StrDate)
                        {
                            bool isPast = false;
                            if (gms is WeeklyLitePreviousItem)
                            {
                                isPast = true;
                            }
                            
                            Items.Add(Utility.ConvertMMDDDateToLongDateString(gms.Date, isPast));
                            StrDate = gms.Date;
                        }
                        Items.Add(gms);
                    }
                }
                else
                {
                    // Uses the same layout as the pro branch, limited to the matching conference,
                    // with no duplicate check or sort. A name that matches no conference leaves
                    // Items empty.
                    foreach (WeeklyLiteCollegeConference conf in weeklyLiteCollege.WeeklyConferenceList)
                    {
                        if (SelectedCollegeConference == conf.Conference)
                        {

                            foreach (WeeklyLiteDayPrevious special_day in conf.WeeklyPreviousList)
                            {
                                Items.Add(Utility.ConvertMMDDDateToLongDateString(special_day.Date, true));
                                StrDate = special_day.Date;
                                foreach (WeeklyLitePreviousItem gms in special_day.WeeklyLitePreviousItems)
                                {
                                    gms.Date = special_day.Date;
                                    Items.Add(gms);
                                }
                            }
                            foreach (WeeklyLiteDayCurrentFuture day in conf.WeeklyCurrentFutureList)
                            {
                                if (day.Date != StrDate)
                                {
                                    Items.Add(Utility.ConvertMMDDDateToLongDateString(day.Date, false));
                                }
                                foreach (WeeklyLiteCurrentFutureItem gms in day.WeeklyLiteCurrentFutureItems)
                                {
                                    gms.Date = day.Date;
                                    Items.Add(gms);
                                }
                            }
                        }
                    }
                }
            }

            // For example, 3 headers and 12 games give 15 rows and a height of 300 pixels.
            iTotalHeight = Items.Count * 20;

            return iTotalHeight;
		}

        /// <summary>
        /// Orders games by their Date strings compared as text, so the order follows the date text.
        /// Equal dates fall back to Time with "ET" removed: "7:05 PM ET" is parsed as "7:05 PM ".
        /// An empty time counts as DateTime.MinValue and sorts first. If either time fails to
        /// parse, the exception is swallowed and the games compare equal.
        /// </summary>
        private int CompareItemsByDate(WeeklyLiteItemBase item1, WeeklyLiteItemBase item2)
        {
            int result = item1.Date.CompareTo(item2.Date);
            if (result == 0)
            {
                //sort by time also, if dates are equal
                try
                {
                    DateTime lhsDt = System.DateTime.MinValue;
                    DateTime rhsDt = System.DateTime.MinValue;

                    if (item1.Time != string.Empty)
                        lhsDt = DateTime.Parse(item1.Time.Replace("ET", String.Empty));
                    if (item2.Time != string.Empty)
                        rhsDt = DateTime.Parse(item2.Time.Replace("ET", String.Empty));
                    result = lhsDt.CompareTo(rhsDt);
                }
                catch
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Linear scan that matches on away team ID, home team ID and Date, not Time. Calling it
        /// once per game makes the merged build quadratic in the number of games.
        /// </summary>
        protected bool GameItemExists(WeeklyLiteItemBase gm, List<WeeklyLiteItemBase> items)
        {
            for (int i = 0; i < items.Count; ++i)
            {
                WeeklyLiteItemBase mi = items[i];
                if (gm.AwayTeam.TeamID.Equals(mi.AwayTeam.TeamID) &&
                    gm.HomeTeam.TeamID.Equals(mi.HomeTeam.TeamID) &&
                    gm.Date.Equals(mi.Date))
                {
                    return true;
                }
            }
            return false;
        }



        /// <summary>
        /// Left empty because Paint fills the whole client area itself, so a separate background
        /// erase is not needed.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //Eliminate the OnPaintBackground call
        }

        private void WeeklyGamesControl_Paint(object sender, PaintEventArgs e)
        {
            // When buffering is possible, drawing goes to the memory surface and Render copies it
            // to the screen at the end.
            this._memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);

            Graphics g = e.Graphics;
            if (this._memGraphics.CanDoubleBuffer())
            {
                g = this._memGraphics.g;
            }

            g.FillRectangle(Constants.WhiteBrush, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
            Rectangle rc = this.ClientRectangle;

            // AutoScrollPosition.Y is zero or negative, so starting the first row there maps
            // content rows into client coordinates. Rows with Bottom <= 0 are above the view and
            // skipped, and the loop stops once a row starts below the client area. For example,
            // when scrolled down 45 pixels, rows 0 and 1 end at -25 and -5 and are skipped, and
            // row 2 covers -5 to 15 and is drawn.
            rc.Y = this.AutoScrollPosition.Y;

            rc.Height = 20;
            int iCount = Items.Count;
            for (int i = 0; i < iCount; ++i)
            {
                if (rc.Bottom > 0)
                    DrawItem(g, rc, i);
                rc.Y += 20;
                if (rc.Top > this.ClientRectangle.Bottom)
                    break;
            }

            if (this._memGraphics.CanDoubleBuffer())
            {
                this._memGraphics.Render(e.Graphics);
            }
        }

        protected void DrawItem(Graphics g, Rectangle rc, int ndx)
        {
            // Centers one line of normal text vertically in the 20-pixel row.
            int baseTextY = rc.Y + rc.Height / 2 - Constants.FontNormalHeight / 2;
            if (ndx == this._SelectedRow)
            {
                if (this._HasFocus)
                {
                    g.FillRectangle(Constants.ShadingBrush, rc);
                }
                else
                {
                    g.FillRectangle(Constants.InactiveShadingBrush, rc);
                }
            }

            rc.X += 5;

            string szText = Items[ndx] as string;

            // Header rows are drawn in bold, 55 pixels in from the left edge, with a separator
            // line under them.
            if (null != szText)
            {
                g.DrawString(szText, Constants.FontBold, Constants.BlackBrush, rc.X + 50, baseTextY);
                g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom, rc.Right, rc.Bottom);
                return;
            }

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;
            int awayX = 130;
            int scoreX = 60;
            
            // The wider layout gives the away city an 80-pixel box and starts the home city at
            // 150.
            if (Configuration.UseMotoQLogic)
            {
                awayX = 150;
                scoreX = 80;
            }


            // Past games show the score in the left column. The away city is clipped to a box
            // starting 67 pixels in, and the home city follows with the "at" prefix.
            WeeklyLitePreviousItem pi = Items[ndx] as WeeklyLitePreviousItem;
            if (null != pi)
            {
                Rectangle r = new Rectangle(rc.X + 67, baseTextY, scoreX, Constants.FontNormalHeight);
                g.DrawString(pi.Score, Constants.FontNormal, Constants.BlackBrush, rc.X, baseTextY);
                g.DrawString(pi.AwayTeam.City, Constants.FontNormal, Constants.BlackBrush, r, sf);
                g.DrawString(Strings.at + " " + pi.HomeTeam.City, Constants.FontNormal, Constants.BlackBrush, rc.X + awayX, baseTextY);
                g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom, rc.Right, rc.Bottom);
                return;
            }


            // Same layout as past games, with the start time in place of the score.
            WeeklyLiteCurrentFutureItem fi = Items[ndx] as WeeklyLiteCurrentFutureItem;
            if (null != fi)
            {
                Rectangle r = new Rectangle(rc.X + 67, baseTextY, scoreX, Constants.FontNormalHeight);
                g.DrawString(fi.Time, Constants.FontNormal, Constants.BlackBrush, rc.X, baseTextY);
                g.DrawString(fi.AwayTeam.City, Constants.FontNormal, Constants.BlackBrush, r, sf);
                g.DrawString(Strings.at + " " + fi.HomeTeam.City, Constants.FontNormal, Constants.BlackBrush, rc.X + awayX, baseTextY);
                g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom, rc.Right, rc.Bottom);
                return;
            }
        }

        /// <summary>
        /// Tests in content coordinates by moving the view rectangle to the scroll offset. Contains
        /// needs the whole row inside, so a partly shown row counts as not visible.
        /// </summary>
        bool SelectedItemVisible()
        {
            int iItemTop = this._SelectedRow * 20;
            Rectangle rc = this.ClientRectangle;
            Rectangle rcSelected = new Rectangle(rc.Left, iItemTop, this.ClientRectangle.Width, 20);
            Rectangle rcView = this.ClientRectangle;
            rcView.Y = Math.Abs(this.AutoScrollPosition.Y);
            return rcView.Contains(rcSelected);
        }

        /// <summary>
        /// A row above the view is scrolled to the top. Any other hidden row goes through the
        /// move-down path.
        /// </summary>
        void EnsureSelectedItemVisible()
        {
            if (false == SelectedItemVisible())
            {
                int iItemTop = this._SelectedRow * 20;

                if (iItemTop < Math.Abs(this.AutoScrollPosition.Y))
                {
                    MoveUpEnsureSelectedItemVisible();
                }
                else
                {
                    MoveDownEnsureSelectedItemVisible();
                }
            }
        }

        void MoveUpEnsureSelectedItemVisible()
        {
            int iItemTop = this._SelectedRow * 20;
            this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, iItemTop);
        }

        /// <summary>
        /// Scrolls so the selected row sits second from the top, with the previous row shown above
        /// it. This is not the bottom of the view.
        /// </summary>
        void MoveDownEnsureSelectedItemVisible()
        {
            int iItemTop = this._SelectedRow * 20;
            int iAdjustedTop = iItemTop - 20;
            this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, iAdjustedTop);
        }

        /// <summary>
        /// Row index is the click's Y plus the scroll offset, divided by 20. For example, a click
        /// at y 35 when scrolled 100 pixels selects row 135/20 = 6. A click below the last row
        /// gives an index past the end, which Action rejects. Action runs on every click, so a
        /// single click opens a game.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (false == this._HasFocus)
            {
                CustomFormChangeFocusArgs args = new CustomFormChangeFocusArgs(this);
                this.OnCustomFormChangeFocus(args);
            }

            int x = (e.Y + Math.Abs(AutoScrollPosition.Y)) / 20;
            if (this._SelectedRow != x)
            {
                this._SelectedRow = x;
                this.Invalidate();
            }

            Action();
        }

        /// <summary>
        /// Opens the selected game through the parent's parent, cast to MainForm. It passes true
        /// for a past game and false for a current or future one. Returns false for header rows and
        /// out-of-range indexes.
        /// </summary>
        public bool Action()
        {
            if (this._SelectedRow < Items.Count)
            {
                WeeklyLitePreviousItem pi = Items[this._SelectedRow] as WeeklyLitePreviousItem;
                if (null != pi)
                {
                    MainForm mf = this.Parent.Parent as MainForm;
                    mf.LoadGameView(pi.AwayTeam, pi.HomeTeam, pi.Date, true);
                    return true;
                }

                WeeklyLiteCurrentFutureItem fi = Items[this._SelectedRow] as WeeklyLiteCurrentFutureItem;
                if (null != fi)
                {
                    MainForm mf = this.Parent.Parent as MainForm;
                    mf.LoadGameView(fi.AwayTeam, fi.HomeTeam, fi.Date, false);
                    return true;
                }
            }
            return false;
        }

		/// <summary>
		/// Always returns false.
		/// </summary>
		public bool HandleKey(KeyEventArgs e)
		{
            return false;
		}

		/// <summary>
		/// Stops at the last row and then returns false. Invalidate runs before scrolling, so the
		/// new highlight is painted at the updated scroll position.
		/// </summary>
		public bool MoveDown()
		{
            if (this._SelectedRow < Items.Count - 1)
            {
                this._SelectedRow++;
                this.Invalidate();
                this.EnsureSelectedItemVisible();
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

		/// <summary>
		/// Stops at row 0 and then returns false.
		/// </summary>
		public bool MoveUp()
		{
            if(this._SelectedRow > 0)
            {
                this._SelectedRow --;
                this.Invalidate();
                this.EnsureSelectedItemVisible();
                return true;
            }
            return false;
		}

		/// <summary>
		/// Only switches DrawItem to the active highlight brush and repaints.
		/// </summary>
		public bool SetFocus()
		{
            this._HasFocus = true;
            this.Invalidate();
            return true;
		}

		/// <summary>
		/// Only switches DrawItem to the inactive highlight brush and repaints.
		/// </summary>
		public bool LoseFocus()
		{
            this._HasFocus = false;
            this.Invalidate();
            return true;			
		}
    }
}
