/*
 * Paints the details of one hotel item as a custom-drawn, scrollable panel. Every paint draws a
 * header with an icon and the hotel name, then one of two pages chosen by iView. Page 0 is the
 * overview: the address, the first image as a map, and the description. Any higher page shows one
 * of the hotel's images. Mouse clicks on the painted arrows and the MoveLeft/MoveRight calls both
 * change iView and repaint. OnPaint sizes a hidden one-pixel-wide panel to the painted content
 * height so that AutoScroll's scroll range follows the content.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace Travel.Controls
{
    public class HotelInfoControl : UserControl, ISupportTabbing
    {
        const int iBorderY = 1;
        const int iBorderX = 4;
        const int iArrowSize = 16;
        /// <summary>
        /// Placed at the origin and resized on every paint to the full content height, so its
        /// bottom edge sets how far AutoScroll lets the view scroll.
        /// </summary>
        Panel hiddenPanel = new Panel();
        /// <summary>
        /// A value of 0 selects the overview page and a value of n shows Details.Images[n-1];
        /// scrolling is switched on only for the overview.
        /// </summary>
        protected int iView;
        /// <summary>
        /// Filled in by PaintArrows during each paint in client coordinates, or reset to an empty
        /// rectangle when that arrow is not drawn, so a click there cannot match.
        /// </summary>
        protected Rectangle rcLeftArrow, rcRightArrow;
        /// <summary>
        /// Off-screen buffer that OnPaint draws into when double buffering is available; Dispose
        /// releases it.
        /// </summary>
        RalleNix.Miscellaneous.DBGraphics memGraphics = new DBGraphics();
		private System.ComponentModel.IContainer components;

        HotelItem hotel;
        public HotelItem Hotel
        {
            get { return hotel; }
            set 
            { 
                // Selecting a new hotel returns to the overview page and scrolls back to the top;
                // no repaint is requested here.
                hotel = value;
                iView = 0;    
                AutoScroll = true;
                AutoScrollPosition = new Point(0,0);
            }
        }

        public HotelInfoControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // A one-pixel panel has to exist as a child control for AutoScroll to derive a scroll
            // range from it.
            hiddenPanel.Location = new Point(0,0);
            hiddenPanel.Size = new Size(1,1);
            Controls.Add(hiddenPanel);

            AutoScroll = true;
            AutoScrollPosition = new Point(0,0);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp (e);

            // The hit rectangles come from the last paint, so they already include the current
            // scroll offset. They only exist when moving that way is possible, so iView stays
            // within 0..Images.Count.
            if (rcLeftArrow.Contains(e.X, e.Y))
            {
                iView--;
                // Image pages never scroll, and each page change starts at the top.
                AutoScroll = (iView == 0);
                AutoScrollPosition = new Point(0,0);
                Invalidate();
            }
            else if (rcRightArrow.Contains(e.X, e.Y))
            {
                iView++;
                AutoScroll = (iView == 0);
                AutoScrollPosition = new Point(0,0);
                Invalidate();
            }
        }

        /// <summary>
        /// Left empty because OnPaint fills the whole client area itself, which avoids a separate
        /// background erase.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e) 
        {
            // The buffer is requested at the current client size on each paint, so it follows
            // resizes.
            memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);

            Graphics gr = e.Graphics;
            if (memGraphics.CanDoubleBuffer())
            {
                gr = memGraphics.g;
            }
            gr.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

            // AutoScrollPosition.Y is zero or negative, so scrolled content is drawn shifted up;
            // for example, scrolled 50 pixels gives iY = 1 - 50 = -49.
            int iY = iBorderY + AutoScrollPosition.Y;

            if (Hotel != null)
            {
                PaintArrows(gr, iY);

                // Header
                iY += PaintHeader(gr, iY) + iBorderY;

                // Display view
                if (iView != 0)
                {
                    // Get image         
                    Image img = null;
                    // Guards the index: with no details, or with iView beyond the image count,
                    // nothing is drawn below the header.
                    if (Hotel.Details != null &&
                        iView <= Hotel.Details.Images.Count)
                    {
                        img = Hotel.Details.Images[iView-1];
                    }

                    if (img != null)
                    {
                        Rectangle rc = ClientRectangle;
                        rc.X += iBorderX;
                        rc.Width -= iBorderX*2;
                        rc.Y = iY;
                        // The image area runs from below the header to the bottom border, and
                        // RenderImage centres the picture within it.
                        rc.Height = ClientRectangle.Bottom - iBorderY - iY;
                    
                        RenderImage(gr, img, rc);

                        // Advance Y position
                        iY += img.Height;
                    }
                }
                else
                {
                    // Address and location map
                    Rectangle rcDest = ClientRectangle;
                    // The address takes the left half at a fixed 80-pixel height; with a
                    // 240-pixel-wide client that is X 4, width 240/2 - 8 = 112.
                    rcDest.X = ClientRectangle.Left + iBorderX;
                    rcDest.Y = iY;
                    rcDest.Width = ClientRectangle.Width / 2 - iBorderX*2;
                    rcDest.Height = 80;
                    
                    // Address
                    StringBuilder sb = new StringBuilder();
                    // Address lines and the city are added only when non-empty, each line ending
                    // in a newline. The state and postal code below are always appended, joined by
                    // a space.
                    if (Hotel.Address1 != string.Empty)
                    {
                        sb.Append(Hotel.Address1);
                        sb.Append('\n');
                    }
                    if (Hotel.Address2 != string.Empty)
                    {
                        sb.Append(Hotel.Address2);
                        sb.Append('\n');
                    }
                    if (Hotel.Address3 != string.Empty)
                    {
                        sb.Append(Hotel.Address3);
                        sb.Append('\n');
                    }
                    if (Hotel.City != string.Empty)
                    {
                        sb.Append(Hotel.City);
                        sb.Append(", ");
                    }
                    sb.Append(Hotel.State);
                    sb.Append(" ");
                    sb.Append(Hotel.PostalCode);

                    if (sb.Length > 0)
                    {
                        gr.DrawString(sb.ToString(), Constants.FontBold, Constants.BlackBrush, rcDest);
                    }

                    // Use first image for map since there
                    // is no way to tell the difference if it exists
 		            if (Hotel.Details != null &&
                        Hotel.Details.Images.Count > 0)
                    {
                        rcDest = ClientRectangle;
                        // The map box mirrors the address box in the right half; with width 240
                        // that is X = 120 + 4 = 124, width 112.
                        rcDest.X = ClientRectangle.Left + (ClientRectangle.Width / 2) +  iBorderX;
                        rcDest.Y = iY;
                        rcDest.Width = ClientRectangle.Width / 2 - iBorderX*2;
                        rcDest.Height = 80;
                    
                        RenderImage(gr, Hotel.Details.Images[0], rcDest);
                    }

                    // Advance Y position
                    iY += 80 + iBorderY;

                    // Description text
                    rcDest = ClientRectangle;
                    rcDest.X = ClientRectangle.Left + iBorderX;
                    rcDest.Y = iY;
                    rcDest.Width = ClientRectangle.Width - iBorderX*2;
                    rcDest.Height = ClientRectangle.Height - iY - iBorderY;
                    // When the wrapped description needs more height than remains, the box grows
                    // past the client bottom. That extra height is what makes the page scrollable.
                    int iLines = (Hotel.Details != null) ? Utility.CalcLinesRequiredForString(gr, Constants.FontNormal, Hotel.Details.Description, rcDest.Width) : 0;
                    if ((Constants.FontNormalHeight * iLines) > rcDest.Height)
                    {
                        rcDest.Height = (Constants.FontNormalHeight * iLines);
                    }
                    if (Hotel.Details != null)
                    {
                        gr.DrawString(Hotel.Details.Description, Constants.FontNormal, Constants.BlackBrush, rcDest);
                    }

                    // iY ends as the bottom of the content in scrolled coordinates. Subtracting
                    // the negative scroll offset when sizing hiddenPanel turns it back into the
                    // full content height; for example, iY 300 at offset -50 gives 350.
                    iY += rcDest.Height;
                }
            }
                    
            // Keep track of scroll area
            hiddenPanel.Size = new Size(1,iY - AutoScrollPosition.Y);

            // The panel is resized before the buffer is copied to the screen, and the copy happens
            // only when drawing went to the buffer.
            if (memGraphics.CanDoubleBuffer())
            {
                memGraphics.Render(e.Graphics);
            }
        }


        /// <summary>
        /// Images larger than the box in either direction are shrunk to fit with their aspect kept;
        /// smaller images keep their natural size. For example, 200x100 in 112x80 becomes 112x56,
        /// centred 12 pixels down.
        /// </summary>
        void RenderImage(Graphics g, Image img, Rectangle rc)
        {
            // Adjust for correct aspect
            Rectangle rcDest = rc;
            Rectangle rcSrc = new Rectangle(0,0,img.Width, img.Height);
            if (img.Height > rcDest.Height || img.Width > rcDest.Width)
            {
                AdjustAspect(ref rcDest, rcSrc);    
            }
            else
            {
                rcDest = rcSrc;
            }

            // Center in spare are
            rcDest.X = rc.Left + ((rc.Width - rcDest.Width) / 2);
            rcDest.Y = rc.Top + ((rc.Height - rcDest.Height) / 2);

            g.DrawImage(img, rcDest, rcSrc, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Shrinks exactly one side of rc so that its width-to-height ratio matches the source; the
        /// other side and the position are unchanged.
        /// </summary>
        void AdjustAspect(ref Rectangle rc, Rectangle rcSrc)
        {
            float aspectRatio = (float)rc.Width/(float)rc.Height;
            float srcAspectRatio = (float)rcSrc.Width/(float)rcSrc.Height;

            if (aspectRatio > srcAspectRatio)
            {
                rc.Width = (int)(rc.Height*srcAspectRatio);
            }
            else
            {
                rc.Height = (int)(rc.Width/srcAspectRatio);
            }
        }

        /// <summary>
        /// Both arrows sit on the header row, 16 pixels square, inset by the side border. Left
        /// appears when iView &gt; 0; right appears while more images follow the current page.
        /// </summary>
        void PaintArrows(Graphics g, int iY)
        {
            // Left arrow
            if (iView > 0)
            {
                rcLeftArrow.X     = ClientRectangle.Left + iBorderX;
                rcLeftArrow.Y     = iY;
                rcLeftArrow.Width = iArrowSize;
                rcLeftArrow.Height= iArrowSize;

                Point[] pts = new Point[3];
                pts[0] = new Point(rcLeftArrow.Right , rcLeftArrow.Top);
                // The left triangle's tip is at the middle of its left edge, and the right arrow
                // mirrors it.
                pts[1] = new Point(rcLeftArrow.Left  , rcLeftArrow.Height/2 + rcLeftArrow.Top);
                pts[2] = new Point(rcLeftArrow.Right , rcLeftArrow.Bottom);

                g.FillPolygon(Constants.BlackBrush, pts);
            }
            else
            {
                // An empty rectangle contains no point, so OnMouseUp ignores clicks where no arrow
                // is drawn.
                rcLeftArrow = new Rectangle();
            }

            // Right arrow
            if (Hotel.Details != null && iView < Hotel.Details.Images.Count)
            {
                rcRightArrow.X     = ClientRectangle.Right - iBorderX - iArrowSize;
                rcRightArrow.Y     = iY;
                rcRightArrow.Width = iArrowSize;
                rcRightArrow.Height= iArrowSize;

                Point[] pts = new Point[3];
                pts[0] = new Point(rcRightArrow.Left     , rcRightArrow.Top);
                pts[1] = new Point(rcRightArrow.Right    , rcRightArrow.Height/2 + rcRightArrow.Top);
                pts[2] = new Point(rcRightArrow.Left     , rcRightArrow.Bottom);
                
                g.FillPolygon(Constants.BlackBrush, pts);
            }
            else
            {
                rcRightArrow = new Rectangle();
            }
        }

        /// <summary>
        /// Returns the header height, which is at least 16 and grows to fit the icon or the text
        /// height. If the name is wider than the space between the arrows, one more text-line
        /// height is added so it can wrap.
        /// </summary>
        int PaintHeader(Graphics g, int iY)
        {
            int iHeight = 16;

            // Read picture
            Image img = Utility.LoadImage("ExpressResources.Travel.travel-hotels.png");
            // The icon is loaded again on every paint and disposed once it has been drawn.
            if (img.Height > iHeight)
            {
                iHeight = img.Height;
            }

            // Get text width
            SizeF sizeText = g.MeasureString(Hotel.Name, Constants.FontBold);
            if (sizeText.Height > iHeight)
            {
                iHeight = (int)sizeText.Height;
            }

            // Do bounding box
            RectangleF rcText = new RectangleF(ClientRectangle.Left + iBorderX + iArrowSize + iBorderX, 
                iY, 
                ClientRectangle.Width - 4*iBorderX - 2*iArrowSize, 
                iHeight);
                
            // Make it fit
            if (sizeText.Width > rcText.Width)
            {
                // For example, an 18-pixel-tall name too wide for the 192-pixel text box of a
                // 240-wide client makes the header 36 pixels high.
                iHeight += (int)sizeText.Height;
                rcText.Height += sizeText.Height;
            }
            else
            {
                // Center text
                int iSize = img.Width + iBorderX + (int)sizeText.Width;
                // Centres icon plus name between the arrows. For example, a 16-pixel icon and a
                // 100-pixel name give iSize 120; in a 192-pixel box X moves right by 36 and the
                // width becomes 120.
                if (iSize < rcText.Width)
                {
                    rcText.X += (rcText.Width - iSize)/2;
                    rcText.Width -= (rcText.Width - iSize);
                }
            }

            // Draw image
            g.DrawImage(img, (int)rcText.X, (int)rcText.Y);

            // Draw text
            rcText.X += img.Width + iBorderX;
            // The name is drawn to the right of the icon, in what remains of the box.
            rcText.Width -= (img.Width + iBorderX);
            img.Dispose();
            g.DrawString(Hotel.Name, Constants.FontBold, Constants.BlackBrush, rcText);

            return iHeight;
        }

        /// <summary>
        /// Pages down by the client height less the border. The getter returns a negative offset
        /// while the setter takes a positive one, hence the Math.Abs. The position change is
        /// compared to report false when already at the bottom.
        /// </summary>
        public bool MoveDown()
        {
            Point pt = AutoScrollPosition;
            int i = pt.Y;

            int iY = Math.Abs(pt.Y);
            iY += (ClientRectangle.Height - iBorderY);
            AutoScrollPosition = new Point(AutoScrollPosition.X, iY);

            return !(AutoScrollPosition.Y == i);
        }

        /// <summary>
        /// Pages up by the client height plus the border and returns false only when already at the
        /// top.
        /// </summary>
        public bool MoveUp()
        {
            if (AutoScrollPosition.Y != 0)
            {
                int iY = Math.Abs(AutoScrollPosition.Y);
                iY -= (ClientRectangle.Height + iBorderY);
                AutoScrollPosition = new Point(AutoScrollPosition.X, iY);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Keyboard counterpart of the left-arrow click; at the overview page it does nothing and
        /// returns false.
        /// </summary>
        public bool MoveLeft(bool bRocker)
        {
            if (iView > 0)
            {
                iView--;
                AutoScroll = (iView == 0);
                AutoScrollPosition = new Point(0,0);
                Invalidate();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves to the next image while any remain; with no details, or on the last image, it
        /// returns false.
        /// </summary>
        public bool MoveRight(bool bRocker)
        {
            if (Hotel.Details != null && iView < Hotel.Details.Images.Count)
            {
                iView++;
                AutoScroll = (iView == 0);
                AutoScrollPosition = new Point(0,0);
                Invalidate();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false and does nothing else.
        /// </summary>
        public bool Action()
        {
            return false;
        }

		public bool SetFocus() { return true; }
        public bool LoseFocus() { return true; }
        public bool HandleKey(KeyEventArgs e) { return false; }

        /// <summary>
        /// The buffer is released whether or not disposing is true, and the field is nulled so a
        /// second call skips it.
        /// </summary>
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
			this.SuspendLayout();
			// 
			// HotelInfoControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Location = new System.Drawing.Point(0, 26);
			this.Name = "HotelInfoControl";
			this.Size = new System.Drawing.Size(240, 218);
			this.ResumeLayout(false);

		}
		#endregion
    }
}
