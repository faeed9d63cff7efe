/*
 * Scrolls an image horizontally in an endless loop, with an ISupportTicker handler supplying the
 * timer interval, the image and the pixel step. StartTicker creates a timer whose ticks only
 * invalidate the control, and each resulting paint builds the image if needed, advances the
 * offset, draws one or two copies and wraps the offset. RefreshImage discards the image so the
 * next paint rebuilds it from the handler.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Controls
{
	public class TickerControl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		protected Image tickerImage;

		public DBGraphics memGraphics = new DBGraphics();

		private Timer timer;
		private int tickerXOffset;
		private int maxOffset;

		private ISupportTicker supportTickerHandler;

		protected override void Dispose(bool disposing)
		{
			if (memGraphics != null)
			{
				memGraphics.Dispose();
                memGraphics = null;
			}
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (timer != null)
				{
					timer.Dispose();
					timer = null;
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
		}
		#endregion

		public TickerControl()
		{
			InitializeComponent();
		}

		public ISupportTicker SupportTickerHandler
        {
            get 
            {
                return supportTickerHandler;
            }
            set 
            {
                supportTickerHandler = value;
            }
        }

		/// <summary>
		/// Does nothing without a handler. Each call replaces the previous timer with a new one.
		/// </summary>
		public void StartTicker()
		{
			if(supportTickerHandler != null)
			{
				if(timer != null)
				{
					timer.Dispose();
				}
				timer = new Timer();
				timer.Interval = 
					supportTickerHandler.GetTimerInterval();
				timer.Enabled = true;
				timer.Tick += new EventHandler(timer_Tick);
			}
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			this.Invalidate();
		}

		public void RefreshImage()
		{
			if(tickerImage != null)
			{
				tickerImage.Dispose();
				tickerImage = null;
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Override base class to prevent background painting. 
		}

		protected override void OnPaint(PaintEventArgs e) 
		{
			memGraphics.CreateDoubleBuffer(e.Graphics,this.ClientRectangle.Width, 
                this.ClientRectangle.Height);

			Graphics g = e.Graphics;

			if(memGraphics.CanDoubleBuffer())
			{
				g = memGraphics.g;
			}

			if(tickerImage == null)
			{
				// The image is built lazily on the first paint after creation or after
				// RefreshImage, at the control's height; a handler must be set before the control
				// paints.
				tickerImage = 
					supportTickerHandler.CreateTickerImage(
					e.Graphics, this.ClientRectangle.Height);
			}

			// Each paint advances the offset, so the scroll speed is the handler's pixel step per
			// timer interval.
			tickerXOffset += 
				supportTickerHandler.GetTickerMovementPixels();

			maxOffset = tickerImage.Width;
			g.DrawImage(tickerImage, -tickerXOffset, 
				this.ClientRectangle.Top);
			// When the visible window runs past the image's right edge, a second copy is drawn
			// right after the first so the strip wraps. Example: a 300-wide image, a 100-wide
			// control and offset 250 show columns 250 to 299 at x 0 and the second copy from x 50.
			if(tickerXOffset + this.ClientRectangle.Width > tickerImage.Width)
			{
				g.DrawImage(tickerImage, tickerImage.Width - tickerXOffset, 
					this.ClientRectangle.Top);
			}

			if(memGraphics.CanDoubleBuffer())
			{
				memGraphics.Render(e.Graphics, 0, 0);
			}

			// Once the offset passes the image width it restarts at 0.
			if(tickerXOffset > maxOffset)
			{
				tickerXOffset = 0;
			}
		}
	}
}
