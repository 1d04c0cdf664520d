/*
 * Checks the central repository against a new TestRepository in each test. The tests cover
 * creation and version upgrade, a real agent session file being merged, listed, read and removed,
 * the new-session event on repeated saves, the error from reading an unknown session,
 * shared-secret hashes and the mailbox record. Every test disposes its repository through using.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using Garvatec.Server.Data;
using VistaDB.Provider;
using Xunit;

namespace Garvatec.Server.Tests
{
    public class CentralRepositoryTests
    {
        [Fact]
        public void NewRepositoryIsCreatedFromTheStarterAndUpgradedToTheLatestVersion()
        {
            using (TestRepository test = new TestRepository())
            {
                Assert.NotEqual(Guid.Empty, test.Repository.Id);
                Assert.NotEqual(Guid.Empty, test.Repository.DefaultAuditUserId);
                // A repository straight from the starter begins with sessions version 1, which the
                // save test below builds on.
                Assert.Equal(1, test.Repository.GetSessionsVersion());

                // Reads the version attribute from the database file itself rather than through
                // the repository, so the assertion checks what the upgrade wrote to disk.
                using (VistaDBConnection connection = new VistaDBConnection("Data Source=" + test.DatabaseFileNamePath))
                using (VistaDBCommand command = new VistaDBCommand("SELECT String_Value FROM Repository_Attribute WHERE Attribute_Name = 'Version'", connection))
                {
                    connection.Open();
                    Assert.Equal("2.2", command.ExecuteScalar());
                }
            }
        }

        [Fact]
        public void AgentSessionIsSavedListedReadBackAndRemoved()
        {
            // Produces a real session file by logging in a separate application domain, so the
            // bytes merged below come from the agent.
            string sessionFile = AgentProgram.Run();
            byte[] content = File.ReadAllBytes(sessionFile);
            Garvatec.Monitor.SessionHeader header = Garvatec.Monitor.LocalRepository.LoadSessionHeader(sessionFile);
            // The file id is passed only when the header supports fragments; otherwise the session
            // is merged and read back with a null file id.
            Guid? fileId = header.SupportsFragments ? (Guid?)header.FileId : null;

            using (TestRepository test = new TestRepository())
            {
                CentralRepository repository = test.Repository;
                RepositoryTransaction transaction = repository.StartTransaction(null, IPAddress.Loopback);
                using (MemoryStream upload = new MemoryStream(content))
                {
                    // All content.Length bytes of the file go into the repository in one upload,
                    // and the transaction was started for the loopback address.
                    repository.MergeTempSessionData(Guid.NewGuid(), header.Id, fileId, "application/octet-stream", upload, content.Length, 0, null, true, true, transaction);
                }

                SessionsListXml list;
                // The uploaded session must be the only one listed, and its summary must show the
                // agent program's product and a complete session.
                repository.GetSessionSummaries(0, false, out list);
                Assert.Equal(header.Id, new Guid(Assert.Single(list.sessions).id));
                SessionXml summary = repository.GetSessionSummary(header.Id);
                Assert.Equal(AgentProgram.Product, summary.sessionDetail.productName);
                Assert.True(summary.isComplete);

                // Listing with the flag set must agree with the single summary on product, file
                // availability and whether files are present.
                repository.GetSessionSummaries(0, true, out list);
                SessionXml listed = Assert.Single(list.sessions);
                Assert.Equal(AgentProgram.Product, listed.sessionDetail.productName);
                Assert.Equal(summary.sessionDetail.fileAvailable, listed.sessionDetail.fileAvailable);
                Assert.Equal(summary.files == null, listed.files == null);

                Garvatec.Monitor.Session session = repository.GetSession(header.Id, fileId);
                Assert.Equal(header.Id, session.Summary.Id);
                // The agent program logged exactly one warning and one error, so together they
                // count 2.
                Assert.Equal(2, session.Summary.ErrorCount + session.Summary.WarningCount);

                Assert.True(repository.Remove(header.Id));
                repository.GetSessionSummaries(0, false, out list);
                // After Remove the session is still listed, marked deleted, while no session file
                // remains anywhere under the repository path.
                Assert.True(Assert.Single(list.sessions).deleted);
                Assert.Empty(Directory.GetFiles(test.RepositoryPath, "*.glf", SearchOption.AllDirectories));
            }
        }

        [Fact]
        public void SavingASessionAgainQueuesItAsNewOnlyOnce()
        {
            using (TestRepository test = new TestRepository())
            {
                CentralRepository repository = test.Repository;
                SessionXml session = NewSession();

                // The same session is saved twice under two different ids and two transactions,
                // which sets up the once-only check on the event.
                repository.SaveSession(Guid.NewGuid(), session, true, repository.StartTransaction(null, IPAddress.Loopback));
                repository.SaveSession(Guid.NewGuid(), session, true, repository.StartTransaction(null, IPAddress.Loopback));

                IEventQueueStore queue = repository;
                long? ident;
                Guid? repositoryId, itemId, userId;
                string source, eventName;
                DateTime? queuedAt;
                queue.DequeueEvent("test", 1, out ident, out repositoryId, out source, out eventName, out itemId, out userId, out queuedAt);
                Assert.Equal("sessionNew", eventName);
                Assert.Equal(new Guid(session.id), itemId);

                queue.DequeueEvent("test", 1, out ident, out repositoryId, out source, out eventName, out itemId, out userId, out queuedAt);
                // A null ident from the second dequeue means the two saves queued only one
                // sessionNew event.
                Assert.Null(ident);

                SessionsListXml list;
                repository.GetSessionSummaries(0, false, out list);
                // Starting from version 1 in a new repository, 3 fits the version rising once for
                // each of the two saves.
                Assert.Equal(3, list.version);
            }
        }

        [Fact]
        public void ReadingAnUnknownSessionReportsTheProceduresError()
        {
            using (TestRepository test = new TestRepository())
            {
                // Only the message is pinned, because the check is that the stored procedure's own
                // text comes through, whatever the exception type.
                Exception error = Assert.ThrowsAny<Exception>(() => test.Repository.GetSessionSummary(Guid.NewGuid()));
                Assert.Contains("There is no session", error.Message);
            }
        }

        [Fact]
        public void SharedSecretAuthenticatesOnlyItsOwnHash()
        {
            using (TestRepository test = new TestRepository())
            {
                test.Repository.SetSharedSecret("secret");
                string path = "/Hub/Data/Sessions";

                // The hash covers both the path and the secret, so the same path signed with a
                // different secret must fail.
                Assert.True(test.Repository.IsAuthenticated(AuthorizationContext.CalculateHash(path, "secret"), path, DateTimeOffset.Now));
                Assert.False(test.Repository.IsAuthenticated(AuthorizationContext.CalculateHash(path, "other"), path, DateTimeOffset.Now));
            }
        }

        [Fact]
        public void MailboxIsStoredTrackedAndRemoved()
        {
            using (TestRepository test = new TestRepository())
            {
                // A new repository has no mailbox until AddOrGetMailbox creates one.
                Assert.Null(test.Repository.GetMailbox());

                Mailbox mailbox = test.Repository.AddOrGetMailbox();
                mailbox.Server = "mail.example.com";
                mailbox.Port = 995;
                mailbox.UseSsl = true;
                mailbox.UserName = "hub";
                mailbox.Save("test");
                mailbox.SetTrackingError("Unable to authenticate");

                Mailbox stored = test.Repository.GetMailbox();
                Assert.Equal("mail.example.com", stored.Server);
                Assert.Equal(995, stored.Port);
                // The tracking error set after saving is read back as the TrackingError flag on a
                // separately fetched instance.
                Assert.True(stored.TrackingError);

                stored.Remove("test");
                // The removal went through the second instance, so the first sees IsDeleted only
                // after Refresh reloads it.
                mailbox.Refresh();
                Assert.True(mailbox.IsDeleted);
                Assert.Null(test.Repository.GetMailbox());
            }
        }

        /// <summary>
        /// Builds a minimal session with a fresh id, started five minutes ago and ending now, so
        /// every call gives a session not seen before.
        /// </summary>
        private static SessionXml NewSession()
        {
            DateTimeOffset start = DateTimeOffset.Now.AddMinutes(-5);
            return new SessionXml
            {
                id = Guid.NewGuid().ToString(),
                sessionDetail = new SessionDetailXml
                {
                    productName = "Product",
                    applicationName = "Application",
                    applicationVersion = "1.2.3.4",
                    agentVersion = "1.0",
                    osVersion = "6.1",
                    runtimeVersion = "4.0",
                    startDt = DataConverter.ToDateTimeOffsetXml(start),
                    endDt = DataConverter.ToDateTimeOffsetXml(start.AddMinutes(5))
                }
            };
        }
    }
}
