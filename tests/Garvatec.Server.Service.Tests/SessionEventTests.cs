using System;
using System.Data.Entity;
using System.IO;
using System.Linq;
using Garvatec.Server.Data;
using Garvatec.Server.Data.Entity;
using Garvatec.Server.Tests;
using Xunit;

namespace Garvatec.Server.Service.Tests
{
    public class SessionEventTests
    {
        [Fact]
        public void AnalysisCreatesAnIssueForTheSessionEventsARuleMatches()
        {
            // The session file comes from a real agent run, so the rule's product and the logged
            // "Upload failed" error are what the analysis sees.
            string sessionFile = AgentProgram.Run();
            Garvatec.Monitor.SessionHeader header = Garvatec.Monitor.LocalRepository.LoadSessionHeader(sessionFile);

            using (TestRepository hub = new TestRepository())
            {
                using (IDbContext context = hub.Repository.GetContext())
                {
                    // The action is looked up by name. Single throws if the repository holds no
                    // action or several actions named "CreateIssue".
                    Guid createIssue = context.Set<Garvatec.Server.Data.Entity.SessionEventAction>().Single(a => a.Name == "CreateIssue").Id;
                    context.Set<SessionEventRule>().Add(new SessionEventRule
                    {
                        Id = Guid.NewGuid(),
                        Caption = "Failures of the agent's product",
                        ProductName = header.Product,
                        ActionId = createIssue,
                        UpdatedUserId = hub.Repository.DefaultAuditUserId,
                        UpdatedOn = DateTimeOffset.Now
                    });
                    // The rule is committed before the session is uploaded and analysed, so it is
                    // in place when the analysis reads the rules.
                    context.SaveChanges();
                }

                using (MemoryStream upload = new MemoryStream(File.ReadAllBytes(sessionFile)))
                {
                    Assert.True(hub.Repository.AddSession(upload));
                }

                new SessionAnalysisEngine(hub.Context).AnalyzeSession(hub.Repository, header.Id);

                using (IDbContext context = hub.Repository.GetContext())
                {
                    // Both links are loaded with the event so the checks see what was stored. The
                    // rule's action asks for an issue and no review.
                    SessionEvent sessionEvent = context.Set<SessionEvent>().Include(e => e.Review).Include(e => e.Issue)
                        .Single(e => e.Caption == "Upload failed");
                    Assert.NotNull(sessionEvent.Issue);
                    Assert.Null(sessionEvent.Review);
                }
            }
        }
    }
}
