using System;

namespace RalleNix.Controls
{
    /// <summary>
    /// Names the command bar or grid tile that was clicked.
    /// </summary>
    public class TuxedoCommandBarEventArgs : EventArgs
    {
        public TuxedoCommandBarItem Item;

        public TuxedoCommandBarEventArgs(TuxedoCommandBarItem item)
        {
            Item = item;
        }
    }
}
