/*
 * A scrollable Windows Forms control that paints the details of one race, NASCAR or Formula as
 * chosen by the NASCAR flag. OnPaint clears a buffer to white, then CheckEvent either draws a
 * pre-race summary and stops, or lets CheckRace confirm that SportsCache holds a result so
 * PaintNASCAR or PaintFormula can draw a results table. Each painter moves one rectangle down the
 * page, and the final height goes into a 1x1 hidden panel, whose bounds give AutoScroll its scroll
 * range. MoveUp and MoveDown scroll in 20-pixel steps, and setting either event resets scrolling
 * to the top.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using Sports.Data;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Controls;
using RalleNix.Interfaces;


namespace Sports.UserControls
{
	public class RaceDetailsView : System.Windows.Forms.UserControl, ISupportTabbing
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Chooses both the event field that is checked and the painter that OnPaint calls.
		/// </summary>
		public bool NASCAR = true;
		protected override void Dispose(bool disposing)
		{
			// The buffer is released whether or not disposing is true, unlike components.
			if (_memGraphics != null)
			{
				_memGraphics.Dispose();
				_memGraphics = null;
			}

			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private NASCAREvent _NascarEvent = null;
		private FormulaEvent _FormulaEvent = null;
		/// <summary>
		/// OnPaint calls CreateDoubleBuffer on this at the current client size every time it
		/// paints.
		/// </summary>
		DBGraphics _memGraphics = new DBGraphics();
		/// <summary>
		/// The only child control; its height is set to the drawn content height so AutoScroll can
		/// compute the scrollable area.
		/// </summary>
		Panel hiddenPanel = new Panel();

		public RaceDetailsView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			hiddenPanel.Location = new Point(0, 0);
			hiddenPanel.Size = new Size(1, 1);
			this.Controls.Add(hiddenPanel);
			this.AutoScroll = true;
		}

		/// <summary>
		/// Left empty because OnPaint fills the whole client area with white itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			
		}

		/// <summary>
		/// Returns false when the selected event is null or SportsCache has no result for its name
		/// and code, so the painters never get a null result; g is unused.
		/// </summary>
		bool CheckRace(Graphics g)
		{						
			if (NASCAR && (_NascarEvent == null || (NASCAR && SportsCache.GetRaceResult(_NascarEvent.RaceName, _NascarEvent.RaceCode) == null)))
			{						
				return false;
			}
			if (!NASCAR && (_FormulaEvent == null || (!NASCAR && SportsCache.GetFormulaRaceResult(_FormulaEvent.RaceName, _FormulaEvent.RaceCode) == null)))
			{								
				return false;
			}
				
			return true;
		}

		/// <summary>
		/// Returns false only after it has drawn a pre-race summary, matching "Pre-Race"
		/// case-insensitively; a null event returns true and is then rejected by CheckRace.
		/// </summary>
		bool CheckEvent(Graphics g)
		{
			if (NASCAR)
			{
				if (_NascarEvent != null && string.Compare(_NascarEvent.Status, "Pre-Race", true) == 0)
				{						
					Rectangle rcItem = this.ClientRectangle;
					// AutoScrollPosition.Y is zero or negative, so content moves up as the view
					// scrolls; scrolled 40 pixels down, the first line is drawn at -20.
					rcItem.Y = AutoScrollPosition.Y;
					rcItem.Y += 20;

					StringFormat format = new StringFormat();
					format.Alignment = StringAlignment.Center;

					// Takes the text after the last slash; with no slash LastIndexOf gives -1, so
					// the whole date string is used.
					g.DrawString(_NascarEvent.Date.Substring(_NascarEvent.Date.LastIndexOf("/") + 1) + " " + _NascarEvent.RaceName, Constants.FontBold, Constants.BlackBrush, rcItem, format );					
					rcItem.Y += 40;

					// If the date does not parse, the formatted date line is skipped, but the
					// 20-pixel advance below still leaves its gap.
					try
					{
						DateTime date = DateTime.Parse(_NascarEvent.Date);
						string dateText = date.ToString("MMM dd, yyyy");
						g.DrawString(dateText, Constants.FontBold, Constants.BlackBrush, rcItem, format );					
					}
					catch
					{

					}

					rcItem.Y += 20;
					g.DrawString(_NascarEvent.StartTime, Constants.FontBold, Constants.BlackBrush, rcItem, format );					
					rcItem.Y += 40;

					g.DrawString(_NascarEvent.TrackName, Constants.FontBold, Constants.BlackBrush, rcItem, format );
					rcItem.Y += 20;

					// Subtracting the scroll offset gives the content height regardless of
					// scrolling: 20+40+20+40+20 = 140.
					hiddenPanel.Height = (rcItem.Y - AutoScrollPosition.Y);
					return false;						
				}
			}
			else
			{
				if (_FormulaEvent != null && string.Compare(_FormulaEvent.Status, "Pre-Race", true) == 0)
				{						
					Rectangle rcItem = this.ClientRectangle;
					rcItem.Y = AutoScrollPosition.Y;
					rcItem.Y += 20;

					StringFormat format = new StringFormat();
					format.Alignment = StringAlignment.Center;

					g.DrawString(_FormulaEvent.Date.Substring(_FormulaEvent.Date.LastIndexOf("/") + 1) + " " + _FormulaEvent.RaceName, Constants.FontBold, Constants.BlackBrush, rcItem, format );
					rcItem.Y += 40;

					try
					{
						DateTime date = DateTime.Parse(_FormulaEvent.Date);
						string dateText = date.ToString("MMM dd, yyyy");
						g.DrawString(dateText, Constants.FontBold, Constants.BlackBrush, rcItem, format );
					
					}
					catch
					{

					}

					rcItem.Y += 20;
					g.DrawString(_FormulaEvent.StartTime, Constants.FontBold, Constants.BlackBrush, rcItem, format );					
					rcItem.Y += 40;
					g.DrawString(_FormulaEvent.TrackName, Constants.FontBold, Constants.BlackBrush, rcItem, format );					
					rcItem.Y += 20;

					hiddenPanel.Height = (rcItem.Y - AutoScrollPosition.Y);
					return false;						
				}
			}
			return true;
		}

		#region Properties

		/// <summary>
		/// Scrolling is reset before the event is stored, but no Invalidate is issued, so the new
		/// event appears at the next paint.
		/// </summary>
		public NASCAREvent NascarEvent
		{
			get
			{
				return _NascarEvent;
			}
			set
			{
				AutoScrollPosition = new Point(0, 0);
				this._NascarEvent = value;				
			}
		}

		public FormulaEvent FormulaEvent
		{
			get
			{
				return _FormulaEvent;
			}
			set
			{
				AutoScrollPosition = new Point(0, 0);
				this._FormulaEvent = value;
			}
		}

		#endregion

		
		Color _HeaderColor = Color.FromArgb(198, 195, 198);
		Color _AltColor = Color.FromArgb(217, 217, 217);


		void PaintNASCAR(Graphics g, ref Rectangle rcItem)
		{
			bool bInProgress = false;
			
			// Any status containing "progress" in any case switches to the live layout: lap count
			// in the title and a start-position column instead of money.
			if (_NascarEvent.Status.ToLower().IndexOf("progress") >= 0)
				bInProgress = true;

			NASCARRaceResult result = SportsCache.GetRaceResult( _NascarEvent.RaceName, _NascarEvent.RaceCode );
			
			// Pen and brush are disposed at the end of the method; the per-row stripe brushes
			// below are not.
			Pen pen = new Pen(_HeaderColor);
			SolidBrush sb = new SolidBrush(_HeaderColor);
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;

			if (bInProgress)
			{
				g.DrawString(_NascarEvent.RaceName + " " + Strings.InProgress, Constants.FontBold, Constants.BlackBrush, rcItem, format);
				rcItem.Y += 20;
				g.DrawString(Strings.Lap + _NascarEvent.Laps, Constants.FontBold, Constants.BlackBrush, rcItem, format);
				rcItem.Y += 20;
			}
			else
			{
				g.DrawString(_NascarEvent.Date.Substring(_NascarEvent.Date.LastIndexOf("/") + 1) + " " + _NascarEvent.RaceName, Constants.FontBold, Constants.BlackBrush, rcItem, format);
				rcItem.Y += 20;
			}

			g.DrawLine(pen, 0, rcItem.Y, rcItem.Width, rcItem.Y);
			rcItem.Y += 5;			
			g.FillRectangle(sb, 0, rcItem.Y, rcItem.Width, 15);
			
			// Header columns sit at X 5 and 25; in progress Start is at 125 and Led at 165,
			// otherwise Money is at 95 and Led at 185.
			rcItem.X = 5;
			g.DrawString("#", Constants.FontBold, Constants.BlackBrush, rcItem);
			rcItem.X += 20;
			g.DrawString(Strings.Driver, Constants.FontBold, Constants.BlackBrush, rcItem);
			rcItem.X += 70;
			if (bInProgress)
			{
				rcItem.X += 30;
				g.DrawString(Strings.Start, Constants.FontBold, Constants.BlackBrush, rcItem);
				rcItem.X += 40;
			}
			else
			{
				g.DrawString(Strings.Money, Constants.FontBold, Constants.BlackBrush, rcItem);
				rcItem.X += 90;
			}
			
			g.DrawString(Strings.Led, Constants.FontBold, Constants.BlackBrush, rcItem);			

			rcItem.X = 5;
			rcItem.Y += 15;
			g.DrawLine(pen, 0, rcItem.Y, rcItem.Width, rcItem.Y);
			rcItem.Y += 15;
			
			// Rows with an empty Place are skipped, and striping follows the list index n rather
			// than the count of drawn rows.
			for (short n = 0; n < result.Results.Count; n++)
			{
				NASCARResult nascarResult = result.Results[n];
				if (nascarResult.Place != string.Empty)
				{
					rcItem.X = 5;

					if ((n % 2) != 0)
						g.FillRectangle(new SolidBrush(_AltColor), 0, rcItem.Y - 15, rcItem.Width, 35);

					g.DrawString(nascarResult.Place, Constants.FontNormal, Constants.BlackBrush, rcItem);
					rcItem.X += 20;
					// First and last names stack on two lines around the row's Y, which is why
					// each row advances 20 + 15 = 35 pixels.
					g.DrawString(nascarResult.FirstName, Constants.FontNormal, Constants.BlackBrush, rcItem.X, rcItem.Y - 10);
					g.DrawString(nascarResult.LastName, Constants.FontNormal, Constants.BlackBrush, rcItem.X, rcItem.Y + 5);
					rcItem.X += 70;
					if (bInProgress)
					{
						rcItem.X += 30;
						g.DrawString(nascarResult.StartPos, Constants.FontNormal, Constants.BlackBrush, rcItem);
					
						rcItem.X += 40;
					}
					else
					{
						g.DrawString("$" + nascarResult.MoneyWon, Constants.FontNormal, Constants.BlackBrush, rcItem);
						rcItem.X += 90;
					}
					
					g.DrawString(nascarResult.Led, Constants.FontNormal, Constants.BlackBrush, rcItem);			
				
					rcItem.Y += 20;
					g.DrawLine(pen, 0, rcItem.Y, rcItem.Width, rcItem.Y);
					rcItem.Y += 15;									
				}
			}
			
			sb.Dispose();
			pen.Dispose();
		}
		/// <summary>
		/// Mirrors PaintNASCAR for Formula results: the same title and stripe layout, with columns
		/// #, driver, start or points, and laps.
		/// </summary>
		void PaintFormula(Graphics g, ref Rectangle rcItem)
		{
			bool bInProgress = false;
			
			if (_FormulaEvent.Status.ToLower().IndexOf("progress") >= 0)
				bInProgress = true;

			FormulaRaceResult result = SportsCache.GetFormulaRaceResult( _FormulaEvent.RaceName, _FormulaEvent.RaceCode );
			
			Pen pen = new Pen(_HeaderColor);
			SolidBrush sb = new SolidBrush(_HeaderColor);
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;

			if (bInProgress)
			{
				g.DrawString(_FormulaEvent.RaceName + " " + Strings.InProgress, Constants.FontBold, Constants.BlackBrush, rcItem, format);
				rcItem.Y += 20;
				g.DrawString(Strings.Lap + _FormulaEvent.Laps, Constants.FontBold, Constants.BlackBrush, rcItem, format);
				rcItem.Y += 20;
			}
			else
			{
				g.DrawString(_FormulaEvent.Date.Substring(_FormulaEvent.Date.LastIndexOf("/") + 1) + " " + _FormulaEvent.RaceName, Constants.FontBold, Constants.BlackBrush, rcItem, format);
				rcItem.Y += 20;
			}
		
			g.DrawLine(pen, 0, rcItem.Y, rcItem.Width, rcItem.Y);			
			rcItem.Y += 5;
			g.FillRectangle(sb, 0, rcItem.Y, rcItem.Width, 15);
			
			rcItem.X = 5;
			g.DrawString("#", Constants.FontBold, Constants.BlackBrush, rcItem);
			// Formula columns sit at X 5, 45, 125 and 175, wider than the NASCAR layout.
			rcItem.X += 40;
			g.DrawString(Strings.Driver, Constants.FontBold, Constants.BlackBrush, rcItem);
			rcItem.X += 80;

			if (bInProgress)			
				g.DrawString(Strings.Start, Constants.FontBold, Constants.BlackBrush, rcItem);
			else
				g.DrawString(Strings.PTS, Constants.FontBold, Constants.BlackBrush, rcItem);

			rcItem.X += 50;
			g.DrawString(Strings.Laps, Constants.FontBold, Constants.BlackBrush, rcItem);
			rcItem.X = 5;
			rcItem.Y += 15;
			g.DrawLine(pen, 0, rcItem.Y, rcItem.Width, rcItem.Y);			
			rcItem.Y += 15;	

			for (short n = 0; n < result.Results.Count; n++)
			{
				FormulaResult formulaResult = result.Results[n];
				if (formulaResult.Place != string.Empty)
				{					
					if ((n % 2) != 0)					
						g.FillRectangle(new SolidBrush(_AltColor), 0, rcItem.Y - 15, rcItem.Width, 35);
					
					rcItem.X = 5;
					g.DrawString(formulaResult.Place, Constants.FontNormal, Constants.BlackBrush, rcItem);
					rcItem.X += 40;
					g.DrawString(formulaResult.FirstName, Constants.FontNormal, Constants.BlackBrush, rcItem.X, rcItem.Y - 10);
					g.DrawString(formulaResult.LastName, Constants.FontNormal, Constants.BlackBrush, rcItem.X, rcItem.Y + 5);
					rcItem.X += 80;

					if (bInProgress)
						g.DrawString(formulaResult.StartPos, Constants.FontNormal, Constants.BlackBrush, rcItem);
					else
						g.DrawString(formulaResult.GrandPrixPoints, Constants.FontNormal, Constants.BlackBrush, rcItem);
																
					rcItem.X += 50;
					g.DrawString(formulaResult.Completed, Constants.FontNormal, Constants.BlackBrush, rcItem);
								
					rcItem.Y += 20;
					g.DrawLine(pen, 0, rcItem.Y, rcItem.Width, rcItem.Y);
					rcItem.Y += 15;									
				}
			}
			
			sb.Dispose();
			pen.Dispose();
				
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The buffer is created at the current client size on every paint; when it cannot
			// double-buffer, drawing goes straight to the screen.
			_memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);
			Graphics g = e.Graphics;
			if (_memGraphics.CanDoubleBuffer())
				g = _memGraphics.g;			
			
			g.FillRectangle(Constants.WhiteBrush, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
							
			// Short-circuit order matters: CheckRace runs only if CheckEvent did not already draw
			// a pre-race summary.
			if (CheckEvent(g) && CheckRace(g))			
			{			
				Rectangle rcItem = this.ClientRectangle;
				rcItem.Y = AutoScrollPosition.Y;
				rcItem.Y += 5;

				if (NASCAR)
					PaintNASCAR(g, ref rcItem);
				else
					PaintFormula(g, ref rcItem);

				// Adds a 20-pixel bottom margin before recording the content height for scrolling.
				rcItem.Y += 20;		
				hiddenPanel.Height = (rcItem.Y - AutoScrollPosition.Y);
			}			
				

			// Copies the finished buffer to the screen in one step.
			if (_memGraphics.CanDoubleBuffer())
				_memGraphics.Render(e.Graphics);			
		}


		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// RaceDetailsView
			// 			
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.Name = "RaceDetailsView";
			this.ResumeLayout(false);

		}
		

		#region ISupportTabbing Members

		/// <summary>
		/// Action, HandleKey and LoseFocus do nothing and return false.
		/// </summary>
		public bool Action()
		{
			return false;			
		}

		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

        public bool LoseFocus()
		{
			return false;
		}

		/// <summary>
		/// Scrolls down 20 pixels while that stays within the content, otherwise clamps to the
		/// bottom; with content 500 and client 300, offset 170 goes to 190, then 190 clamps to 200,
		/// then it returns false.
		/// </summary>
		public bool MoveDown()
		{
			Point pt = AutoScrollPosition;

			if (Math.Abs(pt.Y) + 20 + this.ClientRectangle.Height < hiddenPanel.Height)
			{
				// The setter takes a positive offset while the getter reports a negative one,
				// hence Math.Abs.
				this.AutoScrollPosition = new Point(0, Math.Abs(this.AutoScrollPosition.Y) + 20);
				this.Invalidate();
			}
			else if (Math.Abs(this.AutoScrollPosition.Y) + this.ClientRectangle.Height < hiddenPanel.Height)
			{
				// This clamping branch does not call Invalidate, unlike the 20-pixel step.
				this.AutoScrollPosition = new Point(0, hiddenPanel.Height - this.ClientRectangle.Height);
			}
			else
				return false;
			return true;
		}

		public bool MoveLeft(bool bRocker)
		{
			return false;
		}

		public bool MoveRight(bool bRocker)
		{
			return false;
		}

		/// <summary>
		/// Scrolls up 20 pixels, snapping to the top when fewer than 20 remain, and returns false
		/// only when already at the top.
		/// </summary>
		public bool MoveUp()
		{
			Point pt = this.AutoScrollPosition;

			if (Math.Abs(pt.Y) - 20 <= 0)
			{	
				if (this.AutoScrollPosition.Y != 0)
				{
					this.AutoScrollPosition = new Point(0, 0);				
				}
				else
					return false;
				
			}
			else
			{
				this.AutoScrollPosition = new Point(0, Math.Abs(this.AutoScrollPosition.Y) - 20);
			}
			this.Invalidate();
			return true;
		}

		/// <summary>
		/// Accepts focus and repaints.
		/// </summary>
		public bool SetFocus()
		{
			this.Invalidate();			
			return true;
		}

		#endregion
	}
}
