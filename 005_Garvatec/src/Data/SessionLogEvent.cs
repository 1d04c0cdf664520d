using System;

using Garvatec.Analyst.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// The messages of a session that report the same thing: same severity, class, caption and exception type.
    /// </summary>
    public class SessionLogEvent : ILogEvent
    {
        private readonly SessionAnalysis m_Analysis;
        private ILogMessage m_FirstOccurrence;
        private DateTimeOffset m_LastOccurrenceTimestamp;
        private int m_Occurrences;

        /// <summary>
        /// Starts an event from its first message; the message is counted by <see cref="AddMessage"/>.
        /// </summary>
        public SessionLogEvent(SessionAnalysis analysis, ReadOnlyLogMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            m_Analysis = analysis;
            m_FirstOccurrence = message;
            m_LastOccurrenceTimestamp = message.Timestamp;
            Severity = message.Severity;
            Caption = message.Caption;
            ClassName = message.ClassName;
        }

        /// <summary>
        /// The key that puts messages reporting the same thing into one event.
        /// </summary>
        public static int CalculateHash(ReadOnlyLogMessage message)
        {
            string exceptionType = message.HasException && (message.Exception != null) ? message.Exception.TypeName : null;
            return string.Concat((int)message.Severity, "\u0001", message.ClassName, "\u0001", message.Caption, "\u0001", exceptionType).GetHashCode();
        }

        /// <summary>
        /// The analysis the event belongs to.
        /// </summary>
        public SessionAnalysis Analysis
        {
            get { return m_Analysis; }
        }

        /// <summary>
        /// The severity of the event's messages.
        /// </summary>
        public LogMessageSeverity Severity { get; private set; }

        /// <summary>
        /// The caption of the event's messages.
        /// </summary>
        public string Caption { get; private set; }

        /// <summary>
        /// The class that logged the event's messages.
        /// </summary>
        public string ClassName { get; private set; }

        /// <summary>
        /// The title the event is recorded under: its caption, or the exception type or description where it has none.
        /// </summary>
        public string Title
        {
            get
            {
                if (string.IsNullOrEmpty(Caption) == false)
                {
                    return Caption;
                }

                if (m_FirstOccurrence.HasException && (m_FirstOccurrence.Exception != null))
                {
                    return m_FirstOccurrence.Exception.TypeName;
                }

                return m_FirstOccurrence.Description;
            }
        }

        /// <summary>
        /// The earliest message of the event.
        /// </summary>
        public ILogMessage FirstOccurrence
        {
            get { return m_FirstOccurrence; }
        }

        /// <summary>
        /// When the latest message of the event was logged.
        /// </summary>
        public DateTimeOffset LastOccurrenceTimestamp
        {
            get { return m_LastOccurrenceTimestamp; }
        }

        /// <summary>
        /// How many messages the event has.
        /// </summary>
        public int Occurrences
        {
            get { return m_Occurrences; }
        }

        /// <summary>
        /// True if the index had not seen the event before.
        /// </summary>
        public bool IsNew { get; set; }

        /// <summary>
        /// What the index keeps for the event, once it has been recorded there.
        /// </summary>
        public SessionEvent SessionEvent { get; set; }

        /// <summary>
        /// Counts a message of the event.
        /// </summary>
        public void AddMessage(ReadOnlyLogMessage message)
        {
            m_Occurrences++;
            Include(message, message.Timestamp);
        }

        /// <summary>
        /// Adds the messages of the same event found in another part of the session.
        /// </summary>
        internal void Merge(SessionLogEvent other)
        {
            m_Occurrences += other.m_Occurrences;
            Include(other.m_FirstOccurrence, other.m_LastOccurrenceTimestamp);
        }

        private void Include(ILogMessage first, DateTimeOffset last)
        {
            if (first.Timestamp < m_FirstOccurrence.Timestamp)
            {
                m_FirstOccurrence = first;
            }

            if (last > m_LastOccurrenceTimestamp)
            {
                m_LastOccurrenceTimestamp = last;
            }
        }
    }
}
