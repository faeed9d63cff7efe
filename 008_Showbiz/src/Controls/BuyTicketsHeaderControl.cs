using System;
using System.Windows.Forms;
using System.Drawing;

using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace Showbiz.Controls {
	/// <summary>
	/// Header of the ticket purchase view: the theater header (name, address, movie line), with the
	/// movie and the show date the times below belong to drawn under the address. RenderReduced
	/// leaves out the movie's rating and running time, for the shorter MotoQ header.
	/// </summary>
	public class BuyTicketsHeaderControl : TheaterDetailsHeader
	{
		public DateTime Date;
		public bool RenderReduced;

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);

			if (Theater == null || Movie == null)
				return;

			Graphics	g = e.Graphics;
			Rectangle	r = this.ClientRectangle;
			r.X += 2;
			// below the theater name, its separator and the two address lines
			r.Y += 2 + Constants.FontBoldHeight + 10 + 2 * Constants.FontNormalHeight + 4;

			g.DrawString(Movie.Name, Constants.FontBold, Constants.BlackBrush, r);
			r.Y += Constants.FontBoldHeight;

			if (!RenderReduced) {
				string	info = string.Format("{0} {1}  {2} {3}", Showbiz.Data.Strings.Rating, Movie.Rating, Showbiz.Data.Strings.RunningTime, Movie.Runtime);
				g.DrawString(info, Constants.FontNormal, Constants.BlackBrush, r);
				r.Y += Constants.FontNormalHeight;
			}

			g.DrawString(Date.ToLongDateString(), Constants.FontNormal, Constants.BlackBrush, r);
		}
	}
}
