/*
 * Checks the buffer of recent messages in a program run through ProgramDomain: it keeps the latest
 * BufferSize messages, oldest first, filtered by severity.
 */
using System.Linq;
using Garvatec.Analyst.Data;
using Garvatec.Messaging;
using Xunit;

namespace Garvatec.Agent.Tests
{
    public class MonitorMessengerTests
    {
        [Fact]
        public void TheLatestMessagesOfTheSessionAreKeptOldestFirst()
        {
            using (ProgramDomain program = new ProgramDomain())
            {
                // BufferSize + 1 queued plus one committed drops the two oldest, so Message 2
                // comes first.
                program.Runner.WriteQueued(Enumerable.Range(0, MonitorMessenger.BufferSize + 1).Select(index => "Message " + index).ToArray());
                program.Runner.WriteCommitted("Last");

                string[] recent = program.Runner.RecentCaptions(LogMessageSeverity.Verbose);
                Assert.Equal(MonitorMessenger.BufferSize, recent.Length);
                Assert.Equal("Message 2", recent[0]);
                Assert.Equal("Last", recent[recent.Length - 1]);
                // Severity <= Critical keeps only Last.
                Assert.Equal(new[] { "Last" }, program.Runner.RecentCaptions(LogMessageSeverity.Critical));
            }
        }
    }
}
