using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Suppresses all notifications for one client host. Version increases on each update of the
    /// same Id.
    /// </summary>
    public class NotificationSuppressionRule
    {
        /// <summary>
        /// The unique ID for this notification suppression rule
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The current version of this notification suppression rule.  A given instance with the same ID may be repeatedly updated with new versions.
        /// </summary>
        public long Version { get; set; }

        /// <summary>
        /// A text string that will match to a client host that does *not* want to receive notifications of any type.
        /// </summary>
        public String HostName { get; set; }

        /// <summary>
        /// The unique string that identifies the user who last updated this rule
        /// </summary>
        public Guid UpdatedUserId { get; set; }

        /// <summary>
        /// The time that this notification suppression rule version was last updated on
        /// </summary>
        public DateOffset UpdatedOn { get; set; }

        /// <summary>
        /// The (navigable) UserProfile that updated on this version of this notification suppression rule.
        /// </summary>
        public virtual UserProfile UpdatedBy { get; set; }

        /// <summary>
        /// UpdatedOn starts as an empty DateOffset, so it is never null on a new rule.
        /// </summary>
        public NotificationSuppressionRule()
        {
            //EF templates need to have the constructor generated
            UpdatedOn = new DateOffset();
        }
    }
}
