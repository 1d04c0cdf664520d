/*
 * Checks that maintenance with auto-pruning on and a 10-day maximum age deletes a 30-day-old
 * session and keeps a one-hour-old one. PerformMaintenance is expected to throw
 * GarvatecServerException, yet the pruning done before that exception still holds. So the session
 * listing, filtered to entries not flagged deleted, contains only the recent session.
 */
using System;
using System.Linq;
using System.Net;
using Garvatec.Server.Data;
using Garvatec.Server.Tests;
using Xunit;

namespace Garvatec.Server.Service.Tests
{
    public class MaintenanceTests
    {
        /// <summary>
        /// Maintenance prunes sessions past the configured maximum age and keeps younger ones; its last step, the
        /// index maintenance, goes through the context's index writer and so ends in the licence refusal.
        /// </summary>
        [Fact]
        public void MaintenancePrunesSessionsOlderThanTheMaximumAge()
        {
            using (TestRepository hub = new TestRepository())
            {
                CentralRepositorySettings settings = hub.Repository.GetRepositorySettings();
                settings.AutoPruneData = true;
                // The old session, at 30 days, is past the 10-day maximum; the recent one, at one
                // hour, is younger than both limits.
                settings.MinimumAgeDays = 1;
                settings.MaximumAgeDays = 10;
                settings.Save("test");
                SessionXml old = NewSession(DateTimeOffset.Now.AddDays(-30));
                SessionXml recent = NewSession(DateTimeOffset.Now.AddHours(-1));
                // Each session is saved under its own transaction, started with the loopback
                // address.
                hub.Repository.SaveSession(Guid.NewGuid(), old, true, hub.Repository.StartTransaction(null, IPAddress.Loopback));
                hub.Repository.SaveSession(Guid.NewGuid(), recent, true, hub.Repository.StartTransaction(null, IPAddress.Loopback));

                // The throw comes from the last step, so this also checks that the earlier pruning
                // is not undone by the exception.
                Assert.Throws<GarvatecServerException>(() => hub.Repository.PerformMaintenance());

                SessionsListXml list;
                hub.Repository.GetSessionSummaries(0, false, out list);
                // Pruned sessions can still be listed with the deleted flag set, so only unflagged
                // ids are compared.
                Assert.Equal(new[] { recent.id }, list.sessions.Where(s => !s.deleted).Select(s => s.id).ToArray());
            }
        }

        private static SessionXml NewSession(DateTimeOffset start)
        {
            // The end time is five minutes after the start, so each session falls well on its side
            // of the 10-day cut.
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
