using System.Linq;
using DevExpress.XtraBars;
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

            using (BarManager menus = new BarManager())
            using (UILogMessages view = new UILogMessages())
            {
                // The window holding the view gives it the menu manager its grid's menus use.
                view.BarManager = menus;
                view.Initialize(m_Fixture.Repository, m_Fixture.SessionAddIns(session));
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
