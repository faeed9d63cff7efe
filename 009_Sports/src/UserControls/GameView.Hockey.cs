/*
 * Paints the NHL box score for GameView onto the given Graphics, top to bottom. PaintNHLGame draws
 * the date and final score, the goals-per-period grid and the team statistics, then calls
 * PaintNhlStats once for the away team and once for the home team. Both calls take the same
 * Rectangle by ref, so each table starts where the one before it ended. The pen, band brush and
 * centering StringFormat are created once, lent to the helper and disposed at the end. The final Y
 * position, minus the scroll offset, becomes the height of hiddenPanel, which sets the scroll
 * range.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace Sports.UserControls
{
    public partial class GameView : UserControl, ISupportTabbing
    {
        /// <summary>
        /// Paints the NHL box score top to bottom like the other leagues: the date and final
        /// score, the goals per period, the team statistics, then each team's scorers and
        /// goaltenders and the penalties. Every row moves rect.Y down by fixed steps, and the
        /// drawn height sizes hiddenPanel for the scroll range.
        /// </summary>
        private void PaintNHLGame(Graphics g, Game gm)
        {
            // When CheckGame reports false, the method returns before any drawing of its own, so
            // hiddenPanel keeps its previous height.
            if (!CheckGame(g, gm))
                return;

            // gm is expected to be an NHLGame; for any other type the cast gives null and the
            // first member access below throws.
            NHLGame game = gm as NHLGame;

            // The totals are the sums of the goals per period, so the header and the Total column
            // always agree with the period cells.
            short awayScore = 0, homeScore = 0;
            // For example, away periods 1, 0 and 2 give awayScore = 3. That same sum is shown in
            // the heading and in the Total cell.
            foreach (short s in game.AwayScoreByPeriod)
                awayScore += s;
            foreach (short s in game.HomeScoreByPeriod)
                homeScore += s;

            Pen pen = new Pen(_HeaderColor);
            SolidBrush brush = new SolidBrush(_HeaderColor);

            Rectangle rect = ClientRectangle;
            // AutoScrollPosition.Y is 0 or negative, and every later position is relative to this
            // start, so the whole box score shifts up as the user scrolls.
            rect.Y = AutoScrollPosition.Y;

            // The flag is false only when both totals are zero, as in a 0-0 game.
            bool showScore = (awayScore > 0 || homeScore > 0);
            string sDate = Utility.ConvertMMDDDateToLongDateString(Date, showScore);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            g.DrawString(sDate, Constants.FontNormal, Constants.BlackBrush, rect, sf);
            rect.Y += 15;

            g.DrawString(string.Format("{0} {1}", game.AwayTeam.City, awayScore.ToString()), Constants.FontBold, Constants.BlackBrush, rect, sf);
            rect.Y += 15;

            g.DrawString(Sports.Data.Strings.at, Constants.FontBold, Constants.BlackBrush, rect, sf);
            rect.Y += 15;

            g.DrawString(string.Format("{0} {1}", game.HomeTeam.City, homeScore.ToString()), Constants.FontBold, Constants.BlackBrush, rect, sf);
            rect.Y += 20;

            g.DrawLine(pen, 0, rect.Y, rect.Width, rect.Y);
            rect.Y += 5;

            // Goals per period: columns start at 65 and step 20, Total follows the last one.
            g.FillRectangle(brush, 0, rect.Y, rect.Width, 15);
            rect.X = 65;
            // The header loops over NumberofPeriods, but the score rows loop over their own list
            // counts. For 3 periods the cells sit at X = 65, 85 and 105, and Total sits at 125.
            for (short i = 0; i < game.NumberofPeriods; i++)
            {
                g.DrawString((i + 1).ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X += 20;
            }
            g.DrawString(Sports.Data.Strings.Total, Constants.FontNormal, Constants.BlackBrush, rect);

            // The three-letter codes label the rows here and the columns of the team statistics.
            string awayTeam = game.AwayTeam.City.Substring(0, 3).ToUpper();
            // Each City must have at least three characters, or Substring throws. For example,
            // "Boston" becomes "BOS".
            string homeTeam = game.HomeTeam.City.Substring(0, 3).ToUpper();

            rect.Y += 15;
            rect.X = 5;
            g.DrawString(awayTeam, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 65;
            for (short i = 0; i < game.AwayScoreByPeriod.Count; i++)
            {
                g.DrawString(game.AwayScoreByPeriod[i].ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X += 20;
            }
            // X is computed from NumberofPeriods instead of being taken from the loop, so the
            // total always lines up under the Total header. This holds even when the score list's
            // count differs from the period count.
            rect.X = 65 + game.NumberofPeriods * 20;
            g.DrawString(awayScore.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 5;
            g.DrawString(homeTeam, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 65;
            for (short i = 0; i < game.HomeScoreByPeriod.Count; i++)
            {
                g.DrawString(game.HomeScoreByPeriod[i].ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X += 20;
            }
            rect.X = 65 + game.NumberofPeriods * 20;
            g.DrawString(homeScore.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X = 5;
            rect.Y += 15;
            g.DrawLine(pen, 0, rect.Y, rect.Width, rect.Y);
            rect.Y += 5;

            // Team statistics: labels at 5, away at 110, home at 150.
            g.FillRectangle(brush, 0, rect.Y, rect.Width, 30);
            // The band drawn just above is 30 pixels tall, so it covers both this centered title
            // and the team-code row beneath it.
            g.DrawString(Sports.Data.Strings.TeamStatistics, Constants.FontBold, Constants.BlackBrush, rect, sf);
            rect.Y += 15;
            rect.X = 110;
            g.DrawString(awayTeam, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(homeTeam, Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 5;
            g.DrawString(Sports.Data.Strings.Shots, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            // Shots are the sum of the three named period fields only, so this total does not
            // depend on NumberofPeriods.
            g.DrawString((game._AwayStats.FirstPeriodShots + game._AwayStats.SecondPeriodShots + game._AwayStats.ThirdPeriodShots).ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString((game._HomeStats.FirstPeriodShots + game._HomeStats.SecondPeriodShots + game._HomeStats.ThirdPeriodShots).ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 5;
            g.DrawString(Sports.Data.Strings.PowerPlays, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            // Power play goals on power plays, e.g. "1-4".
            g.DrawString(string.Format("{0}-{1}", game._AwayStats.PowerPlayGoals, game._AwayStats.PowerPlays), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(string.Format("{0}-{1}", game._HomeStats.PowerPlayGoals, game._HomeStats.PowerPlays), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 5;
            g.DrawString(Sports.Data.Strings.Penalties, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            g.DrawString(game._AwayStats.NumberOfPenalties.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(game._HomeStats.NumberOfPenalties.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.X = 5;
            rect.Y += 15;
            g.DrawLine(pen, 0, rect.Y, rect.Width, rect.Y);
            rect.Y += 5;

            // The away team is drawn first. Because rect is passed by ref, the home team's tables
            // begin right below the away team's last line.
            PaintNhlStats(ref rect, g, game.AwayTeam, game._AwayStats, brush, sf);
            PaintNhlStats(ref rect, g, game.HomeTeam, game._HomeStats, brush, sf);

            rect.Y += 20;
            // Subtracting the scroll offset gives the content height whatever the current scroll.
            // For example, with AutoScrollPosition.Y = -100 and rect.Y = 500, the height is 600.
            hiddenPanel.Height = rect.Y - AutoScrollPosition.Y;

            // The brush is disposed only here, after both PaintNhlStats calls that borrow it have
            // finished.
            brush.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// One team's scorers, goaltenders and penalties below rect.Y; rect is left below them
        /// with X = 5.
        /// </summary>
        private void PaintNhlStats(ref Rectangle rect, Graphics g, Team team, NHLGameTeamStats ts, SolidBrush brush, StringFormat sf)
        {
            // This band is 30 pixels tall, like the team-statistics band, so it covers the
            // centered team title and the Player/Goals header row drawn 15 pixels lower.
            g.FillRectangle(brush, 0, rect.Y, rect.Width, 30);
            g.DrawString(string.Format(Sports.Data.Strings.PlayerStatsFormat, team.City), Constants.FontBold, Constants.BlackBrush, rect, sf);

            rect.Y += 15;
            rect.X = 5;
            g.DrawString(Sports.Data.Strings.Player, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 150;
            g.DrawString(Sports.Data.Strings.Goals, Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            foreach (NHLPlayerStats ps in ts.PlayerStats)
            {
                rect.X = 5;
                g.DrawString(PlayerName(ps.FirstName, ps.LastName), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X = 150;
                g.DrawString(ps.Goals.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                // Rows step by _PlayerSep rather than a fixed 15, so that field sets the spacing
                // of all three lists in this method.
                rect.Y += _PlayerSep;
            }

            // Only 5 pixels separate a list from the next band. When a list is empty, the next
            // band follows its header row after just that gap.
            rect.Y += 5;
            g.FillRectangle(brush, 0, rect.Y, rect.Width, 15);
            rect.X = 5;
            g.DrawString(Sports.Data.Strings.Goaltenders, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 150;
            g.DrawString(Sports.Data.Strings.Saves, Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            foreach (NHLGoalTenderStats gs in ts.GoalTenderStats)
            {
                rect.X = 5;
                g.DrawString(PlayerName(gs.FirstName, gs.LastName), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X = 150;
                g.DrawString(gs.Saves.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.Y += _PlayerSep;
            }

            rect.Y += 5;
            g.FillRectangle(brush, 0, rect.Y, rect.Width, 15);
            rect.X = 5;
            g.DrawString(Sports.Data.Strings.Penalties, Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            foreach (NHLPenalty p in ts.Penalties)
            {
                // Period and time first, e.g. "2 12:31 J Smith, Hooking".
                rect.X = 5;
                // Penalties have no columns; each one is a single formatted line starting at X =
                // 5, so a long entry is not clipped to any column.
                g.DrawString(string.Format("{0} {1} {2}, {3}", p.Period, p.TimeElapsed, PlayerName(p.FirstName, p.LastName), p.PenaltyName),
                    Constants.FontNormal, Constants.BlackBrush, rect);
                rect.Y += _PlayerSep;
            }

            rect.X = 5;
            // A 10-pixel gap follows the penalties. On the first call this is the space before the
            // home team's band; after the second call, PaintNHLGame adds 20 more.
            rect.Y += 10;
        }

        /// <summary>
        /// "J Smith": the first initial when there is a first name, then the last name.
        /// </summary>
        private static string PlayerName(string firstName, string lastName)
        {
            string name = string.Empty;
            // An empty first name gives the last name alone with no leading space, e.g. ("",
            // "Smith") gives "Smith".
            if (firstName.Length > 0)
                name = firstName.Substring(0, 1) + " ";
            return name + lastName;
        }
    }
}
