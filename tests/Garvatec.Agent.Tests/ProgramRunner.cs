using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Garvatec.Analyst.Data;
using Garvatec.Messaging;
using Garvatec.Monitor;

namespace Garvatec.Agent.Tests
{
    /// <summary>
    /// The code of a program run by <see cref="ProgramDomain"/>; its calls run inside the program's domain.
    /// </summary>
    public sealed class ProgramRunner : MarshalByRefObject
    {
        public const string Category = "Agent Tests.Program";

        /// <summary>
        /// Starts the program's session and returns its id.
        /// </summary>
        public Guid Start()
        {
            return Log.SessionSummary.Id;
        }

        /// <summary>
        /// Logs a message as large as a whole session file, after which the session goes on in its next file.
        /// </summary>
        public void WriteFileFull()
        {
            Log.Write(LogMessageSeverity.Information, Category, "Full", new string('x', 20 * 1024 * 1024));
        }

        /// <summary>
        /// Logs as the product's programs do: plain and formatted messages, an exception with its
        /// cause, a message from a worker thread; then ends the session.
        /// </summary>
        public void LogAndEnd()
        {
            Log.Write(LogMessageSeverity.Information, Category, "Program started");
            Log.Write(LogMessageSeverity.Verbose, Category, "Configuration loaded", "{0} settings from {1}", 3, "app.config");

            try
            {
                try
                {
                    throw new FileNotFoundException("Settings file missing", "settings.xml");
                }
                catch (FileNotFoundException inner)
                {
                    throw new InvalidOperationException("Unable to load settings", inner);
                }
            }
            catch (InvalidOperationException ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, Category, "Falling back to defaults", "Exception: {0}", ex.Message);
            }

            Thread worker = new Thread(() => Log.Write(LogMessageSeverity.Error, Category, "Worker failed", "Step {0}", 7));
            worker.Name = "Worker";
            worker.Start();
            worker.Join();

            Log.EndSession(SessionStatus.Normal, 0, "Program finished");
        }

        /// <summary>
        /// Logs a message that must be on disk when the call returns.
        /// </summary>
        public void WriteCommitted(string caption)
        {
            Log.Write(LogMessageSeverity.Critical, LogWriteMode.WaitForCommit, null, Category, caption, null);
        }

        /// <summary>
        /// Logs an information, a warning and an error, and returns the captions notified to an
        /// alert listener once the error has been (waiting up to ten seconds).
        /// </summary>
        public string[] WriteAndAwaitAlerts()
        {
            List<string> notified = new List<string>();
            using (ManualResetEvent errorNotified = new ManualResetEvent(false))
            {
                EventHandler<NotificationEventArgs> handler = (sender, e) =>
                {
                    lock (notified)
                    {
                        notified.AddRange(e.Messages.Select(message => message.Caption));
                    }

                    if (e.TopSeverity == LogMessageSeverity.Error)
                    {
                        errorNotified.Set();
                    }
                };
                Log.MessageAlertNotifier.NotificationEvent += handler;
                Log.Write(LogMessageSeverity.Information, Category, "Information", null);
                Log.Write(LogMessageSeverity.Warning, Category, "Warning", null);
                Log.Write(LogMessageSeverity.Error, Category, "Error", null);
                errorNotified.WaitOne(TimeSpan.FromSeconds(10));
                Log.MessageAlertNotifier.NotificationEvent -= handler;
            }

            lock (notified)
            {
                return notified.ToArray();
            }
        }

        /// <summary>
        /// The captions of the latest messages the program holds at the severity given or worse, oldest first.
        /// </summary>
        public string[] RecentCaptions(LogMessageSeverity severity)
        {
            return MonitorMessenger.GetMessageBuffer(message => message.Severity <= severity).Select(message => message.Caption).ToArray();
        }

        /// <summary>
        /// Logs queued messages with the captions given.
        /// </summary>
        public void WriteQueued(params string[] captions)
        {
            foreach (string caption in captions)
            {
                Log.Write(LogMessageSeverity.Information, Category, caption, null);
            }
        }
    }
}
