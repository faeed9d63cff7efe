/*
 * Declares the event delegate types the custom controls use for command bar and grid clicks,
 * ticker changes and clicks, rendered list selection, change and tap-and-hold, custom form focus
 * changes, settings tab clicks and changes, and selector index changes.
 */
using System;

namespace RalleNix.Controls
{
    #region Click delegates
    public delegate void CommandBarItemClicked(Object sender, TuxedoCommandBarEventArgs e);
    public delegate void GridItemClicked(Object sender, TuxedoCommandBarEventArgs e);
    #endregion

    #region Ticker delegates
    /// <summary>
    /// The ticker delegates pass an untyped key instead of an EventArgs object.
    /// </summary>
    public delegate void EventTickerChanged(Object sender, object key);
    public delegate void EventTickerClicked(Object sender, object key);
    #endregion

    #region ListItemSelected related delegates
    public delegate void ListItemSelected(Object sender, RenderedListEventArgs e);
    public delegate void ListItemChanged(Object sender, RenderedListEventArgs e);
    public delegate void ListItemTapNHold(Object sender, RenderedListEventArgs e);
    #endregion

    #region Form changing related delegates
    public delegate void CustomFormChangeFocus(Object sender, CustomFormChangeFocusArgs e);
    public delegate void SettingsTabClicked(Object sender, SettingsTabEventArgs e);
    public delegate void SettingsTabChanged(Object sender, SettingsTabEventArgs e);
    #endregion

    #region Selector delegate
    /// <summary>
    /// Handlers receive the new index as a plain int.
    /// </summary>
    public delegate void SelectorIndexChanged(Object sender, int newIndex);
    #endregion
}
