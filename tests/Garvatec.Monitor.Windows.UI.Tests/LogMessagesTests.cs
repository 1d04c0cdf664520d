using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Janus.Windows.FilterEditor;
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
        public void ASessionOpensWithItsMessagesListedAndFilteredBySeverityAndTime()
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

                // A condition in the filter editor keeps, of those, the ones from the time of the last; the editor
                // hands the grid the time as text, as the user types it.
                FilterEditor editor = (FilterEditor)view.Controls.Find("messagesFilter", true).Single();
                DateTimeOffset time = session.Messages.Cast<LogMessage>().Last(message => message.Severity <= LogMessageSeverity.Warning).Timestamp;
                editor.FilterCondition = new GridEXFilterCondition(grid.RootTable.Columns["TimeStamp"], ConditionOperator.GreaterThanOrEqualTo, time.ToString("o"));
                Assert.Equal(1, grid.RecordCount);
            }
        }

        [Fact]
        public void MarkersFilterTheMessagesOfTheThreadsChosen()
        {
            Session session = m_Fixture.ReadSession();

            using (UISessionView window = new UISessionView((IAnalystRepository)m_Fixture.Repository, session, m_Fixture.SessionAddIns(session), null))
            {
                window.Show();
                Application.DoEvents();
                UILogMessages view = (UILogMessages)window.Controls.Find("logMessages", true).Single();
                GridEX grid = (GridEX)view.Controls.Find("messagesGrid", true).Single();

                // The messages of the session's first thread are listed.
                ThreadInfo thread = session.Threads.First();
                view.ThreadFilter = new Dictionary<int, ThreadInfo> { { thread.ThreadId, thread } };
                Assert.Equal(session.Messages.Cast<LogMessage>().Count(message => message.ThreadId == thread.ThreadId), grid.RecordCount);
                Assert.NotEqual(0, grid.RecordCount);

                // Of those, two markers that no message carries keep none.
                view.MarkerFilter = new List<Marker> { new Marker("red"), new Marker("blue") };
                Assert.Equal(0, grid.RecordCount);
            }
        }

        [Fact]
        public void TheSearchBoxStaysInUseWhenTheToolbarIsLaidOutAgain()
        {
            Session session = m_Fixture.ReadSession();

            using (UISessionView window = new UISessionView((IAnalystRepository)m_Fixture.Repository, session, m_Fixture.SessionAddIns(session), null))
            {
                window.Show();
                Application.DoEvents();
                UILogMessages view = (UILogMessages)window.Controls.Find("logMessages", true).Single();
                TextBox searchBox = SearchBoxes(view).First();

                // Showing the filter editor checks its command, and the toolbars are laid out again; the items they
                // replace are disposed, and the search box goes on in use.
                view.ShowFilterEditor = !view.ShowFilterEditor;
                Assert.Contains(searchBox, SearchBoxes(view));
                Assert.False(searchBox.IsDisposed);
                string caption = session.Messages.Cast<LogMessage>().First(message => !string.IsNullOrEmpty(message.Caption)).Caption;
                Assert.True(view.Find(caption));
            }
        }

        private static IEnumerable<TextBox> SearchBoxes(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(child => SearchBoxes(child).Concat(
                (child as ToolStrip)?.Items.OfType<ToolStripControlHost>().Select(host => host.Control).OfType<TextBox>() ?? Enumerable.Empty<TextBox>()));
        }
    }
}
