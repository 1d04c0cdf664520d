using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Garvatec.Agent;
using Garvatec.Analyst.Data;
using Garvatec.Messaging;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The program's log: every message it writes goes into the program's current session, which
    /// the agent keeps as session files in the product's log folder.
    /// </summary>
    public static partial class Log
    {
        /// <summary>The log system named on messages written through this class.</summary>
        internal const string DefaultLogSystem = "Garvatec";

        /// <summary>The site the product's web pages are relative to.</summary>
        private const string WebSiteBaseUrl = "http://www.vendor.example/";

        /// <summary>The file in a product's log folder that keeps the user's answer to the consent question.</summary>
        private const string ConsentFileName = "Consent.txt";

        private static readonly object s_Lock = new object();
        private static readonly MessageAlertNotifier s_MessageAlertNotifier = new MessageAlertNotifier();
        private static Publisher s_Publisher;
        private static bool s_SessionEnded;
        private static bool s_SendingAllowed = true;
        private static SynchronizationContext s_UIContext;

        /// <summary>
        /// True to keep the agent from recording anything or interrupting the user; callers skip
        /// their diagnostic writes while it is set.
        /// </summary>
        public static bool SilentMode { get; set; }

        /// <summary>
        /// Asks for the program's sessions to be sent on when the program exits.
        /// </summary>
        public static bool SendSessionsOnExit { get; set; }

        /// <summary>
        /// The summary of the program's own session (who, where, what is running), starting the session if need be.
        /// </summary>
        public static SessionSummary SessionSummary
        {
            get
            {
                Publisher publisher = GetPublisher();
                return publisher == null ? null : publisher.Summary;
            }
        }

        /// <summary>
        /// Tells listeners about warnings and worse as the program logs them.
        /// </summary>
        public static MessageAlertNotifier MessageAlertNotifier
        {
            get { return s_MessageAlertNotifier; }
        }

        /// <summary>
        /// Starts the program's session now rather than at its first message.
        /// </summary>
        /// <param name="sendSessions">False when the program's sessions must stay on this computer.</param>
        public static void Initialize(bool sendSessions)
        {
            lock (s_Lock)
            {
                s_SendingAllowed = sendSessions;
            }

            GetPublisher();
        }

        /// <summary>
        /// Writes a message with its category and caption.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Write(LogMessageSeverity severity, string category, string caption)
        {
            Publish(CreateMessage(severity, DefaultLogSystem, category, 0, null, false, null, caption, null, null), LogWriteMode.Queued);
        }

        /// <summary>
        /// Writes a message; the description is a format string for the arguments given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Write(LogMessageSeverity severity, string category, string caption, string description, params object[] args)
        {
            Publish(CreateMessage(severity, DefaultLogSystem, category, 0, null, false, null, caption, description, args), LogWriteMode.Queued);
        }

        /// <summary>
        /// Writes a message with an exception; with <see cref="LogWriteMode.WaitForCommit"/> the call
        /// returns once the message is on disk.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Write(LogMessageSeverity severity, LogWriteMode writeMode, Exception exception, string category, string caption, string description, params object[] args)
        {
            Publish(CreateMessage(severity, DefaultLogSystem, category, 0, exception, false, null, caption, description, args), writeMode);
        }

        /// <summary>
        /// Writes a message with details, naming as its origin the method the given number of frames above the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteMessage(LogMessageSeverity severity, LogWriteMode writeMode, int skipFrames, Exception exception, string detailsXml, string caption, string description, params object[] args)
        {
            Publish(CreateMessage(severity, DefaultLogSystem, null, skipFrames, exception, false, detailsXml, caption, description, args), writeMode);
        }

        /// <summary>
        /// Writes a message with details, attributed to the user the calling thread acts for when asked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteMessage(LogMessageSeverity severity, LogWriteMode writeMode, int skipFrames, Exception exception, bool attributeToUser, string detailsXml, string caption, string description, params object[] args)
        {
            Publish(CreateMessage(severity, DefaultLogSystem, null, skipFrames, exception, attributeToUser, detailsXml, caption, description, args), writeMode);
        }

        /// <summary>
        /// Records an exception: an error when the program can continue, critical when it cannot.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RecordException(int skipFrames, Exception exception, string detailsXml, string category, bool canContinue)
        {
            RecordException(GetExceptionSeverity(LogMessageSeverity.None, canContinue), skipFrames, exception, detailsXml, category, null, canContinue);
        }

        /// <summary>
        /// Records an exception at the severity given (<see cref="LogMessageSeverity.None"/> for the
        /// severity <paramref name="canContinue"/> implies).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RecordException(LogMessageSeverity severity, Exception exception, string detailsXml, string category, bool canContinue)
        {
            RecordException(GetExceptionSeverity(severity, canContinue), 0, exception, detailsXml, category, null, canContinue);
        }

        /// <summary>
        /// Records an exception with a caption saying what failed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RecordException(Exception exception, string category, string caption, bool canContinue)
        {
            RecordException(GetExceptionSeverity(LogMessageSeverity.None, canContinue), 0, exception, null, category, caption, canContinue);
        }

        /// <summary>
        /// Records an exception and tells the user about it (unless in silent mode or without a user).
        /// </summary>
        /// <returns>The user's answer when waiting for it, otherwise None.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DialogResult ReportException(int skipFrames, Exception exception, string detailsXml, string category, bool canContinue, bool waitForResponse)
        {
            RecordException(GetExceptionSeverity(LogMessageSeverity.None, canContinue), skipFrames, exception, detailsXml, category, null, canContinue);
            return ShowException(exception, canContinue, waitForResponse);
        }

        /// <summary>
        /// Records an exception at the severity given and tells the user about it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DialogResult ReportException(LogMessageSeverity severity, Exception exception, string detailsXml, string category, bool canContinue, bool waitForResponse)
        {
            RecordException(GetExceptionSeverity(severity, canContinue), 0, exception, detailsXml, category, null, canContinue);
            return ShowException(exception, canContinue, waitForResponse);
        }

        /// <summary>
        /// Ends the program's session with the status given, noting why; later messages are not recorded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void EndSession(SessionStatus status, int skipFrames, string reason)
        {
            Publisher publisher = GetPublisher();
            if (publisher == null)
            {
                return;
            }

            publisher.Publish(CreateMessage(LogMessageSeverity.Information, DefaultLogSystem, "Garvatec.Agent", skipFrames, null, false, null, "Session ending", reason, null), ThreadInfo.FromCurrentThread(), LogWriteMode.Queued);
            EndSession(publisher, status);
        }

        /// <summary>
        /// Names the calling thread as the program's user-interface thread, on which the agent shows its dialogs.
        /// </summary>
        public static void RegisterUIThread()
        {
            SynchronizationContext context = SynchronizationContext.Current;
            if (context == null && Application.MessageLoop)
            {
                context = new WindowsFormsSynchronizationContext();
            }

            lock (s_Lock)
            {
                s_UIContext = context;
            }
        }

        /// <summary>
        /// Opens a page of the product's web site in the user's browser.
        /// </summary>
        /// <param name="relativeUrl">The page, relative to the site.</param>
        public static void DisplayWebPage(string relativeUrl)
        {
            if (SilentMode)
            {
                return;
            }

            Uri page = new Uri(new Uri(WebSiteBaseUrl), relativeUrl);
            try
            {
                Process.Start(page.AbsoluteUri);
            }
            catch (Exception ex) when (ex is System.ComponentModel.Win32Exception || ex is FileNotFoundException || ex is InvalidOperationException)
            {
                Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Garvatec.Agent", "Unable to open web page", "Page: {0}\r\nException: {1}", page, ex.Message);
            }
        }

        /// <summary>
        /// Asks the user, once per product, whether the program's sessions may be sent on, and keeps the answer.
        /// </summary>
        public static void DisplayStartupConsentDialog()
        {
            Publisher publisher = SilentMode ? null : GetPublisher();
            if (publisher == null || HostInfo.CanShowDialogs(publisher.Summary.ApplicationType) == false)
            {
                return;
            }

            string consentFile = Path.Combine(HostInfo.GetLogFolder(publisher.Summary.Product), ConsentFileName);
            if (File.Exists(consentFile))
            {
                bool allowed = string.Equals(File.ReadAllText(consentFile).Trim(), bool.TrueString, StringComparison.OrdinalIgnoreCase);
                lock (s_Lock)
                {
                    s_SendingAllowed &= allowed;
                }

                return;
            }

            string product = publisher.Summary.Product;
            DialogResult answer = MessageBox.Show(
                string.Format(CultureInfo.CurrentCulture, "{0} records a log of each session on this computer.\r\n\r\nMay {0} send these session logs on to help find and fix problems?", product),
                product, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            bool consent = answer == DialogResult.Yes;
            try
            {
                File.WriteAllText(consentFile, consent.ToString());
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // Without a writable log folder the answer holds for this run only, and the question comes again next time.
            }

            lock (s_Lock)
            {
                s_SendingAllowed &= consent;
            }

            Write(LogMessageSeverity.Information, "Garvatec.Agent", "Session consent recorded", "Sending sessions allowed: {0}", consent);
        }

        /// <summary>
        /// Queues a packet of another kind (e.g. a metric) into the program's session.
        /// </summary>
        /// <returns>False when nothing is recorded (silent mode or the session has ended).</returns>
        internal static bool PublishPacket(byte packetType, byte[] payload, bool repeatInEachFile, LogWriteMode writeMode)
        {
            Publisher publisher = SilentMode ? null : GetPublisher();
            return publisher != null && publisher.Publish(packetType, payload, repeatInEachFile, writeMode);
        }

        /// <summary>
        /// Builds a message, naming as its origin the method <paramref name="skipFrames"/> frames above
        /// the public member of the agent that was called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static LogMessage CreateMessage(LogMessageSeverity severity, string logSystem, string category, int skipFrames, Exception exception,
            bool attributeToUser, string detailsXml, string caption, string description, object[] args)
        {
            LogMessage message = new LogMessage();
            message.Id = Guid.NewGuid();
            message.Timestamp = DateTimeOffset.Now;
            message.Severity = severity;
            message.LogSystem = logSystem;
            message.CategoryName = category;
            message.Caption = caption;
            message.Description = Format(description, args);
            message.Details = detailsXml;
            message.ThreadId = Thread.CurrentThread.ManagedThreadId;
            message.Exception = LogExceptionInfo.FromException(exception);
            message.UserName = GetUserName(attributeToUser);

            // Frame 0 is this method and frame 1 the public member that was called, so the caller is frame 2.
            StackFrame frame = new StackFrame(Math.Max(skipFrames, 0) + 2, true);
            MethodBase method = frame.GetMethod();
            if (method != null)
            {
                message.MethodName = method.Name;
                message.ClassName = method.DeclaringType == null ? null : method.DeclaringType.FullName;
                message.FileName = frame.GetFileName();
                message.LineNumber = frame.GetFileLineNumber();
            }

            return message;
        }

        /// <summary>
        /// Writes a message into the program's session, keeps it among the latest messages and tells the alert listeners about it.
        /// </summary>
        internal static void Publish(LogMessage message, LogWriteMode writeMode)
        {
            Publisher publisher = SilentMode ? null : GetPublisher();
            if (publisher != null && publisher.Publish(message, ThreadInfo.FromCurrentThread(), writeMode))
            {
                MonitorMessenger.Add(message);
                s_MessageAlertNotifier.Add(message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RecordException(LogMessageSeverity severity, int skipFrames, Exception exception, string detailsXml, string category, string caption, bool canContinue)
        {
            if (exception == null)
            {
                return;
            }

            string messageCaption = caption ?? exception.GetType().Name + ": " + exception.Message;
            string description = (canContinue ? "The program continues after this exception." : "The program cannot continue after this exception.")
                                 + "\r\n" + exception.GetType().FullName + ": " + exception.Message;

            // One more frame for this method between the public member and the caller.
            Publish(CreateMessage(severity, DefaultLogSystem, category, skipFrames + 1, exception, false, detailsXml, messageCaption, description, null),
                canContinue ? LogWriteMode.Queued : LogWriteMode.WaitForCommit);
        }

        private static LogMessageSeverity GetExceptionSeverity(LogMessageSeverity severity, bool canContinue)
        {
            if (severity != LogMessageSeverity.None && severity != LogMessageSeverity.Any)
            {
                return severity;
            }

            return canContinue ? LogMessageSeverity.Error : LogMessageSeverity.Critical;
        }

        private static DialogResult ShowException(Exception exception, bool canContinue, bool waitForResponse)
        {
            if (SilentMode || exception == null || HostInfo.CanShowDialogs(GetPublisher().Summary.ApplicationType) == false)
            {
                return DialogResult.None;
            }

            string text = exception.Message + (canContinue ? "\r\n\r\nThe program will continue." : "\r\n\r\nThe program cannot continue and will close.");
            string caption = exception.GetType().Name;
            DialogResult result = DialogResult.None;
            SendOrPostCallback show = state => result = MessageBox.Show(text, caption, MessageBoxButtons.OK, canContinue ? MessageBoxIcon.Warning : MessageBoxIcon.Error);

            SynchronizationContext uiContext;
            lock (s_Lock)
            {
                uiContext = s_UIContext;
            }

            // Dialogs belong on the program's user-interface thread when it has named one.
            if (uiContext == null || uiContext == SynchronizationContext.Current)
            {
                if (waitForResponse)
                {
                    show(null);
                    return result;
                }

                ThreadPool.QueueUserWorkItem(state => show(null));
                return DialogResult.None;
            }

            if (waitForResponse)
            {
                uiContext.Send(show, null);
                return result;
            }

            uiContext.Post(show, null);
            return DialogResult.None;
        }

        private static string Format(string description, object[] args)
        {
            if (description == null || args == null || args.Length == 0)
            {
                return description;
            }

            try
            {
                return string.Format(CultureInfo.CurrentCulture, description, args);
            }
            catch (FormatException)
            {
                // A description that does not match its arguments is kept, with the arguments after it.
                return description + "\r\n" + string.Join("\r\n", Array.ConvertAll(args, arg => arg == null ? "(null)" : arg.ToString()));
            }
        }

        private static string GetUserName(bool attributeToUser)
        {
            if (attributeToUser)
            {
                System.Security.Principal.IPrincipal principal = Thread.CurrentPrincipal;
                if (principal != null && principal.Identity != null && string.IsNullOrEmpty(principal.Identity.Name) == false)
                {
                    return principal.Identity.Name;
                }
            }

            return string.IsNullOrEmpty(Environment.UserDomainName) ? Environment.UserName : Environment.UserDomainName + "\\" + Environment.UserName;
        }

        private static Publisher GetPublisher()
        {
            lock (s_Lock)
            {
                if (s_Publisher == null)
                {
                    s_Publisher = new Publisher();
                    AppDomain.CurrentDomain.ProcessExit += CurrentDomain_Exit;
                    AppDomain.CurrentDomain.DomainUnload += CurrentDomain_Exit;
                    AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                }

                return s_Publisher;
            }
        }

        private static void EndSession(Publisher publisher, SessionStatus status)
        {
            bool sendingAllowed;
            lock (s_Lock)
            {
                if (s_SessionEnded)
                {
                    return;
                }

                s_SessionEnded = true;
                sendingAllowed = s_SendingAllowed;
            }

            if (SendSessionsOnExit)
            {
                // The agent has no destination of its own to send to, so the request stays on record in the
                // session for whoever collects its files.
                publisher.Publish(CreateMessage(LogMessageSeverity.Information, DefaultLogSystem, "Garvatec.Agent", 0, null, false, null, "Sending of sessions requested",
                    sendingAllowed ? "The program asked for its sessions to be sent on." : "The program asked for its sessions to be sent on, but sending is not allowed.", null),
                    ThreadInfo.FromCurrentThread(), LogWriteMode.Queued);
            }

            publisher.End(status);
        }

        private static void CurrentDomain_Exit(object sender, EventArgs e)
        {
            Publisher publisher;
            lock (s_Lock)
            {
                publisher = s_Publisher;
            }

            if (publisher != null)
            {
                EndSession(publisher, SessionStatus.Normal);
            }
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception exception = e.ExceptionObject as Exception;
            Publisher publisher;
            lock (s_Lock)
            {
                publisher = s_SessionEnded ? null : s_Publisher;
            }

            if (publisher == null)
            {
                return;
            }

            if (exception != null)
            {
                publisher.Publish(CreateMessage(LogMessageSeverity.Critical, DefaultLogSystem, "Garvatec.Agent", 0, exception, false, null,
                    "Unhandled " + exception.GetType().Name, exception.Message, null), ThreadInfo.FromCurrentThread(), LogWriteMode.WaitForCommit);
            }

            if (e.IsTerminating)
            {
                EndSession(publisher, SessionStatus.Crashed);
            }
        }
    }
}
