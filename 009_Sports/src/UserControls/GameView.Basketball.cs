/*
 * Paints a basketball game summary onto the control: a date header, the final score, a box score
 * by period, a team statistics table, and rebound, assist and point rows for each player on both
 * teams. All drawing happens only when CheckGame returns true. Totals are summed from the period
 * scores and reused for the date text, the score line and the Total column. Everything is laid out
 * top to bottom by moving one rectangle, and its final position sets hiddenPanel's height.
 */
namespace Sports.UserControls {
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using RalleNix;
	using RalleNix.Data;
	using RalleNix.Interfaces;
	using RalleNix.Miscellaneous;

	public partial class GameView : System.Windows.Forms.UserControl, ISupportTabbing {

		/// <summary>
		/// Draws the whole summary in one pass. Each section advances r.Y by fixed steps, mostly 15
		/// pixels per text row, so inserting or removing a row shifts everything below it.
		/// </summary>
		private void PaintNBAGame(Graphics g, RalleNix.Data.Game gm) {
			if (this.CheckGame(g, gm)) {
				RalleNix.Data.NBAGame NBAGm = gm as RalleNix.Data.NBAGame;
				short AwayScore = 0;
				short HomeScore = 0;
				// Final scores are the sum of the period arrays, not a stored total; periods of
				// 25, 30, 20 and 28 give 103.
				foreach (short s in NBAGm.AwayScoreByPeriod) {
					AwayScore += s;
				}
				foreach (short s in NBAGm.HomeScoreByPeriod) {
					HomeScore += s;
				}

				Pen p = new Pen(this._HeaderColor);
				SolidBrush sb = new SolidBrush(this._HeaderColor);

				Rectangle r = this.ClientRectangle;
				// AutoScrollPosition.Y is zero or negative once the control is scrolled, so
				// starting from it shifts all drawing up by the scroll offset.
				r.Y = this.AutoScrollPosition.Y;

				// A game counts as played when either side has scored; 0-0 is treated as not yet
				// over, and this flag is passed to the date text conversion.
				bool IsOver = (AwayScore > 0 || HomeScore > 0);

				string d = Utility.ConvertMMDDDateToLongDateString(this.Date, IsOver);
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				g.DrawString(d, Constants.FontNormal, Constants.BlackBrush, r, sf);
				r.Y += 15;

				string rs = string.Format("{0} {1}", NBAGm.AwayTeam.City, AwayScore.ToString());
				g.DrawString(rs, Constants.FontBold, Constants.BlackBrush, r, sf);
				r.Y += 15;

				g.DrawString(Sports.Data.Strings.at, Constants.FontBold, Constants.BlackBrush, r, sf);
				r.Y += 15;

				rs = string.Format("{0} {1}", NBAGm.HomeTeam.City, HomeScore.ToString());
				g.DrawString(rs, Constants.FontBold, Constants.BlackBrush, r, sf);

				r.Y += 20;

				// Each section opens with a separator line, a 5-pixel gap and then a header band
				// filled in the header colour.
				g.DrawLine(p, 0, r.Y, r.Width, r.Y);
				r.Y += 5;

				g.FillRectangle(sb, 0, r.Y, r.Width, 15);
				// Period columns start at x=65 and are 20 pixels apart; with four periods the
				// headers sit at 65, 85, 105 and 125, and Total lands at 145. Both score rows
				// below use the same steps, so all three loops must stay aligned.
				r.X = 65;

				for (short period = 0; period < NBAGm.NumberofPeriods; period++) {
					g.DrawString((period + 1).ToString(), Constants.FontNormal, Constants.BlackBrush, r);
					r.X += 20;
				}
				g.DrawString(Sports.Data.Strings.Total, Constants.FontNormal, Constants.BlackBrush, r);


				r.Y += 15;
				r.X = 5;
				// Team abbreviations are the first three letters of the city in upper case, so
				// each city name needs at least three characters or Substring throws.
				string awayTeam = NBAGm.AwayTeam.City.Substring(0, 3).ToUpper();
				string homeTeam = NBAGm.HomeTeam.City.Substring(0, 3).ToUpper();
				g.DrawString(awayTeam, Constants.FontNormal, Constants.BlackBrush, r);
				r.X = 65;

				for (short period = 0; period < NBAGm.NumberofPeriods; period++) {
					// The period arrays are indexed up to NumberofPeriods, so each array must have
					// at least that many entries.
					g.DrawString(NBAGm.AwayScoreByPeriod[period].ToString(), Constants.FontNormal, Constants.BlackBrush, r);
					r.X += 20;
				}
				g.DrawString(AwayScore.ToString(), Constants.FontNormal, Constants.BlackBrush, r);



				r.Y += 15;
				r.X = 5;
				g.DrawString(homeTeam, Constants.FontNormal, Constants.BlackBrush, r);
				r.X = 65;

				for (short period = 0; period < NBAGm.NumberofPeriods; period++) {
					g.DrawString(NBAGm.HomeScoreByPeriod[period].ToString(), Constants.FontNormal, Constants.BlackBrush, r);
					r.X += 20;
				}
				g.DrawString(HomeScore.ToString(), Constants.FontNormal, Constants.BlackBrush, r);

				r.X = 5;
				r.Y += 15;
				g.DrawLine(p, 0, r.Y, r.Width, r.Y);
				r.Y += 5;
				// This band is 30 pixels high so it covers both the section title and the team
				// abbreviation row beneath it.
				g.FillRectangle(sb, 0, r.Y, r.Width, 30);

				//draw section for team stats.
				g.DrawString(Sports.Data.Strings.TeamStatistics, Constants.FontBold, Constants.BlackBrush, r, sf);

				r.Y += 15;
				// The team statistics columns are the label at x=5, the away value at 110 and the
				// home value at 150.
				r.X = 110;
				g.DrawString(awayTeam, Constants.FontNormal, Constants.BlackBrush, r);
				r.X += 40;
				g.DrawString(homeTeam, Constants.FontNormal, Constants.BlackBrush, r);

				r.Y += 15;
				r.X = 5;
				g.DrawString(Sports.Data.Strings.FieldGoals, Constants.FontNormal, Constants.BlackBrush, r);
				r.X = 110;
				// Paired statistics are shown as made-attempted, for example 38-82.
				g.DrawString(string.Format("{0}-{1}", NBAGm._AwayStats.FGM, NBAGm._AwayStats.FGA), Constants.FontNormal, Constants.BlackBrush, r);
				r.X += 40;
				g.DrawString(string.Format("{0}-{1}", NBAGm._HomeStats.FGM, NBAGm._HomeStats.FGA), Constants.FontNormal, Constants.BlackBrush, r);

				r.Y += 15;
				r.X = 5;
				g.DrawString(Sports.Data.Strings.FreeThrows, Constants.FontNormal, Constants.BlackBrush, r);
				r.X = 110;
				g.DrawString(string.Format("{0}-{1}", NBAGm._AwayStats.FTM, NBAGm._AwayStats.FTA), Constants.FontNormal, Constants.BlackBrush, r);
				r.X += 40;
				g.DrawString(string.Format("{0}-{1}", NBAGm._HomeStats.FTM, NBAGm._HomeStats.FTA), Constants.FontNormal, Constants.BlackBrush, r);

				r.Y += 15;
				r.X = 5;
				g.DrawString(Sports.Data.Strings.ThreePTFGs, Constants.FontNormal, Constants.BlackBrush, r);
				r.X = 110;
				g.DrawString(string.Format("{0}-{1}", NBAGm._AwayStats.ThreePtMade, NBAGm._AwayStats.ThreePtAttempts), Constants.FontNormal, Constants.BlackBrush, r);
				r.X += 40;
				g.DrawString(string.Format("{0}-{1}", NBAGm._HomeStats.ThreePtMade, NBAGm._HomeStats.ThreePtAttempts), Constants.FontNormal, Constants.BlackBrush, r);

				r.Y += 15;
				r.X = 5;
				g.DrawString(Sports.Data.Strings.OffRebounds, Constants.FontNormal, Constants.BlackBrush, r);
				r.X = 110;
				g.DrawString(NBAGm._AwayStats.OffRebounds.ToString(), Constants.FontNormal, Constants.BlackBrush, r);
				r.X += 40;
				g.DrawString(NBAGm._HomeStats.OffRebounds.ToString(), Constants.FontNormal, Constants.BlackBrush, r);

				r.Y += 15;
				r.X = 5;
				g.DrawString(Sports.Data.Strings.TotRebounds, Constants.FontNormal, Constants.BlackBrush, r);
				r.X = 110;
				g.DrawString(NBAGm._AwayStats.TotRebounds.ToString(), Constants.FontNormal, Constants.BlackBrush, r);
				r.X += 40;
				g.DrawString(NBAGm._HomeStats.TotRebounds.ToString(), Constants.FontNormal, Constants.BlackBrush, r);

				r.Y += 15;
				r.X = 5;
				g.DrawString(Sports.Data.Strings.Assists, Constants.FontNormal, Constants.BlackBrush, r);
				r.X = 110;
				g.DrawString(NBAGm._AwayStats.Assists.ToString(), Constants.FontNormal, Constants.BlackBrush, r);
				r.X += 40;
				g.DrawString(NBAGm._HomeStats.Assists.ToString(), Constants.FontNormal, Constants.BlackBrush, r);

				r.Y += 15;
				r.X = 5;
				g.DrawString(Sports.Data.Strings.Fouls, Constants.FontNormal, Constants.BlackBrush, r);
				r.X = 110;
				g.DrawString(NBAGm._AwayStats.PersonalFouls.ToString(), Constants.FontNormal, Constants.BlackBrush, r);
				r.X += 40;
				g.DrawString(NBAGm._HomeStats.PersonalFouls.ToString(), Constants.FontNormal, Constants.BlackBrush, r);

				r.Y += 15;
				r.X = 5;
				g.DrawString(Sports.Data.Strings.Steals, Constants.FontNormal, Constants.BlackBrush, r);
				r.X = 110;
				g.DrawString(NBAGm._AwayStats.Steals.ToString(), Constants.FontNormal, Constants.BlackBrush, r);
				r.X += 40;
				g.DrawString(NBAGm._HomeStats.Steals.ToString(), Constants.FontNormal, Constants.BlackBrush, r);

				r.Y += 15;
				r.X = 5;
				g.DrawString(Sports.Data.Strings.Turnovers, Constants.FontNormal, Constants.BlackBrush, r);
				r.X = 110;
				g.DrawString(NBAGm._AwayStats.Turnovers.ToString(), Constants.FontNormal, Constants.BlackBrush, r);
				r.X += 40;
				g.DrawString(NBAGm._HomeStats.Turnovers.ToString(), Constants.FontNormal, Constants.BlackBrush, r);

				r.Y += 15;
				r.X = 5;
				g.DrawLine(p, 0, r.Y, r.Width, r.Y);
				r.Y += 5;
				// This band again covers the centred title and the column header row for the away
				// players.
				g.FillRectangle(sb, 0, r.Y, r.Width, 30);

				string awayPlayerStats = string.Format(Sports.Data.Strings.PlayerStatsFormat, NBAGm.AwayTeam.City);
				g.DrawString(awayPlayerStats, Constants.FontBold, Constants.BlackBrush, r, sf);

				r.Y += 15;
				r.X = 5;
				g.DrawString(Sports.Data.Strings.Player, Constants.FontNormal, Constants.BlackBrush, r);
				// The player columns are the name at 5, REB at 105, AST at 130 and PTS at 155. The
				// rows in the loop below use the same offsets.
				r.X += 100;
				g.DrawString(Sports.Data.Strings.REB, Constants.FontNormal, Constants.BlackBrush, r);
				r.X += 25;
				g.DrawString(Sports.Data.Strings.AST, Constants.FontNormal, Constants.BlackBrush, r);
				r.X += 25;
				g.DrawString(Sports.Data.Strings.PTS, Constants.FontNormal, Constants.BlackBrush, r);

				r.X = 5;
				r.Y += 15;
				// Each player takes one 15-pixel row, so this section grows with the number of
				// players listed.
				foreach (NBAPlayerStats ps in NBAGm._AwayStats.PlayerStats) {
					string Name = string.Empty;
					// The name is the first initial plus the last name, such as "J Smith"; an
					// empty first name leaves only the last name.
					if (ps.FirstName.Length > 0) {
						Name = ps.FirstName.Substring(0, 1) + " ";
					}
					Name += ps.LastName;
					g.DrawString(Name, Constants.FontNormal, Constants.BlackBrush, r);
					r.X += 100;
					g.DrawString(ps.TotalRebounds.ToString(), Constants.FontNormal, Constants.BlackBrush, r);
					r.X += 25;
					g.DrawString(ps.Assists.ToString(), Constants.FontNormal, Constants.BlackBrush, r);
					r.X += 25;
					g.DrawString(ps.PointsScored.ToString(), Constants.FontNormal, Constants.BlackBrush, r);
					r.X = 5;
					r.Y += 15;
				}


				// The home header band is drawn right after the last away row, with no separator
				// line and no extra gap.
				g.FillRectangle(sb, 0, r.Y, r.Width, 30);

				string homePlayerStats = string.Format(Sports.Data.Strings.PlayerStatsFormat, NBAGm.HomeTeam.City);
				g.DrawString(homePlayerStats, Constants.FontBold, Constants.BlackBrush, r, sf);

				r.Y += 15;
				r.X = 5;
				g.DrawString(Sports.Data.Strings.Player, Constants.FontNormal, Constants.BlackBrush, r);
				r.X += 100;
				g.DrawString(Sports.Data.Strings.REB, Constants.FontNormal, Constants.BlackBrush, r);
				r.X += 25;
				g.DrawString(Sports.Data.Strings.AST, Constants.FontNormal, Constants.BlackBrush, r);
				r.X += 25;
				g.DrawString(Sports.Data.Strings.PTS, Constants.FontNormal, Constants.BlackBrush, r);

				r.X = 5;
				r.Y += 15;
				foreach (NBAPlayerStats ps in NBAGm._HomeStats.PlayerStats) {
					string Name = string.Empty;
					if (ps.FirstName.Length > 0) {
						Name = ps.FirstName.Substring(0, 1) + " ";
					}
					Name += ps.LastName;
					g.DrawString(Name, Constants.FontNormal, Constants.BlackBrush, r);
					r.X += 100;
					g.DrawString(ps.TotalRebounds.ToString(), Constants.FontNormal, Constants.BlackBrush, r);
					r.X += 25;
					g.DrawString(ps.Assists.ToString(), Constants.FontNormal, Constants.BlackBrush, r);
					r.X += 25;
					g.DrawString(ps.PointsScored.ToString(), Constants.FontNormal, Constants.BlackBrush, r);
					r.X = 5;
					r.Y += 15;
				}

				r.Y += 20;
				// Subtracting the scroll offset turns the final position into the total content
				// height, whatever the current scroll position. For example, an offset of -200 and
				// a final r.Y of 400 gives 600.
				hiddenPanel.Height = (r.Y - this.AutoScrollPosition.Y);


				// Only the pen and brush created for this paint call are disposed here; the shared
				// Constants brushes and fonts are left alone.
				sb.Dispose();
				p.Dispose();
			}
		}
	}



}
