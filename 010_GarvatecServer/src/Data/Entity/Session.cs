using System;
using System.Collections.Generic;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// The stable identity of a recorded session. Values that change between versions are kept in
    /// Detail.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// All collections and both timestamps start non-null, so a new session can be filled in
        /// directly.
        /// </summary>
        public Session()
        {
            Metrics = new HashSet<MetricInstance>();
            LogEvents = new HashSet<LogEvent>();
            ClientHostSession = new HashSet<ClientHostSession>();
            UpdatedOn = new DateOffset();
            AddedOn = new DateOffset();
        }

        /// <summary>
        /// The unique ID for this session entity
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The current version of this session.  A given instance with the same ID may be repeatedly updated with new versions.
        /// </summary>
        public long Version { get; set; }

        /// <summary>
        /// Determines if this session has been marked as deleted (soft-deleted) for excluding from user reports
        /// </summary>
        public Boolean Deleted { get; set; }

        /// <summary>
        /// True if this session has completed (been closed).
        /// </summary>
        public Boolean IsComplete { get; set; }

        /// <summary>
        /// True if this session is in a "NEW" state (has never been accessed via the web UI).  NEW is broader than
        /// completed - a session never becomes "not new".
        /// </summary>
        public bool IsNew { get; set; }

        /// <summary>
        /// If the user profile that added this session is known, this is the unique identifier of that user
        /// </summary>
        public Guid UserProfileId { get; set; }

        /// <summary>
        /// The time that this session version was last updated on
        /// </summary>
        public DateOffset UpdatedOn { get; set; }

        /// <summary>
        /// The time that this session was first added on
        /// </summary>
        public DateOffset AddedOn { get; set; }

        /// <summary>
        /// A reference to the details of this session (the value that can change between versions)
        /// </summary>
        public virtual SessionDetail Detail { get; set; }

        /// <summary>
        /// All of the metrics collected during this session
        /// </summary>
        public virtual ICollection<MetricInstance> Metrics { get; set; }

        /// <summary>
        /// All of the log events in this session (not including the ones reference by Analysis)
        /// </summary>
        public virtual ICollection<LogEvent> LogEvents { get; set; }

        /// <summary>
        /// Links between this session and the client hosts it is associated with.
        /// </summary>
        public virtual ICollection<ClientHostSession> ClientHostSession { get; set; }
    }
}
