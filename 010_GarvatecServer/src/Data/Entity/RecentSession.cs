using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Records when a user profile last opened a session; there is one entry for each user and
    /// session pair.
    /// </summary>
    public class RecentSession
    {
        public RecentSession()
        {
            // LastAccessed starts as an empty DateOffset, so it is never null before it is first
            // set.
            LastAccessed = new DateOffset();
        }

        /// <summary>
        /// The unique ID for this recent session entry (only used for EF model update)
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The unique ID for the user profile we're associated with
        /// </summary>
        public Guid UserProfileId { get; set; }

        /// <summary>
        /// The unique ID for the session we're associated with
        /// </summary>
        public Guid SessionId { get; set; }

        /// <summary>
        /// The most recent date and time that the user profile accessed this session
        /// </summary>
        public DateOffset LastAccessed { get; set; }

        /// <summary>
        /// The session instance this recent session entry is associated with
        /// </summary>
        public virtual Session Session { get; set; }

        /// <summary>
        /// The user profile this recent session entry is associated with
        /// </summary>
        public virtual UserProfile UserProfile { get; set; }
    }
}
