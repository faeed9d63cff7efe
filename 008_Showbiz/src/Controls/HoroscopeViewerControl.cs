using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RalleNix;
using RalleNix.Miscellaneous;
using RalleNix.Data;
using RalleNix.Controls;
using RalleNix.Interfaces;

namespace Showbiz.Controls
{
	/// <summary>
	/// Scrollable view of a single horoscope entry.
	/// </summary>
	public class HoroscopeViewerControl : UserControl, ISupportTabbing
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The 1-pixel-wide panel is resized in OnPaint to the full content height, so its size
		/// alone drives the AutoScroll range.
		/// </summary>
		private Panel hiddenPanel = new Panel();
		private Size thisSize = new Size(0, 0);
		private DBGraphics memGraphics = new DBGraphics();
		public AstrologyItem Item = null;

		public HoroscopeViewerControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//Needed for the scroll bar to appear
			this.hiddenPanel.Location = new Point(0, 0);
			this.hiddenPanel.Size = new Size(1, 1);
			this.Controls.Add(this.hiddenPanel);
			this.AutoScroll = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (this.memGraphics != null)
			{
				this.memGraphics.Dispose();
				this.memGraphics = null;
			}

			if( disposing )
				if (components != null) 
					components.Dispose();

			base.Dispose (disposing);
		}

		protected override void OnResize(EventArgs e)
		{
			if (this.memGraphics != null)
			{
				//When the control is resized,
				//we need to make sure that we create
				//a new buffered graphics object with
				//the exact same size as the control.
				//This also handles the case where the
				//control is removed from the form.
				//In that case, CanDoubleBuffer will return
				//false because the ClientSize is empty.
				Rectangle rcClient = this.ClientRectangle;
				// An empty client area, as when the control is taken off its form, keeps the old
				// buffer instead of creating a zero-sized one.
				if (rcClient.IsEmpty == false)
				{
					if (this.thisSize.Equals(this.ClientRectangle.Size) == false)
					{
						Graphics g = this.CreateGraphics();
						this.memGraphics.CreateDoubleBuffer(g, this.ClientRectangle.Width, this.ClientRectangle.Height);
						this.thisSize = this.ClientRectangle.Size;
						g.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Left empty so the background is not erased before OnPaint, since OnPaint fills the whole
		/// client area itself.
		/// </summary>
		protected override void OnPaintBackground (PaintEventArgs e)
		{
		}

		protected override void OnPaint (PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			
			//If you want to use double buffering, then
			//check for CanDoubleBuffer. If you have not created
			//the double buffer, this will return false.
			if (this.memGraphics.CanDoubleBuffer())
				g = memGraphics.g;
			
			//Draw to the buffer
			g.FillRectangle(Constants.WhiteBrush, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
			
			if (this.Item != null)
			{
				StringFormat sf = new StringFormat();
				Image img = Utility.LoadImage("ExpressResources.Extras." + this.Item.Name.ToLower() + ".png");
				Rectangle rc = this.ClientRectangle;
				// Content is drawn offset by AutoScrollPosition.Y, which is zero or negative, so
				// scrolled-off lines land above the visible area.
				rc.Y = this.AutoScrollPosition.Y + 5;
				rc.Height = img.Height;
				Utility.DrawImageTransparent(g, img, 5, rc.Y, Color.Black);
				
				Image temp = Utility.LoadImage("ExpressResources.Extras." + "star_rating_small.png");
				// Stars are vertically centred on the sign image and laid out right to left from 2
				// pixels inside the right edge.
				int starpos = rc.Y + (rc.Height / 2) - (temp.Height / 2);
				for (int i = 0; i < this.Item.Stars; i++)
				{	
					Utility.DrawImageTransparent(g, temp, rc.Right - 2 - ((i + 1) * temp.Width), starpos, Color.White);
				}
				
				Rectangle rcTemp = rc;
				rcTemp.X = 5 + img.Width + 2;
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(this.Item.Name, Constants.FontBold, Constants.BlackBrush, rcTemp, sf);
				rc.Y += img.Height;
				img.Dispose();
				temp.Dispose();
				rc.Height = Constants.FontNormalHeight;
				string[] words = this.Item.Text.Split(' ');
				int xPos = 5;
				foreach (string val in words)
				{
					string str = val + " ";
					int width = g.MeasureString(str, Constants.FontNormal, PointF.Empty, new StringFormat(StringFormatFlags.MeasureTrailingSpaces)).ToSize().Width;
					// A word wider than the remaining space starts a new line at x = 5; a word
					// wider than the whole line is still drawn on its own line and clipped.
					if (xPos + width > rc.Right)
					{
						xPos = 5;
						rc.Y += rc.Height;
					}
					g.DrawString(str, Constants.FontNormal, Constants.BlackBrush, new Rectangle(xPos, rc.Y, width, rc.Height));
					xPos += width;
				}
				rc.Y += rc.Height;

				// The height is taken back in unscrolled terms by subtracting the negative scroll
				// offset, so the scroll range does not change as the view scrolls.
				hiddenPanel.Size = new Size(1, rc.Y - this.AutoScrollPosition.Y);
			}

			//When you are done drawing, and want to dump
			//the buffered image to the screen, call
			//DBGraphics.Render passing it the old graphics object.
			if (this.memGraphics.CanDoubleBuffer())
				this.memGraphics.Render(e.Graphics);
		}

		public bool MoveDown()
		{
			// Scrolls down by a page less 20 pixels so the last lines stay visible; returns false
			// when the position cannot move further, letting focus leave.
			int val = this.AutoScrollPosition.Y;
			int difference = Math.Abs(this.AutoScrollPosition.Y);
			difference += this.ClientRectangle.Height - 20;
			this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, difference);
			return (this.AutoScrollPosition.Y == val) ? false : true;
		}

		public bool MoveUp()
		{
			if (this.AutoScrollPosition.Y != 0)
			{
				// Scrolls up by a page plus 10 pixels; AutoScrollPosition clamps a negative target
				// to the top.
				int difference = Math.Abs(this.AutoScrollPosition.Y);
				difference -= this.ClientRectangle.Height + 10;
				this.AutoScrollPosition = new Point(this.AutoScrollPosition.X,difference);
				return true;
			}
			return false;
		}

		public bool MoveLeft (bool bRocker) { return false;}

		public bool MoveRight (bool bRocker) { return false;}

		public bool Action() { return false; }

		public bool SetFocus() { return true; }

		public bool LoseFocus() { return true; }

		public bool HandleKey (KeyEventArgs e) { return false; }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = AutoScaleMode.Dpi;
		}
		#endregion
	}
}
