/*
 * A text label drawn directly onto a form with a chosen color, format and font style. It takes no
 * input: every navigation, action, focus and key method returns false, so callers treat it as not
 * handling the event. Hit testing uses the rectangle stored during the most recent Draw.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Controls.DataEntry
{
    public class RenderedStatic : RenderedBase
    {
        public string StrText = String.Empty;
        public Color ColorText = Color.Black;
        public StringFormat FormatText = new StringFormat();
        public bool HalfLine = false;
        public bool Italics = false;

        public RenderedStatic(string strText, StringFormat sf, bool bold, Color color)
        {
            StrText = strText;
            FormatText = sf;
            Bold = bold;
            ColorText = color;
            // Row height is a base of 15 scaled by the device's vertical factor.
            Height = Configuration.ScaleY(15);
        }
        public RenderedStatic(string strText, StringFormat sf, bool bold, bool italics, Color color)
        {
            StrText = strText;
            FormatText = sf;
            Bold = bold;
            Italics = italics;
            ColorText = color;
            Height = Configuration.ScaleY(15);
        }

        /// <summary>
        /// Before the first Draw the stored rectangle is empty, so no point hits.
        /// </summary>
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
            // Keeps the bounds, shifted by OverrideFieldStart when set, so that HitTest and
            // GetItemRect match what was drawn.
            RCBounds = rcBounds;
            if (this.OverrideFieldStart != -1)
            {
                RCBounds.X += this.OverrideFieldStart;
            }
            // The Bold and Italics pair selects one of four shared fonts; with neither set the
            // normal font stays.
            Font fntstd = Constants.FontNormal;
            if (this.Bold == true && this.Italics == false)
            {
                fntstd = Constants.FontBold;
            }
            else if (this.Bold == false && this.Italics == true)
            {
                fntstd = Constants.FontItalic;
            }
            else if (this.Bold == true && this.Italics == true)
            {
                fntstd = Constants.FontBoldItalic;;
            }

            SolidBrush sb = new SolidBrush(ColorText);
            // A null format falls back to the DrawString overload that takes no StringFormat.
            if (FormatText != null)
            {
                g.DrawString(StrText, fntstd, sb, RCBounds, FormatText);
            }
            else
            {
                g.DrawString(StrText, fntstd, sb, RCBounds);
            }
            // The brush is created on every draw and disposed here.
            sb.Dispose();
        }

        public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        { }
        public override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        { }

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
