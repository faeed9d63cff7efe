using System.Drawing;
using System.Windows.Forms;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls.DataEntry
{
	/// <summary>
	/// Special check box
	/// </summary>
	public class ExpressCheckBox : UserControl
	{
		/// <summary>
		/// The images are loaded lazily on first paint and then reused for every later paint.
		/// </summary>
		protected Image imgOn = null;
		protected Image imgOff = null;
		protected bool bImagesLoaded = false;

		protected DBGraphics memGraphics = new DBGraphics();
		protected bool _Checked = false;
		public bool _Focused = false;
		public string Message = string.Empty;

		/// <summary>
		/// Constructor
		/// </summary>
		public ExpressCheckBox()
		{
			
		}

		#region Properties

		/// <summary>
		/// Check/uncheck the control
		/// </summary>
		public bool Checked
        {
            get { return this._Checked; }

            set
            { 
                // Every set repaints the control, even when the value does not change.
                this._Checked = value;
                this.Invalidate();
            }
        }

		/// <summary>
		/// Whether it has the focus or not
		/// </summary>
		public bool CtrlFocused
		{
			get { return this._Focused; }

			set
			{
				this._Focused = value;
				this.Invalidate();
			}
		}

		#endregion

		/// <summary>
		/// Focus
		/// </summary>
		public void Focus()
		{
			this.CtrlFocused = true;
			// The custom focus flag is set first so the repaint shows the focus box.
			base.Focus();
		}

		/// <summary>
		/// Kill focus
		/// </summary>
		public void KillFocus()
		{
			this.CtrlFocused = false;
		}

		/// <summary>
		/// Load images
		/// </summary>
		protected void LoadImages()
		{
			// Both images must exist under the app's local Images folder; a missing file throws on
			// the first paint.
			// Opened through a stream, so the backslash path goes through the runtime's path mapping.
			imgOn = new Bitmap(System.IO.File.OpenRead(Utility.MakeLocalFilename("Images\\check_on.bmp")));
			imgOff = new Bitmap(System.IO.File.OpenRead(Utility.MakeLocalFilename("Images\\check_off.bmp")));
			bImagesLoaded = true;
		}

		/// <summary>
		/// OnPaintBackground
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		/// <summary>
		/// OnPaint
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (!bImagesLoaded)
				LoadImages();

			// Draws into the off-screen buffer when one is available; otherwise it draws straight
			// to the screen.
			this.memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);
			Graphics g = e.Graphics;

			if (memGraphics.CanDoubleBuffer())
				g = this.memGraphics.g;

			g.FillRectangle(Constants.WhiteBrush, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);

			Image img = (this.Checked ? imgOn : imgOff);
			// The checkbox image is vertically centred, 2 pixels from the left edge.
			int y = this.ClientRectangle.Top + ((this.ClientRectangle.Height / 2) - (img.Height / 2));
			g.DrawImage(img, this.ClientRectangle.Left + 2, y);

			Rectangle r = this.ClientRectangle;
            // The text starts 5 pixels after the image, e.g. with a 16 px image it starts at Left
            // + 23.
            r.X = this.ClientRectangle.Left + 2 + img.Width + 5;
			r.Width = r.Width - r.X;

			StringFormat strFormat = new StringFormat();
			strFormat.Alignment = StringAlignment.Near;
			strFormat.LineAlignment = StringAlignment.Center;
			g.DrawString(this.Message, Constants.FontNormal, Constants.BlackBrush, r, strFormat);

			if (this.CtrlFocused)
			{
                // The focus box surrounds only the measured message text, with a 2 pixel margin,
                // not the full control width.
                r.X = r.X - 2;
				
				int w = g.MeasureString(this.Message, Constants.FontNormal).ToSize().Width;
				r.Width = w + 4 ;
				r.Height = r.Height - 1;
                g.DrawRectangle(Constants.BlackPen, r);
			}

			// The buffer must be copied to the screen last, otherwise nothing drawn off-screen is
			// seen.
			if (this.memGraphics.CanDoubleBuffer())
				this.memGraphics.Render(e.Graphics);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Name = "ExpressCheckBox";
			this.ResumeLayout(false);
		}
	}
}
