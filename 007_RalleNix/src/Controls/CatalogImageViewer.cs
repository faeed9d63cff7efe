/*
 * Shows one catalog item in a scrollable panel: a bold title with the item's name and price,
 * wrapped to the control width, and the item's image centred below it. Drawing goes into an
 * off-screen DBGraphics buffer, which OnResize rebuilds whenever the client size changes, and is
 * then copied to the screen in one step. The scroll range comes from a hidden child panel 1 pixel
 * wide, which OnPaint stretches to the content height. MoveDown and MoveUp page through that range
 * for ISupportTabbing navigation, and the other navigation calls do nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;
using RalleNix.Data;
namespace RalleNix.Controls
{
	/// <summary>
	/// Summary description for CatalogImageViewer.
	/// </summary>
	public class CatalogImageViewer : System.Windows.Forms.UserControl , ISupportTabbing
	{
        /// <summary>
        /// The caller sets both fields before painting. OnPaint draws nothing while Item is null,
        /// but it reads Image as soon as Item is set, so Image must be non-null whenever Item is.
        /// </summary>
        public CatalogItem Item = null;
        public Image Image = null;

        /// <summary>
        /// With AutoScroll on, WinForms sizes the scroll range from the bounds of child controls,
        /// so the height of this panel is what makes the content scrollable.
        /// </summary>
        private Panel hiddenPanel = new System.Windows.Forms.Panel();
        private DBGraphics memGraphics = new DBGraphics();
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Holds the size the buffer was last built for. Because it starts at 0x0, the first
        /// non-empty resize builds the buffer.
        /// </summary>
        Size thisSize = new Size(0, 0);

		public CatalogImageViewer()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            hiddenPanel.Location = new System.Drawing.Point(0, 0);
            hiddenPanel.Size = new System.Drawing.Size(1, 1);
            this.Controls.Add(hiddenPanel);
            this.AutoScroll = true;
		}

        // resize of our control
        protected override void OnResize(EventArgs e)
        {
            // Dispose sets memGraphics to null, so a resize after disposal skips the rebuild.
            if (memGraphics != null)
            {
                Graphics g;
                Rectangle theclient = this.ClientRectangle;

                // we don't want to try this before its ready - to prevent graphics errors
                if (!theclient.IsEmpty)
                {
                    // The buffer is rebuilt only on a real size change, so repeated resizes to the
                    // same size keep the existing buffer.
                    if (!thisSize.Equals(this.ClientRectangle.Size))
                    {
                        g = this.CreateGraphics();
                        memGraphics.CreateDoubleBuffer(g, this.ClientRectangle.Width, this.ClientRectangle.Height);
                        thisSize = this.ClientRectangle.Size;
                        g.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Left empty so the default erase does not flash before OnPaint, which fills the whole
        /// client area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            if (Item == null) return;
            Graphics g = e.Graphics;
            // Draws into the buffer when one exists and otherwise straight onto the screen; Render
            // at the end copies the buffer across.
            if(memGraphics.CanDoubleBuffer())
            {
                g=memGraphics.g;
            }
            g.FillRectangle(Constants.WhiteBrush, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
            Rectangle r = this.ClientRectangle;
            // AutoScrollPosition.Y is zero or negative, so starting the title there moves the
            // content up as the view scrolls down.
            r.Y = this.AutoScrollPosition.Y;
            string sPrice = string.Empty;
            // A price that is not free is parsed with the invariant culture, so "4.99" reads as
            // 4.99 under any locale; text that is not a number makes Double.Parse throw.
            if (Item.IsFree)
                sPrice = "FREE!";
            else
                sPrice = RalleNix.Miscellaneous.Utility.FormatCurrency(Double.Parse(Item.Price, System.Globalization.CultureInfo.InvariantCulture), 0);

            string sTitle = Item.Name + " (" + sPrice + ")";
            // Gives the height of one line of bold text, measured on letters that have both tall
            // and descending strokes.
            r.Height = g.MeasureString("aAgGzZ", Constants.FontBold).ToSize().Height;
            // The y value that WrapString returns, plus one line height, marks where the image
            // begins.
            r.Y = Utility.WrapString(g, sTitle, r, Constants.FontBold);
            int imageStart = r.Y + r.Height;

            // Centres the image: a 240-pixel client and a 100-pixel image give x = 70, and an
            // image wider than the client gets a negative x and is cut off on both sides.
            int x = (this.ClientRectangle.Width / 2) - (this.Image.Width / 2);

            g.DrawImage(this.Image, x, imageStart);

            // The scroll height covers the title and the image height.
            hiddenPanel.Size = new System.Drawing.Size(1, imageStart + this.Image.Height + Math.Abs(this.AutoScrollPosition.Y));
            if (memGraphics.CanDoubleBuffer())
            {
                memGraphics.Render(e.Graphics);
            }
        }
        public bool MoveDown()
        {
            // The getter returns the offset as a negative number and the setter takes a positive
            // one, hence Math.Abs. Each page step keeps 20 pixels of the old view, so from 0 with
            // a 300-pixel client the target is 280. At the bottom the position cannot move, Y
            // stays the same and the method returns false.
            int oldScrollPoint = this.AutoScrollPosition.Y;
            int thisScrollPoint = Math.Abs(this.AutoScrollPosition.Y);
            thisScrollPoint += this.ClientRectangle.Height - 20;
            this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, thisScrollPoint);

            if (this.AutoScrollPosition.Y != oldScrollPoint)
                return (true);

            return (false);
        }
        public bool MoveUp()
        {
            // Returns true whenever the view was not at the top, whether or not the full step
            // fits. The step is the client height plus 10, so an offset of 500 with a 300-pixel
            // client targets 190.
            if (this.AutoScrollPosition.Y != 0)
            {
                int thisScrollPoint = Math.Abs(this.AutoScrollPosition.Y);
                thisScrollPoint -= (this.ClientRectangle.Height + 10);
                this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, thisScrollPoint);

                return (true);
            }
            return (false);
        }
        /// <summary>
        /// These report false because this control has nothing to move sideways or to act on.
        /// </summary>
        public bool MoveLeft(bool bRocker)
        {
            return (false);
        }
        public bool MoveRight(bool bRocker)
        {
            return (false);
        }
        public bool Action()
        {
            return (false);
        }
        /// <summary>
        /// Focus changes are always accepted.
        /// </summary>
        public bool SetFocus()
        {
            return true;
        }
        public bool LoseFocus()
        {
            return true;
        }
        public bool HandleKey(KeyEventArgs e)
        {
            return (false);
        }

        /// <summary>
        /// dispose of resources used
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The buffer is released whatever the value of disposing, then set to null so OnResize
            // stops using it and a second Dispose skips it.
            if (memGraphics != null)
            {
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
            base.Dispose( disposing );
        }
        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }
        #endregion
    }
}
