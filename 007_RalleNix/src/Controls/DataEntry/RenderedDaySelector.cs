/*
 * Draws a form field as a row of day-of-week cells, filling each cell whose day flag is set in
 * blue with white text and leaving the others plain. Draw lays the cells out from the field-start
 * offset and saves that area in RCBounds, which GetValueRect returns, so Draw must run before that
 * rectangle means anything. Action puts the containing RenderedControl into edit mode the first
 * time it is invoked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls.DataEntry
{
    public class RenderedDaySelector : RenderedField
    {
        /// <summary>
        /// IsDaySelected reads these flags in Sunday-first order, index 0 through 6; changing one
        /// only affects what the next Draw paints.
        /// </summary>
        public bool Sunday = false;
        public bool Monday = false;
        public bool Tuesday = false;
        public bool Wednesday = false;
        public bool Thursday = false;
        public bool Friday = false;
        public bool Saturday = false;

        /// <summary>
        /// Shared by every Draw call; the loop sets it to centered before drawing each day label.
        /// </summary>
        StringFormat sf = new StringFormat();

        public RenderedDaySelector(string strFieldName, string strFieldValue, int nFieldValue, string strFieldLabel)
            : base(RenderedBase.FieldType.typeDaySelector, strFieldName, strFieldValue, nFieldValue, strFieldLabel)
        {
        }

        public override void Draw(Graphics g, Rectangle rcBounds, bool selected, bool formHasFocus)
        {
            string text = String.Empty;

            Rectangle r = rcBounds;
            Rectangle w = rcBounds;

            // Give the field a gutter from the ledge
            if (this.OverrideFieldStart != -1)
                w.X += this.OverrideFieldStart;
            else
                w.X += RenderedBase.FieldStart;

            // Save this so we don't have to re-hit test the entire window
            RCBounds = w;

            // Read-only fields never get the selection shading, but their day cells are still
            // drawn.
            if (!ReadOnly)
                DrawSelected(g, w, selected, formHasFocus);

            Brush fg = Constants.BlackBrush;

            // The label is drawn over the unshifted rcBounds, not the gutter-offset rectangle w,
            // and is red for required fields.
            if (this.Required)
                fg = Constants.RedBrush;

            // Draw the label for the field
            if (StrFieldLabel.Length > 0)
                g.DrawString(StrFieldLabel, Constants.FontBold, fg, rcBounds);

            // Measure a single day letter
            text = "S";
            Size sz = g.MeasureString(text, Constants.FontNormal).ToSize();

            // Each cell is one "S" wide plus 10 pixels. If "S" measures 8, wide is 18, so day 2
            // starts at w.X + 37 and is 16 pixels wide after its 1-pixel borders.
            int wide = sz.Width + 10;

            // Draw each day selector
            for (int ndx = 0; ndx < DaySelectorControl.Days.Length; ndx++)
            {
                r = w;
                r.Y += 1;
                r.Height -= 2;

                // Give every day a left (plus 1) and right (minus 2 total) border
                r.X = w.X + (ndx * wide) + 1;
                r.Width = wide - 2;

                if (IsDaySelected(ndx))
                {
                    g.FillRectangle(Constants.BlueBrush, r);
                    fg = Constants.WhiteBrush;
                }
                else
                    fg = Constants.BlackBrush;

                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                g.DrawString(DaySelectorControl.Days[ndx], Constants.FontNormal, fg, r, sf);
            }
        }

        private void DrawSelected(Graphics g, Rectangle rc, bool selected, bool formHasFocus)
        {
            if (selected)
            {
                SolidBrush sb = formHasFocus ? Constants.ShadingBrush : Constants.InactiveShadingBrush;
                g.FillRectangle(sb, rc);
            }
        }

        /// <summary>
        /// Any index outside 0–6 reports false, so an extra entry in DaySelectorControl.Days is
        /// drawn unselected.
        /// </summary>
        private bool IsDaySelected(int day)
        {
            switch (day)
            {
                case 0:
                    return Sunday;
                case 1:
                    return Monday;
                case 2:
                    return Tuesday;
                case 3:
                    return Wednesday;
                case 4:
                    return Thursday;
                case 5:
                    return Friday;
                case 6:
                    return Saturday;
                default:
                    return false;
            }
        }

        public override Rectangle GetValueRect()
        {
            return RCBounds;
        }

        public override bool Action()
        {
            bool bConsumed = false;

            RenderedControl rc = this.Container as RenderedControl;

            if (rc != null)
            {
                // Only the first Action starts edit mode; later calls still report the input as
                // consumed. It returns false when the container is not a RenderedControl.
                if (!EditMode)
                {
                    rc.BeginEditMode(0);
                    EditMode = true;
                }

                bConsumed = true;
            }

            return bConsumed;
        }
    }
}
