/*
 * Paints one driver's season statistics as a scrollable table in a white user control. The NASCAR
 * flag chooses which SportsCache ranking list DriverIndex points into. OnPaint draws into a
 * DBGraphics off-screen buffer when one is available, and then copies it to the screen. After
 * drawing, it resizes a 1x1 hidden child panel to the height of the content, which gives
 * AutoScroll its scroll range. MoveUp and MoveDown then step the scroll position against that
 * height. Set NASCAR and DriverIndex before the control paints; if the index is not valid for the
 * chosen list, only the white background is drawn.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace Sports.UserControls
{
	/// <summary>
	/// Shows the statistics of a single driver.
	/// </summary>
	public class DriverProfileDetails : System.Windows.Forms.UserControl, RalleNix.Interfaces.ISupportTabbing
	{
		/// <summary>
		/// Off-screen buffer, resized at the start of every OnPaint and released in Dispose.
		/// </summary>
		private DBGraphics _memGraphics= new DBGraphics();
		/// <summary>
		/// Child placed at the top-left whose height is set after each paint to the drawn content
		/// height, so AutoScroll can scroll over content that is painted rather than built from
		/// controls.
		/// </summary>
		private System.Windows.Forms.Panel hiddenPanel = new Panel();
		/// <summary>
		/// When true, the NASCAR ranking list and layout are used; otherwise the Formula list and
		/// layout are used.
		/// </summary>
		public bool NASCAR;
		/// <summary>
		/// Colour of the separator and divider lines; the next field is the fill colour for the
		/// shaded alternate rows.
		/// </summary>
		private Color _HeaderColor = Color.FromArgb(198,195,198);
		private Color _AltColor = Color.FromArgb(217,217,217);
		/// <summary>
		/// -1 means no driver is selected; CheckDriver rejects it, so nothing beyond the white
		/// background is painted.
		/// </summary>
		private int _DriverIndex = -1;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public DriverProfileDetails()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Anchoring the panel at the origin makes its height alone decide how far down
			// AutoScroll lets the user scroll.
			hiddenPanel.Location = new Point(0,0);
			hiddenPanel.Size = new Size(1,1);
			
			this.Controls.Add(hiddenPanel);

			this.AutoScroll = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The buffer is released whatever the value of disposing, and is nulled so a second
			// Dispose call skips it.
			if (_memGraphics != null)
			{
				_memGraphics.Dispose();
				_memGraphics = null;
			}

			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DriverProfileDetails
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.Name = "DriverProfileDetails";
			this.ResumeLayout(false);

		}
		#endregion

		public int DriverIndex
		{
			get
			{
				return _DriverIndex;
			}
			set
			{
				// Resets the scroll to the top so the next driver is shown from its name header.
				// It does not call Invalidate, so the new driver appears only on the next paint.
				this.AutoScrollPosition = new Point(0,0);
				_DriverIndex = value;
			}
		}

		/// <summary>
		/// Background erasing is skipped because OnPaint fills the whole client area with white
		/// itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		/// <summary>
		/// True only when the index is inside the list for the current mode. For example, with 30
		/// drivers, 0 to 29 pass, while -1 and 30 fail.
		/// </summary>
		private bool CheckDriver()
		{
			if (NASCAR)
			{
				if (_DriverIndex >= 0 && _DriverIndex < SportsCache.NASCARDriversRank_.Drivers.Count)
				{
					return true;
				}
				return false;
			}
			else
			{
				if (_DriverIndex >= 0 && _DriverIndex < SportsCache.FormulaDriversRank_.Drivers.Count)
				{
					return true;
				}
				return false;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			// The buffer is sized to the current client area on every paint, so a resized control
			// gets a matching buffer.
			_memGraphics.CreateDoubleBuffer(e.Graphics,this.ClientRectangle.Width,this.ClientRectangle.Height);
			Graphics pe = e.Graphics;
			// If no buffer can be made, drawing goes straight to the screen Graphics, and the
			// Render step below is skipped.
			if (_memGraphics.CanDoubleBuffer())
			{
				pe = _memGraphics.g;
			}
			
			pe.FillRectangle(Constants.WhiteBrush,0,0,ClientRectangle.Width,ClientRectangle.Height);

			if (CheckDriver())
			{
				Pen p = new Pen(_HeaderColor);
				SolidBrush baseColor = new SolidBrush(_AltColor);

				Rectangle rect = ClientRectangle;

				// AutoScrollPosition.Y is zero or negative. Starting the layout there shifts all
				// rows up by the scrolled amount; for example, after scrolling 40 pixels, the name
				// is drawn at y -40.
				rect.Y = AutoScrollPosition.Y;
			
				if (NASCAR)
				{
					Driver x = SportsCache.NASCARDriversRank_.Drivers[_DriverIndex];
						

					StringFormat fmt = new StringFormat();
					fmt.Alignment = StringAlignment.Center;

					Font nameFont = new Font("Verdana", 12, FontStyle.Bold);

					// The name line is centred across the full control width by the centred
					// StringFormat.
					pe.DrawString(x.FirstName+" "+x.LastName+" #"+x.Number,nameFont,Constants.BlackBrush,rect, fmt);
					// 25 pixels are reserved for the name, then a full-width separator is drawn,
					// then a 5 pixel gap is left before the first row.
					rect.Y += 25;
					pe.DrawLine(p,0,rect.Y,rect.Width,rect.Y);
					rect.Y += 5;

					// Each row puts its label at x 5 and its value at x 130, and rows are 15
					// pixels apart. Every second row is first given a 15 pixel shaded band that
					// runs from x 5 to the control width.
					rect.X = 5;
					pe.DrawString(Sports.Data.Strings.Rank,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Rank,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X = 5; rect.Y += 15;
					pe.FillRectangle(baseColor,rect.X,rect.Y,rect.Width,15);
					pe.DrawString(Sports.Data.Strings.PreviousRank,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.PrevRank,Constants.FontBold,Constants.BlackBrush,rect);

					rect.X = 5; rect.Y += 15;
					pe.DrawString(Sports.Data.Strings.Points,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.CupPoints,Constants.FontBold,Constants.BlackBrush,rect);

					rect.X = 5; rect.Y += 15;
					pe.FillRectangle(baseColor,rect.X,rect.Y,rect.Width,15);
					pe.DrawString(Sports.Data.Strings.PointsBack,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.PointsBack,Constants.FontBold,Constants.BlackBrush,rect);

					rect.X = 5; rect.Y += 15;
					pe.DrawString(Sports.Data.Strings.Winnings,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					// Winnings are the only value given a prefix, a dollar sign.
					pe.DrawString("$"+x.Dollars,Constants.FontBold,Constants.BlackBrush,rect);

					rect.X = 5; rect.Y += 15;
					pe.FillRectangle(baseColor,rect.X,rect.Y,rect.Width,15);
					pe.DrawString(Sports.Data.Strings.Starts,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Starts,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.DrawString(Sports.Data.Strings.Wins,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Wins,Constants.FontBold,Constants.BlackBrush,rect);

					rect.X = 5; rect.Y += 15;
					pe.FillRectangle(baseColor,rect.X,rect.Y,rect.Width,15);
					pe.DrawString(Sports.Data.Strings.Poles,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Poles,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.DrawString(Sports.Data.Strings.Top5,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Top5,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.FillRectangle(baseColor,rect.X,rect.Y,rect.Width,15);
					pe.DrawString(Sports.Data.Strings.Top10,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Top10,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.DrawString(Sports.Data.Strings.Top15,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Top15,Constants.FontBold,Constants.BlackBrush,rect);

					rect.X = 5; rect.Y += 15;
					pe.FillRectangle(baseColor,rect.X,rect.Y,rect.Width,15);
					pe.DrawString(Sports.Data.Strings.Top20,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Top20,Constants.FontBold,Constants.BlackBrush,rect);

					rect.X = 5; rect.Y += 15;
					pe.DrawString(Sports.Data.Strings.DidNotFinish,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.DidNotFinish,Constants.FontBold,Constants.BlackBrush,rect);

					rect.X = 5; rect.Y += 15;
					pe.FillRectangle(baseColor,rect.X,rect.Y,rect.Width,15);
					pe.DrawString(Sports.Data.Strings.LapsLed,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.LapsLed,Constants.FontBold,Constants.BlackBrush,rect);

					rect.X = 5; rect.Y += 15;
					pe.DrawString(Sports.Data.Strings.LapsCompleted,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.LapsCompleted,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.FillRectangle(baseColor,rect.X,rect.Y,rect.Width,15);
					pe.DrawString(Sports.Data.Strings.Bonus,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Bonus,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.DrawString(Sports.Data.Strings.PointsPenalized,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.PointsPenalized,Constants.FontBold,Constants.BlackBrush,rect);

					// Vertical divider at x 120, between the label and value columns. It runs from
					// 25 pixels below the client top down to the top of the last row.
					pe.DrawLine(p,120,ClientRectangle.Y + 25, 120, rect.Y);
					nameFont.Dispose();

				}
				else
				{
					// The Formula layout uses the same grid. It shows GrandPrixPoints as the
					// points value and has no winnings or points-penalized rows, so the shading
					// falls on different labels than in the NASCAR layout.
					FormulaDriver x = SportsCache.FormulaDriversRank_.Drivers[_DriverIndex];

					StringFormat fmt = new StringFormat();
					fmt.Alignment = StringAlignment.Center;

					Font nameFont = new Font("Verdana", 12, FontStyle.Bold);
					
					pe.DrawString(x.FirstName+" "+x.LastName+" #"+x.Number,nameFont,Constants.BlackBrush,rect, fmt);
					rect.Y += 25;
					pe.DrawLine(p,0,rect.Y,rect.Width,rect.Y);
					rect.Y += 5;
					
					rect.X = 5;
					pe.DrawString(Sports.Data.Strings.Rank,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Rank,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X = 5; rect.Y += 15;
					pe.FillRectangle(baseColor,rect.X,rect.Y,rect.Width,15);
					pe.DrawString(Sports.Data.Strings.PreviousRank,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.PrevRank,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.DrawString(Sports.Data.Strings.Points,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.GrandPrixPoints,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.FillRectangle(baseColor,rect.X,rect.Y,rect.Width,15);
					pe.DrawString(Sports.Data.Strings.PointsBack,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.PointsBack,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.DrawString(Sports.Data.Strings.Starts,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Starts,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.FillRectangle(baseColor,rect.X,rect.Y,rect.Width,15);
					pe.DrawString(Sports.Data.Strings.Wins,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Wins,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.DrawString(Sports.Data.Strings.Poles,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Poles,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.FillRectangle(baseColor,rect.X,rect.Y,rect.Width,15);
					pe.DrawString(Sports.Data.Strings.Top5,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Top5,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.DrawString(Sports.Data.Strings.Top10,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Top10,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.FillRectangle(baseColor,rect.X,rect.Y,rect.Width,15);
					pe.DrawString(Sports.Data.Strings.Top15,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Top15,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.DrawString(Sports.Data.Strings.Top20,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Top20,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.FillRectangle(baseColor,rect.X,rect.Y,rect.Width,15);
					pe.DrawString(Sports.Data.Strings.DidNotFinish,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.DidNotFinish,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.DrawString(Sports.Data.Strings.LapsLed,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.LapsLed,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.FillRectangle(baseColor,rect.X,rect.Y,rect.Width,15);
					pe.DrawString(Sports.Data.Strings.LapsCompleted,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.LapsCompleted,Constants.FontBold,Constants.BlackBrush,rect);
					
					rect.X = 5; rect.Y += 15;
					pe.DrawString(Sports.Data.Strings.Bonus,Constants.FontBold,Constants.BlackBrush,rect);
					rect.X += 125;
					pe.DrawString(x.Bonus,Constants.FontBold,Constants.BlackBrush,rect);

					// The extra 15 pixels move past the Bonus row, so here the divider reaches the
					// bottom of that last row.
					rect.X = 5; rect.Y += 15;
					pe.DrawLine(p,120,ClientRectangle.Y + 25, 120, rect.Y);
					nameFont.Dispose();
				}

				// 20 pixel bottom margin below the last row.
				rect.Y += 20;
				// Turns the final y back into unscrolled coordinates, since subtracting the
				// negative scroll offset adds it back. Example: scroll -40 and rect.Y 300 give a
				// height of 340, whatever the current scroll.
				hiddenPanel.Height = rect.Y - AutoScrollPosition.Y;

				p.Dispose();
				baseColor.Dispose();
			}
			
			// The buffer is copied to the screen only when drawing went into it.
			if (_memGraphics.CanDoubleBuffer())
			{
				_memGraphics.Render(e.Graphics);
			}
		}

		#region ISupportTabbing Members

		/// <summary>
		/// Action, HandleKey and LoseFocus only return true; HandleKey does so for any key without
		/// looking at it.
		/// </summary>
		public bool Action()
		{
			return true;
		}

		public bool HandleKey(KeyEventArgs e)
		{
			return true;
		}

		public bool LoseFocus()
		{
			return true;
		}

		/// <summary>
		/// The getter returns a negative offset while the setter takes a positive one, hence
		/// Math.Abs. It steps down 20 pixels while that leaves room; otherwise it snaps to the
		/// bottom, and it returns false once already there. Example with a panel height of 340 and
		/// a client height of 200: 110 goes to 130, then snaps to 140, then returns false.
		/// </summary>
		public bool MoveDown()
		{
			if (Math.Abs(AutoScrollPosition.Y) + 20 + ClientRectangle.Height < hiddenPanel.Height)
			{
				AutoScrollPosition = new Point(0, Math.Abs(AutoScrollPosition.Y) + 20);
				this.Invalidate();
				return true;
			}
            else if (Math.Abs(AutoScrollPosition.Y) + ClientRectangle.Height < hiddenPanel.Height)
            {
                // Unlike the 20 pixel step, this snap to the bottom does not call Invalidate.
                AutoScrollPosition = new Point(0,hiddenPanel.Height - ClientRectangle.Height);
                return true;
            }
            return false;
		}

		/// <summary>
		/// Returns true whatever bRocker is; MoveRight below returns false whatever bRocker is.
		/// </summary>
		public bool MoveLeft(bool bRocker)
		{
			return true;
		}

		public bool MoveRight(bool bRocker)
		{
			return false;
		}

		/// <summary>
		/// Steps up 20 pixels while more than 20 pixels from the top, otherwise snaps to 0, and
		/// returns false only when already at the top. Example: an offset of 30 goes to 10, and an
		/// offset of 15 goes to 0.
		/// </summary>
		public bool MoveUp()
		{
			if (Math.Abs(AutoScrollPosition.Y) - 20 > 0)
			{
				AutoScrollPosition = new Point(0, Math.Abs(AutoScrollPosition.Y) - 20);
				this.Invalidate();
				return true;
			}
            else if (AutoScrollPosition.Y != 0)
            {
                AutoScrollPosition = new Point(0,0);
                this.Invalidate();
                return true;
            }           
            return false;
		}

		/// <summary>
		/// Gaining focus forces a repaint of the current driver.
		/// </summary>
		public bool SetFocus()
		{
			this.Invalidate();
			return true;
		}

		#endregion
	}
}
