using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls.DataEntry
{
    /// <summary>
    /// A time-only picker that lets Enter end editing in the owning RenderedControl.
    /// </summary>
    class ExpressTimeControl:DateTimePicker
    {
        public RenderedControl RCParent;

        public ExpressTimeControl()
        {
            //show only the time, edited with up/down
            this.Format=DateTimePickerFormat.Custom;
            this.CustomFormat="hh:mm tt";
            this.ShowUpDown=true;

        }
        /// <summary>
        /// Enter is consumed only when RCParent is set; otherwise it reaches the base picker
        /// unchanged.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (RCParent != null)
                {
                    RCParent.EndEditMode();
                    e.Handled = true;
                }
            }
            if (!e.Handled)
            {
                base.OnKeyDown(e);
            }
        }
    }
}
