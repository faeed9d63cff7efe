/*
 * Draws static text underlined, as a link, and turns a mouse release into a click reported to the
 * owning rendered control. Draw stores its bounds in RCBounds, shifted when OverrideFieldStart is
 * set. On every call it builds a font from the Bold and Italics flags, then disposes that font and
 * the brush. Action succeeds only when Container is a RenderedControl.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls.DataEntry
{
    public class RenderedLinkLabel : RenderedStatic
    {
        public RenderedLinkLabel(string strText, StringFormat sf, bool bold, Color color)
            : base(strText, sf, bold, color)
        {
        }

        public RenderedLinkLabel(string strText, StringFormat sf, bool bold, bool italics, Color color)
            : base(strText, sf, bold, italics, color)
        {
        }

        public override void Draw(System.Drawing.Graphics g, System.Drawing.Rectangle rcBounds,
            bool selected, bool formHasFocus)
        {
            FontStyle style = FontStyle.Underline;
            RCBounds = rcBounds;

            // -1 means no offset. Any other value moves the text right by that many pixels: a
            // start of 60 on bounds at X 10 draws from X 70.
            if (OverrideFieldStart != -1)
            {
                RCBounds.X += OverrideFieldStart;
            }

            if (this.Bold) { style |= FontStyle.Bold; }
            if (this.Italics) { style |= FontStyle.Italic; }

            Font controlFont = new Font("Arial", 10, style);

            SolidBrush brushText = new SolidBrush(this.ColorText);
            if (FormatText != null)
            {
                g.DrawString(StrText, controlFont, brushText, RCBounds, FormatText);
            }
            else
            {
                g.DrawString(StrText, controlFont, brushText, RCBounds);
            }

            if (selected)
            {
                // The focus box is centred on the unshifted rcBounds and sized to the measured
                // text plus 2 pixels on each side. Bounds at X 0, 100 wide, with text 40 wide,
                // give a box at X 28 that is 44 wide.
                SizeF sizeF = g.MeasureString(StrText, controlFont);
                Rectangle focusRect = rcBounds;
                focusRect.X = rcBounds.X + ((rcBounds.Width / 2) - (((int)sizeF.Width) / 2)) - 2;
                focusRect.Width = ((int)sizeF.Width) + 4;
                g.DrawRectangle(Constants.BlackPen, focusRect);
            }

            brushText.Dispose();
            controlFont.Dispose();
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            // The result of Action is dropped, so a label outside a RenderedControl ignores the
            // click.
            Action();
        }

        public override bool Action()
        {
            bool bReturn = false;

            // Returns true only when a RenderedControl took the click. Any other container, or
            // none, gives false.
            RenderedControl rc = Container as RenderedControl;
            if (rc != null)
            {
                rc.ClickLabel(this);
                bReturn = true;
            }

            return bReturn;

        }
    }
}
