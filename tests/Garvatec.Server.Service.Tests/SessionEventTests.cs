/*
 * Runs the test agent, analyses its session into a throwaway repository, and checks how the
 * session event engine acts on the "Upload failed" event. One test saves a product rule with the
 * CreateIssue action before analysis and expects the event to gain an issue and no review. The
 * other resolves an issue as fixed in the session's version, then hands the engine the same event
 * from a later version through its non-public ProcessSessionEvent and expects the issue to be
 * Active again.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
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
            string sessionFile = AgentProgram.Run();
            Garvatec.Monitor.SessionHeader header = Garvatec.Monitor.LocalRepository.LoadSessionHeader(sessionFile);

            using (TestRepository hub = new TestRepository())
            {
                using (IDbContext context = hub.Repository.GetContext())
                {
                    // Single requires exactly one action row named CreateIssue in the repository's
                    // seeded data.
                    Guid createIssue = context.Set<Garvatec.Server.Data.Entity.SessionEventAction>().Single(a => a.Name == "CreateIssue").Id;
                    // The rule's product name is taken from the agent's own session header, so the
                    // session's events fall under it.
                    context.Set<SessionEventRule>().Add(new SessionEventRule
                    {
                        Id = Guid.NewGuid(),
                        Caption = "Failures of the agent's product",
                        ProductName = header.Product,
                        ActionId = createIssue,
                        UpdatedUserId = hub.Repository.DefaultAuditUserId,
                        UpdatedOn = DateTimeOffset.Now
                    });
                    // Saved before the session is added, since the rule has to be in place when
                    // analysis runs.
                    context.SaveChanges();
                }

                hub.AddAnalysedSession(sessionFile, header.Id);

                using (IDbContext context = hub.Repository.GetContext())
                {
                    // Include loads the Review and Issue navigations in the same query, so the
                    // asserts below read them from this result.
                    SessionEvent sessionEvent = context.Set<SessionEvent>().Include(e => e.Review).Include(e => e.Issue)
                        .Single(e => e.Caption == "Upload failed");
                    Assert.NotNull(sessionEvent.Issue);
                    Assert.Null(sessionEvent.Review);
                }
            }
        }

        /// <summary>
        /// A resolved issue whose event occurs again in a version later than the one it was fixed in is opened again.
        /// </summary>
        [Fact]
        public void ResolvedIssueIsReopenedWhenItsEventRecursAfterItsFixedInVersion()
        {
            string sessionFile = AgentProgram.Run();
            Garvatec.Monitor.SessionHeader header = Garvatec.Monitor.LocalRepository.LoadSessionHeader(sessionFile);

            using (TestRepository hub = new TestRepository())
            {
                hub.AddAnalysedSession(sessionFile, header.Id);

                Guid sessionEventId, issueId;
                using (IDbContext context = hub.Repository.GetContext())
                {
                    SessionEvent sessionEvent = context.Set<SessionEvent>().Single(e => e.Caption == "Upload failed");
                    sessionEventId = sessionEvent.Id;
                    issueId = Issue.Add(hub.Repository, new[] { sessionEventId }, true, "Uploads fail", null, null, false, null, null, null, "Opened", null, hub.Repository.DefaultAuditUserId);

                    // The issue is resolved as fixed in the version the program ran as.
                    ApplicationVersion fixedIn = context.Set<ApplicationVersion>().Single(v => v.ApplicationId == sessionEvent.ApplicationId);
                    // Raw SQL sets the status and fixed-in version directly; @p0 and @p1 bind in
                    // order to the version's id and the issue's id.
                    context.Database.ExecuteSqlCommand("UPDATE Issue SET Status_Name = 'Resolved', FK_Fixed_In_Version_Id = @p0 WHERE Issue_Id = @p1", fixedIn.Id, issueId);
                }

                // A later version of the program (the agent in a test host reports 0.0) records the same event: the
                // engine is handed that session and event as the analysis hands them over.
                header.ApplicationVersion = new Version(1, 0);
                // GetMethod returns null when no non-public instance method has this name, and the
                // Invoke below then fails the test.
                MethodInfo processSessionEvent = typeof(Garvatec.Server.Notifications.SessionEventEngine).GetMethod("ProcessSessionEvent", BindingFlags.Instance | BindingFlags.NonPublic);
                // The event carries the issue's id as its last argument, tying the recurrence to
                // that issue, and the rule list is empty, so no rule is handed in with it.
                processSessionEvent.Invoke(hub.Repository.SessionEventEngine, new object[]
                {
                    new Garvatec.Monitor.SessionSummary(header),
                    new Garvatec.Data.SessionEvent(sessionEventId, Garvatec.Analyst.Data.LogMessageSeverity.Error, false, false, false, issueId),
                    new List<SessionEventRule>()
                });

                using (IDbContext context = hub.Repository.GetContext())
                {
                    // Read by SQL rather than through the entity so the check sees the status
                    // column as the engine left it.
                    Assert.Equal("Active", context.Database.SqlQuery<string>("SELECT Status_Name FROM Issue WHERE Issue_Id = @p0", issueId).Single());
                }
            }
        }
    }
}
