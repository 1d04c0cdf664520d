using System;
using System.Windows.Forms;

using Garvatec.Analyst.Data;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// The log an add-in records its messages and exceptions with.
    /// </summary>
    public interface ILog
    {
        /// <summary>
        /// Writes a critical message.
        /// </summary>
        void Critical(string category, string caption, string description, params object[] args);

        /// <summary>
        /// Writes a critical message with an exception.
        /// </summary>
        void Critical(Exception exception, string category, string caption, string description, params object[] args);

        /// <summary>
        /// Writes an error message with an exception.
        /// </summary>
        void Error(Exception exception, string category, string caption, string description, params object[] args);

        /// <summary>
        /// Writes an error message.
        /// </summary>
        void Error(string category, string caption, string description, params object[] args);

        /// <summary>
        /// Writes a warning message with an exception.
        /// </summary>
        void Warning(Exception exception, string category, string caption, string description, params object[] args);

        /// <summary>
        /// Writes a warning message.
        /// </summary>
        void Warning(string category, string caption, string description, params object[] args);

        /// <summary>
        /// Writes an informational message with an exception.
        /// </summary>
        void Information(Exception exception, string category, string caption, string description, params object[] args);

        /// <summary>
        /// Writes an informational message.
        /// </summary>
        void Information(string category, string caption, string description, params object[] args);

        /// <summary>
        /// Writes a verbose message with an exception.
        /// </summary>
        void Verbose(Exception exception, string category, string caption, string description, params object[] args);

        /// <summary>
        /// Writes a verbose message.
        /// </summary>
        void Verbose(string category, string caption, string description, params object[] args);

        /// <summary>
        /// Records an exception in the log.
        /// </summary>
        void RecordException(Exception exception, string category, bool canContinue);

        /// <summary>
        /// Records an exception in the log and reports it to the user where one is present.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="category">The category of the message.</param>
        /// <param name="canContinue">True if the add-in can go on after the exception.</param>
        /// <param name="waitForResponse">True to wait for the user to acknowledge the report; callers that leave it out don't wait.</param>
        /// <returns>The user's answer, or None when nothing was shown.</returns>
        DialogResult ReportException(Exception exception, string category, bool canContinue, bool waitForResponse = false);

        /// <summary>
        /// Writes a message with every detail given.
        /// </summary>
        void Write(LogMessageSeverity severity, int skipFrames, Exception exception, string detailsXml, string category, string caption, string description, params object[] args);
    }
}
