using System;
using System.Collections.Generic;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Holds valid types of notification sources
    /// </summary>
    public class NotificationSource
    {
        /// <summary>
        /// Caches the enum value parsed from Name. Zero means the value has not been parsed yet, so
        /// a Name that parses to zero is parsed again on every read.
        /// </summary>
        private Garvatec.Server.Data.NotificationSource m_Value;

        public Garvatec.Server.Data.NotificationSource Value
        {
            get
            {
                // The lock keeps concurrent readers from parsing and writing the cache at the same
                // moment. Because it locks on the entity instance, outside code that locks the
                // same entity waits on it as well.
                lock (this)
                {
                    if ((m_Value == 0))
                    {
                        // The parse ignores case, and a Name that is null or not a member of the
                        // enum makes Enum.Parse throw.
                        m_Value = (Garvatec.Server.Data.NotificationSource)Enum.Parse(typeof(Garvatec.Server.Data.NotificationSource), Name, true);
                    }
                }

                return m_Value;
            }
        }

        /// <summary>
        /// The unique ID for this notification source
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The short name for this notification source
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// The user defined sequence in which notification sources should be displayed
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// The caption for this notification source
        /// </summary>
        public String Caption { get; set; }

        /// <summary>
        /// The full description for this notification source
        /// </summary>
        public String Description { get; set; }

        /// <summary>
        /// The associated notification events
        /// </summary>
        public virtual ICollection<NotificationEvent> Events { get; set; }

        /// <summary>
        /// Events starts as an empty set so new instances can be added to without a null check.
        /// </summary>
        public NotificationSource()
        {
            //EF templates need to have the constructor generated
            Events = new HashSet<NotificationEvent>();
        }
    }
}
