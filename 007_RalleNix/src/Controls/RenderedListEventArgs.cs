/*
 * Event arguments for a rendered list that carry the selected item and its index, plus a cursor
 * position when the three-argument constructor is used.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using RalleNix.Controls;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Controls
{
    public class RenderedListEventArgs : EventArgs
    {
        public int SelectedIndex;
        public object Item;
        /// <summary>
        /// Stays Point.Empty, which is (0, 0), when the two-argument constructor is used.
        /// </summary>
        public Point pt = Point.Empty;

        public RenderedListEventArgs(object item, int selectedIndex)
            : base()
        {
            Item = item;
            SelectedIndex = selectedIndex;
        }
        public RenderedListEventArgs(object item, int selectedIndex, Point cursorPos)
            : base()
        {
            Item = item;
            SelectedIndex = selectedIndex;
            this.pt = cursorPos;
        }
    }
}
