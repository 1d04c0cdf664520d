using System;
using Garvatec.Monitor;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// A log message of a session, as code outside the agent may see it without changing it.
    /// </summary>
    public class ReadOnlyLogMessage : ILogMessage
    {
        private readonly LogMessage m_Message;
        private readonly ISession m_Session;

        /// <summary>
        /// Wraps a message of the session given.
        /// </summary>
        public ReadOnlyLogMessage(LogMessage message, ISession session)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            m_Message = message;
            m_Session = session;
        }

        /// <summary>The message wrapped.</summary>
        public LogMessage WrappedObject
        {
            get { return m_Message; }
        }

        /// <summary>The message's unique id.</summary>
        public Guid Id
        {
            get { return m_Message.Id; }
        }

        /// <summary>The message's position in the order its session recorded it.</summary>
        public long Sequence
        {
            get { return m_Message.Sequence; }
        }

        /// <summary>The session the message belongs to.</summary>
        public ISession Session
        {
            get { return m_Session; }
        }

        /// <summary>When the message was recorded.</summary>
        public DateTimeOffset Timestamp
        {
            get { return m_Message.Timestamp; }
        }

        /// <summary>The severity of the message.</summary>
        public LogMessageSeverity Severity
        {
            get { return m_Message.Severity; }
        }

        /// <summary>The category the message was logged under.</summary>
        public string CategoryName
        {
            get { return m_Message.CategoryName; }
        }

        /// <summary>The caption of the message.</summary>
        public string Caption
        {
            get { return m_Message.Caption; }
        }

        /// <summary>The description of the message.</summary>
        public string Description
        {
            get { return m_Message.Description; }
        }

        /// <summary>The details of the message.</summary>
        public string Details
        {
            get { return m_Message.Details; }
        }

        /// <summary>True when the message carries an exception.</summary>
        public bool HasException
        {
            get { return m_Message.HasException; }
        }

        /// <summary>The exception the message carries, or null.</summary>
        public IExceptionInfo Exception
        {
            get { return m_Message.Exception; }
        }

        /// <summary>True when the method that logged the message is known.</summary>
        public bool HasMethodInfo
        {
            get { return m_Message.HasMethodInfo; }
        }

        /// <summary>The class that logged the message.</summary>
        public string ClassName
        {
            get { return m_Message.ClassName; }
        }

        /// <summary>The method that logged the message.</summary>
        public string MethodName
        {
            get { return m_Message.MethodName; }
        }

        /// <summary>True when the source file that logged the message is known.</summary>
        public bool HasSourceLocation
        {
            get { return m_Message.HasSourceLocation; }
        }

        /// <summary>The source file that logged the message.</summary>
        public string FileName
        {
            get { return m_Message.FileName; }
        }

        /// <summary>The line in the source file that logged the message.</summary>
        public int LineNumber
        {
            get { return m_Message.LineNumber; }
        }
    }
}
