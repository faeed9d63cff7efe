/*
 * Draws one team's football box score onto a GDI+ surface as part of the GameView control.
 * PaintNflStats draws a separator line and a centered team title, then six sections in a fixed
 * order: rushing, passing, receiving, punting, punt returns and kick returns. Each section has a
 * shaded header band of column labels followed by one 15-pixel row per player. The caller passes
 * the layout rectangle by reference, so its Y acts as a vertical cursor and comes back pointing
 * below the last row drawn. That lets the caller draw the next team, or size the view, from where
 * this one ended.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace Sports.UserControls {
	public partial class GameView : UserControl, RalleNix.Interfaces.ISupportTabbing {
		#region NFL Box Score Stat Formatting Methods

		/// <summary>
		/// Y moves down as content is drawn, and X is a column cursor that is reset to 5 at each
		/// row start; Width is only read. For example, starting at Y=0 the title sits at 5, the
		/// rushing band at 20 and the first rusher at 35. With two rushers Y ends at 65, and the
		/// 20-pixel gap puts the passing band at 85.
		/// </summary>
		private void PaintNflStats(ref Rectangle rcItem, Graphics g, Team team, NFLGameTeamStats ts) {
			// The pen and the band brush both use the header color and are disposed at the end of
			// the method.
			Pen p = new Pen(_HeaderColor);
			SolidBrush b = new SolidBrush(_HeaderColor);
			StringFormat fmt = new StringFormat();
			fmt.Alignment = StringAlignment.Center;

			// Full-width separator at the top of this team's block, drawn before Y is advanced.
			g.DrawLine(p, 0, rcItem.Y, rcItem.Width, rcItem.Y);

			rcItem.Y += 5;
			//team name
			g.DrawString(String.Format(Sports.Data.Strings.PlayerStatsFormat, team.City), Constants.FontBold, Constants.BlackBrush, rcItem, fmt);

			rcItem.Y += 15;
			// Left margin for every label and row; each section restores it after its last row.
			rcItem.X = 5;
			//rusher stats
			g.FillRectangle(b, 0, rcItem.Y, rcItem.Width, 15);
			// The band is 15 pixels high, the same as the row step, so the labels drawn in it line
			// up like a data row.
			g.DrawString(Sports.Data.Strings.Rushing, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//rusher name
			rcItem.X += 80;
			//attempts
			g.DrawString(Sports.Data.Strings.Att, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//yards
			rcItem.X += 25;
			// Header offsets (80 for the name column, then 25 each) must match the offsets in the
			// row loop below, or values will sit under the wrong labels.
			g.DrawString(Sports.Data.Strings.Yds, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//avg
			rcItem.X += 25;
			g.DrawString(Sports.Data.Strings.Avg, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//fmbl
			rcItem.X += 25;
			g.DrawString(Sports.Data.Strings.FumL, Constants.FontNormal, Constants.BlackBrush, rcItem);

			rcItem.X = 5;
			rcItem.Y += 15;
			// An empty list leaves the header band with no rows, and Y still advances by the fixed
			// gaps.
			foreach (NFLRusherStats st in ts.RusherStats) {
				string playerName = string.Empty;
				// Names are shown as first initial, a space and the last name, e.g. "J Smith". An
				// empty first name yields just the last name with no leading space.
				if (st.FirstName.Length > 0) {
					playerName = st.FirstName.Substring(0, 1) + " ";
				}
				playerName += st.LastName;
				//name
				g.DrawString(playerName, Constants.FontNormal, Constants.BlackBrush, rcItem);
				//attempts
				rcItem.X += 80;
				g.DrawString(st.RushAttempts.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);
				//yards
				rcItem.X += 25;
				g.DrawString(st.RushYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);
				//avg
				rcItem.X += 25;
				// This value is already a string and is drawn as is, so its formatting is set by
				// the stats object, not here.
				g.DrawString(st.AvgYardsPerRush, Constants.FontNormal, Constants.BlackBrush, rcItem);
				//fmbl
				rcItem.X += 25;
				g.DrawString(st.FumblesLost.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);

				rcItem.X = 5;
				rcItem.Y += 15;
			}

			rcItem.X = 5;
			// A 20-pixel gap follows the last row before the next band.
			rcItem.Y += 20;
			//passing stats
			g.FillRectangle(b, 0, rcItem.Y, rcItem.Width, 15);
			g.DrawString(Sports.Data.Strings.Passing, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//quarterback name
			rcItem.X += 80;
			//completions
			g.DrawString(Sports.Data.Strings.Cmp, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//attempts
			rcItem.X += 25;
			g.DrawString(Sports.Data.Strings.Att, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//yards
			rcItem.X += 25;
			g.DrawString(Sports.Data.Strings.Yds, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//int
			rcItem.X += 25;
			// The passing section's final column step is 20 rather than 25, so its last column
			// starts at X=180 instead of 185. The row loop uses the same step.
			g.DrawString(Sports.Data.Strings.Int, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//fmbl
			rcItem.X += 20;
			g.DrawString(Sports.Data.Strings.FL, Constants.FontNormal, Constants.BlackBrush, rcItem);

			rcItem.X = 5;
			rcItem.Y += 15;
			foreach (NFLQuarterbackStats st in ts.QuarterbackStats) {
				string playerName = string.Empty;
				if (st.FirstName.Length > 0) {
					playerName = st.FirstName.Substring(0, 1) + " ";
				}
				playerName += st.LastName;
				//name
				g.DrawString(playerName, Constants.FontNormal, Constants.BlackBrush, rcItem);
				//completions
				rcItem.X += 80;
				g.DrawString(st.PassCompletions.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);
				//attempts
				rcItem.X += 25;
				g.DrawString(st.PassAttempts.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);
				//yards
				rcItem.X += 25;
				g.DrawString(st.GrossPassingYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);
				//int
				rcItem.X += 25;
				g.DrawString(st.PassInterceptions.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);
				//fmbl
				rcItem.X += 20;
				// Drawn under the same header as the other columns, with the 20-pixel step
				// matching the header above.
				g.DrawString(st.FumblesLost.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);

				rcItem.X = 5;
				rcItem.Y += 15;
			}

			// X is reset after the band fill here rather than before. The fill uses an explicit X
			// of 0, so the order has no effect.
			rcItem.Y += 20;
			//receiving stats
			g.FillRectangle(b, 0, rcItem.Y, rcItem.Width, 15);
			rcItem.X = 5;
			g.DrawString(Sports.Data.Strings.Receiving, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//receiver name
			rcItem.X += 80;
			//receptions
			g.DrawString(Sports.Data.Strings.Rec, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//yards
			rcItem.X += 25;
			g.DrawString(Sports.Data.Strings.Yds, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//fmbl
			rcItem.X += 25;
			g.DrawString(Sports.Data.Strings.FumL, Constants.FontNormal, Constants.BlackBrush, rcItem);

			rcItem.X = 5;
			rcItem.Y += 15;
			foreach (NFLReceiverStats st in ts.ReceiverStats) {
				string playerName = string.Empty;
				if (st.FirstName.Length > 0) {
					playerName = st.FirstName.Substring(0, 1) + " ";
				}
				playerName += st.LastName;
				//name
				g.DrawString(playerName, Constants.FontNormal, Constants.BlackBrush, rcItem);
				//receptions
				rcItem.X += 80;
				g.DrawString(st.Receptions.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);
				//yards
				rcItem.X += 25;
				g.DrawString(st.RecYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);
				//fmbl
				rcItem.X += 25;
				g.DrawString(st.FumblesLost.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);

				rcItem.X = 5;
				rcItem.Y += 15;
			}

			rcItem.X = 5;
			rcItem.Y += 20;
			//punting stats
			g.FillRectangle(b, 0, rcItem.Y, rcItem.Width, 15);
			g.DrawString(Sports.Data.Strings.Punting, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//punter name
			rcItem.X += 80;
			//punts
			g.DrawString(Sports.Data.Strings.No, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//gross yards
			rcItem.X += 25;
			g.DrawString(Sports.Data.Strings.Yds, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//i20
			rcItem.X += 25;
			g.DrawString(Sports.Data.Strings.I20, Constants.FontNormal, Constants.BlackBrush, rcItem);

			rcItem.X = 5;
			rcItem.Y += 15;
			// Punting shows three stat columns: X=85, 110 and 135.
			foreach (NFLPunterStats st in ts.PunterStats) {
				string playerName = string.Empty;
				if (st.FirstName.Length > 0) {
					playerName = st.FirstName.Substring(0, 1) + " ";
				}
				playerName += st.LastName;
				//name
				g.DrawString(playerName, Constants.FontNormal, Constants.BlackBrush, rcItem);
				//punts
				rcItem.X += 80;
				g.DrawString(st.Punts.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);
				//yards
				rcItem.X += 25;
				g.DrawString(st.GrossPuntYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);
				//i20
				rcItem.X += 25;
				g.DrawString(st.PuntsInside20.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);

				rcItem.X = 5;
				rcItem.Y += 15;
			}

			rcItem.Y += 20;
			//punt return stats
			g.FillRectangle(b, 0, rcItem.Y, rcItem.Width, 15);
			rcItem.X = 5;
			g.DrawString(Sports.Data.Strings.PuntReturns, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//punt return name
			rcItem.X += 80;
			//punt returns
			g.DrawString(Sports.Data.Strings.No, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//yards
			rcItem.X += 25;
			g.DrawString(Sports.Data.Strings.Yds, Constants.FontNormal, Constants.BlackBrush, rcItem);

			rcItem.X = 5;
			rcItem.Y += 15;
			// Both return sections read the same ReturnerStats list. This pass keeps only players
			// with at least one punt return, so a kick-only returner is skipped here.
			foreach (NFLReturnerStats st in ts.ReturnerStats) {
				if (st.PuntReturns > 0) {
					string playerName = string.Empty;
					if (st.FirstName.Length > 0) {
						playerName = st.FirstName.Substring(0, 1) + " ";
					}
					playerName += st.LastName;

					//name
					g.DrawString(playerName, Constants.FontNormal, Constants.BlackBrush, rcItem);
					//punt returns
					rcItem.X += 80;
					g.DrawString(st.PuntReturns.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);
					//yards
					rcItem.X += 25;
					g.DrawString(st.PuntReturnYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);

					rcItem.X = 5;
					// Y advances only for rows that were drawn, so filtered-out players leave no
					// blank lines.
					rcItem.Y += 15;
				}
			}

			rcItem.Y += 20;
			//kick return stats
			g.FillRectangle(b, 0, rcItem.Y, rcItem.Width, 15);
			rcItem.X = 5;
			g.DrawString(Sports.Data.Strings.KickReturns, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//kick return name
			rcItem.X += 80;
			//kick returns
			g.DrawString(Sports.Data.Strings.No, Constants.FontNormal, Constants.BlackBrush, rcItem);
			//yards
			rcItem.X += 25;
			g.DrawString(Sports.Data.Strings.Yds, Constants.FontNormal, Constants.BlackBrush, rcItem);

			rcItem.X = 5;
			rcItem.Y += 15;
			foreach (NFLReturnerStats st in ts.ReturnerStats) {
				// This is the second pass over ReturnerStats. A player with both kinds of returns
				// appears once in each section.
				if (st.KickoffReturns > 0) {
					string playerName = string.Empty;
					if (st.FirstName.Length > 0) {
						playerName = st.FirstName.Substring(0, 1) + " ";
					}
					playerName += st.LastName;

					//name
					g.DrawString(playerName, Constants.FontNormal, Constants.BlackBrush, rcItem);
					//kick returns
					rcItem.X += 80;
					g.DrawString(st.KickoffReturns.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);
					//yards
					rcItem.X += 25;
					g.DrawString(st.KickoffReturnYards.ToString(), Constants.FontNormal, Constants.BlackBrush, rcItem);

					rcItem.X = 5;
					rcItem.Y += 15;
				}
			}

			//cleanup
			b.Dispose();
			// Both GDI objects are released once every section has been painted.
			p.Dispose();
		}

		#endregion
	}
}
