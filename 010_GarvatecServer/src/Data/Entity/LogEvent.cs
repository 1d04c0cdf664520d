using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;

using Garvatec.Server.Web;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Summarizes the information about an event that occurred during a session.
    /// </summary>
    public class LogEvent
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public LogEvent()
        {
            // The collections and compressed text holders are created up front so that a new event
            // never exposes null for them.
            Exceptions = new HashSet<ExceptionInfo>();
            FirstOccurrence = new DateOffset();
            LastOccurrence = new DateOffset();
            DetailXml = new CompressedString();
            Caption = new CompressedString();
            Description = new CompressedString();
        }

        /// <summary>
        /// The unique identifier for this session event
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// The unique identifier of the session in which the event occurred
        /// </summary>
        public Guid SessionId { get; set; }
        /// <summary>
        /// The unique identifier of the event severity (see <see cref="LogMessageSeverity"/>)
        /// </summary>
        public Guid SeverityId { get; set; }
        /// <summary>
        /// The category to which the event belongs
        /// </summary>
        public string Class { get; set; }
        /// <summary>
        /// Any additional classification of this event
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// The number of times this event occurred (requires Count in the DetailXml)
        /// </summary>
        public int OccurrenceCount { get; set; }
        /// <summary>
        /// Optional GUID for the source module, class and method that generated an event
        /// </summary>
        public Guid? MethodSourceInfoId { get; set; }
        /// <summary>
        /// Optional GUID for an application event associated with this log event; can result in a session event reference.
        /// </summary>
        public Guid? SessionEventId { get; set; }
        /// <summary>
        /// Hash used when comparing events to determine if they should be considered the "same" (ignores any text in the event that can vary between the occurrences, such as object identifiers)
        /// </summary>
        public string CaptionHash { get; set; }
        /// <summary>
        /// The LOCALTIMESTAMP of when this event first occurred.
        /// </summary>
        public DateOffset FirstOccurrence { get; set; }
        /// <summary>
        /// The LOCALTIMESTAMP of when this event last occurred.
        /// </summary>
        public DateOffset LastOccurrence { get; set; }
        /// <summary>
        /// The detailed occurrence information of this event.  May be needed to distinguish unique conditions of the same activty.
        /// </summary>
        public CompressedString DetailXml { get; set; }
        /// <summary>
        /// This event message.  Should be formatted for human-readability and is displayed in all locations.
        /// </summary>
        public CompressedString Caption { get; set; }
        /// <summary>
        /// Additional data associated with this event, as determined by CaptionType
        /// </summary>
        public CompressedString Description { get; set; }

        #region Relationships

        /// <summary>
        /// Source Information.  May be null.
        /// </summary>
        public virtual MethodSourceInfo MethodSourceInfo { get; set; }
        /// <summary>
        /// The SessionEvent for this event.  May be null if not found.
        /// </summary>
        public virtual SessionEvent SessionEvent { get; set; }
        /// <summary>
        /// The session this event belongs to.
        /// </summary>
        public virtual Session Session { get; set; }
        /// <summary>
        /// The severity of this event.
        /// </summary>
        public virtual LogMessageSeverity Severity { get; set; }
        /// <summary>
        /// Exceptions that were logged with this event
        /// </summary>
        public virtual ICollection<ExceptionInfo> Exceptions { get; set; }

        #endregion Relationships

        #region Enumerations
        /// <summary>
        /// An expression identifying new log events for the SQL provider
        /// </summary>
        public static Expression<Func<LogEvent, bool>> IsNew()
        {
            // A log event counts as new when its session event has a Review but no Issue. A null
            // SessionEvent makes this fail in memory, but not when the query is run by the
            // provider.
            return (le => (le.SessionEvent.Review != null && le.SessionEvent.Issue == null));
        }
        #endregion
        /// <summary>
        /// The web link to the log event or issue
        /// </summary>
        /// <param name="baseUrl">the base URL</param>
        /// <returns></returns>
        public Uri NotificationLink(string baseUrl)
        {
            // SessionEvent, its Application and the Product must all be loaded, or this throws.
            // baseUrl must end with a separator. The Id is placed in the path without encoding,
            // since a Guid string needs none.
            return new Uri(string.Format("{0}Logs/View/{1}/{2}/{3}", baseUrl, UrlPartEncoder.Encode(SessionEvent.Application.Product.Name), UrlPartEncoder.Encode(SessionEvent.Application.Name), Id.ToString()));
        }
    }
}
