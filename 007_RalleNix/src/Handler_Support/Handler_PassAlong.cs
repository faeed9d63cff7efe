/*
 * Declares the delegate type for menu item click handlers.
 */
namespace RalleNix.Handler_Support
{
    #region Menu handling delegates

    public delegate void MenuItemClicked(object sender, MenuEventArgs e);
    #endregion
}
