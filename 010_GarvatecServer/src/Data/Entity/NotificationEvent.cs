using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Represents an event that can be the source of a notification
    /// </summary>
    public class NotificationEvent
    {
        private Data.NotificationEvent m_Value;

        /// <summary>
        /// Provides a strongly-typed version of the name, as an enumeration
        /// </summary>
        public Data.NotificationEvent Value
        {
            get
            {
                lock (this)
                {
                    // Zero marks "not parsed". The lock makes the check and the first parse happen
                    // as one step for concurrent readers.
                    if (m_Value == 0)
                    {
                        // Name must match an enum member name, ignoring case. A null or unknown
                        // name throws when Value is read.
                        m_Value = (Data.NotificationEvent)Enum.Parse(typeof(Data.NotificationEvent), Name, true);
                    }
                }

                return m_Value;
            }
        }

        /// <summary>
        /// The unique identifier for this notification event
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// SourceId
        /// </summary>
        public Guid SourceId { get; set; }
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Sequence
        /// </summary>
        public int Sequence { get; set; }
        /// <summary>
        /// Caption
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The notification source this event belongs to. It is the navigation for SourceId.
        /// </summary>
        public virtual NotificationSource Source { get; set; }
    }
}
