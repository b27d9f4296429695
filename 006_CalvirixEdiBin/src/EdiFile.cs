/*
 * Declares the handler type for search-result events, which takes a sender and
 * SearchResultEventArg data.
 */
namespace Calvirix.Edi.Bin
{
    public delegate void SearchResultHandler(object sender, SearchResultEventArg e);
}
