/*
 * Declares three internal delegate signatures for search result, search message and
 * selected-result callbacks, each taking a source or state object and typed event arguments.
 */
namespace Garvatec.AddIn.Search.Internal
{
    #region SearchResultHandler
    internal delegate void SearchResultHandler(object source, SearchResultEventArgs e);
    #endregion

    #region SearchMessageHandler
    internal delegate void SearchMessageHandler(object source, SearchMessageEventArgs e);
    #endregion

    #region ResultEventHandler
    internal delegate void ResultEventHandler(object state, SelectedResultsEventArgs e);
    #endregion
}
