/*
 * A static label with an optional icon drawn to the left of its text. Row height is the taller of
 * one measured line of text and the image. Changing the image or font through the properties
 * recomputes that height, and when it changes the containing RenderedControl is asked to recompute
 * the form height. Draw positions the icon according to the text alignment, then draws the text
 * left-aligned just after it.
 */
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Miscellaneous;

namespace RalleNix.Controls.DataEntry
{
    public class RenderedStaticImage : RenderedStatic
    {
        /// <summary>
        /// Gap in pixels around the icon, used both before it and between the icon and the text.
        /// </summary>
        public int ImageBorder = 2;

        protected Image iconImage = null;
        protected Font textFont = null;

        public Image IconImage
        {
            get
            {
                return iconImage;
            }
            set
            {
                int oldHeight = this.Height;
                iconImage = value;
                this.CalcHeight();
                int newHeight = this.Height;
                // The container is told only when the height actually changed, and only if
                // Container is a RenderedControl.
                if (oldHeight != newHeight)
                {
                    RenderedControl rc = this.Container as RenderedControl;
                    if (rc != null)
                    {
                        rc.RecalcFormHeight();
                    }
                }
            }
        }
        public Font TextFont
        {
            get
            {
                // An explicitly set font wins; otherwise the Bold and Italics flags choose a
                // shared font, as in RenderedStatic.
                Font fntstd = Constants.FontNormal;
                if (textFont != null)
                {
                    fntstd = textFont;
                }
                else if (this.Bold == true && this.Italics == false)
                {
                    fntstd = Constants.FontBold;
                }
                else if (this.Bold == false && this.Italics == true)
                {
                    fntstd = Constants.FontItalic;
                }
                else if (this.Bold == true && this.Italics == true)
                {
                    fntstd = Constants.FontBoldItalic; ;
                }
                return fntstd;
            }
            set
            {
                int oldHeight = this.Height;
                textFont = value;
                this.CalcHeight();
                int newHeight = this.Height;
                if (oldHeight != newHeight)
                {
                    RenderedControl rc = this.Container as RenderedControl;
                    if (rc != null)
                    {
                        rc.RecalcFormHeight();
                    }
                }
            }
        }

        protected void CalcHeight()
        {
            // Height is reset so the larger of the text and image heights wins below.
            Height = -1;
            if (this.TextFont != null)
            {
                // A temporary control supplies a Graphics for measuring, because none is passed in
                // here.
                using (Control ctl = new Control())
                {
                    using (Graphics g = ctl.CreateGraphics())
                    {
                        // The sample string contains a capital and a descender, so the measured
                        // height covers a full line.
                        SizeF sizeF = g.MeasureString("Xy", this.TextFont);
                        if (sizeF.Height > Height)
                        {
                            Height = (int)sizeF.Height;
                        }
                        g.Dispose();
                    }
                }
            }
            // Example: text measuring 16 pixels high and a 20-pixel image give Height 20.
            if (IconImage != null && IconImage.Height > Height)
            {
                Height = IconImage.Height;
            }
        }

        /// <summary>
        /// Bold is passed as false because the font comes from fnt, or from the flags when fnt is
        /// null.
        /// </summary>
        public RenderedStaticImage(string strText, StringFormat sf, Font fnt, Color color, Image img)
            : base(strText, sf, false, color)
        {
            // The backing fields are set directly, so the constructor sends no height notification
            // to any container.
            this.textFont = fnt;
            this.iconImage = img;
            this.CalcHeight();
        }

        public override void Draw(Graphics g, Rectangle rcBounds, bool selected, bool formHasFocus)
        {
            RCBounds = rcBounds;

            Rectangle rcText = rcBounds;
            if (this.IconImage != null)
            {
                int Left = rcBounds.X + ImageBorder;
                int Top = rcBounds.Y;
                // For centered or far alignment, the icon is placed so that icon, border and text
                // form one block. Example: X 0, width 200, icon 16, border 2 and text width 60
                // give 100 - 39 = 61 when centered and 200 - 78 = 122 for far.
                if (FormatText != null && FormatText.Alignment != StringAlignment.Near)
                {
                    SizeF sizeF = g.MeasureString(StrText, this.TextFont);
                    switch (FormatText.Alignment)
                    {
                        case StringAlignment.Center:
                            Left = rcBounds.X + (rcBounds.Width / 2) - (int)((IconImage.Width + ImageBorder + sizeF.Width) / 2F);
                            break;
                        case StringAlignment.Far:
                            Left = rcBounds.X + rcBounds.Width - (int)(sizeF.Width + ImageBorder + IconImage.Width);
                            break;
                    }
                    // Long text could push the icon left of the bounds, so it is clamped to the
                    // left edge plus the border.
                    if (Left < (rcBounds.X + ImageBorder))
                    {
                        Left = (rcBounds.X + ImageBorder);
                    }
                }
                // A shorter icon is centered vertically; a taller one is drawn from the top.
                if (IconImage.Height < rcBounds.Height)
                {
                    Top = rcBounds.Y + (rcBounds.Height - IconImage.Height) / 2;
                }

                g.DrawImage(IconImage, Left, Top);
                // Text begins after the icon and one border width.
                rcText.X = Left + IconImage.Width + ImageBorder;
            }

            StringFormat sfrt;
            if (FormatText != null)
            {
                // A copy is made so that forcing Near and Center below does not change the shared
                // FormatText.
                sfrt = new StringFormat(FormatText);
            }
            else
            {
                sfrt = new StringFormat();
            }
            // Horizontal placement is already set by rcText.X, so the text is drawn left-aligned
            // and vertically centered.
            sfrt.Alignment = StringAlignment.Near;
            sfrt.LineAlignment = StringAlignment.Center;
            SolidBrush sb = new SolidBrush(ColorText);
            g.DrawString(StrText, this.TextFont, sb, rcText, sfrt);
            sb.Dispose();
        }
    }
}
