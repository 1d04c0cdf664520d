/*
 * Drives the search add-in through the desktop's add-in host, as a user would: each test gets its
 * own host, and controls are found by name. One test records a program session and searches its
 * messages in the session view through SearchForm. The other configures the add-in against a
 * database server, runs its global command and reads the modal dialog's status bar.
 */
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
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets a fresh host, and Dispose
        /// shuts down its manager and server afterwards.
        /// </summary>
        private readonly AddInHost m_Host = new AddInHost();

        public void Dispose()
        {
            m_Host.Dispose();
        }

        [Fact]
        public void SessionViewFindsTheOpenSessionsMessagesByTextInTheChosenPart()
        {
            ISession session = m_Host.Record();
            SessionAddInManager sessionAddIns = m_Host.RepositoryAddIns.GetSessionManager(session, null);
            // Single throws unless exactly one session view has this label.
            ISessionView view = sessionAddIns.GetSessionViews().Single(extension => extension.Label == "Log Message Search").CreateView();
            view.Session = sessionAddIns.Session;

            using (Form window = AddInHost.Show((Control)view))
            {
                SearchForm search = new SearchForm((Control)view);
                // The recorded program logged "Disk full" twice, for orders 17 and 18. Searching
                // "Disk" in all parts gives both captions, "order 18" matches only the second
                // description, and no caption contains it.
                Assert.Equal(new[] { "Disk full", "Disk full" }, search.Run("Disk", "All").Select(message => message.Caption));
                Assert.Equal(new[] { "Unable to save order 18" }, search.Run("order 18", "Description").Select(message => message.Description));
                Assert.Empty(search.Run("order 18", "Caption"));
            }
        }

        [Fact]
        public void FindLogMessagesOpensTheSearchDialogWhichReportsAnUnreachableServer()
        {
            GlobalAddIn addIn = m_Host.Manager.GetLoadedAddIn(AddInHost.SearchAddIn);
            AddInConfiguration configuration = addIn.GetConfiguration();
            configuration.Load();
            configuration.Common = new Garvatec.AddIn.Search.CommonConfig { SqlServer = "127.0.0.1", Database = "LogSearch" };
            configuration.User = new Garvatec.AddIn.Search.UserConfig();
            addIn.UpdateConfiguration(configuration);

            GlobalCommandManager commands = m_Host.Manager.GlobalCommands;
            commands.UpdateCommands();
            GlobalCommand find = commands.Commands.Values.Single(command => command.Label == "Find Log Messages...");

            // The dialog is modal: the timer searches in it and closes it once the search is over.
            string status = null;
            // The Windows Forms timer ticks on this thread while the modal loop inside Process
            // runs, so the handler can work the dialog before Process returns.
            using (Timer timer = new Timer { Interval = 200, Enabled = true })
            {
                timer.Tick += (sender, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Name == "LogMessageSearchDialog");
                    if ((dialog == null) || (dialog.Visible == false))
                    {
                        return;
                    }

                    Control text = AddInHost.Find<Control>(dialog, "txtSearchCondition");
                    // The text is empty only on the first tick after the dialog shows, so the
                    // search starts once; later ticks only poll the status.
                    if (text.Text.Length == 0)
                    {
                        text.Text = "Disk";
                        AddInHost.Find<Button>(dialog, "btnSearch").PerformClick();
                    }

                    status = AddInHost.Find<Janus.Windows.UI.StatusBar.UIStatusBar>(dialog, "statusBar").Panels["Status"].Text;
                    // Process returns only once the dialog closes here, and status keeps the last
                    // text read, which the assert checks.
                    if (status.StartsWith("Unable"))
                    {
                        dialog.Close();
                    }
                };
                commands.Process(find);
            }

            Assert.Equal("Unable to complete search.  Check that the query is valid.", status);
        }

        /// <summary>
        /// Searches as a user does: enters the text, picks the part of the messages, presses Search, and reads the
        /// messages the view lists.
        /// </summary>
        private sealed class SearchForm
        {
            private readonly Janus.Windows.GridEX.GridEX m_Results;
            private readonly Control m_Text;
            private readonly Control m_Part;
            private readonly Button m_Search;

            public SearchForm(Control view)
            {
                m_Results = AddInHost.Find<Janus.Windows.GridEX.GridEX>(view, "logMessagesGrid");
                m_Text = AddInHost.Find<Control>(view, "txtSearchCondition");
                m_Part = AddInHost.Find<Control>(view, "cboDataField");
                m_Search = AddInHost.Find<Button>(view, "btnSearch");
            }

            public List<ILogMessage> Run(string text, string part)
            {
                // Clearing the data source first lets the wait below tell this search's result
                // from the previous one; without it, a second Run would return the old list at
                // once.
                m_Results.DataSource = null;
                m_Text.Text = text;
                m_Part.Text = part;
                m_Search.PerformClick();

                // WaitFor throws a TimeoutException after 30 seconds.
                AddInHost.WaitFor(() => m_Results.DataSource != null);
                return ((IEnumerable<ILogMessage>)m_Results.DataSource).ToList();
            }
        }
    }
}
