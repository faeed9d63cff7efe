/*
 * Draws a football game summary onto the control: a centered date line, away and home cities with
 * their totals, a per-period line score, a two-column team statistics table and then per-team
 * sections from PaintNflStats. All layout runs through one Rectangle whose Y is moved down row by
 * row from the scroll offset, so each row's position depends on every increment above it.
 * Inserting, removing or resizing a row shifts everything below it. After drawing, the total
 * height used is written to hiddenPanel.Height, and the header pen and brush built here are
 * disposed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using RalleNix.Miscellaneous;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix;
using Sports.Data;

namespace Sports.UserControls
{
    public partial class GameView : UserControl, ISupportTabbing
    {
        /// <summary>
        /// Paints one game. gm is expected to be an NFLGame: the `as` cast yields null for any
        /// other type, and the first loop over its scores would then throw NullReferenceException.
        /// </summary>
        private void PaintNFLGame(Graphics g, Game gm)
        {
            // When CheckGame reports false, the method returns before any pen or brush exists, so
            // nothing needs disposing and hiddenPanel keeps its previous height.
            if (CheckGame(g, gm) == false)
                return;

            NFLGame nfl_gm = gm as NFLGame;
            // Totals are summed from every entry of the score arrays, not only the first
            // NumberofPeriods entries, e.g. periods 7, 3, 0, 14 give 24. The short `+=` narrows
            // back to short, so an overflowing sum would wrap rather than throw in the default
            // unchecked context.
            short awayScore = 0;
            foreach (short t in nfl_gm.AwayScoreByPeriod)
                awayScore += t;

            short homeScore = 0;
            foreach (short t in nfl_gm.HomeScoreByPeriod)
                homeScore += t;

            // Created from _HeaderColor on every paint and disposed at the end of this method.
            Pen headerPen = new Pen(_HeaderColor);
            SolidBrush headerBrush = new SolidBrush(_HeaderColor);

            Rectangle rect = ClientRectangle;
            // AutoScrollPosition.Y is zero or negative once the control is scrolled, so starting
            // here moves all drawn content up by the scrolled amount.
            rect.Y = this.AutoScrollPosition.Y;

            // A game counts as final when either side has scored, so a 0-0 game is passed to the
            // date formatter as not final.
            bool isFinal = (awayScore > 0 || homeScore > 0);
            string label = Utility.ConvertMMDDDateToLongDateString(Date, isFinal);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            // The StringFormat centers text horizontally within rect's full width. Only these
            // header rows and the statistics title use it; every other row is drawn left-aligned
            // at rect.X.
            g.DrawString(label, Constants.FontNormal, Constants.BlackBrush, rect, sf);

            // Header rows sit 15 pixels apart.
            rect.Y += 15;
            label = string.Format("{0} {1}", nfl_gm.AwayTeam.City, awayScore.ToString());
            g.DrawString(label, Constants.FontBold, Constants.BlackBrush, rect, sf);

            rect.Y += 15;
            g.DrawString(Sports.Data.Strings.at, Constants.FontBold, Constants.BlackBrush, rect, sf);

            rect.Y += 15;
            label = string.Format("{0} {1}", nfl_gm.HomeTeam.City, homeScore.ToString());
            g.DrawString(label, Constants.FontBold, Constants.BlackBrush, rect, sf);

            // A separator line is drawn 20 pixels below the home row, then a 15-pixel band in the
            // header color is filled for the period labels.
            rect.Y += 20;
            g.DrawLine(headerPen, 0, rect.Y, rect.Width, rect.Y);
            rect.Y += 5;
            g.FillRectangle(headerBrush, 0, rect.Y, rect.Width, 15);

            // Period columns start at x=65 and step 20 pixels. With 4 periods, the labels land at
            // 65, 85, 105 and 125, and Total lands at 145.
            rect.X = 65;
            for (short i = 0; i < nfl_gm.NumberofPeriods; i++)
            {
                // Labels are 1-based, so loop index 0 prints "1".
                g.DrawString((i + 1).ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X += 20;
            }
            g.DrawString(Sports.Data.Strings.Total, Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 5;
            // The three-letter abbreviations come from the first three characters of each city. A
            // city shorter than three characters makes Substring throw
            // ArgumentOutOfRangeException.
            string teamNameA = nfl_gm.AwayTeam.City.Substring(0, 3).ToUpper();
            string teamNameH = nfl_gm.HomeTeam.City.Substring(0, 3).ToUpper();

            g.DrawString(teamNameA, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 65;
            // The loop bound is NumberofPeriods, so each score array needs at least that many
            // entries. The Total column, however, was summed over the whole array.
            for (short i = 0; i < nfl_gm.NumberofPeriods; i++)
            {
                g.DrawString(nfl_gm.AwayScoreByPeriod[i].ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X += 20;
            }
            // rect.X has already advanced past the last period column, so the total lines up under
            // the Total label.
            g.DrawString(awayScore.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 5;
            g.DrawString(teamNameH, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 65;
            for (short i = 0; i < nfl_gm.NumberofPeriods; i++)
            {
                g.DrawString(nfl_gm.HomeScoreByPeriod[i].ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
                rect.X += 20;
            }
            g.DrawString(homeScore.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            // rect.X is reset here, but the statistics title below is centered by sf, so only Y
            // matters for it.
            rect.X = 5;
            rect.Y += 15;
            g.DrawLine(headerPen, 0, rect.Y, rect.Width, rect.Y);
            rect.Y += 5;

            // The band is 30 pixels high so that it covers both the title row and the team
            // abbreviation row that follows it 15 pixels lower.
            g.FillRectangle(headerBrush, 0, rect.Y, rect.Width, 30);
            g.DrawString(Sports.Data.Strings.TeamStatistics, Constants.FontBold, Constants.BlackBrush, rect, sf);
            rect.Y += 15;

            // The statistics table uses fixed columns: away values at x=110 and home values at
            // x=150. Each row below resets X to 110 and then adds 40.
            rect.X = 110;
            g.DrawString(teamNameA, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(teamNameH, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.Y += 15;

            rect.X = 5;
            // Top-level stat labels start at x=5, and their sub-rows are indented to x=10.
            g.DrawString(Sports.Data.Strings.FirstDowns, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            g.DrawString(nfl_gm._AwayStats.FirstDowns.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(nfl_gm._HomeStats.FirstDowns.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            // DRAW NFL STATS

            rect.Y += 15;
            // The passing, rushing and penalty rows break down the first-downs total above them.
            rect.X = 10;
            g.DrawString(Sports.Data.Strings.Passing, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            g.DrawString(nfl_gm._AwayStats.FirstDownsByPass.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(nfl_gm._HomeStats.FirstDownsByPass.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 10;
            g.DrawString(Sports.Data.Strings.Rushing, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            g.DrawString(nfl_gm._AwayStats.FirstDownsByRun.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(nfl_gm._HomeStats.FirstDownsByRun.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 10;
            g.DrawString(Sports.Data.Strings.Penalty, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            g.DrawString(nfl_gm._AwayStats.FirstDownsByPenalty.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(nfl_gm._HomeStats.FirstDownsByPenalty.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 5;
            g.DrawString(Sports.Data.Strings.DownEff3, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            // Pairs are shown as conversions-attempts, so 5 conversions on 12 tries reads "5-12".
            g.DrawString(string.Format("{0}-{1}", nfl_gm._AwayStats.ThirdDownConversions, nfl_gm._AwayStats.ThirdDownAttempts), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(string.Format("{0}-{1}", nfl_gm._HomeStats.ThirdDownConversions, nfl_gm._HomeStats.ThirdDownAttempts), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 5;
            g.DrawString(Sports.Data.Strings.DownEff4, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            g.DrawString(string.Format("{0}-{1}", nfl_gm._AwayStats.FourthDownConversions, nfl_gm._AwayStats.FourthDownAttempts), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(string.Format("{0}-{1}", nfl_gm._HomeStats.FourthDownConversions, nfl_gm._HomeStats.FourthDownAttempts), Constants.FontNormal, Constants.BlackBrush, rect);

            // A 25-pixel step instead of 15 leaves a gap that separates groups of related rows.
            rect.Y += 25;
            rect.X = 5;
            g.DrawString(Sports.Data.Strings.TotalYards, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            g.DrawString(nfl_gm._AwayStats.OffensiveYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(nfl_gm._HomeStats.OffensiveYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 10;
            g.DrawString(Sports.Data.Strings.Plays, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            g.DrawString(nfl_gm._AwayStats.NumberOffensivePlays.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(nfl_gm._HomeStats.NumberOffensivePlays.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 10;
            g.DrawString(Sports.Data.Strings.AvgGain, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            // The averages are printed with their type's default ToString, with no explicit format
            // or rounding.
            g.DrawString(nfl_gm._AwayStats.AvgYardsPerOffensivePlay.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(nfl_gm._HomeStats.AvgYardsPerOffensivePlay.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 25;
            rect.X = 5;
            g.DrawString(Sports.Data.Strings.YardsRushing, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            g.DrawString(nfl_gm._AwayStats.RushYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(nfl_gm._HomeStats.RushYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 10;
            g.DrawString(Sports.Data.Strings.Rushes, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            g.DrawString(nfl_gm._AwayStats.RushAttempts.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(nfl_gm._HomeStats.RushAttempts.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 10;
            // X is set to 10 for the indented rushing-average label.
            rect.X = 10;
            g.DrawString(Sports.Data.Strings.AvgRush, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            g.DrawString(nfl_gm._AwayStats.AvgYardsPerRush.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(nfl_gm._HomeStats.AvgYardsPerRush.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 25;
            rect.X = 5;
            g.DrawString(Sports.Data.Strings.YardsPassing, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            g.DrawString(nfl_gm._AwayStats.GrossPassingYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(nfl_gm._HomeStats.GrossPassingYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 10;
            g.DrawString(Sports.Data.Strings.CompAtt, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            // Passing is shown as completions-attempts, e.g. "18-30".
            g.DrawString(string.Format("{0}-{1}", nfl_gm._AwayStats.PassCompletions, nfl_gm._AwayStats.PassAttempts), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(string.Format("{0}-{1}", nfl_gm._HomeStats.PassCompletions, nfl_gm._HomeStats.PassAttempts), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 10;
            g.DrawString(Sports.Data.Strings.AvgPass, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            g.DrawString(nfl_gm._AwayStats.AvgYardsPerPass.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(nfl_gm._HomeStats.AvgYardsPerPass.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 5;
            g.DrawString(Sports.Data.Strings.SacksYdsLost, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            // Sacks are shown as count-yards, from SacksAgainst and SacksAgainstYards.
            g.DrawString(string.Format("{0}-{1}", nfl_gm._AwayStats.SacksAgainst, nfl_gm._AwayStats.SacksAgainstYards), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(string.Format("{0}-{1}", nfl_gm._HomeStats.SacksAgainst, nfl_gm._HomeStats.SacksAgainstYards), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 10;
            g.DrawString(Sports.Data.Strings.Int, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            g.DrawString(nfl_gm._AwayStats.Interceptions.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(nfl_gm._HomeStats.Interceptions.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 25;
            rect.X = 5;
            g.DrawString(Sports.Data.Strings.PuntsAvg, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            // Punting is shown as punt count, a hyphen, then PuntAverage in its default text form.
            g.DrawString(string.Format("{0}-{1}", nfl_gm._AwayStats.Punts, nfl_gm._AwayStats.PuntAverage), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(string.Format("{0}-{1}", nfl_gm._HomeStats.Punts, nfl_gm._HomeStats.PuntAverage), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 25;
            rect.X = 5;
            g.DrawString(Sports.Data.Strings.ReturnYards, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            g.DrawString(nfl_gm._AwayStats.ReturnYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(nfl_gm._HomeStats.ReturnYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 10;
            g.DrawString(Sports.Data.Strings.PuntReturns, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            // Each return row shows a count and its yards joined by a hyphen.
            g.DrawString(string.Format("{0}-{1}", nfl_gm._AwayStats.PuntReturns, nfl_gm._AwayStats.PuntReturnYards), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(string.Format("{0}-{1}", nfl_gm._HomeStats.PuntReturns, nfl_gm._HomeStats.PuntReturnYards), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 10;
            g.DrawString(Sports.Data.Strings.KickoffRtrnYds, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            g.DrawString(string.Format("{0}-{1}", nfl_gm._AwayStats.KickoffReturns, nfl_gm._AwayStats.KickoffReturnYards), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(string.Format("{0}-{1}", nfl_gm._HomeStats.KickoffReturns, nfl_gm._HomeStats.KickoffReturnYards), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 10;
            g.DrawString(Sports.Data.Strings.IntRtrnYds, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            // The count shown here comes from the same Interceptions field as the Int row in the
            // passing group.
            g.DrawString(string.Format("{0}-{1}", nfl_gm._AwayStats.Interceptions, nfl_gm._AwayStats.InterceptionYards), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(string.Format("{0}-{1}", nfl_gm._HomeStats.Interceptions, nfl_gm._HomeStats.InterceptionYards), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 25;
            rect.X = 5;
            g.DrawString(Sports.Data.Strings.PenaltiesYdsLost, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            // Penalties are shown as number of penalties, then yards.
            g.DrawString(string.Format("{0}-{1}", nfl_gm._AwayStats.Penalties, nfl_gm._AwayStats.PenaltyYards), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(string.Format("{0}-{1}", nfl_gm._HomeStats.Penalties, nfl_gm._HomeStats.PenaltyYards), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 15;
            rect.X = 5;
            g.DrawString(Sports.Data.Strings.FumblesLost, Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X = 110;
            // Fumbles are shown as committed-lost, e.g. 3 fumbles with 1 lost reads "3-1".
            g.DrawString(string.Format("{0}-{1}", nfl_gm._AwayStats.FumblesCommitted, nfl_gm._AwayStats.FumblesLost), Constants.FontNormal, Constants.BlackBrush, rect);
            rect.X += 40;
            g.DrawString(string.Format("{0}-{1}", nfl_gm._HomeStats.FumblesCommitted, nfl_gm._HomeStats.FumblesLost), Constants.FontNormal, Constants.BlackBrush, rect);

            rect.Y += 25;
            rect.X = 5;
            // rect is passed by ref, so each call continues from the current Y and leaves Y below
            // what it drew. Calling away then home stacks the home section under the away section,
            // and the final height below depends on that moved Y.
            PaintNflStats(ref rect, g, nfl_gm.AwayTeam, nfl_gm._AwayStats);
            PaintNflStats(ref rect, g, nfl_gm.HomeTeam, nfl_gm._HomeStats);

            //End of drawing event
            rect.Y += 20;
            // rect.Y started at AutoScrollPosition.Y, so subtracting it gives the content height
            // regardless of scrolling. For example, a scroll offset of -200 and a final Y of 400
            // give a height of 600.
            hiddenPanel.Height = rect.Y - this.AutoScrollPosition.Y;

            // The per-paint pen and brush are released here. A return or exception earlier in the
            // method would leave them to the finalizer.
            headerBrush.Dispose();
            headerPen.Dispose();
        }
    }
}
