/*
 * Paints a box score for college basketball games straight onto a Graphics surface, as part of the
 * GameView user control. Each paint method is gated by CheckGame, downcasts the Game to its
 * concrete type, sums the per-period scores, then lays out text top to bottom by moving a single
 * Rectangle cursor down in fixed steps. The men's variant draws a date line, headline score, line
 * score, team statistics and two player tables. The women's variant stops after the line score.
 * Both finish by setting hiddenPanel's height to the height of what they drew, measured from the
 * unscrolled top.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using RalleNix;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using Sports.Data;

namespace Sports.UserControls
{
    /// <summary>
    /// Used to show the boxscore for a game with details.
    /// </summary>
    public partial class GameView : UserControl, ISupportTabbing
    {
        /// <summary>
        /// Draws the men's game in vertical sections. Each section advances bounds.Y by fixed pixel
        /// steps, so inserting or removing a row means adjusting the Y increments that follow it.
        /// Nothing is drawn unless CheckGame returns true.
        /// </summary>
        private void PaintNCAABGame(Graphics g, Game gm)
        {
            if (CheckGame(g, gm))
            {
                // The as cast gives null for any Game that is not an NCAABGame, so callers must
                // route only that type here.
                NCAABGame game = gm as NCAABGame;

                // Totals come from summing the per-period arrays rather than from a stored total.
                // They feed the headline, the Total column and the showDash flag. With periods
                // {30, 41} the total is 71.
                short awayTotal = 0;
                foreach (short score in game.AwayScoreByPeriod) { awayTotal += score; }
                short homeTotal = 0;
                foreach (short score in game.HomeScoreByPeriod) { homeTotal += score; }
                Pen headerPen = new Pen(_HeaderColor);
                SolidBrush bgBrush = new SolidBrush(_HeaderColor);

                // Content is drawn at AutoScrollPosition.Y, which is zero or negative once the
                // control is scrolled. This shifts everything up by the scroll offset, so the
                // visible part follows the scrollbar.
                Rectangle bounds = ClientRectangle;
                bounds.Y = AutoScrollPosition.Y;

                // showDash is true only once either team has a nonzero total, so a game with no
                // points yet passes false to the date formatter.
                bool showDash = (awayTotal > 0 || homeTotal > 0);
                string longDate = Utility.ConvertMMDDDateToLongDateString(Date, showDash);
                // Centred alignment against the full client width is used for the date, the
                // headline rows and the section titles. Rows drawn without sf are left-aligned at
                // the current X.
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                g.DrawString(longDate, Constants.FontNormal, Constants.BlackBrush, bounds, sf);
                bounds.Y += 15;

                string text = string.Format("{0} {1}", game.AwayTeam.City, awayTotal.ToString());
                g.DrawString(text, Constants.FontBold, Constants.BlackBrush, bounds, sf);
                bounds.Y += 15;
                g.DrawString(Strings.at, Constants.FontBold, Constants.BlackBrush, bounds, sf);
                bounds.Y += 15;
                text = string.Format("{0} {1}", game.HomeTeam.City, homeTotal.ToString());
                g.DrawString(text, Constants.FontBold, Constants.BlackBrush, bounds, sf);
                bounds.Y += 20;
                g.DrawLine(headerPen, 0, bounds.Y, bounds.Width, bounds.Y);
                bounds.Y += 5;
                // The band is filled before the period numbers are drawn, so the text sits on top
                // of the header colour. The band is 15 px, one text row high.
                g.FillRectangle(bgBrush, 0, bounds.Y, bounds.Width, 15);

                // Period columns start at X=65 and are 20 px apart, with Total after the last one.
                // With NumberofPeriods = 2, the columns sit at 65 and 85 and Total at 105.
                bounds.X = 65;
                for (short x = 0; x < game.NumberofPeriods; x++)
                {
                    g.DrawString((x + 1).ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                    bounds.X += 20;
                }
                g.DrawString(Strings.Total, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.Y += 15;
                bounds.X = 5;

                // Team abbreviations are the first three letters of City, upper-cased.
                // Substring(0, 3) throws ArgumentOutOfRangeException for a City shorter than three
                // characters.
                string awayTeamText = game.AwayTeam.City.Substring(0, 3).ToUpper();
                string homeTeamText = game.HomeTeam.City.Substring(0, 3).ToUpper();

                g.DrawString(awayTeamText, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X = 65;
                // Indexes the score arrays up to NumberofPeriods, so each array needs at least
                // that many entries or the indexer throws.
                for (short x = 0; x < game.NumberofPeriods; x++)
                {
                    g.DrawString(game.AwayScoreByPeriod[x].ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                    bounds.X += 20;
                }
                g.DrawString(awayTotal.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.Y += 15;
                bounds.X = 5;
                g.DrawString(homeTeamText, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X = 65;
                for (short x = 0; x < game.NumberofPeriods; x++)
                {
                    g.DrawString(game.HomeScoreByPeriod[x].ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                    bounds.X += 20;
                }
                g.DrawString(homeTotal.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);

                bounds.X = 5;
                bounds.Y += 15;
                g.DrawLine(headerPen, 0, bounds.Y, bounds.Width, bounds.Y);
                bounds.Y += 5;
                // This band is 30 px tall because it covers two rows, the Team Statistics title
                // and the abbreviation row drawn 15 px below it.
                g.FillRectangle(bgBrush, 0, bounds.Y, bounds.Width, 30);

                g.DrawString(Strings.TeamStatistics, Constants.FontBold, Constants.BlackBrush, bounds, sf);

                bounds.Y += 15;
                // Team statistics use a label column at X=5 and value columns at X=110 (away) and
                // X=150 (home). The abbreviation row uses the same X positions so the headings
                // line up with the values.
                bounds.X = 110;
                g.DrawString(awayTeamText, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X += 40;
                g.DrawString(homeTeamText, Constants.FontNormal, Constants.BlackBrush, bounds);

                bounds.Y += 15;
                bounds.X = 5;
                g.DrawString(Strings.FieldGoals, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X = 110;
                // Made-attempted pairs are drawn as "made-attempts". For example, 25 made of 58
                // attempts renders as "25-58".
                g.DrawString(string.Format("{0}-{1}", game._AwayStats.FGM, game._AwayStats.FGA), Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X += 40;
                g.DrawString(string.Format("{0}-{1}", game._HomeStats.FGM, game._HomeStats.FGA), Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.Y += 15;
                bounds.X = 5;
                g.DrawString(Strings.FreeThrows, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X = 110;
                g.DrawString(string.Format("{0}-{1}", game._AwayStats.FTM, game._AwayStats.FTA), Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X += 40;
                g.DrawString(string.Format("{0}-{1}", game._HomeStats.FTM, game._HomeStats.FTA), Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.Y += 15;
                bounds.X = 5;
                g.DrawString(Strings.ThreePTFGs, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X = 110;
                g.DrawString(string.Format("{0}-{1}", game._AwayStats.ThreePtMade, game._AwayStats.ThreePtAttempts), Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X += 40;
                g.DrawString(string.Format("{0}-{1}", game._HomeStats.ThreePtMade, game._HomeStats.ThreePtAttempts), Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.Y += 15;
                bounds.X = 5;
                g.DrawString(Strings.Rebounds, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X = 110;
                g.DrawString(game._AwayStats.Rebounds.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X += 40;
                g.DrawString(game._HomeStats.Rebounds.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.Y += 15;
                bounds.X = 5;
                g.DrawString(Strings.Assists, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X = 110;
                g.DrawString(game._AwayStats.Assists.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X += 40;
                g.DrawString(game._HomeStats.Assists.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.Y += 15;
                bounds.X = 5;
                g.DrawString(Strings.Fouls, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X = 110;
                g.DrawString(game._AwayStats.TeamPlayerPersonalFouls.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X += 40;
                g.DrawString(game._HomeStats.TeamPlayerPersonalFouls.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.Y += 15;
                bounds.X = 5;
                g.DrawString(Strings.Steals, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X = 110;
                g.DrawString(game._AwayStats.Steals.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X += 40;
                g.DrawString(game._HomeStats.Steals.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.Y += 15;
                bounds.X = 5;
                g.DrawString(Strings.Turnovers, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X = 110;
                g.DrawString(game._AwayStats.Turnovers.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X += 40;
                g.DrawString(game._HomeStats.Turnovers.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);

                bounds.Y += 15;
                bounds.X = 5;
                g.DrawLine(headerPen, 0, bounds.Y, bounds.Width, bounds.Y);
                bounds.Y += 5;
                // The 30 px band again spans the section title plus the column header row beneath
                // it.
                g.FillRectangle(bgBrush, 0, bounds.Y, bounds.Width, 30);

                g.DrawString(string.Format(Strings.PlayerStatsFormat, game.AwayTeam.City), Constants.FontBold, Constants.BlackBrush, bounds, sf);

                bounds.Y += 15;
                bounds.X = 5;
                // Player table columns: name at X=5, then REB at 105, AST at 130 and PTS at 155.
                // Each data row below repeats the same +100, +25, +25 steps from X=5, so header
                // and rows stay aligned only while those offsets match.
                g.DrawString(Strings.Player, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X += 100;
                g.DrawString(Strings.REB, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X += 25;
                g.DrawString(Strings.AST, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X += 25;
                g.DrawString(Strings.PTS, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X = 5;

                bounds.Y += 15;
                string playerName;
                // Draws one 15 px row per away player in list order. An empty PlayerStats list
                // leaves just the header row.
                foreach (NCAABPlayerStats pstats in game._AwayStats.PlayerStats)
                {
                    playerName = string.Empty;
                    // Names are shortened to first initial, a space and the last name. A first
                    // name of "Xy" with last name "Zed" gives "X Zed". An empty first name gives
                    // only the last name, with no leading space.
                    if (pstats.FirstName.Length > 0) { playerName = pstats.FirstName.Substring(0, 1) + " "; }
                    playerName += pstats.LastName;
                    g.DrawString(playerName, Constants.FontNormal, Constants.BlackBrush, bounds);
                    bounds.X += 100;
                    g.DrawString(pstats.TotalRebounds.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                    bounds.X += 25;
                    g.DrawString(pstats.Assists.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                    bounds.X += 25;
                    g.DrawString(pstats.PointsScored.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);

                    // X is reset to the name column and Y advanced after each row, so the next
                    // player starts a fresh line.
                    bounds.X = 5;
                    bounds.Y += 15;
                }

                // The home section's band starts directly below the last away row. Its 30 px again
                // covers the title and the column header.
                g.FillRectangle(bgBrush, 0, bounds.Y, bounds.Width, 30);

                g.DrawString(string.Format(Strings.PlayerStatsFormat, game.HomeTeam.City), Constants.FontBold, Constants.BlackBrush, bounds, sf);

                bounds.Y += 15;
                bounds.X = 5;
                g.DrawString(Strings.Player, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X += 100;
                g.DrawString(Strings.REB, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X += 25;
                g.DrawString(Strings.AST, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X += 25;
                g.DrawString(Strings.PTS, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X = 5;

                bounds.Y += 15;
                string homeplayerName;
                // Mirrors the away player loop with the same column offsets and name shortening,
                // applied to the home team's players.
                foreach (NCAABPlayerStats pstats in game._HomeStats.PlayerStats)
                {
                    homeplayerName = string.Empty;
                    if (pstats.FirstName.Length > 0) { homeplayerName = pstats.FirstName.Substring(0, 1) + " "; }
                    homeplayerName += pstats.LastName;
                    g.DrawString(homeplayerName, Constants.FontNormal, Constants.BlackBrush, bounds);
                    bounds.X += 100;
                    g.DrawString(pstats.TotalRebounds.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                    bounds.X += 25;
                    g.DrawString(pstats.Assists.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                    bounds.X += 25;
                    g.DrawString(pstats.PointsScored.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);

                    bounds.X = 5;
                    bounds.Y += 15;
                }

                // Adds 20 px of bottom margin below the last home player row.
                bounds.Y += 20;

                // Subtracting the scroll offset turns the final cursor into the total content
                // height, whatever the current scroll. With AutoScrollPosition.Y = -100 and a
                // final bounds.Y of 400, the height becomes 500.
                hiddenPanel.Height = bounds.Y - this.AutoScrollPosition.Y;

                // The pen and brush are created per paint call, so they are released here after
                // the last use of each.
                bgBrush.Dispose();
                headerPen.Dispose();
            }
        }

        /// <summary>
        /// Draws the women's game with the same header, headline and line score layout as the men's
        /// method. It draws no team or player statistics, so the content ends after the line score.
        /// </summary>
        private void PaintNCAAWGame(Graphics g, Game gm)
        {
            if (CheckGame(g, gm))
            {
                // As in the men's method, any Game that is not an NCAAWGame gives null here, and
                // the method depends on receiving only that type.
                NCAAWGame game = gm as NCAAWGame;

                short awayTotal = 0;
                foreach (short score in game.AwayScoreByPeriod) { awayTotal += score; }
                short homeTotal = 0;
                foreach (short score in game.HomeScoreByPeriod) { homeTotal += score; }
                Pen headerPen = new Pen(_HeaderColor);
                SolidBrush bgBrush = new SolidBrush(_HeaderColor);

                Rectangle bounds = ClientRectangle;
                bounds.Y = AutoScrollPosition.Y;

                // The date formatter gets true only after either team has scored, matching the
                // men's view.
                bool showDash = (awayTotal > 0 || homeTotal > 0);
                string longDate = Utility.ConvertMMDDDateToLongDateString(Date, showDash);
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                g.DrawString(longDate, Constants.FontNormal, Constants.BlackBrush, bounds, sf);
                bounds.Y += 15;

                string text = string.Format("{0} {1}", game.AwayTeam.City, awayTotal.ToString());
                g.DrawString(text, Constants.FontBold, Constants.BlackBrush, bounds, sf);
                bounds.Y += 15;
                g.DrawString(Strings.at, Constants.FontBold, Constants.BlackBrush, bounds, sf);
                bounds.Y += 15;
                text = string.Format("{0} {1}", game.HomeTeam.City, homeTotal.ToString());
                g.DrawString(text, Constants.FontBold, Constants.BlackBrush, bounds, sf);
                bounds.Y += 20;
                g.DrawLine(headerPen, 0, bounds.Y, bounds.Width, bounds.Y);
                bounds.Y += 5;
                g.FillRectangle(bgBrush, 0, bounds.Y, bounds.Width, 15);

                // Same period grid, starting at X=65 with 20 px per period and Total after the
                // last column, so both views line up identically.
                bounds.X = 65;
                for (short x = 0; x < game.NumberofPeriods; x++)
                {
                    g.DrawString((x + 1).ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                    bounds.X += 20;
                }
                g.DrawString(Strings.Total, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.Y += 15;
                bounds.X = 5;

                // The three-letter abbreviations have the same requirement as in the men's method,
                // a City of at least three characters.
                string awayTeamText = game.AwayTeam.City.Substring(0, 3).ToUpper();
                string homeTeamText = game.HomeTeam.City.Substring(0, 3).ToUpper();

                g.DrawString(awayTeamText, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X = 65;
                // Reads NumberofPeriods entries from each score array, so both arrays need at
                // least that length.
                for (short x = 0; x < game.NumberofPeriods; x++)
                {
                    g.DrawString(game.AwayScoreByPeriod[x].ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                    bounds.X += 20;
                }
                g.DrawString(awayTotal.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.Y += 15;
                bounds.X = 5;
                g.DrawString(homeTeamText, Constants.FontNormal, Constants.BlackBrush, bounds);
                bounds.X = 65;
                for (short x = 0; x < game.NumberofPeriods; x++)
                {
                    g.DrawString(game.HomeScoreByPeriod[x].ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);
                    bounds.X += 20;
                }
                g.DrawString(homeTotal.ToString(), Constants.FontNormal, Constants.BlackBrush, bounds);

                // Leaves a 20 px margin under the home line-score row, which is the last content
                // drawn in this view.
                bounds.Y += 20;

                // Records the content height from the unscrolled top, as in the men's method.
                // Because nothing follows the line score here, this height is much smaller.
                hiddenPanel.Height = bounds.Y - AutoScrollPosition.Y;

                // Releases the per-call pen and brush once drawing is finished.
                bgBrush.Dispose();
                headerPen.Dispose();
            }
        }
    }
}
