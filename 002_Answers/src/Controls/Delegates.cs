///////////////////////////////////////////////////////////////////////////////
// Name: Delegates
//
// Summary:
// ------------------------------------------------------------------------
// This file provides all the delegates used within the UA control package.
//
///////////////////////////////////////////////////////////////////////////////

namespace Answers.Controls
{
    /// <summary>
    /// Raised to close the search results form; sender identifies the object asking for the close.
    /// </summary>
    public delegate void SearchResultsCloseForm ( object sender );
}
