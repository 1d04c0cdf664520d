/*
 * Takes the session file an agent run produces and merges it in one upload into a test repository.
 * It then checks that the repository's model shows the file as one complete session with its
 * details.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Garvatec.Server.Data;
using Garvatec.Server.Data.Entity;
using Xunit;

namespace Garvatec.Server.Tests
{
    public class RepositoryModelTests
    {
        [Fact]
        public void ModelAnswersAQueryOverASavedAgentSession()
        {
            string sessionFile = AgentProgram.Run();
            byte[] content = File.ReadAllBytes(sessionFile);
            Garvatec.Monitor.SessionHeader header = Garvatec.Monitor.LocalRepository.LoadSessionHeader(sessionFile);
            // The file id is passed only when the header says the session supports fragments;
            // otherwise it is null.
            Guid? fileId = header.SupportsFragments ? (Guid?)header.FileId : null;

            using (TestRepository test = new TestRepository())
            {
                CentralRepository repository = test.Repository;
                using (MemoryStream upload = new MemoryStream(content))
                {
                    repository.MergeTempSessionData(Guid.NewGuid(), header.Id, fileId, "application/octet-stream", upload, content.Length, 0, null, true, true, repository.StartTransaction(null, IPAddress.Loopback));
                }

                using (IDbContext context = repository.GetContext())
                {
                    // The session is found by the product name the agent run logged under.
                    Session session = context.Set<Session>().Single(s => s.Detail.ProductName == AgentProgram.Product);
                    Assert.Equal(header.Id, session.Id);
                    Assert.True(session.IsComplete);
                    Assert.Equal(header.Id, session.Detail.Session.Id);
                    // Two messages at warning or error level are expected across the two counts.
                    Assert.Equal(2, session.Detail.ErrorMessageCount + session.Detail.WarningMessageCount);
                }
            }
        }
    }
}
