/*
 * Carries a rendered item together with the control used to edit it, as data for a form event.
 */
using System;
using System.Windows.Forms;

namespace RalleNix.Controls.DataEntry
{
    public class CustomFormEventArgs : EventArgs
    {
        public RenderedBase Item;
        public Control EditableControl;

        public CustomFormEventArgs(RenderedBase item, Control editableControl)
        {
            Item = item;
            EditableControl = editableControl;
        }
    }
}
