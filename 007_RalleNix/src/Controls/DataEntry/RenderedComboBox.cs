/*
 * Keeps bounds for hit testing and item-rectangle queries but draws nothing and ignores mouse
 * input. Every navigation, action, focus and key override returns false.
 */
using System.Windows.Forms;
using System.Drawing;

namespace RalleNix.Controls.DataEntry
{
    public class RenderedComboBox : RenderedBase
    {
        public RenderedComboBox()
        {
        }

        #region Public overrides
        /// <summary>
        /// The point is tested against RCBounds, which nothing in this class assigns, so the hit
        /// area is whatever the base class or a caller last stored there.
        /// </summary>
        public override bool HitTest(Point	pt)
        {
            return RCBounds.Contains( pt );
        }

        public override Rectangle GetItemRect()
        {
            return this.RCBounds;
        }

        public override void Draw(Graphics g, Rectangle rcBounds, bool selected, bool formHasFocus)
        {
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
        }

        public override bool MoveDown() { return false; }
        public override bool MoveUp() { return false; }
        public override bool MoveLeft(bool bRocker) { return false; }
        public override bool MoveRight(bool bRocker) { return false; }
        public override bool Action() { return false; }
        public override bool SetFocus() { return false; }
        public override bool LoseFocus() { return false; }
        public override bool HandleKey(KeyEventArgs e) { return false; }
        #endregion
    }
}
