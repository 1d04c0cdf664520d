using System;
using System.Runtime.CompilerServices;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// A message built on behalf of another part of the program (such as an add-in) and then put
    /// into the program's session; it names as its origin the method that many frames above the caller.
    /// </summary>
    public class BasicLogMessage
    {
        private readonly LogMessage m_Message;
        private readonly LogWriteMode m_WriteMode;

        /// <summary>
        /// Builds a message without exception, to be written queued.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BasicLogMessage(LogMessageSeverity severity, string logSystem, string category, int skipFrames, string caption, string description, params object[] args)
        {
            m_Message = Log.CreateMessage(severity, logSystem, category, skipFrames, null, false, null, caption, description, args);
            m_WriteMode = LogWriteMode.Queued;
        }

        /// <summary>
        /// Builds a message with an exception, written in the mode given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BasicLogMessage(LogMessageSeverity severity, LogWriteMode writeMode, string logSystem, string category, int skipFrames, Exception exception, bool attributeToUser,
            string caption, string description, params object[] args)
        {
            m_Message = Log.CreateMessage(severity, logSystem, category, skipFrames, exception, attributeToUser, null, caption, description, args);
            m_WriteMode = writeMode;
        }

        /// <summary>
        /// Puts the message into the program's session.
        /// </summary>
        public void PublishToLog()
        {
            Log.Publish(m_Message, m_WriteMode);
        }
    }
}
