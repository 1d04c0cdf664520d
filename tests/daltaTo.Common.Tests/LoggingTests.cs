/*
 * Logs an error inside a LogContext and waits for it on Log.MessageAlertNotifier's notification
 * event. The test then checks the message's severity, the context in its details and the attached
 * exception.
 */
using System;
using System.Collections.Concurrent;
using Garvatec.Analyst.Data;
using Garvatec.Messaging;
using Garvatec.Monitor;
using daltaTo.Common.Logging;
using daltaTo.Common.Threading;
using Xunit;

namespace daltaTo.Common.Tests
{
    public class LoggingTests
    {
        [Fact]
        public void LogsReachTheAgentsSessionWithTheirSeverityAndContext()
        {
            var received = new BlockingCollection<ILogMessage>();
            // The event hands over messages in batches, so each one is added to a blocking
            // collection the test thread can wait on.
            EventHandler<NotificationEventArgs> listener = (sender, e) => Array.ForEach(e.Messages, received.Add);
            Log.MessageAlertNotifier.NotificationEvent += listener;
            try
            {
                LogicalThreadContext.SetStorage(new CallContextStorage());
                using (new LogContext("order-7"))
                {
                    Logger.GetLogger<LoggingTests>().ErrorFormat("Order {0} failed", new TimeoutException("slow"), 7);
                }

                ILogMessage message;
                do
                {
                    // Other messages may come first, so the loop keeps taking until the caption
                    // matches, and any single wait longer than 30 seconds fails the test.
                    Assert.True(received.TryTake(out message, TimeSpan.FromSeconds(30)));
                }
                while (message.Caption != "Order 7 failed");

                Assert.Equal(LogMessageSeverity.Error, message.Severity);
                Assert.Equal("Logging Context: [order-7] ", message.Details);
                Assert.True(message.HasException);
            }
            finally
            {
                Log.MessageAlertNotifier.NotificationEvent -= listener;
            }
        }
    }
}
