/*
 * Paints a baseball box score for one game onto the control. It draws, from top to bottom, the
 * date and city/run lines, a line score of up to the last nine innings with R/H/E totals, a
 * batting table for each team, a left-on-base line, and a pitching table for each team. All layout
 * is done by moving one rectangle. Its Y advances by fixed pixel steps after each row, and its X
 * steps across columns and is reset to 5 at the start of each row. The final Y sets hiddenPanel's
 * height so that it matches the drawn content. Nothing is drawn unless CheckGame accepts the game
 * first.
 */
using System;
using System.Windows.Forms;
using RalleNix.Interfaces;
using System.Drawing;
using RalleNix.Miscellaneous;
using RalleNix.Data;

namespace Sports.UserControls
{
    public partial class GameView : System.Windows.Forms.UserControl
        , ISupportTabbing
    {
        /// <summary>
        /// Draws the whole MLB box score into g for gm. Every position is derived from a single
        /// running rectangle, so inserting or removing a row shifts everything below it.
        /// </summary>
        private void PaintMLBGame(Graphics g, Game gm)
        {
            // When CheckGame returns false the method exits before any MLB-specific drawing or any
            // change to hiddenPanel's height.
            if (!CheckGame(g, gm))
                return;

            MLBGame game = gm as MLBGame;
#region Draw MLB
            
            //The pen used to draw lines
            Pen pen = new Pen(_HeaderColor);
            //The brush used to fill the header bars
            SolidBrush brush = new SolidBrush(_HeaderColor);

            // ClientRectangle always starts at (0,0), so X begins at 0 and Width is the control's
            // client width, which is used for full-width lines and bars.
            Rectangle rect = this.ClientRectangle;
            rect.Y = AutoScrollPosition.Y;

            // True as soon as either side has scored; a 0–0 game gives false, which is passed to
            // the date helper.
            bool showScore = game._AwayStats.RunsScored > 0 || game._HomeStats.RunsScored > 0;
            string sDate = Utility.ConvertMMDDDateToLongDateString(Date,showScore);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            // Drawing into rect with a centred StringFormat centres the text across the full
            // client width.
            g.DrawString(sDate, Constants.FontNormal, Constants.BlackBrush, rect,sf);
            rect.Y += 15;

            string sAwayScore = string.Format("{0} {1}",game.AwayTeam.City, game._AwayStats.RunsScored.ToString());
            g.DrawString(sAwayScore, Constants.FontBold, Constants.BlackBrush, rect, sf);
            rect.Y += 15;

            g.DrawString(Sports.Data.Strings.at, Constants.FontBold, Constants.BlackBrush, rect, sf);
            rect.Y += 15;

            string sHomeScore = string.Format("{0} {1}",game.HomeTeam.City , game._HomeStats.RunsScored.ToString());
            g.DrawString(sHomeScore, Constants.FontBold, Constants.BlackBrush, rect, sf);
            rect.Y += 20;

            // Separator drawn across the full width, 20 px below the home score line.
            g.DrawLine(pen, 0, rect.Y, rect.Width, rect.Y);
            rect.Y += 5;

            // A 15 px header bar sits behind the inning numbers and the R/H/E labels drawn on the
            // same Y.
            g.FillRectangle(brush, 0, rect.Y, rect.Width, 15);

            //Innings
            rect.X += 5;
            // Only the last nine innings fit in the line score. For example, 12 periods give
            // iStart 3, so innings 4–12 are shown; 7 periods give iStart 0, so innings 1–7 are
            // shown.
            int iStart = Math.Max(0, game.NumberofPeriods - 9);
            // ii walks the real inning index while j counts on-screen columns from 0, so the first
            // shown inning always lands at X+30.
            int ii = iStart;
            int j = 0;
            while (ii < (game.NumberofPeriods))
            {
                // Each column is 12 px wide and "{0,2}" right-aligns to two characters. Nine
                // columns span X+30 to X+126, which leaves room before the R column at X+145.
                g.DrawString(string.Format("{0,2}", (ii + 1).ToString()), 
                            Constants.FontNormal, 
                            Constants.BlackBrush, 
                            rect.X + 30 + j * 12,
                            rect.Y);
                ii++;
                j++;
            }

            //Away scoring
            g.DrawString("R", Constants.FontNormal, Constants.BlackBrush, rect.X + 145, rect.Y);
            // The R, H and E labels are 14 px apart, at X+145, +159 and +173, and the totals below
            // use the same offsets.
            g.DrawString("H", Constants.FontNormal, Constants.BlackBrush, rect.X + 145 + 14, rect.Y);
            g.DrawString("E", Constants.FontNormal, Constants.BlackBrush, rect.X + 145 + 14 + 14, rect.Y);
            rect.Y += 15;

            // Uses the first three letters of the city, upper-cased, as the row label. This
            // requires each city name to have at least three characters, since Substring throws
            // otherwise.
            g.DrawString(game.AwayTeam.City.Substring(0, 3).ToUpper(), Constants.FontNormal, Constants.BlackBrush, rect);
            // Starts at the same iStart as the inning headers, so each run count sits under its
            // inning number.
            int awayInning = iStart;
            int i = 0;
            // The bound is the list's own count rather than NumberofPeriods, so a shorter list
            // leaves its trailing inning columns blank.
            while (awayInning < (game.AwayScoreByPeriod.Count))
            {
                g.DrawString(string.Format("{0,2}", (game.AwayScoreByPeriod[awayInning])), 
                            Constants.FontNormal, 
                            Constants.BlackBrush, 
                            rect.X + 30 + i * 12,
                            rect.Y);
                awayInning++;
                i++;
            }
            // Game totals come from _AwayStats rather than from summing the per-inning list.
            g.DrawString(game._AwayStats.RunsScored.ToString(), Constants.FontNormal, Constants.BlackBrush, rect.X + 145, rect.Y);
            g.DrawString(game._AwayStats.Hits.ToString(), 
                        Constants.FontNormal, 
                        Constants.BlackBrush, 
                        rect.X + 145 + 14,
                        rect.Y);
            g.DrawString(game._AwayStats.Errors.ToString(), 
                        Constants.FontNormal, 
                        Constants.BlackBrush, 
                        rect.X + 145 + 14 + 14, 
                        rect.Y);
            rect.Y += 15;

            //Home scoring
            g.DrawString(game.HomeTeam.City.Substring(0, 3).ToUpper(), Constants.FontNormal, Constants.BlackBrush, rect);
            // The home row mirrors the away row, with the same start index and column spacing.
            int homeInning = iStart;
            int k = 0;
            while (homeInning < (game.HomeScoreByPeriod.Count))
            {
                g.DrawString(string.Format("{0,2}", (game.HomeScoreByPeriod[homeInning])), 
                            Constants.FontNormal, 
                            Constants.BlackBrush,
                            rect.X + 30 + k * 12, 
                            rect.Y);
                homeInning++;
                k++;
            }

            g.DrawString(game._HomeStats.RunsScored.ToString(), Constants.FontNormal, Constants.BlackBrush, rect.X + 145, rect.Y);
            g.DrawString(game._HomeStats.Hits.ToString(), 
                        Constants.FontNormal, 
                        Constants.BlackBrush, 
                        rect.X + 145 + 14, 
                        rect.Y);
            g.DrawString(game._HomeStats.Errors.ToString(), 
                        Constants.FontNormal, 
                        Constants.BlackBrush, 
                        rect.X + 145 + 14 + 14, 
                        rect.Y);
            rect.Y += 15;
            // Closes the line score; the 15 px step that follows leaves a gap before the batting
            // section.
            g.DrawLine(pen, 0, rect.Y, rect.Width, rect.Y);

            rect.Y += 15;

            #region Away batting statistics

            //Away
            g.DrawString(game.AwayTeam.City, Constants.FontBold, Constants.BlackBrush, rect, sf);
            rect.Y += 15;

            // A 15 px bar behind the batting column headers.
            g.FillRectangle(brush, 0, rect.Y, rect.Width, 15);
            g.DrawString(Sports.Data.Strings.Batter, Constants.FontNormal, Constants.BlackBrush, rect);

            // Batting columns sit at X 5 (batter), 95 (Pos), 135 (AB), 150 (R), 165 (H) and 180
            // (RBI). The player rows below use the same increments, so a change here must be
            // matched there.
            rect.X += 90;
            g.DrawString("Pos", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 40;
            g.DrawString("AB", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString("R", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString("H", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString("RBI", Constants.FontNormal, Constants.BlackBrush, rect);

            // Resets to 5, the left margin set at the start of the innings section, rather than to
            // 0.
            rect.X = 5;
            rect.Y += 15;

            // Each player takes one row, spaced by _PlayerSep rather than by the fixed 15 px used
            // for headers.
            foreach (MLBPlayerStats ps in game._AwayStats.PlayerStats)
            {
                string sPlayer = string.Empty;
                // Only a non-empty first name contributes its initial and a space. For example
                // "John"/"Smith" gives "J Smith", while an empty first name gives just "Smith".
                if (ps.FirstName.Length > 0)
                {
                    sPlayer = ps.FirstName.Substring(0, 1) + " ";
                }
                sPlayer += ps.LastName;
                g.DrawString(sPlayer, Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 90;
                g.DrawString(ps.Position, Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 40;
                g.DrawString(ps.AtBats.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 15;
                g.DrawString(ps.RunsScored.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 15;
                g.DrawString(ps.Hits.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 15;
                g.DrawString(ps.RBI.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X = 5;
                rect.Y += _PlayerSep;
            }

            g.DrawString(Sports.Data.Strings.Totals, Constants.FontNormal, Constants.BlackBrush, rect);
            // 130 px puts the team totals under the AB column at X 135, skipping the Pos column.
            rect.X += 130;

            g.DrawString(game._AwayStats.AtBats.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString(game._AwayStats.RunsScored.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString(game._AwayStats.Hits.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString(game._AwayStats.RBI.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X = 5;
            rect.Y += 15;
            g.DrawLine(pen, 0, rect.Y, rect.Width, rect.Y);
            // Line and gap before the home batting block, which repeats the away layout exactly.
            rect.Y += 20;

            #endregion

            #region Home batting statistics

            //Home
            g.DrawString(game.HomeTeam.City, Constants.FontBold, Constants.BlackBrush, rect, sf);
            rect.Y += 15;

            // Same 15 px header bar and the same column offsets as the away batting table.
            g.FillRectangle(brush, 0, rect.Y, rect.Width, 15);
            g.DrawString(Sports.Data.Strings.Batter, Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 90;
            g.DrawString("Pos", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 40;
            g.DrawString("AB", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString("R", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString("H", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString("RBI", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X = 5;
            rect.Y += 15;

            // Home batters use the same name rule and row spacing as the away batters.
            foreach (MLBPlayerStats ps in game._HomeStats.PlayerStats)
            {
                string sPlayer = string.Empty;
                if (ps.FirstName.Length > 0)
                {
                    sPlayer = ps.FirstName.Substring(0, 1) + " ";
                }
                sPlayer += ps.LastName;
                g.DrawString(sPlayer, Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 90;
                g.DrawString(ps.Position, Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 40;
                g.DrawString(ps.AtBats.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 15;
                g.DrawString(ps.RunsScored.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 15;
                g.DrawString(ps.Hits.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 15;
                g.DrawString(ps.RBI.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X = 5;
                rect.Y += _PlayerSep;
            }

            g.DrawString(Sports.Data.Strings.Totals, Constants.FontNormal, Constants.BlackBrush, rect);
            // Aligns home totals under AB, matching the away totals offset.
            rect.X += 130;

            g.DrawString(game._HomeStats.AtBats.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString(game._HomeStats.RunsScored.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString(game._HomeStats.Hits.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString(game._HomeStats.RBI.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X = 5;
            rect.Y += 20;
            #endregion

            // Measures the bold label so the team counts can start right after it, whatever the
            // font's width.
            SizeF sz = g.MeasureString("LOB: ", Constants.FontBold);

            g.DrawString("LOB: ", Constants.FontBold, Constants.BlackBrush, rect);
            rect.X += (int)sz.Width;

            // Both teams' left-on-base counts appear on one line. For example, "Boston 7, New York
            // 5".
            g.DrawString(string.Format("{0} {1}, {2} {3}", 
                                        game.AwayTeam.City, 
                                        game._AwayStats.LeftOnBase.ToString(), 
                                        game.HomeTeam.City, 
                                        game._HomeStats.LeftOnBase.ToString()),
                                        Constants.FontNormal, 
                                        Constants.BlackBrush, 
                                        rect);

            rect.Y += 20;

            rect.X = 5;

            // A 30 px bar covers both the "Pitchers" title and the away header row drawn 16 px
            // lower.
            g.FillRectangle(brush, 0, rect.Y, rect.Width, 30);
            g.DrawString(Sports.Data.Strings.Pitchers, Constants.FontBold, Constants.BlackBrush, rect, sf);
            rect.Y += 16;
            // Drawn at a point rather than into rect, so the city name is left-aligned at the
            // current X.
            g.DrawString(game.AwayTeam.City, Constants.FontNormal, Constants.BlackBrush, rect.X, rect.Y);

            // Pitching columns sit at X 75 (IP), 105 (H), 120 (R), 135 (ER), 150 (BB) and 165
            // (SO). The rows in both pitcher loops use the same steps.
            rect.X += 70;
            g.DrawString("IP", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 30;
            g.DrawString("H", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString("R", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString("ER", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString("BB", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString("SO", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X = 5;
            rect.Y += 15;

            // One row per away pitcher, spaced by _PlayerSep.
            foreach (MLBPitcherStats ps in game._AwayStats.PitcherStats)
            {
                string sPlayer = string.Empty;
                if (ps.FirstName.Length > 0)
                {
                    sPlayer = ps.FirstName.Substring(0, 1) + " ";
                }
                sPlayer += ps.LastName;
                g.DrawString(sPlayer, Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 70;
                // InningsPitched is drawn as it is stored, as a string, with no numeric
                // formatting.
                g.DrawString(ps.InningsPitched, Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 30;
                g.DrawString(ps.Hits.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 15;
                g.DrawString(ps.RunsAllowed.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 15;
                g.DrawString(ps.EarnedRuns.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 15;
                g.DrawString(ps.Walks.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 15;
                g.DrawString(ps.StikeOuts.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X = 5;
                rect.Y += _PlayerSep;
            }
            // X is already 5 here. The extra 20 px separates the away pitchers from the home
            // header.
            rect.X = 5;
            rect.Y += 20;

            // Only 15 px here, because the home header has no title row above it.
            g.FillRectangle(brush, 0, rect.Y, rect.Width, 15);
            g.DrawString(game.HomeTeam.City, Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 70;
            g.DrawString("IP", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 30;
            g.DrawString("H", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString("R", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString("ER", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString("BB", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X += 15;
            g.DrawString("SO", Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X = 5;
            rect.Y += 15;

            // The home pitcher rows mirror the away loop with identical offsets.
            foreach (MLBPitcherStats ps in game._HomeStats.PitcherStats)
            {
                string sPlayer = string.Empty;
                if (ps.FirstName.Length > 0)
                {
                    sPlayer = ps.FirstName.Substring(0, 1) + " ";
                }
                sPlayer += ps.LastName;
                g.DrawString(sPlayer, Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 70;
                g.DrawString(ps.InningsPitched, Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 30;
                g.DrawString(ps.Hits.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 15;
                g.DrawString(ps.RunsAllowed.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 15;
                g.DrawString(ps.EarnedRuns.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 15;
                g.DrawString(ps.Walks.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X += 15;
                g.DrawString(ps.StikeOuts.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

                rect.X = 5;
                rect.Y += _PlayerSep;
            }
            // The bottom margin is added before the height is taken below.
            rect.Y += 20;

            // rect.Y started at AutoScrollPosition.Y, so subtracting it gives the full content
            // height whatever the scroll position. For example, if scrolled by 200, rect.Y starts
            // at -200 and ends at 600, giving a height of 800.
            hiddenPanel.Height = rect.Y - AutoScrollPosition.Y;
            // The brush and pen are created in this method, so they are disposed here. The
            // Constants fonts and brushes are not disposed because they are not created here.
            brush.Dispose();
            pen.Dispose();
#endregion
        }
    }
}
