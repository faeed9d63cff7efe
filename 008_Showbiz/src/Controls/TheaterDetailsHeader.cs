using System;
using System.Windows.Forms;
using System.Drawing;


using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace Showbiz.Controls {
	/// <summary>
	/// Summary description for TheaterDetailsHeader.
	/// </summary>
	public class TheaterDetailsHeader : System.Windows.Forms.UserControl
	{
		public ShowbizTheater Theater;
		public ShowbizMovie Movie;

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

		

		public TheaterDetailsHeader()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		protected override void OnResize(EventArgs e) {
			if (memGraphics != null) {
				Graphics	g;
				Rectangle	cr = this.ClientRectangle;

				if (!cr.IsEmpty) {
					// thisSize starts at 0x0, so the first non-empty resize always builds the
					// buffer. After that it is rebuilt only when the size really changes.
					if (!thisSize.Equals(ClientRectangle.Size))
					{
						g = this.CreateGraphics();
						memGraphics.CreateDoubleBuffer(g, ClientRectangle.Width, ClientRectangle.Height);
						thisSize = ClientRectangle.Size;
						g.Dispose();
					}
				}
			}
		}


		/// <summary>
		/// Left empty on purpose: OnPaint fills the whole client area white, so erasing first would
		/// only add flicker.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) {
		}


		protected override void OnPaint(PaintEventArgs e) {
			Graphics	g = e.Graphics;

			// When a buffer exists, everything below is drawn off-screen and copied to e.Graphics
			// in one step at the end. Otherwise it is drawn straight to the screen.
			if (memGraphics.CanDoubleBuffer()) g = memGraphics.g;

			g.FillRectangle(Constants.WhiteBrush, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);

			if (Theater != null) {
				Rectangle	r = this.ClientRectangle;

				r.X += 2;
				r.Y += 2;

				// Draw Theater.Name
				g.DrawString(Theater.Name, Constants.FontBold, Constants.BlackBrush, r);
				// Row height plus a 4 px gap, then the separator, then 6 px more before the
				// address lines.
				r.Y += Constants.FontBoldHeight + 4;
				g.DrawLine(Constants.SeparatorLinePen, 0, r.Y, r.Right, r.Y);
				r.Y += 6;

				// Draw Theater.Location
				g.DrawString(Theater.Location, Constants.FontNormal, Constants.BlackBrush, r);
				r.Y += Constants.FontNormalHeight;
				
				// Draw City, State
				string	csStr = string.Format("{0}, {1}", Theater.City, Theater.State);
				g.DrawString(csStr, Constants.FontNormal, Constants.BlackBrush, r);


				// The movie line is pinned to the bottom edge, not placed after the address, so a
				// tall header leaves space between them.
				r.Y = this.ClientRectangle.Bottom - (Constants.FontBoldHeight + 8);

				// Draw Movie Line
				string	movieLine = string.Format(Showbiz.Data.Strings.MovieLineFormat, Theater.MovieLine);
				g.DrawString(movieLine, Constants.FontBold, Constants.BlackBrush, r);
				g.DrawLine(Constants.SeparatorLinePen, 0, this.ClientRectangle.Bottom - 1, r.Right, this.ClientRectangle.Bottom - 1);
			}

			if (memGraphics.CanDoubleBuffer()) memGraphics.Render(e.Graphics);
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Dispose not used graphics

			if (memGraphics != null) {
				memGraphics.Dispose();
				// Cleared so that OnResize's null check skips rebuilding after disposal.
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
