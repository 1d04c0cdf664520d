using System;
using System.Runtime.CompilerServices;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// A message with details (XML) built on behalf of another part of the program and then put into
    /// the program's session; it names as its origin the method that many frames above the caller.
    /// </summary>
    public class DetailLogMessage
    {
        private readonly LogMessage m_Message;
        private readonly LogWriteMode m_WriteMode;

        /// <summary>
        /// Builds the message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DetailLogMessage(LogMessageSeverity severity, LogWriteMode writeMode, string logSystem, string category, int skipFrames, Exception exception, bool attributeToUser,
            string detailsXml, string caption, string description, params object[] args)
        {
            m_Message = Log.CreateMessage(severity, logSystem, category, skipFrames, exception, attributeToUser, detailsXml, caption, description, args);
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
