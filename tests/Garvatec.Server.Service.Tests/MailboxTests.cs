/*
 * Tests intake through a mailbox. MessageWith builds a MIME message with one attachment named
 * Sessions.glp, a Pop3Mailbox serves it on loopback, and CheckMailbox points the repository's
 * mailbox at that server and runs a RepositoryMailClient once. With a real package from an agent
 * run, the package lands in the engine's package queue; the test then loads the session from it
 * into the repository and checks it is listed. With four arbitrary bytes as the attachment,
 * nothing is queued and no new temporary file remains. In both cases the server's message count
 * drops to zero.
 */
using System;
using System.IO;
using System.Linq;
using Garvatec.Data;
using Garvatec.Server.Data;
using Garvatec.Server.Mail;
using Garvatec.Server.Tests;
using MimeKit;
using Xunit;

namespace Garvatec.Server.Service.Tests
{
    public class MailboxTests
    {
        [Fact]
        public void PackageInTheMailboxIsQueuedAndTakenIntoTheRepository()
        {
            // The returned session file is packed below, and its header id is later used to find
            // the session both in the package and in the repository listing.
            string sessionFile = AgentProgram.Run();
            Guid sessionId = Garvatec.Monitor.LocalRepository.LoadSessionHeader(sessionFile).Id;
            // A random name in the temp folder, so parallel or repeated runs do not collide.
            string packagePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".glp");
            using (ProgressMonitorStack monitors = new ProgressMonitorStack("Package"))
            using (Package package = new Package())
            {
                package.MergeFile(monitors, sessionFile);
                package.Save(monitors, packagePath);
            }

            using (TestRepository hub = new TestRepository())
            using (Pop3Mailbox pop3 = new Pop3Mailbox(MessageWith(File.ReadAllBytes(packagePath))))
            using (RepositoryMailEngine engine = new RepositoryMailEngine(hub.Context))
            {
                // The package bytes are already inside the message, so deleting the file shows
                // that the queued copy came from the mail.
                File.Delete(packagePath);
                CheckMailbox(hub, engine, pop3.Port);
                // Zero means the client removed the message from the server after processing it.
                Assert.Equal(0, pop3.Count);

                // What the package queue engine does with a queued package once the context has opened the repository.
                QueuedPackage queued = engine.PackageQueue.Peek();
                // Opens the copy the engine wrote for the queued entry, not the deleted original.
                using (Package package = Package.LoadFileAsPackage(engine.PackageQueue.PackageFileNamePath(queued)))
                using (Stream session = package.LoadSessionStream(sessionId))
                {
                    Assert.True(hub.Repository.AddSession(session));
                }
                // Taken off the queue only after AddSession succeeded, as the queue engine would
                // do.
                engine.PackageQueue.Remove(queued);

                SessionsListXml list;
                hub.Repository.GetSessionSummaries(0, false, out list);
                // Assert.Single fails unless exactly one session is listed, and that session must
                // be the agent's.
                Assert.Equal(sessionId, new Guid(Assert.Single(list.sessions).id));
            }
        }

        /// <summary>
        /// An attachment that is not a package is ignored, leaving no file behind; the message is still taken off the server.
        /// </summary>
        [Fact]
        public void AttachmentThatIsNoPackageIsIgnored()
        {
            using (TestRepository hub = new TestRepository())
            using (Pop3Mailbox pop3 = new Pop3Mailbox(MessageWith(new byte[] { 1, 2, 3, 4 })))
            using (RepositoryMailEngine engine = new RepositoryMailEngine(hub.Context))
            {
                // A snapshot of the temp folder; any file present after the check but not here
                // would be a leftover of the ignored attachment.
                string[] tempFiles = Directory.GetFiles(Path.GetTempPath());
                CheckMailbox(hub, engine, pop3.Port);
                Assert.Equal(0, pop3.Count);
                // Peek returns null when nothing was queued.
                Assert.Null(engine.PackageQueue.Peek());
                Assert.Empty(Directory.GetFiles(Path.GetTempPath()).Except(tempFiles));
            }
        }

        private static void CheckMailbox(TestRepository hub, RepositoryMailEngine engine, int port)
        {
            // Saved before the client is created, since the client is built from GetMailbox rather
            // than from this object.
            Mailbox mailbox = hub.Repository.AddOrGetMailbox();
            mailbox.Server = "127.0.0.1";
            mailbox.Port = port;
            mailbox.UserName = "hub";
            mailbox.Password = "secret";
            mailbox.Save("test");
            using (RepositoryMailClient client = new RepositoryMailClient(engine, hub.Repository.GetMailbox()))
            {
                client.CheckAndProcess();
            }
        }

        private static string MessageWith(byte[] attachment)
        {
            BodyBuilder body = new BodyBuilder { TextBody = "Sessions attached" };
            body.Attachments.Add("Sessions.glp", attachment);
            MimeMessage message = new MimeMessage();
            message.From.Add(MailboxAddress.Parse("agent@localhost"));
            message.To.Add(MailboxAddress.Parse("hub@localhost"));
            message.Subject = "Sessions";
            message.Body = body.ToMessageBody();
            // ToString yields the full MIME text, headers and encoded attachment, which
            // Pop3Mailbox serves as is.
            return message.ToString();
        }
    }
}
