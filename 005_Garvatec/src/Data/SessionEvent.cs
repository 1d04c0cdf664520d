using System;

using Garvatec.Analyst.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// The state the index keeps for a recurring log event of a session (its review, suppression and issue).
    /// </summary>
    public class SessionEvent
    {
        /// <summary>
        /// Creates the state of an event as the index returned it when the event was recorded.
        /// </summary>
        /// <param name="id">The id of the event in the index.</param>
        /// <param name="severity">The severity of the event's messages.</param>
        /// <param name="isSuppressed">True if the event is suppressed.</param>
        /// <param name="isNew">True if the event was first seen in this session.</param>
        /// <param name="addedToReview">True if the event was put in the review queue.</param>
        /// <param name="issueId">The issue the event is filed under, if any.</param>
        public SessionEvent(Guid id, LogMessageSeverity severity, bool isSuppressed, bool isNew, bool addedToReview, Guid? issueId)
        {
            Id = id;
            Severity = severity;
            IsSuppressed = isSuppressed;
            IsNew = isNew;
            AddedToReview = addedToReview;
            IssueId = issueId;
        }

        /// <summary>
        /// The id of the event in the index.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// The severity of the event's messages.
        /// </summary>
        public LogMessageSeverity Severity { get; private set; }

        /// <summary>
        /// True if the event is suppressed, so no rule acts on it.
        /// </summary>
        public bool IsSuppressed { get; private set; }

        /// <summary>
        /// True if the event was first seen in this session.
        /// </summary>
        public bool IsNew { get; private set; }

        /// <summary>
        /// True if the event was put in the review queue.
        /// </summary>
        public bool AddedToReview { get; private set; }

        /// <summary>
        /// The issue the event is filed under, if any.
        /// </summary>
        public Guid? IssueId { get; private set; }
    }
}
