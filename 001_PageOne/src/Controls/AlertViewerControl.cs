/*
 * Shows one alert as bold title lines, one empty bold-height row, then normal-font body lines, all
 * wrapped to the client width. Scrolling is done by AutoScroll over hiddenPanel, a 1-pixel-wide
 * child whose height is set to the wrapped text height. CalcTotalHeight fills TitleLines and
 * BodyLines for OnPaint and returns that height; it runs whenever Item is set or the control is
 * resized. OnPaint shifts its drawing by AutoScrollPosition.Y and draws through the DBGraphics
 * buffer when one is available. MoveDown and MoveUp scroll by the client height less 20 pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace PageOne.Controls
{
	/// <summary>
	/// Scrollable, read-only view of one alert of the inbox: its title in bold over its body.
	/// Showing an item marks it read.
	/// </summary>
	public class AlertViewerControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		/// <summary>
		/// Only CalcTotalHeight fills these lists, and OnPaint draws whatever they hold, so they
		/// keep the old wrapping until the next rewrap.
		/// </summary>
		private List<string> TitleLines = new List<string>();
		private List<string> BodyLines = new List<string>();

		private AlertItem _Item = null;
		/// <summary>
		/// Setting the item marks it read, rewraps its text, sets the scroll range and returns to the top.
		/// </summary>
		public AlertItem Item
		{
			get { return _Item; }
			set
			{
				_Item = value;
				if (_Item != null)
				{
					_Item.Read = true;
				}
				// CalcTotalHeight runs before Invalidate so the repaint draws the new item's
				// lines; a null item clears both lists and sets the height to 0.
				hiddenPanel.Size = new Size(1, CalcTotalHeight());
				AutoScrollPosition = new Point(0, 0);
				Invalidate();
			}
		}

		/// <summary>
		/// Its height gives AutoScroll the scroll range.
		/// </summary>
		private Panel hiddenPanel = new Panel();
		/// <summary>
		/// Released and set to null in Dispose.
		/// </summary>
		private DBGraphics memGraphics = new DBGraphics();

		public AlertViewerControl()
		{
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

			hiddenPanel.Location = new Point(0, 0);
			hiddenPanel.Size = new Size(1, 1);
			Controls.Add(hiddenPanel);

			AutoScroll = true;
		}

		/// <summary>
		/// Wraps title and body to the client width and returns the height they need.
		/// </summary>
		private int CalcTotalHeight()
		{
			TitleLines.Clear();
			BodyLines.Clear();

			if (_Item == null)
			{
				return 0;
			}

			// The temporary Control only provides a Graphics for measuring; the using block
			// disposes the Control and g is disposed by hand.
			using (Control c = new Control())
			{
				Graphics g = c.CreateGraphics();
				// The 4 pixels taken from the width match the 2-pixel margin on each side that
				// DrawLines uses.
				TitleLines = Utility.SegmentStringAcrossLines(g, Constants.FontBold, _Item.Title, ClientRectangle.Width - 4);
				BodyLines = Utility.SegmentStringAcrossLines(g, Constants.FontNormal, _Item.Body, ClientRectangle.Width - 4);
				g.Dispose();
			}

			// The +1 is the empty row OnPaint leaves after the title. For example, 2 title lines
			// and 5 body lines with heights 16 and 14 give 16*3 + 14*5 = 118 pixels.
			return Constants.FontBoldHeight * (TitleLines.Count + 1) + Constants.FontNormalHeight * BodyLines.Count;
		}

		protected override void OnResize(EventArgs e)
		{
			hiddenPanel.Size = new Size(1, CalcTotalHeight());
			AutoScrollPosition = new Point(0, 0);
		}

		/// <summary>
		/// OnPaint fills the whole client area itself, so nothing is painted here.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
			Graphics g = e.Graphics;
			if (memGraphics.CanDoubleBuffer()) g = memGraphics.g;

			g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

			// AutoScrollPosition.Y is zero or negative once scrolled.
			int y = AutoScrollPosition.Y;
			// DrawLines returns the y just below its last line, so the body starts one bold row
			// lower.
			y = DrawLines(g, TitleLines, Constants.FontBold, Constants.FontBoldHeight, y);
			y += Constants.FontBoldHeight;
			DrawLines(g, BodyLines, Constants.FontNormal, Constants.FontNormalHeight, y);

			if (memGraphics.CanDoubleBuffer())
			{
				memGraphics.Render(e.Graphics);
			}
		}

		private int DrawLines(Graphics g, List<string> lines, Font font, int height, int y)
		{
			foreach (string text in lines)
			{
				Rectangle rc = new Rectangle(ClientRectangle.Left + 2, y, ClientRectangle.Width - 4, height);
				// Lines wholly above or below the client area are skipped, but y still advances by
				// each line's height.
				if (rc.Bottom > 0 && rc.Top < ClientRectangle.Bottom)
				{
					g.DrawString(text, font, Constants.BlackBrush, rc);
				}
				y += height;
			}
			return y;
		}

		#region ISupportTabbing Members

		public bool MoveDown()
		{
			int nOld = AutoScrollPosition.Y;
			// The setter takes a positive offset. Example: scrolled to Y = -100 with a client
			// height of 200, the new offset is 100 + 180 = 280. When the position doesn't change,
			// the result is false.
			int nOff = Math.Abs(AutoScrollPosition.Y) + ClientRectangle.Height - 20;
			AutoScrollPosition = new Point(AutoScrollPosition.X, nOff);
			Invalidate();
			return AutoScrollPosition.Y != nOld;
		}

		public bool MoveUp()
		{
			if (AutoScrollPosition.Y != 0)
			{
				// Example: scrolled 300 pixels down with a client height of 200, the new offset is
				// 300 - 180 = 120. The result is true whenever the view was not at the top.
				int nOff = Math.Abs(AutoScrollPosition.Y) - (ClientRectangle.Height - 20);
				AutoScrollPosition = new Point(AutoScrollPosition.X, nOff);
				Invalidate();
				return true;
			}
			return false;
		}

		public bool MoveLeft(bool bRocker)
		{
			return false;
		}

		public bool MoveRight(bool bRocker)
		{
			return false;
		}

		public bool Action()
		{
			return false;
		}

		public bool SetFocus()
		{
			// Only the Smartphone configuration takes real focus; the result is true either way.
			if (Configuration.IsSmartphone) Focus();
			return true;
		}

		public bool LoseFocus()
		{
			return true;
		}

		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			// The null check keeps a second Dispose call from disposing the buffer again.
			if (memGraphics != null)
			{
				memGraphics.Dispose();
				memGraphics = null;
			}
			base.Dispose(disposing);
		}
	}
}
