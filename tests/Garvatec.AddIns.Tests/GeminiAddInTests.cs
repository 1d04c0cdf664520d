/*
 * Each test drives the Gemini add-in through an AddInHost, a fresh one per test because xUnit
 * builds a new instance for every test and calls Dispose after it. A test configures the add-in
 * with a server address, a password, a flag that switches automatic analysis on or off, and a
 * product-to-project mapping. It then records a session and passes it to the repository's only
 * session analyzer, or to a user command or dialog. Afterwards it reads the issues of project 1
 * back from the server with a new ServiceManager and checks their custom fields, read through
 * Field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Garvatec.AddIn.SolvaLix;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.AddIn;
using GeminiServer;
using Solvalix.Gemini.Api;
using Solvalix.Gemini.Commons.Dto;
using Solvalix.Gemini.Commons.Entity;

using Xunit;

namespace Garvatec.AddIns.Tests
{
    /// <summary>
    /// The Gemini add-in as the desktop loads it, against the Gemini stand-in server.
    /// </summary>
    public class GeminiAddInTests : IDisposable
    {
        /// <summary>The sample project "APP", its component "Core" and its template.</summary>
        private const int ProjectId = 1;
        private const int ComponentId = 1;
        private const int TemplateId = 1;
        /// <summary>The sample resolution "Won't Fix" of that template.</summary>
        private const int WontFixResolutionId = 3;

        /// <summary>
        /// The host owns the server, the store and the loaded add-ins, so every test starts from
        /// the sample data alone.
        /// </summary>
        private readonly AddInHost m_Host = new AddInHost();

        public void Dispose()
        {
            m_Host.Dispose();
        }

        [Fact]
        public void ConfigurationTestConnectsWithTheAccountAndRefusesWhatCannotConnect()
        {
            // Password credentials for the admin must give a manager whose WhoAmI reports that
            // same user, which shows the call really authenticated.
            ServiceManager manager = AddInController.GetServiceManager(m_Host.GeminiUrl, CredentialsType.Password, SampleData.AdminUser, SampleData.AdminPassword);
            Assert.Equal(SampleData.AdminUser, manager.User.WhoAmI().Entity.Username);
            // The API key path is only required not to throw; its manager is discarded.
            AddInController.GetServiceManager(m_Host.GeminiUrl, CredentialsType.ApiKey, SampleData.AdminUser, SampleData.AdminApiKey);

            // A wrong password and an address nobody answers on both surface as
            // ApplicationException, so callers see one exception type for any failed connection.
            Assert.Throws<ApplicationException>(() => AddInController.GetServiceManager(m_Host.GeminiUrl, CredentialsType.Password, SampleData.AdminUser, "wrong-password"));
            Assert.Throws<ApplicationException>(() => AddInController.GetServiceManager(UnreachableUrl(), CredentialsType.Password, SampleData.AdminUser, SampleData.AdminPassword));
            // A missing user name is expected to fail with a different exception type than a
            // failed connection.
            Assert.Throws<InvalidOperationException>(() => AddInController.GetServiceManager(m_Host.GeminiUrl, CredentialsType.Password, null, SampleData.AdminPassword));
        }

        [Fact]
        public void SessionAnalysisFilesEachErrorOnceAndALaterSessionUpdatesTheSameIssue()
        {
            // The add-in's fields already exist in the template here, so the filed issues carry
            // them from the first filing.
            DefineFieldsInProjectTemplate();
            // The third argument switches automatic analysis on; the test at 170 passes false to
            // switch it off.
            m_Host.ConfigureGemini(m_Host.GeminiUrl, SampleData.AdminPassword, true, MappingFor(ProgramSession.Product));
            SessionAnalyzerExtension analyzer = m_Host.RepositoryAddIns.GetSessionAnalyzers().Single();

            // Each recorded session holds one critical "Database lost" and two "Disk full" errors,
            // as the counts below show.
            ISession first = m_Host.Record();
            analyzer.Process(first);

            List<IssueDto> issues = FiledIssues();
            // The errors are grouped per distinct error: the two "Disk full" messages share one
            // issue, so there are two issues, not three.
            Assert.Equal(2, issues.Count);
            Assert.Single(issues, issue => issue.Entity.Title.StartsWith("CRITICAL") && issue.Entity.Title.Contains("Database lost"));
            IssueDto diskFull = issues.Single(issue => issue.Entity.Title.StartsWith("ERROR") && issue.Entity.Title.Contains("Disk full"));
            // The component comes from the mapping built by MappingFor.
            Assert.Equal(ComponentId, diskFull.Entity.Components.Single());
            Assert.Equal("true", Field(diskFull, AddInController.GarvatecTagField));
            // The fingerprint stored on the issue is the one ErrorInfo computes from the message,
            // and it is how a later session finds this issue again.
            Assert.Equal(new ErrorInfo(first.Messages.First(message => message.Caption == "Disk full")).Fingerprint, Field(diskFull, AddInController.FingerprintField));
            // The field may carry spacing around the id, so it is trimmed before comparing; with
            // one session it holds exactly that session's id.
            Assert.Equal(first.Id.ToString(), Field(diskFull, AddInController.SessionIdsField).Trim());
            // Error count 2 is the two "Disk full" messages in the first session; session count 1
            // is that session.
            Assert.Equal("2", Field(diskFull, AddInController.ErrorCountField));
            Assert.Equal("1", Field(diskFull, AddInController.SessionCountField));
            Assert.Equal(first.Summary.ApplicationVersion.ToString(), Field(diskFull, AddInController.TopVersionField));

            ISession second = m_Host.Record();
            analyzer.Process(second);

            issues = FiledIssues();
            Assert.Equal(2, issues.Count);
            // The issue is looked up by its old Id, so the second session updated the existing
            // issue rather than filing a new one.
            diskFull = issues.Single(issue => issue.Id == diskFull.Id);
            Assert.Equal("2", Field(diskFull, AddInController.SessionCountField));
            // Counts add up per session: 2 + 2 errors gives "4", and 1 + 1 sessions gives "2".
            Assert.Equal("4", Field(diskFull, AddInController.ErrorCountField));
            Assert.Contains(second.Id.ToString(), Field(diskFull, AddInController.SessionIdsField));
            Assert.Contains(first.Id.ToString(), Field(diskFull, AddInController.SessionIdsField));

            // The same session analysed again adds nothing.
            analyzer.Process(second);
            // The session id is already in the issue's list, so reprocessing it leaves the session
            // count at "2".
            Assert.Equal("2", Field(FiledIssues().Single(issue => issue.Id == diskFull.Id), AddInController.SessionCountField));
        }

        [Fact]
        public void AfterARestartTheAddInAddsItsFieldsToTheProjectAgainAndGoesOnFiling()
        {
            m_Host.ConfigureGemini(m_Host.GeminiUrl, SampleData.AdminPassword, true, MappingFor(ProgramSession.Product));
            // No fields are defined beforehand here, so this first run is what gives the template
            // the add-in's fields.
            m_Host.RepositoryAddIns.GetSessionAnalyzers().Single().Process(m_Host.Record());

            // The restarted add-in starts from the first field of each name, so it finds the error filed first and
            // updates it, clones its fields into the project's template again, and files the critical anew with them.
            m_Host.Manager.Dispose();
            using (AddInManager restarted = new AddInManager(GarvatecEnvironment.Analyst, RepositoryManager.User, null))
            {
                restarted.GetRepositoryManager(RepositoryManager.User).GetSessionAnalyzers().Single().Process(m_Host.Record());
            }

            // Three issues carry a fingerprint: the updated "Disk full" issue, the first critical
            // issue and the critical issue filed anew after the restart.
            Assert.Equal(3, FiledIssues().Count(issue => Field(issue, AddInController.FingerprintField) != null));
        }

        [Fact]
        public void AfterTheServerIsChangedInTheConfigurationSessionsAreFiledOnTheNewServer()
        {
            m_Host.ConfigureGemini(m_Host.GeminiUrl, SampleData.AdminPassword, true, MappingFor(ProgramSession.Product));
            SessionAnalyzerExtension analyzer = m_Host.RepositoryAddIns.GetSessionAnalyzers().Single();
            analyzer.Process(m_Host.Record());

            // The second store gets the same sample data, so project 1 exists on the new server as
            // well.
            GeminiStore otherStore = new GeminiStore();
            SampleData.Fill(otherStore);
            // UnreachableUrl is used only to get a port that is free to bind for the second
            // server.
            using (GeminiHttpServer other = new GeminiHttpServer(otherStore, new Uri(UnreachableUrl()).Port, false))
            {
                other.Start();
                m_Host.ConfigureGemini(other.Url, SampleData.AdminPassword, true, MappingFor(ProgramSession.Product));
                analyzer.Process(m_Host.Record());

                // Both errors are filed as new issues on the new server, because none of its
                // issues match them yet.
                Assert.Equal(2, otherStore.GetFilteredIssues(new IssuesFilter { Projects = ProjectId + "|" }).Count);
            }

            // Every issue on the first server still counts one session, so the second session went
            // only to the new server.
            Assert.All(FiledIssues(), issue => Assert.Equal("1", Field(issue, AddInController.SessionCountField)));
        }

        [Fact]
        public void IssuesResolvedAsTheIgnoredResolutionAreNotUpdatedByAnyAccount()
        {
            DefineFieldsInProjectTemplate();
            m_Host.ConfigureGemini(m_Host.GeminiUrl, SampleData.AdminPassword, true, MappingFor(ProgramSession.Product));
            SessionAnalyzerExtension analyzer = m_Host.RepositoryAddIns.GetSessionAnalyzers().Single();
            analyzer.Process(m_Host.Record());

            // The issues are resolved as "Won't Fix", the resolution the configuration says to ignore.
            ServiceManager manager = new ServiceManager(m_Host.GeminiUrl, SampleData.AdminUser, SampleData.AdminPassword, string.Empty, false);
            foreach (IssueDto issue in FiledIssues())
            {
                // Each issue is given the "Won't Fix" resolution directly on the server, outside
                // the add-in.
                issue.Entity.ResolutionId = WontFixResolutionId;
                manager.Item.Update(issue.Entity);
            }

            GlobalAddIn addIn = m_Host.Manager.GetLoadedAddIn(AddInHost.GeminiAddIn);
            AddInConfiguration configuration = addIn.GetConfiguration();
            // The configuration is loaded before it is changed, so the other settings stay as
            // configured and only the locked resolution differs.
            configuration.Load();
            ((CommonConfig)configuration.Common).LockedResolutionId = WontFixResolutionId;
            addIn.UpdateConfiguration(configuration);
            // With the issues in the locked resolution, this run must leave them alone.
            analyzer.Process(m_Host.Record());

            // An account that may not change issues leaves them alone as well, rather than being refused.
            configuration.SetUserCredentials(AddInController.ServerCredentialsKey, SampleData.ReaderUser, SampleData.ReaderPassword);
            addIn.UpdateConfiguration(configuration);
            analyzer.Process(m_Host.Record());

            // Still two issues, each with one session, so neither run under the locked resolution
            // updated or refiled anything.
            Assert.Equal(2, FiledIssues().Count);
            Assert.All(FiledIssues(), issue => Assert.Equal("1", Field(issue, AddInController.SessionCountField)));
        }

        [Fact]
        public void SessionWithoutMatchingMappingOrWithAnalysisOffIsFiledOnlyByTheUsersCommand()
        {
            SessionAnalyzerExtension analyzer = m_Host.RepositoryAddIns.GetSessionAnalyzers().Single();
            // The session is recorded before any configuration, and the same session is reused for
            // every attempt below.
            ISession session = m_Host.Record();

            // The mapping names another product, so this session's product matches nothing and it
            // is not filed.
            m_Host.ConfigureGemini(m_Host.GeminiUrl, SampleData.AdminPassword, true, MappingFor("Another Product"));
            analyzer.Process(session);

            // The mapping now matches, but automatic analysis is off, so again nothing is filed.
            m_Host.ConfigureGemini(m_Host.GeminiUrl, SampleData.AdminPassword, false, MappingFor(ProgramSession.Product));
            analyzer.Process(session);
            Assert.Empty(FiledIssues());

            // The command the user runs on selected sessions files them whatever the automatic setting.
            SessionCommandManager commands = m_Host.RepositoryAddIns.SessionCommands;
            ISessionSummary[] selection = { session.Summary };
            // The commands are refreshed for the selection before the command's Enabled state is
            // read.
            commands.UpdateCommands(selection);
            SessionCommand sendErrors = commands.Commands.Values.Single(command => command.Label == "Send Errors to Gemini");
            Assert.True(sendErrors.Enabled);
            commands.Process(sendErrors, selection);
            // The user's command files both errors although automatic analysis is off.
            Assert.Equal(2, FiledIssues().Count);
        }

        [Fact]
        public void SessionAnalysisFailsWhenTheServerRefusesOrCannotBeReached()
        {
            SessionAnalyzerExtension analyzer = m_Host.RepositoryAddIns.GetSessionAnalyzers().Single();
            ISession session = m_Host.Record();

            m_Host.ConfigureGemini(m_Host.GeminiUrl, "wrong-password", true, MappingFor(ProgramSession.Product));
            ApplicationException refused = Assert.Throws<ApplicationException>(() => analyzer.Process(session));
            // A refused login is reported with this exact message.
            Assert.Equal("Could not contact Gemini Server", refused.Message);

            m_Host.ConfigureGemini(UnreachableUrl(), SampleData.AdminPassword, true, MappingFor(ProgramSession.Product));
            Assert.Throws<ApplicationException>(() => analyzer.Process(session));

            // Neither failed attempt filed anything.
            Assert.Empty(FiledIssues());
        }

        [Fact]
        public void SessionMappedToAProjectTheServerDoesNotHaveIsRefused()
        {
            SessionAnalyzerExtension analyzer = m_Host.RepositoryAddIns.GetSessionAnalyzers().Single();
            ISession session = m_Host.Record();

            // Project 99 is not in the sample data, so the server's refusal reaches the caller as
            // a RestException that names the id.
            m_Host.ConfigureGemini(m_Host.GeminiUrl, SampleData.AdminPassword, true, new Mapping { Product = ProgramSession.Product, ProjectId = 99 });
            RestException refused = Assert.Throws<RestException>(() => analyzer.Process(session));
            Assert.Contains("99", refused.Message);
            Assert.Empty(FiledIssues());
        }

        [Fact]
        public void SummaryViewListsTheIssuesOfTheSessionsInView()
        {
            m_Host.ConfigureGemini(m_Host.GeminiUrl, SampleData.AdminPassword, true, MappingFor(ProgramSession.Product));
            RepositoryAddInManager repositoryAddIns = m_Host.RepositoryAddIns;
            ISession session = m_Host.Record();
            repositoryAddIns.GetSessionAnalyzers().Single().Process(session);

            SessionSummaryViewExtension extension = repositoryAddIns.GetSessionSummaryViews().Single(view => view.Label == "Gemini Issue List");
            // The desktop hands its views the bar manager their context menus join.
            ISessionSummaryView summaryView = extension.CreateView(new DevExpress.XtraBars.BarManager());
            using (Form window = AddInHost.Show((Control)summaryView))
            {
                // The view loads its issues only once it gets the sessions, so the grid is polled
                // until it holds the two filed issues.
                summaryView.SessionSummaries = ((IRepository)RepositoryManager.User).Sessions;

                Janus.Windows.GridEX.GridEX grid = AddInHost.Find<Janus.Windows.GridEX.GridEX>((Control)summaryView, "issueListGridView");
                AddInHost.WaitFor(() => (grid.DataSource is System.Collections.IList) && (((System.Collections.IList)grid.DataSource).Count == 2));
            }
        }

        [Fact]
        public void RepositoryViewListsTheFiledIssuesWithTheirKeysOnItsOwnThread()
        {
            m_Host.ConfigureGemini(m_Host.GeminiUrl, SampleData.AdminPassword, true, MappingFor(ProgramSession.Product));
            RepositoryAddInManager repositoryAddIns = m_Host.RepositoryAddIns;
            repositoryAddIns.GetSessionAnalyzers().Single().Process(m_Host.Record());

            IRepositorySummaryView view = repositoryAddIns.GetRepositorySummaryViews().Single(extension => extension.Label == "Gemini").CreateView();
            Janus.Windows.GridEX.GridEX grid = AddInHost.Find<Janus.Windows.GridEX.GridEX>((Control)view, "issueListGridView");
            // The desktop places the view only after creating it; the search's results wait for the view's thread.
            System.Threading.Thread.Sleep(1000);
            Assert.Null(grid.DataSource);
            using (Form window = AddInHost.Show((Control)view))
            {
                AddInHost.WaitFor(() => grid.RowCount == 2);
                // Each row's project and id, joined by "-", must match an issue's IssueKey, and
                // the sorted lists must be equal.
                Assert.Equal(FiledIssues().Select(issue => issue.IssueKey).OrderBy(key => key), grid.GetRows().Select(row => row.Cells["Project"].Text + "-" + row.Cells["IssueId"].Text).OrderBy(key => key));
                // The view opens an issue from a click on its id, which the grid reports for link columns only.
                Assert.Equal(Janus.Windows.GridEX.ColumnType.Link, grid.RootTable.Columns["IssueId"].ColumnType);
            }
        }

        [Fact]
        public void CreateNewIssueWithComponentEmptyFilesTheMessageWithoutAComponent()
        {
            // Automatic analysis is off and the mapping has no component, so only the dialog files
            // the message.
            m_Host.ConfigureGemini(m_Host.GeminiUrl, SampleData.AdminPassword, false, new Mapping { Product = ProgramSession.Product, ProjectId = ProjectId, PriorityId = 1, SeverityId = 1 });
            ISession session = m_Host.Record();
            LogMessageCommandManager commands = m_Host.RepositoryAddIns.GetSessionManager(session, null).LogMessageCommands;
            ILogMessage[] selection = { session.Messages.First(message => message.Caption == "Disk full") };
            commands.UpdateCommands(selection);

            // The dialog opens on the mapping's project with Component empty; OK files the message and a message box
            // tells how that went. A refused filing leaves the dialog open, so it is cancelled then. OK is clicked
            // after the tick, as the timer does not tick again inside its own handler.
            string report = null;
            // The flag lets OK be clicked once only, on the first tick where it is enabled.
            bool submitted = false;
            // A Windows Forms timer ticks through the message loop, which keeps running while
            // Process shows the modal dialog, so the handler can drive that dialog.
            using (Timer timer = new Timer { Interval = 100, Enabled = true })
            {
                timer.Tick += (sender, e) =>
                {
                    Form[] forms = Application.OpenForms.Cast<Form>().Where(form => form.Visible).ToArray();
                    Form box = forms.FirstOrDefault(form => form.GetType().Name == "MessageBoxForm");
                    Form dialog = forms.FirstOrDefault(form => form.Name == "AddDefectDialog");
                    // A message box is answered first: its title is the report, and closing it
                    // lets the dialog go on.
                    if (box != null)
                    {
                        report = box.Text;
                        box.Close();
                    }
                    else if ((dialog != null) && (report != null))
                    {
                        // Setting DialogResult on the modal dialog ends it, so Process returns.
                        dialog.DialogResult = DialogResult.Cancel;
                    }
                    else if ((dialog != null) && !submitted && AddInHost.Find<Button>(dialog, "btnOk").Enabled)
                    {
                        submitted = true;
                        dialog.BeginInvoke((MethodInvoker)AddInHost.Find<Button>(dialog, "btnOk").PerformClick);
                    }
                };
                // Process blocks until the dialog closes, and all clicks come from the timer
                // above.
                commands.Process(commands.Commands.Values.Single(command => command.Label == "Create New Issue..."), selection);
            }

            // The report is the message box's title.
            Assert.Equal("Issue Submitted to Gemini", report);
            Assert.Empty(FiledIssues().Single().Entity.Components);
        }

        [Fact]
        public void CreateNewIssueOnAFiledErrorUpdatesItWithTheChosenPrioritySeverityAndComponent()
        {
            DefineFieldsInProjectTemplate();
            // The automatic run first files "Disk full" without a component, and the dialog then
            // has to change that issue.
            m_Host.ConfigureGemini(m_Host.GeminiUrl, SampleData.AdminPassword, true, new Mapping { Product = ProgramSession.Product, ProjectId = ProjectId, PriorityId = 1, SeverityId = 1 });
            ISession session = m_Host.Record();
            m_Host.RepositoryAddIns.GetSessionAnalyzers().Single().Process(session);
            LogMessageCommandManager commands = m_Host.RepositoryAddIns.GetSessionManager(session, null).LogMessageCommands;
            ILogMessage[] selection = { session.Messages.First(message => message.Caption == "Disk full") };
            commands.UpdateCommands(selection);

            // The dialog opens the issue filed for the message, filed without a component; once the project's lists
            // are in, the user picks another priority and severity and a component, and presses OK.
            string report = null;
            bool chosen = false;
            bool submitted = false;
            using (Timer timer = new Timer { Interval = 100, Enabled = true })
            {
                timer.Tick += (sender, e) =>
                {
                    Form[] forms = Application.OpenForms.Cast<Form>().Where(form => form.Visible).ToArray();
                    Form box = forms.FirstOrDefault(form => form.GetType().Name == "MessageBoxForm");
                    Form dialog = forms.FirstOrDefault(form => form.Name == "AddDefectDialog");
                    if (box != null)
                    {
                        report = box.Text;
                        box.Close();
                    }
                    else if ((dialog != null) && (report != null))
                    {
                        dialog.DialogResult = DialogResult.Cancel;
                    }
                    else if ((dialog != null) && !chosen && dialog.Text.StartsWith("Edit Issue") && (AddInHost.Find<ComboBox>(dialog, "cboSeverity").Items.Count > 0))
                    {
                        chosen = true;
                        AddInHost.Find<DevExpress.XtraEditors.LookUpEdit>(dialog, "cboComponent").EditValue = ComponentId;
                        AddInHost.Find<DevExpress.XtraEditors.LookUpEdit>(dialog, "cboPriority").EditValue = 3;
                        // Priority 3 and severity 2 differ from the mapping's 1 and 1, so the
                        // asserts below show the dialog's choice took effect.
                        AddInHost.Find<DevExpress.XtraEditors.LookUpEdit>(dialog, "cboSeverity").EditValue = 2;
                    }
                    else if ((dialog != null) && chosen && !submitted && AddInHost.Find<Button>(dialog, "btnOk").Enabled)
                    {
                        submitted = true;
                        dialog.BeginInvoke((MethodInvoker)AddInHost.Find<Button>(dialog, "btnOk").PerformClick);
                    }
                };
                commands.Process(commands.Commands.Values.Single(command => command.Label == "Create New Issue..."), selection);
            }

            Assert.Equal("Issue Submitted to Gemini", report);
            // The issue keeps its place as the "Disk full" issue, now carrying the dialog's
            // priority, severity and component.
            IssueDto diskFull = FiledIssues().Single(issue => issue.Entity.Title.Contains("Disk full"));
            Assert.Equal(3, diskFull.Entity.PriorityId);
            Assert.Equal(2, diskFull.Entity.SeverityId);
            Assert.Equal(ComponentId, diskFull.Entity.Components.Single());
        }

        /// <summary>
        /// Gives the project's template the add-in's fields, as the add-in's first issue in the project does.
        /// </summary>
        private void DefineFieldsInProjectTemplate()
        {
            // These are the six fields the add-in writes; all are created active on the template
            // of project 1.
            foreach (string name in new[] { AddInController.GarvatecTagField, AddInController.SessionIdsField, AddInController.FingerprintField, AddInController.TopVersionField, AddInController.ErrorCountField, AddInController.SessionCountField })
            {
                m_Host.Store.CreateCustomField(new CustomField { Name = name, Active = true, Type = "T", TemplateId = TemplateId });
            }
        }

        private static Mapping MappingFor(string product)
        {
            // The mapping ties a product to project 1 and component 1, with no priority or
            // severity.
            return new Mapping { Product = product, ProjectId = ProjectId, ComponentId = ComponentId };
        }

        private List<IssueDto> FiledIssues()
        {
            // A new admin manager on each call reads the server's current state, apart from
            // whatever the add-in holds.
            ServiceManager manager = new ServiceManager(m_Host.GeminiUrl, SampleData.AdminUser, SampleData.AdminPassword, string.Empty, false);
            // The filter string is the project id followed by "|", which is "1|" for project 1.
            return manager.Item.GetFilteredItems(new IssuesFilter { Projects = ProjectId + "|" });
        }

        private static string Field(IssueDto issue, string name)
        {
            CustomFieldDataDto field = issue.CustomFields[name];
            // A null field object gives null, so tests can count issues that lack a field.
            return (field == null) ? null : field.Entity.Data;
        }

        /// <summary>
        /// The address of a port nothing listens on.
        /// </summary>
        private static string UnreachableUrl()
        {
            // Port 0 lets the system choose a free port on the loopback address.
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            // Stopping the listener frees the port again, so requests sent to the returned address
            // find no listener.
            probe.Stop();
            return "http://127.0.0.1:" + port;
        }
    }
}
