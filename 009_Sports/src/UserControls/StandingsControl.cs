#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using Sports.Data;

#endregion

namespace Sports.UserControls
{
    /// <summary>
    /// The standings of one league, by conference and division, as SportsCache holds them.
    /// </summary>
    public class StandingsControl : UserControl, ISupportTabbing
    {
        #region Member Variables

        /// <summary>
        /// One line of the table: a conference title, a division title with the column names, or
        /// a team with its values. Cells after the first are drawn in columns from the right.
        /// </summary>
        private class Row
        {
            public bool Conference;
            public bool Header;
            public string[] Cells;

            public Row(bool conference, bool header, params string[] cells)
            {
                Conference = conference;
                Header = header;
                Cells = cells;
            }
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Rows to display
        /// </summary>
        private List<Row> Items = new List<Row>();

        /// <summary>
        /// Double buffer object to make flicker free
        /// </summary>
        private DBGraphics _memGraphics = new DBGraphics();

        /// <summary>
        /// Sized to the content so AutoScroll has a scroll range for rows that are only painted.
        /// </summary>
        private readonly Panel hiddenPanel = new Panel();

        /// <summary>
        /// Every row is this many pixels high; the scroll range is the row count times it.
        /// </summary>
        private const int RowHeight = 15;

        /// <summary>
        /// Width of each value column, counted from the right edge.
        /// </summary>
        private const int ColumnWidth = 34;

        private Color _HeaderColor = Color.FromArgb(198, 195, 198);

        private int TotalHeight;

        /// <summary>
        /// The league shown. Setting another league rebuilds the rows and scrolls to the top;
        /// setting the same league again changes nothing.
        /// </summary>
        public SportsConstants.Sport SportMode
        {
            set
            {
                if (_SportMode == value) return;
                _SportMode = value;

                TotalHeight = CalcTotalHeight();
                hiddenPanel.Size = new Size(1, TotalHeight);

                Reset();
            }
            get { return _SportMode; }
        }

        private SportsConstants.Sport _SportMode = SportsConstants.Sport.None;

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public StandingsControl()
        {
            InitializeComponent();

            hiddenPanel.Location = new Point(0, 0);
            hiddenPanel.Size = new Size(1, 1);
            Controls.Add(hiddenPanel);
            AutoScroll = true;
        }

        /// <summary>
        /// Reset the position of the control back to the top
        /// </summary>
        public void Reset()
        {
            AutoScrollPosition = new Point(0, 0);
        }

        /// <summary>
        /// The standings lists of the league, or null for a league without standings.
        /// </summary>
        private List<ConferenceStandings> GetStandings()
        {
            switch (SportMode)
            {
                case SportsConstants.Sport.MLB: return MLBConferenceStandings.ConferenceStandings_;
                case SportsConstants.Sport.NBA: return NBAConferenceStandings.ConferenceStandings_;
                case SportsConstants.Sport.NHL: return NHLConferenceStandings.ConferenceStandings_;
                case SportsConstants.Sport.NFL: return NFLConferenceStandings.ConferenceStandings_;
                case SportsConstants.Sport.NCAAF: return NCAAFConferenceStandings.ConferenceStandings_;
                case SportsConstants.Sport.NCAAB: return NCAABConferenceStandings.ConferenceStandings_;
                case SportsConstants.Sport.NCAAW: return NCAAWConferenceStandings.ConferenceStandings_;
                default: return null;
            }
        }

        /// <summary>
        /// The column names of the league, after the team column.
        /// </summary>
        private string[] GetColumns()
        {
            switch (SportMode)
            {
                case SportsConstants.Sport.MLB:
                case SportsConstants.Sport.NBA:
                    return new string[] { Strings.Team, "W", "L", "Pct", "GB" };
                case SportsConstants.Sport.NFL:
                    return new string[] { Strings.Team, "W", "L", "T", "Pct" };
                case SportsConstants.Sport.NHL:
                    return new string[] { Strings.Team, "W", "L", "OT", "Pts" };
                case SportsConstants.Sport.NCAAF:
                    return new string[] { Strings.Team, Strings.Conf, "W-L" };
                default:
                    return new string[] { Strings.Team, Strings.Conf, "W-L", "Pct" };
            }
        }

        /// <summary>
        /// One team's cells in the order of GetColumns.
        /// </summary>
        private string[] GetCells(StandingBase standing)
        {
            // College teams are shown by city, the others by name, as on the scoreboard.
            string team = standing._Team.IsCollegeTeam ? standing._Team.City : standing._Team.Name;

            MLBDivisionStanding mlb = standing as MLBDivisionStanding;
            if (mlb != null)
                return new string[] { team, mlb.Wins.ToString(), mlb.Losses.ToString(), mlb.Percentage, mlb.GamesBehind };

            NBADivisionStanding nba = standing as NBADivisionStanding;
            if (nba != null)
                return new string[] { team, nba.Wins.ToString(), nba.Losses.ToString(), nba.Percentage, nba.GamesBehind };

            NFLDivisionStanding nfl = standing as NFLDivisionStanding;
            if (nfl != null)
                return new string[] { team, nfl.Wins.ToString(), nfl.Losses.ToString(), nfl.Ties.ToString(), nfl.Percentage };

            NHLDivisionStanding nhl = standing as NHLDivisionStanding;
            if (nhl != null)
                return new string[] { team, nhl.Wins.ToString(), nhl.Losses.ToString(), nhl.OverTimeLosses.ToString(), nhl.StandingPoints.ToString() };

            NCAAFDivisionStanding ncaaf = standing as NCAAFDivisionStanding;
            if (ncaaf != null)
                return new string[] { team, string.Format("{0}-{1}", ncaaf.ConferenceWins, ncaaf.ConferenceLosses),
                    string.Format("{0}-{1}", ncaaf.Wins, ncaaf.Losses) };

            NCAABDivisionStanding ncaab = standing as NCAABDivisionStanding;
            if (ncaab != null)
                return new string[] { team, string.Format("{0}-{1}", ncaab.ConferenceWins, ncaab.ConferenceLosses),
                    string.Format("{0}-{1}", ncaab.Wins, ncaab.Losses), ncaab.Percentage };

            NCAAWDivisionStanding ncaaw = standing as NCAAWDivisionStanding;
            if (ncaaw != null)
                return new string[] { team, string.Format("{0}-{1}", ncaaw.ConferenceWins, ncaaw.ConferenceLosses),
                    string.Format("{0}-{1}", ncaaw.Wins, ncaaw.Losses), ncaaw.Percentage };

            return new string[] { team };
        }

        /// <summary>
        /// Rebuilds the rows: each conference's title, then per division its title row carrying
        /// the column names, then its teams in the order received. A division without a name
        /// (one that is the whole conference) is titled by the conference alone.
        /// </summary>
        /// <returns>The total height of all the rows</returns>
        protected int CalcTotalHeight()
        {
            Items.Clear();

            List<ConferenceStandings> standings = GetStandings();
            if (standings != null)
            {
                string[] columns = GetColumns();

                foreach (ConferenceStandings conference in standings)
                {
                    Items.Add(new Row(true, false, conference.Name));

                    foreach (DivisionStandings division in conference.DivisionStandingList)
                    {
                        string[] header = (string[])columns.Clone();
                        if (division.Name.Length > 0)
                            header[0] = division.Name;
                        Items.Add(new Row(false, true, header));

                        foreach (StandingBase standing in division.StandingList)
                            Items.Add(new Row(false, false, GetCells(standing)));
                    }

                    // Add a blank for breathing room
                    Items.Add(new Row(false, false, string.Empty));
                }
            }

            return Items.Count * RowHeight;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_memGraphics != null)
            {
                _memGraphics.Dispose();
                _memGraphics = null;
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Overrides

        /// <summary>
        /// Disable flicker
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Conference titles are bold and centred, division rows sit on a header band; value
        /// cells are right-aligned in fixed columns counted from the right edge.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            _memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
            Graphics g = e.Graphics;
            if (_memGraphics.CanDoubleBuffer())
                g = _memGraphics.g;

            g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

            SolidBrush band = new SolidBrush(_HeaderColor);
            StringFormat center = new StringFormat();
            center.Alignment = StringAlignment.Center;
            StringFormat right = new StringFormat();
            right.Alignment = StringAlignment.Far;

            // AutoScrollPosition.Y is 0 or negative, so rows above the view start above the top.
            // The columns end left of the scroll bar when one shows.
            Rectangle r = ClientRectangle;
            if (VerticalScroll.Visible)
                r.Width = Math.Min(r.Width, Width - SystemInformation.VerticalScrollBarWidth);
            r.Y = AutoScrollPosition.Y;
            r.Height = RowHeight;

            foreach (Row row in Items)
            {
                if (r.Bottom > 0)
                {
                    if (row.Conference)
                    {
                        g.DrawString(row.Cells[0], Constants.FontBold, Constants.BlackBrush, r, center);
                    }
                    else
                    {
                        Font font = Constants.FontNormal;
                        if (row.Header)
                        {
                            g.FillRectangle(band, r);
                            font = Constants.FontBold;
                        }

                        Rectangle cell = new Rectangle(r.X + 5, r.Y, r.Width - 5 - (row.Cells.Length - 1) * ColumnWidth, r.Height);
                        g.DrawString(row.Cells[0], font, Constants.BlackBrush, cell);

                        for (int i = 1; i < row.Cells.Length; i++)
                        {
                            cell = new Rectangle(r.Right - (row.Cells.Length - i) * ColumnWidth - 5, r.Y, ColumnWidth, r.Height);
                            g.DrawString(row.Cells[i], font, Constants.BlackBrush, cell, right);
                        }
                    }
                }

                r.Y += RowHeight;
                if (r.Top > ClientRectangle.Bottom) break;
            }

            band.Dispose();

            if (_memGraphics.CanDoubleBuffer()) _memGraphics.Render(e.Graphics);
        }

        #endregion

        #region ISupportTabbing Members

        public bool Action()
        {
            return false;
        }

        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }

        public bool LoseFocus()
        {
            return false;
        }

        /// <summary>
        /// Scrolls 20 pixels; false at the bottom, where the position no longer changes.
        /// </summary>
        public bool MoveDown()
        {
            int old = AutoScrollPosition.Y;
            int newV = Math.Abs(AutoScrollPosition.Y);
            newV += 20;
            AutoScrollPosition = new Point(AutoScrollPosition.X, newV);
            return AutoScrollPosition.Y != old;
        }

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
            if (AutoScrollPosition.Y != 0)
            {
                int newV = Math.Abs(AutoScrollPosition.Y);
                newV -= 20;
                AutoScrollPosition = new Point(AutoScrollPosition.X, newV);
                return true;
            }

            return false;
        }

        public bool SetFocus()
        {
            return false;
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            SuspendLayout();

            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScaleDimensions = new SizeF(96F, 96F);
            BackColor = Color.White;
            AutoScroll = true;
            Name = "StandingsControl";

            ResumeLayout(false);
        }

        #endregion
    }
}
