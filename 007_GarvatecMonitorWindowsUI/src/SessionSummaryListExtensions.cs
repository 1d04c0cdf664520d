using System;
using System.Collections.Generic;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Helpers for lists of session summaries.
    /// </summary>
    internal static class SessionSummaryListExtensions
    {
        /// <summary>
        /// The ids of the sessions in the list, in list order.
        /// </summary>
        public static List<Guid> GetSessionIds(this IList<ISessionSummary> sessions)
        {
            List<Guid> sessionIds = new List<Guid>((sessions == null) ? 0 : sessions.Count);
            if (sessions != null)
            {
                foreach (ISessionSummary session in sessions)
                {
                    sessionIds.Add(session.Id);
                }
            }

            return sessionIds;
        }
    }
}
