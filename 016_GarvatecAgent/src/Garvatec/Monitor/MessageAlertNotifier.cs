using System;
using System.Collections.Generic;
using System.Threading;
using Garvatec.Analyst.Data;
using Garvatec.Messaging;

namespace Garvatec.Monitor
{
    /// <summary>
    /// Tells its listeners about warnings and worse as the program logs them, gathering those that
    /// come within the delay its listeners ask for into one notification.
    /// </summary>
    public class MessageAlertNotifier
    {
        private readonly object m_Lock = new object();
        private readonly List<ILogMessage> m_Pending = new List<ILogMessage>();
        private Timer m_Timer;
        private DateTime m_NextNotification = DateTime.MinValue;
        private TimeSpan m_MinimumDelay = TimeSpan.Zero;

        /// <summary>
        /// Raised, on a background thread, with the warnings and worse logged since the last notification.
        /// </summary>
        public event EventHandler<NotificationEventArgs> NotificationEvent;

        /// <summary>
        /// Notes a message the program logged; warnings and worse are notified.
        /// </summary>
        internal void Add(ILogMessage message)
        {
            if (message.Severity > LogMessageSeverity.Warning || NotificationEvent == null)
            {
                return;
            }

            lock (m_Lock)
            {
                m_Pending.Add(message);
                if (m_Timer != null)
                {
                    return;
                }

                TimeSpan wait = m_NextNotification - DateTime.UtcNow;
                m_Timer = new Timer(Notify, null, wait > TimeSpan.Zero ? wait : TimeSpan.Zero, Timeout.InfiniteTimeSpan);
            }
        }

        private void Notify(object state)
        {
            ILogMessage[] messages;
            TimeSpan delay;
            lock (m_Lock)
            {
                m_Timer.Dispose();
                m_Timer = null;
                messages = m_Pending.ToArray();
                m_Pending.Clear();
                delay = m_MinimumDelay;
            }

            EventHandler<NotificationEventArgs> handler = NotificationEvent;
            if (handler == null || messages.Length == 0)
            {
                return;
            }

            NotificationEventArgs e = new NotificationEventArgs(messages, delay);
            handler(this, e);
            lock (m_Lock)
            {
                m_MinimumDelay = e.MinimumNotificationDelay;
                m_NextNotification = DateTime.UtcNow + e.MinimumNotificationDelay;
            }
        }
    }
}
