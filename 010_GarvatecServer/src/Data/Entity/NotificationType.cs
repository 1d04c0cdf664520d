using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Holds valid types of system notification
    /// </summary>
    public class NotificationType
    {
        /// <summary>
        /// Caches the enum value parsed from Name. Zero means the value has not been parsed yet, so
        /// a Name that parses to zero is parsed again on every read.
        /// </summary>
        private Garvatec.Server.Data.NotificationType m_Value;

        public Garvatec.Server.Data.NotificationType Value
        {
            get
            {
                lock (this)
                {
                    if ((m_Value == 0))
                    {
                        // The parse ignores case, and a Name that is null or not a member of the
                        // enum makes Enum.Parse throw.
                        m_Value = (Garvatec.Server.Data.NotificationType)Enum.Parse(typeof(Garvatec.Server.Data.NotificationType), Name, true);
                    }
                }

                return m_Value;
            }
        }

        /// <summary>
        /// The unique ID for this notification type
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The short name for this notification type
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// The user defined sequence in which notification types should be displayed
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// The caption for this notification type
        /// </summary>
        public String Caption { get; set; }

        /// <summary>
        /// The full description for this notification type
        /// </summary>
        public String Description { get; set; }
    }
}
