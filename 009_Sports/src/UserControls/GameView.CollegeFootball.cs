/*
 * Draws a college football box score onto the GameView surface and lets the user scroll it up and
 * down in 20-pixel steps. PaintNCAAFGame runs only when CheckGame accepts the game. It sums the
 * per-period scores, then draws the header, the line score table and the team statistics rows by
 * moving one shared rectangle down the surface. At the end it sizes hiddenPanel to the drawn
 * content so that the scroll range fits it. Of the ISupportTabbing members, only MoveUp and
 * MoveDown change anything; the others just return false.
 */
using System;
using RalleNix;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Sports.Data;

namespace Sports.UserControls
{
    public partial class GameView : UserControl, RalleNix.Interfaces.ISupportTabbing
    {
        #region Enum
        private enum ViewMode
        {
            DETAILS,
            FULLSTORY
        }
        #endregion

        #region Methods
        /// <summary>
        /// Paints the whole box score in one pass. All positions are fixed pixel offsets, so any
        /// row added or moved here shifts every row drawn after it.
        /// </summary>
        private void PaintNCAAFGame(Graphics g, Game gm)
        {
            if (CheckGame(g, gm))
            {
                NCAAFGame game = gm as NCAAFGame;

                // The totals are summed over every entry in each per-period array, not only the
                // first NumberofPeriods entries. For example, periods 7, 3, 0 and 14 give 24. The
                // shorts work with += because compound assignment casts the int sum back to short.
                short totalAwayScore = 0, totalHomeScore = 0;
                foreach (short i in game.AwayScoreByPeriod)
                    totalAwayScore += i;
                foreach (short i in game.HomeScoreByPeriod)
                    totalHomeScore += i;

                Pen darkPen = new Pen(_HeaderColor);
                SolidBrush darkBrush = new SolidBrush(_HeaderColor);
                Rectangle rect = ClientRectangle;
                // AutoScrollPosition.Y is zero or negative, so starting rect.Y there shifts all
                // drawing up by the scroll offset. If the view is scrolled 40 pixels, Y starts at
                // -40 and the date line lands above the visible top.
                rect.Y = AutoScrollPosition.Y;

                // A game counts as having a score when either total is nonzero, so a 0-0 game is
                // treated like one without a score when the date text is formatted.
                bool bScoreAvailable = totalAwayScore > 0 || totalHomeScore > 0;
                string TopString = Utility.ConvertMMDDDateToLongDateString(Date, bScoreAvailable);
                StringFormat HCenter = new StringFormat();
                HCenter.Alignment = StringAlignment.Center;
                g.DrawString(TopString, Constants.FontNormal, Constants.BlackBrush, rect, HCenter);

                // Each text line advances Y by 15 pixels, and a gap of 20 is left before a
                // separator line.
                rect.Y = rect.Y + 15;
                string TeamScore = string.Format("{0} {1}", game.AwayTeam.City, totalAwayScore.ToString());
                g.DrawString(TeamScore, Constants.FontBold, Constants.BlackBrush, rect, HCenter);

                rect.Y = rect.Y + 15;
                g.DrawString(Strings.at, Constants.FontBold, Constants.BlackBrush, rect, HCenter);

                rect.Y = rect.Y + 15;
                TeamScore = string.Format("{0} {1}", game.HomeTeam.City, totalHomeScore.ToString());
                g.DrawString(TeamScore, Constants.FontBold, Constants.BlackBrush, rect, HCenter);
                rect.Y = rect.Y + 20;

                g.DrawLine(darkPen, 0, rect.Y, rect.Width, rect.Y);
                rect.Y = rect.Y + 5;

                // The 15-pixel band in the header colour sits behind the period numbers. Columns
                // start at x=65 and step by 20, so with four periods the numbers sit at 65, 85,
                // 105 and 125 and "Total" at 145.
                g.FillRectangle(darkBrush, 0, rect.Y, rect.Width, 15);
                rect.X = 65;
                for (short i = 0; i < game.NumberofPeriods; i++)
                {
                    g.DrawString((i + 1).ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                    rect.X += 20;
                }

                g.DrawString(Strings.Total, Constants.FontNormal, Constants.BlackBrush, rect);
                rect.Y = rect.Y + 15;
                rect.X = 5;
                // The team abbreviation is the first three letters of the city in upper case.
                // Substring(0, 3) throws ArgumentOutOfRangeException for a city shorter than three
                // characters.
                string awayTeamStr = game.AwayTeam.City.Substring(0, 3).ToUpper();
                string homeTeamStr = game.HomeTeam.City.Substring(0, 3).ToUpper();
                g.DrawString(awayTeamStr, Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X = 65;
                // The per-period arrays must hold at least NumberofPeriods entries, or the indexer
                // throws.
                for (short i = 0; i < game.NumberofPeriods; i++)
                {
                    g.DrawString(game.AwayScoreByPeriod[i].ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                    rect.X += 20;
                }
                g.DrawString(totalAwayScore.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.Y = rect.Y + 15;
                rect.X = 5;
                g.DrawString(homeTeamStr, Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X = 65;
                for (short i = 0; i < game.NumberofPeriods; i++)
                {
                    g.DrawString(game.HomeScoreByPeriod[i].ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                    rect.X += 20;
                }
                g.DrawString(totalHomeScore.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                // Resetting X to 5 before the separator keeps the next section left-aligned.
                // DrawLine itself ignores rect.X and always spans from 0 to the full width.
                rect.X = 5;
                rect.Y = rect.Y + 15;
                g.DrawLine(darkPen, 0, rect.Y, rect.Width, rect.Y);

                rect.Y = rect.Y + 5;
                // This band is 30 pixels tall so it covers both the "Team Statistics" title and
                // the row of team abbreviations drawn 15 pixels below it.
                g.FillRectangle(darkBrush, 0, rect.Y, rect.Width, 30);
                g.DrawString(Strings.TeamStatistics, Constants.FontBold, Constants.BlackBrush, rect, HCenter);
                rect.Y = rect.Y + 15;
                // In the statistics section the away values sit at x=110 and the home values 40
                // pixels to the right, at 150. Every row repeats this pattern.
                rect.X = 110;
                g.DrawString(awayTeamStr, Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X = rect.X + 40;
                g.DrawString(homeTeamStr, Constants.FontNormal, Constants.BlackBrush, rect);

                rect.Y = rect.Y + 15;
                rect.X = 5;
                g.DrawString(Strings.FirstDowns, Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X = 110;
                g.DrawString(game._AwayStats.FirstDowns.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X += 40;
                g.DrawString(game._HomeStats.FirstDowns.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.Y = rect.Y + 15;
                rect.X = 5;
                g.DrawString(Strings.TotalYards, Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X = 110;
                // Total yards is rushing yards plus gross passing yards, for example 150 + 210 =
                // 360.
                g.DrawString((game._AwayStats.RushYards + game._AwayStats.GrossPassingYards).ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X += 40;
                g.DrawString((game._HomeStats.RushYards + game._HomeStats.GrossPassingYards).ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                // A step of 25 instead of 15 leaves a visible gap between stat groups. Sub-rows
                // such as rushing detail are indented to x=10.
                rect.Y = rect.Y + 25;

                rect.X = 10;
                g.DrawString(Strings.YardsRushing, Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X = 110;
                g.DrawString(game._AwayStats.RushYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X += 40;
                g.DrawString(game._HomeStats.RushYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.Y = rect.Y + 15;
                rect.X = 10;
                g.DrawString(Strings.Rushes, Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X = 110;
                g.DrawString(game._AwayStats.RushAttempts.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X += 40;
                g.DrawString(game._HomeStats.RushAttempts.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.Y = rect.Y + 25;

                rect.X = 5;
                g.DrawString(Strings.YardsPassing, Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X = 110;
                g.DrawString(game._AwayStats.GrossPassingYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X += 40;
                g.DrawString(game._HomeStats.GrossPassingYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.Y = rect.Y + 15;
                rect.X = 10;
                g.DrawString(Strings.CompAtt, Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X = 110;
                // Paired stats use a "first-second" format, so 18 completions out of 30 attempts
                // show as "18-30". Punts, penalties and fumbles use the same pattern.
                g.DrawString(string.Format("{0}-{1}", game._AwayStats.PassCompletions, game._AwayStats.PassAttempts), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X += 40;
                g.DrawString(string.Format("{0}-{1}", game._HomeStats.PassCompletions, game._HomeStats.PassAttempts), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.Y = rect.Y + 15;
                rect.X = 5;
                g.DrawString(Strings.Int, Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X = 110;
                g.DrawString(game._AwayStats.PassInterceptions.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X += 40;
                g.DrawString(game._HomeStats.PassInterceptions.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.Y = rect.Y + 25;

                rect.X = 5;
                g.DrawString(Strings.PuntsYds, Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X = 110;
                g.DrawString(string.Format("{0}-{1}", game._AwayStats.Punts, game._AwayStats.GrossPuntYards), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X += 40;
                g.DrawString(string.Format("{0}-{1}", game._HomeStats.Punts, game._HomeStats.GrossPuntYards), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.Y = rect.Y + 25;

                rect.X = 5;
                g.DrawString(Strings.ReturnYards, Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X = 110;
                g.DrawString(game._AwayStats.ReturnYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X += 40;
                g.DrawString(game._HomeStats.ReturnYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.Y = rect.Y + 25;

                rect.X = 5;
                g.DrawString(Strings.PenaltiesYds, Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X = 110;
                g.DrawString(string.Format("{0}-{1}", game._AwayStats.TotalPenalties, game._AwayStats.PenaltyYards),
                    Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X += 40;
                g.DrawString(string.Format("{0}-{1}", game._HomeStats.TotalPenalties, game._HomeStats.PenaltyYards),
                    Constants.FontNormal, Constants.BlackBrush, rect);
                rect.Y = rect.Y + 25;

                rect.X = 5;
                g.DrawString(Strings.FumblesLost, Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X = 110;
                g.DrawString(string.Format("{0}-{1}", game._AwayStats.FumblesCommitted, game._AwayStats.FumblesLost),
                    Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X += 40;
                g.DrawString(string.Format("{0}-{1}", game._HomeStats.FumblesCommitted, game._HomeStats.FumblesLost),
                    Constants.FontNormal, Constants.BlackBrush, rect);
                rect.Y = rect.Y + 25;

                // Subtracting the (non-positive) scroll offset turns the final Y into the full
                // content height, whatever the current scroll. For example, ending at rect.Y=360
                // while scrolled to -40 gives 400.
                hiddenPanel.Height = rect.Y - AutoScrollPosition.Y;
                // The pen and brush are created inside the CheckGame branch, so they are disposed
                // only on that path.
                darkBrush.Dispose();
                darkPen.Dispose();
            }
        }
        #endregion

        #region ISupportTabbing Members

        /// <summary>
        /// Does nothing and reports false.
        /// </summary>
        public bool Action()
        {
            return false;
        }

        /// <summary>
        /// Handles no keys itself and always reports false.
        /// </summary>
        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Keeps no focus state and always returns false.
        /// </summary>
        public bool LoseFocus()
        {
            return false;
        }

        /// <summary>
        /// The getter gives a non-positive Y while the setter expects a positive offset, so
        /// Math.Abs converts before adding 20. WinForms clamps the new position to the scroll
        /// range, so at the bottom the position is unchanged and the method returns false. For
        /// example, Y=-40 becomes a request for 60, and if allowed the getter then reads -60 and
        /// the method returns true.
        /// </summary>
        public bool MoveDown()
        {
            int oldY = AutoScrollPosition.Y;
            int y = Math.Abs(AutoScrollPosition.Y);
            y = y + 20;
            AutoScrollPosition = new Point(AutoScrollPosition.X, y);
            return AutoScrollPosition.Y != oldY;
        }

        /// <summary>
        /// Horizontal movement is not supported; returns false.
        /// </summary>
        public bool MoveLeft(bool bRocker)
        {
            return false;
        }

        /// <summary>
        /// Same as MoveLeft: always returns false.
        /// </summary>
        public bool MoveRight(bool bRocker)
        {
            return false;
        }

        /// <summary>
        /// Returns true whenever the view is not already at the top, without rereading the position
        /// after the move, unlike MoveDown.
        /// </summary>
        public bool MoveUp()
        {
            if (AutoScrollPosition.Y != 0)
            {
                // Converts the negative getter value to the positive setter form and steps back
                // 20. For example, -60 becomes 40.
                int y = Math.Abs(AutoScrollPosition.Y);
                y = y - 20;
                AutoScrollPosition = new Point(AutoScrollPosition.X, y);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes no focus action and always returns false.
        /// </summary>
        public bool SetFocus()
        {
            return false;
        }
        #endregion
    }
}
