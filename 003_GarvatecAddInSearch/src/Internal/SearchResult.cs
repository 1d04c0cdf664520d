/*
 * Holds one search hit: the search arguments that found it, the log data element and text that
 * matched, its session, and the first and last times the content occurred. Values come from the
 * constructor, and private setters leave outside code read-only access.
 */
using System;

namespace Garvatec.AddIn.Search.Internal
{
    /// <summary>
    /// Metadata describing a single indexed result 
    /// </summary>
    internal class SearchResult
    {
        internal SearchResult(SearchArguments args, LogDataElement element, string content, Guid sessionId, DateTimeOffset firstOccurrence, DateTimeOffset lastOccurrence)
        {
            Args = args;
            Element = element;
            Content = content;
            SessionId = sessionId;
            FirstOccurrence = firstOccurrence;
            LastOccurrence = lastOccurrence;
        }

        public SearchArguments Args { get; private set; }
        public LogDataElement Element { get; private set; }
        public string Content { get; private set; }
        public Guid SessionId { get; private set; }
        public DateTimeOffset FirstOccurrence { get; private set; }
        public DateTimeOffset LastOccurrence { get; private set; }
    }
}
