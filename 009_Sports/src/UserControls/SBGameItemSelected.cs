/*
 * Delegate type for handlers taking a sender and SBListEventArgs.
 */
using System.Windows.Forms;

namespace Sports.UserControls
{
    public delegate void SBGameItemSelected(object sender, SBListEventArgs e);
}
