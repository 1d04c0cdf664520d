using System;
using Garvatec.Analyst.Data;

namespace Garvatec.Messaging
{
    /// <summary>
    /// The messages of a notification about serious messages the program logged.
    /// </summary>
    public class NotificationEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the notification of the messages given.
        /// </summary>
        public NotificationEventArgs(ILogMessage[] messages, TimeSpan minimumNotificationDelay)
        {
            Messages = messages;
            MinimumNotificationDelay = minimumNotificationDelay;
            TopSeverity = LogMessageSeverity.Verbose;
            foreach (ILogMessage message in messages)
            {
                // A smaller value is more severe.
                if (message.Severity < TopSeverity)
                {
                    TopSeverity = message.Severity;
                }
            }
        }

        /// <summary>The messages notified.</summary>
        public ILogMessage[] Messages { get; private set; }

        /// <summary>The severity of the most severe message notified.</summary>
        public LogMessageSeverity TopSeverity { get; private set; }

        /// <summary>
        /// The least time before the next notification; a handler may lengthen it.
        /// </summary>
        public TimeSpan MinimumNotificationDelay { get; set; }
    }
}
