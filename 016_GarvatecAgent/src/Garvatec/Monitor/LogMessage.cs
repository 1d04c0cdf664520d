using System;
using System.IO;
using Garvatec.Analyst.Data;
using Garvatec.Serialization;

namespace Garvatec.Monitor
{
    /// <summary>
    /// One message a program logged, as its session file keeps it.
    /// </summary>
    public class LogMessage : ILogMessage
    {
        private ISession m_Session;
        private LogMessageExtension m_Extension;

        /// <summary>
        /// Creates a message; the agent fills it from a call to <see cref="Log"/>, a reader from a session file.
        /// </summary>
        internal LogMessage()
        {
        }

        /// <summary>The message's unique id.</summary>
        public Guid Id { get; internal set; }

        /// <summary>The message's position in the order its session recorded it, from 1.</summary>
        public long Sequence { get; internal set; }

        /// <summary>The message's position within the loaded session, from 0.</summary>
        public int IndexOf { get; internal set; }

        /// <summary>When the message was recorded.</summary>
        public DateTimeOffset Timestamp { get; internal set; }

        /// <summary>The severity of the message.</summary>
        public LogMessageSeverity Severity { get; internal set; }

        /// <summary>The part of the program that logged the message (the agent's callers or an add-in).</summary>
        public string LogSystem { get; internal set; }

        /// <summary>The category the message was logged under.</summary>
        public string CategoryName { get; internal set; }

        /// <summary>The one-line caption of the message.</summary>
        public string Caption { get; internal set; }

        /// <summary>The longer description of the message.</summary>
        public string Description { get; internal set; }

        /// <summary>Extra details (XML) the program attached, or null.</summary>
        public string Details { get; internal set; }

        /// <summary>The id of the thread that logged the message.</summary>
        public int ThreadId { get; internal set; }

        /// <summary>The thread that logged the message, once the message has been read into its session.</summary>
        public ThreadInfo ThreadInfo { get; internal set; }

        /// <summary>The name of the thread that logged the message, or null.</summary>
        public string ThreadName
        {
            get { return ThreadInfo == null ? null : ThreadInfo.ThreadName; }
        }

        /// <summary>The user the message is attributed to.</summary>
        public string UserName { get; internal set; }

        /// <summary>The class that logged the message, or null.</summary>
        public string ClassName { get; internal set; }

        /// <summary>The method that logged the message, or null.</summary>
        public string MethodName { get; internal set; }

        /// <summary>The source file that logged the message, or null.</summary>
        public string FileName { get; internal set; }

        /// <summary>The line in the source file that logged the message, 0 when unknown.</summary>
        public int LineNumber { get; internal set; }

        /// <summary>The exception the message carries, or null.</summary>
        public LogExceptionInfo Exception { get; internal set; }

        /// <summary>True when the message carries an exception.</summary>
        public bool HasException
        {
            get { return Exception != null; }
        }

        /// <summary>True when the class and method that logged the message are known.</summary>
        public bool HasMethodInfo
        {
            get { return string.IsNullOrEmpty(MethodName) == false; }
        }

        /// <summary>True when the source file that logged the message is known.</summary>
        public bool HasSourceLocation
        {
            get { return string.IsNullOrEmpty(FileName) == false; }
        }

        /// <summary>True when the program attached details.</summary>
        public bool HasDetails
        {
            get { return string.IsNullOrEmpty(Details) == false; }
        }

        /// <summary>The caption, followed on its own lines by the description when there is one.</summary>
        public string Message
        {
            get { return string.IsNullOrEmpty(Description) ? Caption : Caption + "\r\n" + Description; }
        }

        /// <summary>The class and method that logged the message (Class.Method), or an empty string when unknown.</summary>
        public string MethodFullName
        {
            get
            {
                if (HasMethodInfo == false)
                {
                    return string.Empty;
                }

                return string.IsNullOrEmpty(ClassName) ? MethodName : ClassName + "." + MethodName;
            }
        }

        /// <summary>The source file and line that logged the message (File(Line)), or an empty string when unknown.</summary>
        public string SourceCodeLocation
        {
            get
            {
                if (HasSourceLocation == false)
                {
                    return string.Empty;
                }

                return LineNumber > 0 ? FileName + "(" + LineNumber + ")" : FileName;
            }
        }

        /// <summary>The markers and comments users added to the message while reviewing it.</summary>
        public LogMessageExtension Extension
        {
            get
            {
                if (m_Extension == null)
                {
                    m_Extension = new LogMessageExtension();
                }

                return m_Extension;
            }
        }

        /// <summary>The session the message belongs to, or null while it is being written.</summary>
        public ISession Session
        {
            get { return m_Session; }
        }

        IExceptionInfo ILogMessage.Exception
        {
            get { return Exception; }
        }

        /// <summary>
        /// Attaches the message to the session it was read into.
        /// </summary>
        internal void SetSession(ISession session)
        {
            m_Session = session;
        }

        /// <summary>
        /// Writes the message as a packet payload.
        /// </summary>
        internal void Write(BinaryWriter writer)
        {
            BinaryFormat.WriteGuid(writer, Id);
            writer.Write(Sequence);
            BinaryFormat.WriteDateTimeOffset(writer, Timestamp);
            writer.Write((int)Severity);
            writer.Write(ThreadId);
            BinaryFormat.WriteString(writer, LogSystem);
            BinaryFormat.WriteString(writer, CategoryName);
            BinaryFormat.WriteString(writer, Caption);
            BinaryFormat.WriteString(writer, Description);
            BinaryFormat.WriteString(writer, Details);
            BinaryFormat.WriteString(writer, UserName);
            BinaryFormat.WriteString(writer, ClassName);
            BinaryFormat.WriteString(writer, MethodName);
            BinaryFormat.WriteString(writer, FileName);
            writer.Write(LineNumber);
            LogExceptionInfo.WriteChain(writer, Exception);
        }

        /// <summary>
        /// Reads a message written by <see cref="Write"/>.
        /// </summary>
        internal static LogMessage Read(BinaryReader reader)
        {
            LogMessage message = new LogMessage();
            message.Id = BinaryFormat.ReadGuid(reader);
            message.Sequence = reader.ReadInt64();
            message.Timestamp = BinaryFormat.ReadDateTimeOffset(reader);
            message.Severity = (LogMessageSeverity)reader.ReadInt32();
            message.ThreadId = reader.ReadInt32();
            message.LogSystem = BinaryFormat.ReadString(reader);
            message.CategoryName = BinaryFormat.ReadString(reader);
            message.Caption = BinaryFormat.ReadString(reader);
            message.Description = BinaryFormat.ReadString(reader);
            message.Details = BinaryFormat.ReadString(reader);
            message.UserName = BinaryFormat.ReadString(reader);
            message.ClassName = BinaryFormat.ReadString(reader);
            message.MethodName = BinaryFormat.ReadString(reader);
            message.FileName = BinaryFormat.ReadString(reader);
            message.LineNumber = reader.ReadInt32();
            message.Exception = LogExceptionInfo.ReadChain(reader);
            return message;
        }

        /// <summary>
        /// The caption, so that lists show the message by it.
        /// </summary>
        public override string ToString()
        {
            return Caption;
        }
    }
}
