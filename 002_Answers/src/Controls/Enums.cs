namespace Answers.Controls
{
    /// <summary>
    /// The tabs of the 411 results selector, in the order SearchResultsControl adds them.
    /// </summary>
    public enum URLIndex
    {
        Recommended,
        All
    }

    /// <summary>
    /// The entries of the 411 results popup menu, in the order ShowMenu adds them.
    /// </summary>
    public enum MenuItems
    {
        Call,
        AddToAddressBook,
        Map,
        DirectionsTo,
        DirectionsFrom
    }
}
