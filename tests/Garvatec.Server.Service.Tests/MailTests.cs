/*
 * Tests MailMessageQueue against an SmtpReceiver on loopback by pointing the test repository's
 * email settings at it before the queue is built. The tests check that a queued message arrives
 * with its subject and recipient, and that messages enqueued after Stop still arrive and leave the
 * queue empty. A third test gives a port nothing listens on and checks that the queue empties
 * without throwing. Every wait is capped at 30 seconds, so a lost message fails the test instead
 * of hanging it.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Garvatec.Server.Mail;
using Garvatec.Server.Tests;
using Xunit;

namespace Garvatec.Server.Service.Tests
{
    public class MailTests
    {
        [Fact]
        public void QueuedMessageIsSentToTheSmtpServer()
        {
            using (TestRepository hub = new TestRepository())
            using (SmtpReceiver smtp = new SmtpReceiver())
            {
                // Set before the queue is constructed, because the queue is given this Email
                // settings object.
                hub.Configuration.Email.Server = "127.0.0.1";
                hub.Configuration.Email.Port = smtp.Port;
                using (MailMessageQueue queue = new MailMessageQueue(hub.Configuration.Email))
                {
                    queue.EnqueueMessage("ops@localhost", "hub@localhost", "Session event: Upload failed", "Attempt 3", false);

                    string data;
                    // TryTake blocks up to 30 seconds; false means nothing reached the receiver.
                    Assert.True(smtp.Messages.TryTake(out data, TimeSpan.FromSeconds(30)));
                    Assert.Contains("Session event: Upload failed", data);
                    Assert.Contains("ops@localhost", data);
                }
            }
        }

        [Fact]
        public void MessagesQueuedAfterAStopAreAllSent()
        {
            using (TestRepository hub = new TestRepository())
            using (SmtpReceiver smtp = new SmtpReceiver())
            {
                hub.Configuration.Email.Server = "127.0.0.1";
                hub.Configuration.Email.Port = smtp.Port;
                using (MailMessageQueue queue = new MailMessageQueue(hub.Configuration.Email))
                {
                    // Stop comes before any enqueue, yet both messages below are still expected to
                    // be delivered.
                    queue.Stop();
                    queue.EnqueueMessage("ops@localhost", "hub@localhost", "First", "Body", false);
                    queue.EnqueueMessage("ops@localhost", "hub@localhost", "Second", "Body", false);

                    string data;
                    Assert.True(smtp.Messages.TryTake(out data, TimeSpan.FromSeconds(30)));
                    // One take per message; their order is not checked and the second overwrites
                    // data.
                    Assert.True(smtp.Messages.TryTake(out data, TimeSpan.FromSeconds(30)));
                    // Zero after both arrived shows no message is left pending.
                    Assert.Equal(0, queue.Count);
                }
            }
        }

        /// <summary>
        /// A message the mail server cannot be reached for is logged and dropped, and the queue goes on to the next.
        /// </summary>
        [Fact]
        public void UnreachableMailServerDropsTheMessagesWithoutFailing()
        {
            // Port 0 lets the system pick a free port; stopping the listener right away leaves a
            // known port with nothing listening, so connections are refused.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();

            using (TestRepository hub = new TestRepository())
            {
                hub.Configuration.Email.Server = "127.0.0.1";
                hub.Configuration.Email.Port = port;
                using (MailMessageQueue queue = new MailMessageQueue(hub.Configuration.Email))
                {
                    queue.EnqueueMessage("ops@localhost", "hub@localhost", "First", "Body", false);
                    queue.EnqueueMessage("ops@localhost", "hub@localhost", "Second", "Body", false);

                    // SpinUntil polls Count until it is 0 or 30 seconds pass; true means both
                    // messages left the queue despite the refused connections.
                    Assert.True(SpinWait.SpinUntil(() => queue.Count == 0, TimeSpan.FromSeconds(30)));
                }
            }
        }
    }
}
