/*
 * Draws a horizontal two-tone rule on a form and takes no part in input. Hit tests, mouse, key,
 * focus and movement calls are all refused, so navigation passes over it. Its two pens are static
 * and shared by all separators, and the first constructor call creates them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls.DataEntry
{
    public class RenderedSeparator : RenderedBase
    {
        private static Pen topPen;
        private static Pen botPen;

        public RenderedSeparator()
        {
            if (topPen == null) { topPen = new Pen(Color.FromArgb(155, 155, 154)); }
            if (botPen == null) { botPen = new Pen(Color.FromArgb(112, 112, 111)); }

            // The height is 8 units passed through Configuration.ScaleY, so the gap follows the
            // screen scale.
            this.Height = Configuration.ScaleY(8);
        }

        public override bool HitTest(Point pt)
        {
            // We can't be hit
            return false;
        }

        public override Rectangle GetItemRect()
        {
            // An empty rectangle tells callers there is no clickable area.
            return Rectangle.Empty;
        }

        public override void Draw(Graphics g, Rectangle rcBounds, bool selected, bool formHasFocus)
        {
            int nXPos = rcBounds.X + 8;
            // nXSize is used as the end X coordinate, not as a width. The line therefore runs from
            // X+8 to Width-16: bounds at X 0 and 200 wide give a line from 8 to 184.
            int nXSize = rcBounds.Width - 16;
            int nYPos = rcBounds.Y + rcBounds.Height / 2;

            // A lighter line above a darker one, one pixel apart at the vertical middle of the
            // bounds.
            g.DrawLine(topPen, nXPos, nYPos, nXSize, nYPos);
            g.DrawLine(botPen, nXPos, nYPos + 1, nXSize, nYPos + 1);
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            return;
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            return;
        }

        // Handle tabbing
        public override bool MoveDown()
        {
            // Returning false from every movement call tells the tabbing code that this item
            // cannot hold the cursor.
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
