using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls.DataEntry
{
    /// <summary>
    /// The date and time picker RenderedControl opens over a date or time field; Enter ends
    /// editing in the owning RenderedControl. It starts as a time picker, and RenderedControl sets
    /// the date format for date fields.
    /// </summary>
    public class ExpressDateTimePicker:DateTimePicker
    {
        public RenderedControl RCParent;

        public ExpressDateTimePicker()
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
