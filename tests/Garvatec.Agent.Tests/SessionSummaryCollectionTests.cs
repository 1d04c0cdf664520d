using System;
using System.Collections.Generic;
using System.Linq;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Xunit;

namespace Garvatec.Agent.Tests
{
    public class SessionSummaryCollectionTests
    {
        [Fact]
        public void FilteredCloneAndValueListsFollowTheirSource()
        {
            SessionSummaryCollection sessions = new SessionSummaryCollection();
            SessionSummaryCollection production = sessions.Clone(summary => summary.Environment == "Production");
            DistinctValueList<ISessionSummary, string> hosts = production.HostNames;

            ISessionSummary first = Summary("Production", "alpha");
            sessions.Add(first);
            sessions.Add(Summary("Test", "beta"));
            sessions.Add(Summary("Production", "ALPHA"));
            Assert.Equal(2, production.Count);
            Assert.Equal(new[] { "(All)", "alpha" }, hosts.Select(pair => pair.Name), StringComparer.OrdinalIgnoreCase);

            sessions.Remove(first.Id);
            ISessionSummary found;
            Assert.False(production.TryGetValue(first.Id, out found));
            Assert.Equal(new[] { "Production" }, production.Select(summary => summary.Environment));
            Assert.Equal(new[] { "(All)", "alpha" }, hosts.Select(pair => pair.Name), StringComparer.OrdinalIgnoreCase);
        }

        [Fact]
        public void AFilterChangeIsOneBatchForTheCollectionAndItsClones()
        {
            SessionSummaryCollection sessions = new SessionSummaryCollection();
            sessions.Add(Summary("Production", "alpha"));
            sessions.Add(Summary("Test", "beta"));
            BindingListEx<ISessionSummary> clone = sessions.Clone();
            List<string> events = new List<string>();
            clone.BeginUpdate += (sender, e) => events.Add("Begin");
            clone.EndUpdate += (sender, e) => events.Add("End");

            sessions.Filter = summary => summary.Environment == "Production";

            Assert.Equal(new[] { "Begin", "End" }, events);
            Assert.Single(clone);
        }

        private static ISessionSummary Summary(string environment, string hostName)
        {
            SessionHeader header = new SessionHeader();
            header.Id = Guid.NewGuid();
            header.Environment = environment;
            header.HostName = hostName;
            return new SessionSummary(header);
        }
    }
}
