using System;
using System.Collections.Generic;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// A set of session summaries, as a repository or a view holds them.
    /// </summary>
    public interface ISessionSummaryCollection : IList<ISessionSummary>
    {
        /// <summary>
        /// The summary of the session with the id given; throws KeyNotFoundException when the set holds none.
        /// </summary>
        ISessionSummary this[Guid sessionId] { get; }
    }
}
