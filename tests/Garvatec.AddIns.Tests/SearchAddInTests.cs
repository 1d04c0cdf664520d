using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Monitor.AddIn;

using Xunit;

namespace Garvatec.AddIns.Tests
{
    /// <summary>
    /// The search add-in's view of an open session, as the desktop loads it.
    /// </summary>
    public class SearchAddInTests : IDisposable
    {
        private readonly AddInHost m_Host = new AddInHost();

        public void Dispose()
        {
            m_Host.Dispose();
        }

        [Fact]
        public void SessionViewFindsTheOpenSessionsMessagesByTextInTheChosenPart()
        {
            ISession session = AddInManager.WrapSession(ProgramSession.Record());
            SessionAddInManager sessionAddIns = m_Host.Manager.GetRepositoryManager(null).GetSessionManager(session, null);
            ISessionView view = sessionAddIns.GetSessionViews().Single(extension => extension.Label == "Log Message Search").CreateView();
            view.Session = sessionAddIns.Session;

            using (Form window = AddInHost.Show((Control)view))
            {
                Assert.Equal(new[] { "Disk full", "Disk full" }, Search(view, "Disk", "All").Select(message => message.Caption));
                Assert.Equal(new[] { "Unable to save order 18" }, Search(view, "order 18", "Description").Select(message => message.Description));
                Assert.Empty(Search(view, "order 18", "Caption"));
            }
        }

        /// <summary>
        /// Searches as a user does: enters the text, picks the part of the messages, presses Search, and reads the
        /// messages the view lists.
        /// </summary>
        private static List<ILogMessage> Search(ISessionView view, string text, string part)
        {
            Control control = (Control)view;
            Janus.Windows.GridEX.GridEX grid = AddInHost.Find<Janus.Windows.GridEX.GridEX>(control, "logMessagesGrid");
            grid.DataSource = null;
            AddInHost.Find<Control>(control, "txtSearchCondition").Text = text;
            AddInHost.Find<Control>(control, "cboDataField").Text = part;
            AddInHost.Find<Button>(control, "btnSearch").PerformClick();

            AddInHost.WaitFor(() => grid.DataSource != null);
            return ((IEnumerable<ILogMessage>)grid.DataSource).ToList();
        }
    }
}
