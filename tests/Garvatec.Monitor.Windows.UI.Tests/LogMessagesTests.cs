using System.Linq;
using Garvatec.Analyst.Data;
using Janus.Windows.GridEX;
using Xunit;

namespace Garvatec.Monitor.Windows.UI.Tests
{
    [Collection(UserRepositoryCollection.Name)]
    public class LogMessagesTests
    {
        private readonly UserRepositoryFixture m_Fixture;

        public LogMessagesTests(UserRepositoryFixture fixture)
        {
            m_Fixture = fixture;
        }

        [Fact]
        public void TheSessionsMessagesAreListedAndFilteredBySeverity()
        {
            Session session = m_Fixture.ReadSession();

            using (UILogMessages view = new UILogMessages())
            {
                view.Session = session;
                GridEX grid = (GridEX)view.Controls.Find("messagesGrid", true).Single();
                Assert.Equal(session.Messages.Count, grid.RecordCount);

                // Warning keeps the warnings and everything more severe.
                view.SeverityFilter = LogMessageSeverity.Warning;
                int severe = session.Messages.Cast<LogMessage>().Count(message => message.Severity <= LogMessageSeverity.Warning);
                Assert.Equal(2, severe);
                Assert.Equal(severe, grid.RecordCount);
            }
        }
    }
}
