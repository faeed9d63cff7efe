/*
 * Paints a one-line header: a white fill, the title in bold blue text, and a black line along the
 * bottom edge. Drawing goes to an off-screen DBGraphics buffer when it reports it can
 * double-buffer, and is then copied to the screen in one step; otherwise it draws straight onto
 * the paint surface.
 */
using System.Windows.Forms;
using System.Drawing;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls
{
    public class TitleBar : UserControl
    {
        public string Title
        {
            get { return title; }
            set { title = value; Invalidate(); }
        }

        protected string title = string.Empty;
        protected DBGraphics memGraphics = new DBGraphics();

        public TitleBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Left empty so the background is not erased in a separate pass, since OnPaint fills the
        /// whole client area white itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
            Graphics g = e.Graphics;
            if (memGraphics.CanDoubleBuffer())
                g = memGraphics.g;

            g.FillRectangle(Constants.WhiteBrush, ClientRectangle);

            Rectangle rect = ClientRectangle;
            // Shifts the text two pixels right of the left edge.
            rect.X += 2;
            g.DrawString(title, Constants.FontTallBold, Constants.BlueBrush, rect);

            // Bottom is one past the last pixel row, so Bottom - 1 puts the line on the last
            // visible row.
            g.DrawLine(Constants.BlackPen, ClientRectangle.Left, ClientRectangle.Bottom - 1, ClientRectangle.Right, ClientRectangle.Bottom - 1);

            if (memGraphics.CanDoubleBuffer())
                memGraphics.Render(e.Graphics);
        }

        protected override void Dispose(bool disposing)
        {
            // The buffer is released whether or not disposing is true, and nulled so a second
            // Dispose call skips it.
            if (memGraphics != null)
            {
                memGraphics.Dispose();
                memGraphics = null;
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }        
    }
}
