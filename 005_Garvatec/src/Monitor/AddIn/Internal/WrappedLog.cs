using System;
using System.Windows.Forms;

using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn.Internal
{
    /// <summary>
    /// Wrapped access to the REAL logging implementation
    /// </summary>
    /// <remarks>We use a wrapper vs a simple reference because we don't want to create a direct referece to the logging system inside UserInterfaceCommon so it can be
    /// shared with the AddInService.  In that case we don't want any reference to log, TrayLog, or other expensive assemblies from any of the built-in listeners.
    /// Same with the AddInManager itself, since it could be supporting the AddInService as well.</remarks>
    internal class WrappedLog : ILog
    {
        /// <summary>
        /// Every message carrying an exception is written in queued mode; the overloads without an
        /// exception leave the mode to BasicLogMessage.
        /// </summary>
        private const LogWriteMode Queued = LogWriteMode.Queued;

        #region Public methods / properties

        /// <summary>
        /// Write a critical message without an exception, which indicates an error that means the application cannot continue to operate.
        /// </summary>
        public void Critical(string category, string caption, string description, params object[] args)
        {
            // The source is fixed as "AddIns" and the skip count of 1 drops this wrapper's own
            // frame from the recorded caller.
            BasicLogMessage newMessage = new BasicLogMessage(LogMessageSeverity.Critical, "AddIns", category, 1, caption, description, args);
            newMessage.PublishToLog();
        }

        /// <summary>
        /// Write a critical message with an exception, which indicates an error that means the application cannot continue to operate.
        /// </summary>
        public void Critical(Exception exception, string category, string caption, string description, params object[] args)
        {
            // Same frame skip as the overload without an exception; the exception is attached to
            // the message as well.
            BasicLogMessage newMessage = new BasicLogMessage(LogMessageSeverity.Critical, Queued, "AddIns", category, 1, exception, false, caption, description, args);
            newMessage.PublishToLog();
        }

        /// <summary>
        /// Write an error message with an exception, which is just as critical but the application may or may not automatically be able to continue to operate
        /// </summary>
        public void Error(Exception exception, string category, string caption, string description, params object[] args)
        {
            // Error level with an exception follows the same queued pattern as the other exception
            // overloads.
            BasicLogMessage newMessage = new BasicLogMessage(LogMessageSeverity.Error, Queued, "AddIns", category, 1, exception, false, caption, description, args);
            newMessage.PublishToLog();
        }

        /// <summary>
        /// Write an error message without an exception, which is just as critical but the application may or may not automatically be able to continue to operate
        /// </summary>
        public void Error(string category, string caption, string description, params object[] args)
        {
            // Error level without an exception carries no write mode, like the other overloads
            // without an exception.
            BasicLogMessage newMessage = new BasicLogMessage(LogMessageSeverity.Error, "AddIns", category, 1, caption, description, args);
            newMessage.PublishToLog();
        }

        /// <summary>
        /// Write a warning message with an exception, which indicates a condition worthy of notice but is not blocking further tests
        /// </summary>
        public void Warning(Exception exception, string category, string caption, string description, params object[] args)
        {
            // Warning with an exception, queued, skipping this wrapper's frame.
            BasicLogMessage newMessage = new BasicLogMessage(LogMessageSeverity.Warning, Queued, "AddIns", category, 1, exception, false, caption, description, args);
            newMessage.PublishToLog();
        }

        /// <summary>
        /// Write a warning message without an exception, which indicates a condition worthy of notice but is not blocking further tests
        /// </summary>
        public void Warning(string category, string caption, string description, params object[] args)
        {
            // Warning without an exception, attributed to the caller one frame up.
            BasicLogMessage newMessage = new BasicLogMessage(LogMessageSeverity.Warning, "AddIns", category, 1, caption, description, args);
            newMessage.PublishToLog();
        }

        /// <summary>
        /// Write an informational message with an exception, data supporting a conclusion about the session execution and what caused it or at what point in the test it occurred.
        /// </summary>
        public void Information(Exception exception, string category, string caption, string description, params object[] args)
        {
            // Information with an exception, queued, with the same source and frame skip.
            BasicLogMessage newMessage = new BasicLogMessage(LogMessageSeverity.Information, Queued, "AddIns", category, 1, exception, false, caption, description, args);
            newMessage.PublishToLog();
        }

        /// <summary>
        /// Write an informational message without an exception, data supporting a conclusion about the session execution and what caused it or at what point in the test it occurred.
        /// </summary>
        public void Information(string category, string caption, string description, params object[] args)
        {
            // Information without an exception, attributed to the caller one frame up.
            BasicLogMessage newMessage = new BasicLogMessage(LogMessageSeverity.Information, "AddIns", category, 1, caption, description, args);
            newMessage.PublishToLog();
        }

        /// <summary>
        /// Write a verbose message with an exception, data about the session execution and normal milestones
        /// </summary>
        public void Verbose(Exception exception, string category, string caption, string description, params object[] args)
        {
            // Verbose with an exception, queued, with the same source and frame skip.
            BasicLogMessage newMessage = new BasicLogMessage(LogMessageSeverity.Verbose, Queued, "AddIns", category, 1, exception, false, caption, description, args);
            newMessage.PublishToLog();
        }

        /// <summary>
        /// Write a verbose message without an exception, data about the session execution and normal milestones
        /// </summary>
        public void Verbose(string category, string caption, string description, params object[] args)
        {
            // Verbose without an exception, attributed to the caller one frame up.
            BasicLogMessage newMessage = new BasicLogMessage(LogMessageSeverity.Verbose, "AddIns", category, 1, caption, description, args);
            newMessage.PublishToLog();
        }

        /// <summary>
        /// Writes an exception directly to the log as an exception message type.
        /// </summary>
        /// <param name="exception">The exception that occurred.</param>
        /// <param name="category">The category for the log message, verbose mode only.  Optional.</param>
        /// <param name="canContinue">True if the system is able to recover in some way, false if the exception resulted in an error state that prevents further work.</param>
        /// <remarks><para>The category may be omitted for Error and Fatal exceptions.  It is included in keeping with the standard log.write behavior.  Verbose exceptions should always
        /// supply a distinct category.  If a category is provided for the other severity levels it is ignored.</para></remarks>
        public void RecordException(Exception exception, string category, bool canContinue)
        {
            //let's log this for sure.
            if (exception != null)
                Log.RecordException(1, exception, null, category, canContinue);
        }

        /// <summary>
        /// Writes an exception directly to the log as an exception message type and optionally displays it to the user.
        /// </summary>
        /// <param name="exception">The exception that occurred.</param>
        /// <param name="category">The category for the log message, verbose mode only.  Optional.</param>
        /// <param name="canContinue">True if the system is able to recover in some way, false if the exception resulted in an error state that prevents further work.</param>
        /// <param name="waitForResponse">True to wait for the message to be acknowledged or a response to be given by the user.</param>
        /// <returns>The response from the user, defaults to the appropriate cancel/close result until we have a method to set which is default.</returns>
        /// <remarks><para>The category may be omitted for Error and Critical exceptions.  It is included in keeping with the standard log.write behavior.  Verbose exceptions should always
        /// supply a distinct category.  If a category is provided for the other severity levels it is ignored.</para></remarks>
        public DialogResult ReportException(Exception exception, string category, bool canContinue, bool waitForResponse)
        {
            // A null exception returns None without logging or showing anything, so callers can
            // pass a possibly-null exception unchecked.
            if (exception == null) //quietly ignore exceptions that didn't really happen.
                return DialogResult.None;

            // Skip count 1 attributes the report to the add in that called this wrapper rather
            // than to the wrapper itself.
            return Log.ReportException(1, exception, null, category, canContinue, waitForResponse);
        }

        /// <summary>
        /// A full blown Write method which allows for an exception plus additional details like category, severity, form identification, and even Xml that makes up more details about the message.
        /// </summary>
        /// <param name="severity">The severity level of the message.</param>
        /// <param name="skipFrames">The number of stack frames to allow when logging the message.</param>
        /// <param name="exception">An exception to associate with the message being logged.</param>
        /// <param name="detailsXml">Xml which will be nested within the logged message to provide additional details.</param>
        /// <param name="category">The category for this message.  Optional, may be null.</param>
        /// <param name="caption">The caption for this message.  Optional, may be null.</param>
        /// <param name="description">The description of this message.  Can be a regular .Net format specification, may not be null.</param>
        /// <param name="args">The arguments required by the format specification.</param>
        public void Write(LogMessageSeverity severity, int skipFrames, Exception exception, string detailsXml, string category, string caption, string description, params Object[] args)
        {
            // never allow negative frame counts.
            if (skipFrames < 0)
                skipFrames = 0;

            // One frame is added for this wrapper, so a caller passing 2 is recorded as 3; a
            // negative input was already clamped to 0, giving 1.
            DetailLogMessage newMessage = new DetailLogMessage(severity, Queued, "AddIns", category, skipFrames + 1, exception, false, detailsXml, caption, description, args);
            newMessage.PublishToLog();
        }

        #endregion //Public methods / properties
    }
}
