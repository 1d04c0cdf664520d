using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Records when a user profile last opened an issue; there is one entry for each user and issue
    /// pair.
    /// </summary>
    public class RecentIssue
    {
        public RecentIssue()
        {
            // LastAccessed starts as an empty DateOffset, so it is never null before it is first
            // set.
            LastAccessed = new DateOffset();
        }

        /// <summary>
        /// The unique ID for this recent issue entry (only used for EF model update)
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The unique ID for the user profile we're associated with
        /// </summary>
        public Guid UserProfileId { get; set; }

        /// <summary>
        /// The unique ID for the issue we're associated with
        /// </summary>
        public Guid IssueId { get; set; }

        /// <summary>
        /// The most recent date and time that the user profile accessed this issue
        /// </summary>
        public DateOffset LastAccessed { get; set; }

        /// <summary>
        /// The issue instance this recent issue entry is associated with
        /// </summary>
        public virtual Issue Issue { get; set; }

        /// <summary>
        /// The user profile this recent issue entry is associated with
        /// </summary>
        public virtual UserProfile UserProfile { get; set; }
    }
}
