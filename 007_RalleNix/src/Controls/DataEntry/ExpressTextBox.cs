using System.Windows.Forms;

namespace RalleNix.Controls.DataEntry
{
    /// <summary>
    /// The in-place editor RenderedControl opens over an edit field. Enter ends editing in the
    /// owning RenderedControl, as in the date and time picker; a Numeric editor accepts digits
    /// only.
    /// </summary>
    public class ExpressTextBox : TextBox
    {
        public RenderedControl RCParent = null;
        public bool Numeric = false;

        public ExpressTextBox()
        {
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && RCParent != null)
            {
                RCParent.EndEditMode();
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Control characters such as Backspace stay allowed in a numeric field.
            if (Numeric && !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
                return;
            }

            base.OnKeyPress(e);
        }
    }
}
