using System;

namespace RalleNix.Controls.DataEntry
{
    #region CustomForm_DataEntry changes
    public delegate void CustomFormButtonClicked(Object sender, CustomFormEventArgs e);

    public delegate void CustomFormActivateItem(Object sender, CustomFormEventArgs e);
    public delegate void CustomFormDeactivateItem(Object sender, CustomFormEventArgs e);
    #endregion

    #region RenderedList_DataEntry related
    /// <summary>
    /// Same signature as ListItemSelected in RalleNix.Controls, but a distinct delegate type, so
    /// handlers need wrapping to move between them.
    /// </summary>
    public delegate void RenderedListItemSelected(Object sender, RenderedListEventArgs e);

    public delegate void RenderedListHistoryText(Object sender, RenderedListHistoryTextEventArgs e);
    public delegate void RenderedListPrepareForm(Object sender, RenderedListPrepareFormEventArgs e);
    #endregion
}
