using System.Linq;
using System.Windows.Forms;
using Garvatec.Analyst.Data;
using Garvatec.Data;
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
        public void ASessionOpensWithItsMessagesListedAndFilteredBySeverity()
        {
            Session session = m_Fixture.ReadSession();

            using (UISessionView window = new UISessionView((IAnalystRepository)m_Fixture.Repository, session, m_Fixture.SessionAddIns(session), null))
            {
                // The session is displayed once the window has shown.
                window.Show();
                Application.DoEvents();
                UILogMessages view = (UILogMessages)window.Controls.Find("logMessages", true).Single();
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
