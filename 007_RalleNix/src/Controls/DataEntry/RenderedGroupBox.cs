/*
 * Draws a group caption in bold text, placed near, centred or far within the bounds it is given,
 * with an optional rounded white box with a black outline behind it. The box is painted through
 * native GDI calls on the Graphics device context, and the context is released before the caption
 * is drawn with managed calls. Draw stores the bounds it receives in RCBounds, and HitTest and
 * GetItemRect answer from that value, so they reflect the last draw. When a border is drawn, the
 * caption rectangle is filled white first so the label sits over a gap in the outline.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using System.Runtime.InteropServices;

using RalleNix.Miscellaneous;

namespace RalleNix.Controls.DataEntry
{
    public class RenderedGroupBox : RenderedBase
    {
        #region extern functions
        [DllImport("coredll.dll")]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
        [DllImport("coredll.dll")]
        private static extern IntPtr CreatePen(int fnPenStyle, int nWidth, uint crColor);
        [DllImport("coredll.dll")]
        private static extern IntPtr CreateSolidBrush(uint crColor);
        [DllImport("coredll.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        [DllImport("coredll.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        [DllImport("coredll.dll")]
        private static extern bool RoundRect(
           IntPtr hdc,        // handle to DC
           int nLeft,     // x-coord of upper-left corner
           int nTop,      // y-coord of upper-left corner
           int nRight,    // x-coord of lower-right corner
           int nBottom,   // y-coord of lower-right corner
           int nWidth,    // width of ellipse
           int nHeight    // height of ellipse
        );
        #endregion

        /// <summary>
        /// GDI pen style for a solid line, passed to CreatePen when the border outline is made.
        /// </summary>
        private const int PS_SOLID = 0;
        private const int PS_DASH = 1;

        protected StringAlignment Align = StringAlignment.Center;
        public bool DrawBorder = true;

        protected bool CanCollapse = false;

        /// <summary>
        /// Packs a Color into the GDI colour layout: red in the low byte, green in the second byte,
        /// blue in the third, with alpha dropped. For example, Color.White (255, 255, 255) becomes
        /// 0x00FFFFFF.
        /// </summary>
        private uint RGB(Color color)
        {
            return (uint)color.R | (uint)color.G << 8 | (uint)color.B << 16;
        }

        /// <summary>
        /// Reverses the RGB packing: 0x0000FF gives red 255, green 0, blue 0.
        /// </summary>
        private Color UnRGB(int color)
        {
            return Color.FromArgb(color & 0xFF, (color & 0xFF00) >> 8, (color & 0xFF0000) >> 16); 
        }

        public RenderedGroupBox(string name, string grpName, StringAlignment align, bool drawBorder)
        {
            Name = name;
            GroupName = grpName;
            Align = align;
            DrawBorder = drawBorder;
            // The starting height is 15, scaled through Configuration.ScaleY.
            Height = Configuration.ScaleY(15);
        }

        public override bool HitTest(Point pt)
        {
            return RCBounds.Contains(pt);
        }

        public override Rectangle GetItemRect()
        {
            return RCBounds;
        }

        public override void Draw(Graphics g, Rectangle rcBounds, bool selected, bool formHasFocus)
        {
            // With no name, a sample string is measured instead, so the caption height used to
            // place the top edge of the border still comes from the bold font.
            string str = Name != string.Empty ? Name : "Aj";
            SizeF size = g.MeasureString(str, Constants.FontBold);
            
            int x = rcBounds.X;
            int y = rcBounds.Y;
            // Adds 4 pixels of padding on each side of the measured text. The centred StringFormat
            // keeps the text in the middle of that padded box.
            int width = (int)size.Width + 8;
            int height = (int)size.Height;

            // Width and height of the corner ellipse passed to RoundRect. The same value moves
            // near and far captions clear of the rounded corners.
            int curve = 8;

            RCBounds = rcBounds;

            // Determine where we want to put "group text".
            switch (Align)
            {
                case StringAlignment.Center:
                    // Computed from the width alone. For a width of 240 and text 60 wide, x = 120
                    // - 30 - 4 = 86, so the 68-wide padded box spans 86 to 154 around the midpoint
                    // 120.
                    x = (rcBounds.Width / 2) - ((int)size.Width / 2) - 4;
                    break;
                case StringAlignment.Near:
                    // With a border, the caption moves past the corner curve plus 4 pixels.
                    // Without a border, x stays at rcBounds.X.
                    if(DrawBorder) 
                        x = rcBounds.X + curve + 4; 
                    break;
                case StringAlignment.Far:
                    // With a border and Right 240, text 60 wide gives x = 240 - 60 - 16 - 4 = 160,
                    // so the 68-wide box ends at 228. Without a border, x stays at rcBounds.X.
                    if(DrawBorder) 
                        x = rcBounds.Right - (int)size.Width - (curve*2) - 4; 
                    break;
            }
            Rectangle rcText = new Rectangle(x, y, width, height);

            // Only draw border if told to.
            if (DrawBorder)
            {
                int nLeftRect = rcBounds.Left + 1;
                // The top edge sits at half the caption height, so the outline runs through the
                // middle of the label.
                int nTopRect = rcBounds.Top + (int)size.Height/2;
                // Subtracts the adjusted left edge from Right. For bounds starting at 0 and ending
                // at 240, this gives 239.
                int nRightRect = (rcBounds.Right) - nLeftRect;
                int nBottomRect = rcBounds.Bottom;
                
                // While the HDC is held, Graphics drawing calls fail, so it must be released
                // before the FillRectangle and DrawString calls below.
                IntPtr hdc = g.GetHdc();
                IntPtr brush = CreateSolidBrush(RGB(Color.White));
                // The previously selected brush and pen are kept so they can be put back. A GDI
                // object has to be deselected before DeleteObject can free it.
                IntPtr oBrush = SelectObject(hdc, brush);
                IntPtr pen = CreatePen(PS_SOLID, 1, RGB(Color.Black));
                IntPtr oPen = SelectObject(hdc, pen);
                // RoundRect fills the rectangle with the selected white brush and outlines it with
                // the selected black pen.
                RoundRect(hdc, nLeftRect, nTopRect, nRightRect, nBottomRect, curve, curve);
                
                // Restores the old pen before deleting the new one; the brush follows the same
                // order.
                SelectObject(hdc, oPen);
                DeleteObject(pen);

                SelectObject(hdc, oBrush);
                DeleteObject(brush);
                
                g.ReleaseHdc(hdc);
            }

            if (Name != string.Empty)
            {
                // Blanks out the outline behind the caption. Without a border, the text is drawn
                // over whatever is already there.
                if (DrawBorder) 
                    g.FillRectangle(Constants.WhiteBrush, rcText);
                
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center; 
                // The same StringAlignment value also sets the vertical placement of the text
                // inside rcText.
                format.LineAlignment = Align;
                g.DrawString(Name, Constants.FontBold, Constants.BlackBrush, rcText, format);
            }
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
        }

        public override bool MoveDown() 
        {
            return false; 
        }
        
        public override bool MoveUp() 
        { 
            return false; 
        }
        
        public override bool MoveLeft(bool bRocker) 
        {
            return false;
        }

        public override bool MoveRight(bool bRocker) 
        {
            return false;
        }

        public override bool Action() 
        {
            return false;
        }

        public override bool SetFocus() 
        {
            return false;
        }
        
        public override bool LoseFocus() 
        {
            return false;
        }
        
        public override bool HandleKey(KeyEventArgs e) 
        {
            return false;
        }
    }
}
