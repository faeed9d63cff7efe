/*
 * Carries a list selection's item and its index to event handlers.
 */
namespace Sports.UserControls
{
    using System;

    public class SBListEventArgs : EventArgs
    {
        public int SelectedIndex;
        public object Item;

        public SBListEventArgs(object item, int selectedIndex)
        {
            Item = item;
            SelectedIndex = selectedIndex;
        }
    }
}
