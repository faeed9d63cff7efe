/*
 * Two event argument classes that pass data to handlers through public fields set by their
 * constructors: one holds a RenderedBase item with its editable Control, the other holds an
 * ISupportTabbing item.
 */
using System;
using System.Windows.Forms;
using RalleNix.Controls.DataEntry;

namespace RalleNix.Controls
{
    /// <summary>
    /// Summary description for CustomFormEventArgs.
    /// </summary>
    public class CustomFormEventArgs : System.EventArgs
    {
        public RenderedBase Item;
        public System.Windows.Forms.Control EditableControl;

        /// <summary>
        /// Both values are stored exactly as passed, and null is not checked.
        /// </summary>
        public CustomFormEventArgs(RenderedBase item, Control editableControl)
        {
            Item = item;
            EditableControl = editableControl;
        }
    }

    public class CustomFormChangeFocusArgs : System.EventArgs
    {
        public RalleNix.Interfaces.ISupportTabbing Item;

        public CustomFormChangeFocusArgs(RalleNix.Interfaces.ISupportTabbing item)
        {
            Item = item;
        }
    }
}
