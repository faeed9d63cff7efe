using System;
using System.Windows.Forms;
using System.Drawing;


using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace Showbiz.Controls {
	/// <summary>
	/// Header of the ticket purchase view: the theater with its address, then the movie and the
	/// show date the times below belong to. RenderReduced leaves out the movie line and the
	/// movie's rating and running time, for the shorter MotoQ header.
	/// </summary>
	public class BuyTicketsHeaderControl : System.Windows.Forms.UserControl
	{
		public ShowbizTheater Theater;
		public ShowbizMovie Movie;
		public DateTime Date;
		public bool RenderReduced;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Off-screen buffer that OnPaint draws into before copying to the screen. It is rebuilt on
		/// resize and released in Dispose.
		/// </summary>
		DBGraphics memGraphics = new DBGraphics();
		Size thisSize = new Size(0,0);

		public BuyTicketsHeaderControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		protected override void OnResize(EventArgs e) {
			if (memGraphics != null) {
				Graphics	g;
				Rectangle	cr = this.ClientRectangle;

				if (!cr.IsEmpty) {
					if (!thisSize.Equals(ClientRectangle.Size))
					{
						g = this.CreateGraphics();
						memGraphics.CreateDoubleBuffer(g, ClientRectangle.Width, ClientRectangle.Height);
						thisSize = ClientRectangle.Size;
						g.Dispose();
					}
				}
			}
			base.OnResize(e);
		}


		/// <summary>
		/// Left empty on purpose: OnPaint fills the whole client area white.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) {
		}


		protected override void OnPaint(PaintEventArgs e) {
			Graphics	g = e.Graphics;

			if (memGraphics.CanDoubleBuffer()) g = memGraphics.g;

			g.FillRectangle(Constants.WhiteBrush, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);

			Rectangle	r = this.ClientRectangle;
			r.X += 2;
			r.Y += 2;

			if (Theater != null) {
				// Draw Theater.Name
				g.DrawString(Theater.Name, Constants.FontBold, Constants.BlackBrush, r);
				r.Y += Constants.FontBoldHeight + 4;
				g.DrawLine(Constants.SeparatorLinePen, 0, r.Y, r.Right, r.Y);
				r.Y += 6;

				// Draw Theater.Location, then City, State
				g.DrawString(Theater.Location, Constants.FontNormal, Constants.BlackBrush, r);
				r.Y += Constants.FontNormalHeight;
				string	csStr = string.Format("{0}, {1}", Theater.City, Theater.State);
				g.DrawString(csStr, Constants.FontNormal, Constants.BlackBrush, r);
				r.Y += Constants.FontNormalHeight;

				if (!RenderReduced) {
					string	movieLine = string.Format(Showbiz.Data.Strings.MovieLineFormat, Theater.MovieLine);
					g.DrawString(movieLine, Constants.FontNormal, Constants.BlackBrush, r);
					r.Y += Constants.FontNormalHeight;
				}

				r.Y += 4;
				g.DrawLine(Constants.SeparatorLinePen, 0, r.Y, r.Right, r.Y);
				r.Y += 6;
			}

			if (Movie != null) {
				// Draw Movie.Name, its rating and running time, and the show date
				g.DrawString(Movie.Name, Constants.FontBold, Constants.BlackBrush, r);
				r.Y += Constants.FontBoldHeight;

				if (!RenderReduced) {
					string	info = string.Format("{0} {1}  {2} {3}", Showbiz.Data.Strings.Rating, Movie.Rating, Showbiz.Data.Strings.RunningTime, Movie.Runtime);
					g.DrawString(info, Constants.FontNormal, Constants.BlackBrush, r);
					r.Y += Constants.FontNormalHeight;
				}

				g.DrawString(Date.ToLongDateString(), Constants.FontNormal, Constants.BlackBrush, r);
			}

			g.DrawLine(Constants.SeparatorLinePen, 0, this.ClientRectangle.Bottom - 1, this.ClientRectangle.Right, this.ClientRectangle.Bottom - 1);

			if (memGraphics.CanDoubleBuffer()) memGraphics.Render(e.Graphics);
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (memGraphics != null) {
				memGraphics.Dispose();
				memGraphics = null;
			}

			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		}
		#endregion
	}
}
