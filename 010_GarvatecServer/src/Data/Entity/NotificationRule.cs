using System;
using System.Linq;

using Garvatec.Analyst.Data;
using Garvatec.Server.Data;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// A session filter owned by one user that also fires only when enabled and only for its own
    /// notification event.
    /// </summary>
    public class NotificationRule : SessionFilter
    {
        public Guid UserId { get; set; }

        public Guid? TypeId { get; set; }

        public Guid EventId { get; set; }

        public bool Enabled { get; set; }

        public virtual NotificationEvent Event { get; set; }

        public virtual NotificationType Type { get; set; }

        public virtual UserProfile User { get; set; }

        /// <summary>
        /// Determines if this rule matches the specified session analysis (for use with session closed events).
        /// </summary>
        /// <param name="analysis">The analysis of the session to check for a match</param>
        /// <returns>true if there is a match, false if it is not a match.</returns>
        public bool IsMatch(ISessionAnalysis analysis)
        {
            if (!Enabled) //if we're not enabled, we have definitely not matched
            {
                return false;
            }

            // Matches on the session summary and the session's top severity, for use when a
            // session closes.
            return IsMatch(analysis.Session.Summary, analysis.Session.TopSeverity, Garvatec.Server.Data.FilterOperator.GreaterThan);
        }

        /// <summary>
        /// An issue has no single version, so the version test gets a range running from the
        /// earliest FirstVersion to the latest LastVersion across the issue's events.
        /// </summary>
        public bool IsMatch(Issue issue, Garvatec.Server.Data.NotificationEvent notificationEvent)
        {
            if (!Enabled) //if we're not enabled, we have definitely not matched
            {
                return false;
            }

            // Event must be loaded, because reading Event.Value throws when the navigation
            // property is null.
            if (Event.Value != notificationEvent)
            {
                return false;
            }

            //we don't use IsMatch with the session type here, because this is an issue and we have to do a bit of work off the issue to determine if there is a match.

            //First we filter on the product and application name
            //Then we check to see if any of the issue's session versions fall within the range
            var firstVersion = issue.Events.OrderBy(e => e.FirstVersion.NativeVersion).Select(e => e.FirstVersion).FirstOrDefault();
            // FirstOrDefault yields null when the issue has no events, and the NativeVersion read
            // on the next line then throws. Callers must pass issues that have at least one event.
            var lastVersion = issue.Events.OrderByDescending(e => e.LastVersion.NativeVersion).Select(e => e.LastVersion).FirstOrDefault();
            return IsProductApplicationVersionMatch(issue.Application.Product.Name, issue.Application.Name, firstVersion.NativeVersion, lastVersion.NativeVersion);
        }

        public bool IsMatch(SessionEvent sessionEvent, Garvatec.Server.Data.NotificationEvent notificationEvent)
        {
            if (!Enabled) //if we're not enabled, we have definitely not matched
            {
                return false;
            }

            // The same enabled and event-type checks as the issue overload are repeated, because
            // this path does not call IsMatch on the session summary.
            if (Event.Value != notificationEvent)
            {
                return false;
            }

            //First we filter on the product and application name
            return IsProductApplicationVersionMatch(sessionEvent.Application.Product.Name, sessionEvent.Application.Name, sessionEvent.FirstVersion.NativeVersion, sessionEvent.LastVersion.NativeVersion);
        }

    }
}
