/*
 * Draws a scrollable birthday page from AstrologySettings.Instance on every paint: a bold header,
 * one line per celebrity birthday, then a bold greeting header and a word-wrapped greeting. If
 * memGraphics can double-buffer, drawing goes to its buffer, which is then rendered to the screen.
 * OnResize rebuilds that buffer whenever the client size changes. Scrolling comes from AutoScroll
 * and a 1-pixel hiddenPanel whose height OnPaint sets to the drawn content height. MoveUp and
 * MoveDown page through that range, and the other ISupportTabbing calls report nothing handled.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace Showbiz.Controls
{
	/// <summary>
	/// Summary description for BirthdayViewerControl.
	/// </summary>
	public class BirthdayViewerControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// AutoScroll sizes the scroll area from this panel's bounds, not from the drawn text, so
		/// OnPaint stretches its height to match the content.
		/// </summary>
		private Panel hiddenPanel = new Panel();
		/// <summary>
		/// Holds the client size the buffer was last built for. It starts empty, so the first
		/// non-empty resize builds the buffer.
		/// </summary>
		private Size thisSize = new Size();
		private DBGraphics memGraphics = new DBGraphics();

		public BirthdayViewerControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			hiddenPanel.Location = new Point(0, 0);
			hiddenPanel.Size = new Size(1, 1);
			this.Controls.Add(hiddenPanel);
			this.AutoScroll = true;
		}
      protected override void OnResize (EventArgs e)
		{
			if (memGraphics != null)
			{
				if (!ClientRectangle.IsEmpty)
				{
					if (!thisSize.Equals(this.ClientRectangle.Size))
					{
						Graphics g = CreateGraphics();
					
						memGraphics.CreateDoubleBuffer(g, ClientRectangle.Width, ClientRectangle.Height);
						thisSize = this.ClientRectangle.Size;
						
						g.Dispose();
					}
				}
			}
		}
		/// <summary>
		/// Left empty so the background is not erased. OnPaint fills the whole client area white
		/// itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			if (memGraphics.CanDoubleBuffer())
			{
				g = memGraphics.g;
			}

			g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);
			StringFormat sf = new StringFormat();
			Rectangle rect = this.ClientRectangle;
			rect.X = 5;
			rect.Width -= 10;
			// AutoScrollPosition.Y is zero or negative, so scrolled content is drawn shifted up by
			// the scroll offset.
			rect.Y = this.AutoScrollPosition.Y + 5;
			rect.Height = Constants.FontBoldHeight * 2;
			g.DrawString(AstrologySettings.Instance.CelebrityBirthdayHeader, Constants.FontBold, Constants.BlackBrush, rect);
			rect.Y += rect.Height;
			rect.Height = Constants.FontNormalHeight;
			foreach (string s in AstrologySettings.Instance.CelebrityBirthdays)
			{
				g.DrawString(s, Constants.FontNormal, Constants.BlackBrush, rect);
				rect.Y += rect.Height;
			}
			rect.Y += rect.Height;
			rect.Height = Constants.FontBoldHeight;
			g.DrawString(AstrologySettings.Instance.HappyBirthdayHeader, Constants.FontBold, Constants.BlackBrush, rect);
			rect.Y += rect.Height;
			rect.Height = Constants.FontNormalHeight;
			string msg = AstrologySettings.Instance.HappyBirthdayMessage;
			string[] bdMessage = msg.Split(new char[] {' '} );
			int xLoc = 5;
			foreach (string s in bdMessage)
			{
				string word = s + " ";
				int width = g.MeasureString(word, Constants.FontNormal, PointF.Empty, new StringFormat(StringFormatFlags.MeasureTrailingSpaces)).ToSize().Width;
				// rect.Right is the client width minus 5. With a width of 240, a word 50 wide at
				// xLoc 200 ends at 250, which is past 235, so it wraps to x=5 on the next line.
				if ((xLoc + width) > rect.Right)
				{
					xLoc = 5;
					rect.Y += rect.Height;
				}
				g.DrawString(word, Constants.FontNormal, Constants.BlackBrush, new RectangleF(xLoc, rect.Y, width, rect.Height));
				xLoc += width;
			}
			rect.Y += rect.Height;
			// Converts back to unscrolled coordinates: rect.Y of 300 at a scroll of -100 gives a
			// panel 400 high.
			hiddenPanel.Size = new Size(1, rect.Y - this.AutoScrollPosition.Y);

			if (memGraphics.CanDoubleBuffer())
			{
				memGraphics.Render(e.Graphics);
			}
		}

		public bool MoveDown()
		{
			int initial = AutoScrollPosition.Y;
			int yPosition = Math.Abs(AutoScrollPosition.Y);
			// Pages by the client height less 20, so 20 pixels of the previous view stay visible.
			// The getter returns a negative offset and the setter takes a positive one, hence
			// Math.Abs.
			yPosition += this.ClientRectangle.Height - 20;
			AutoScrollPosition = new Point(AutoScrollPosition.X, yPosition);
			// At the bottom the position stays the same, so false tells the caller nothing moved.
			return (AutoScrollPosition.Y != initial);
		}
		public bool MoveUp()
		{
			// Returns true whenever the view is not already at the top, without checking how far
			// it actually moved.
			if (AutoScrollPosition.Y != 0)
			{
				int yPosition = Math.Abs(AutoScrollPosition.Y);
				yPosition -= this.ClientRectangle.Height + 10;
				AutoScrollPosition = new Point(AutoScrollPosition.X, yPosition);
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
			return true;
		}
		public bool LoseFocus()
		{
			return true;
		}
      public bool HandleKey (KeyEventArgs e)
		{
			return false;
		}
		protected override void Dispose( bool disposing )
		{
			// Released whether or not disposing is true. Nulling it lets OnResize skip the buffer
			// afterwards.
			if (memGraphics != null)
			{
				memGraphics.Dispose();
				memGraphics = null;
			}
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		}
      #endregion

	}
}
