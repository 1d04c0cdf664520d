/*
 * Each test gets a new temporary data folder, a server configuration whose storage points at that
 * folder, and a CentralRepository opened over a VistaDB file inside it. Views and tree nodes are
 * set up with the context and the repository, and their controls are driven by name. The test then
 * reads the repository settings, the mailbox or the configuration back to check what was saved.
 * Dispose closes the repository, clears the connection pool and deletes the folder. Modal dialogs
 * are answered from Application.Idle, through Dialogs.Answer or FillUserDialog, and
 * RecordingService records the Stop and Start calls that the storage view makes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using Garvatec.Data;
using Garvatec.Server.Admin.Controls;
using Garvatec.Server.Admin.TreeNodes;
using Garvatec.Server.Admin.Views;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;
using Xunit;
using UserProfile = Garvatec.Server.Data.Entity.UserProfile;

namespace Garvatec.Server.Admin.Tests
{
    /// <summary>
    /// The nodes and views that work on a mounted repository, over a new repository in a temporary
    /// data folder.
    /// </summary>
    public class RepositoryViewsTests : IDisposable
    {
        /// <summary>
        /// This folder is unique to each test instance and holds the configuration file and the
        /// repository.
        /// </summary>
        private readonly string m_DataPath;
        private readonly ServerContext m_Context;
        private readonly CentralRepository m_Repository;
        /// <summary>
        /// These settings are kept so that Dispose can build the same connection string to clear
        /// the pool.
        /// </summary>
        private readonly VistaDBDatabaseProviderSettings m_Settings;

        public RepositoryViewsTests()
        {
            // A new Guid in the folder name keeps test runs from sharing data.
            m_DataPath = Path.Combine(Path.GetTempPath(), "AdminRepositoryTest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_DataPath);
            // The configuration is saved first and then read into the context from disk, so the
            // context sees the storage path as stored.
            ServerConfiguration configuration = new ServerConfiguration(Path.Combine(m_DataPath, "Server.config"));
            configuration.ServerStorage.DataPath = m_DataPath;
            configuration.Save();
            m_Context = new ServerContext(true, new ServerConfiguration(Path.Combine(m_DataPath, "Server.config")));

            // The server context mounts its repository only behind the licence check, so the
            // repository is opened here the way the context opens it.
            m_Settings = new VistaDBDatabaseProviderSettings { DatabaseFileNamePath = Path.Combine(m_DataPath, "Repository", "repository.vdb4"), MultiUserMode = true };
            m_Repository = new CentralRepository(m_Context, "http://localhost/", m_Settings, Path.Combine(m_DataPath, "Repository"));
            // The repository is opened here, before any test uses it.
            m_Repository.Open(true, null);
        }

        public void Dispose()
        {
            // The repository is closed first, and then the pool is cleared so that no pooled
            // connection keeps the database file open while the folder is deleted.
            m_Repository.Dispose();
            VistaDB.Provider.VistaDBConnection.ClearPool(new VistaDB.Provider.VistaDBConnection("Data Source=" + m_Settings.DatabaseFileNamePath));
            // The true argument deletes the folder with everything in it.
            Directory.Delete(m_DataPath, true);
        }

        [Fact]
        public void TheStorageViewShowsAndSavesTheRetentionSettings()
        {
            using (RepositoryStorageView view = new RepositoryStorageView())
            {
                view.Initialize(m_Context, m_Repository, null);
                // The view shows the stored maximum age as text, so the expected value is the
                // repository's own setting turned to a string.
                Assert.Equal(m_Repository.GetRepositorySettings().MaximumAgeDays.ToString(), Find<Control>(view, "txtHubMaxDays").Text);
                // The view shows the data folder from the configuration, not the repository
                // subfolder below it.
                Assert.Equal(m_DataPath, Find<Control>(view, "txtRepositoryDirectory").Text);

                Find<Control>(view, "txtHubMaxDays").Text = "90";
                Find<Control>(view, "txtHubMinDays").Text = "7";
                // The save button writes both ages to the repository, and they are read back
                // below.
                Find<Button>(view, "btnHubRetentionSave").PerformClick();
            }

            CentralRepositorySettings saved = m_Repository.GetRepositorySettings();
            Assert.Equal(90, saved.MaximumAgeDays);
            Assert.Equal(7, saved.MinimumAgeDays);
        }

        [Fact]
        public void TheStorageViewRunsTheServiceAgainWhenTheRepositoryStaysWhereItIs()
        {
            // A folder can't be made below a file, so the first path fails the check; the second is
            // fine, but the relocation is cancelled.
            string file = Path.Combine(m_DataPath, "file");
            File.WriteAllText(file, string.Empty);
            // Each case gets a new service and a new caption list, so the calls and captions of
            // one case are not mixed with the other.
            foreach (var change in new[] { new { Path = Path.Combine(file, "Repository"), Caption = "Unable to Move Repository" }, new { Path = Path.Combine(m_DataPath, "Moved"), Caption = "Relocate Files" } })
            {
                RecordingService service = new RecordingService();
                List<string> captions = new List<string>();
                using (RepositoryStorageView view = new RepositoryStorageView())
                {
                    view.Initialize(m_Context, m_Repository, service);
                    // The path dialog gets the case's path and is accepted; any other dialog that
                    // shows, the error or the relocation prompt, is cancelled.
                    Dialogs.Answer(Find<Button>(view, "btnRepositoryDirChange").PerformClick, dialog =>
                    {
                        captions.Add(dialog.Text);
                        if (dialog is DataPathSelectDialog)
                        {
                            Find<DataPathSelector>(dialog, "dataPathSelector").DataPath = change.Path;
                            dialog.DialogResult = DialogResult.OK;
                        }
                        else
                        {
                            dialog.DialogResult = DialogResult.Cancel;
                        }
                    });
                }

                // In both cases the path dialog comes first and the dialog the case expects comes
                // second, with no other dialog.
                Assert.Equal(new[] { "Select Repository Path", change.Caption }, captions);
                // The view stops the service before it changes the path and starts it again
                // afterwards, both when the check fails and when the move is cancelled.
                Assert.Equal(new[] { "Stop", "Start" }, service.Calls);
                Assert.Equal(ServiceControllerStatus.Running, service.Status);
                // Neither case changes the data path in the configuration.
                Assert.Equal(m_DataPath, m_Context.Configuration.ServerStorage.DataPath);
            }
        }

        [Fact]
        public void TheMailboxViewSavesTheMailboxAndShowsItAgain()
        {
            using (RepositoryMailboxMonitoringView view = new RepositoryMailboxMonitoringView())
            {
                view.Initialize(m_Repository);
                // A new repository starts with mailbox monitoring turned off.
                Assert.True(Find<CheckBox>(view, "optMailboxMonitoringDisable").Checked);

                // Both check boxes are set, so the enable and disable options agree when the view
                // saves.
                Find<CheckBox>(view, "optMailboxMonitoringDisable").Checked = false;
                Find<CheckBox>(view, "optMailboxMonitoringEnable").Checked = true;
                Find<Control>(view, "txtMailboxServer").Text = "pop.example.test";
                Find<Control>(view, "txtMailboxPort").Text = "1110";
                Find<Control>(view, "txtMailboxUserName").Text = "sessions";
                Find<Control>(view, "txtMailboxPassword").Text = "secret";
                // The password and its confirmation match, so the change is accepted.
                Find<Control>(view, "txtMailboxConfirmPassword").Text = "secret";
                Find<Button>(view, "btnMailboxChange").PerformClick();
            }

            // A second view reads the mailbox from the repository, so it shows only what was
            // saved.
            using (RepositoryMailboxMonitoringView view = new RepositoryMailboxMonitoringView())
            {
                view.Initialize(m_Repository);
                Assert.True(Find<CheckBox>(view, "optMailboxMonitoringEnable").Checked);
                Assert.Equal("pop.example.test", Find<Control>(view, "txtMailboxServer").Text);
                Assert.Equal("1110", Find<Control>(view, "txtMailboxPort").Text);
                Assert.Equal("sessions", Find<Control>(view, "txtMailboxUserName").Text);

                // A cleared port is saved as none, so the mailbox is read on its default port again.
                Find<Control>(view, "txtMailboxPort").Text = string.Empty;
                Find<Button>(view, "btnMailboxChange").PerformClick();
            }

            // The cleared port box is stored as 0.
            Assert.Equal(0, m_Repository.AddOrGetMailbox().Port);
        }

        [Fact]
        public void TheRepositoryViewOffersNoPasswordChangeBeforeAPasswordIsTyped()
        {
            using (RepositoryView view = new RepositoryView())
            {
                view.Initialize(m_Context, m_Repository);
                // No password has been typed, so the change button starts disabled.
                Assert.False(Find<Button>(view, "btnChangePassword").Enabled);
            }
        }

        [Fact]
        public void TheServerNodeHoldsTheLiveSessionsMailAndAddInNodesWithTheirViews()
        {
            // TestContainer gives the node a tree to sit in and keeps the view that was last
            // displayed.
            using (TestContainer container = new TestContainer())
            {
                ServerTreeNode serverNode = new ServerTreeNode(container, m_Context, m_Repository, null, null);
                container.Tree.Nodes.Add(serverNode);
                // The node is added to the tree before Register is called.
                serverNode.Register();

                // The child nodes come in this order, so the indexes used below stand for these
                // three nodes.
                Assert.Equal(new[] { "Live Sessions", "Mail", "Add Ins" }, serverNode.Nodes.Cast<TreeNode>().Select(node => node.Text));
                Assert.IsType<ServerView>(serverNode.OpenView());
                Assert.IsType<LiveSessionsView>(((UITreeNode)serverNode.Nodes[0]).OpenView());
                Assert.IsType<MailServerView>(((UITreeNode)serverNode.Nodes[1]).OpenView());
                AddInsView addInsView = Assert.IsType<AddInsView>(((UITreeNode)serverNode.Nodes[2]).OpenView());
                // Opening a node's view also makes the container display it, so the add-ins view,
                // opened last, is the one displayed.
                Assert.Same(addInsView, container.DisplayedView);
                Assert.Equal("Add Ins", addInsView.Text);
            }
        }

        [Fact]
        public void TheUsersViewListsTheUsersAndAddsOneThroughTheUserDialog()
        {
            using (UserManager manager = new UserManager())
            {
                manager.Initialize(m_Repository);
                GridControl grid = Find<GridControl>(manager, "usersGrid");
                // The grid's data source is a list of user profiles, and its count before the add
                // is the base for the check below.
                int listed = ((List<UserProfile>)grid.DataSource).Count;

                // AddUser shows a modal dialog, so the dialog is filled in from the Idle event
                // that its message loop raises.
                Application.Idle += FillUserDialog;
                try
                {
                    manager.AddUser();
                }
                finally
                {
                    // The handler is also removed here in case it never ran.
                    Application.Idle -= FillUserDialog;
                }

                // The grid's data source is read again after the add, so it must be a list that
                // contains the new user.
                List<UserProfile> users = (List<UserProfile>)grid.DataSource;
                Assert.Equal(listed + 1, users.Count);
                // Single fails if the user was not added or was added twice.
                UserProfile added = users.Single(user => user.UserName == "jane");
                Assert.Equal("Jane Doe", added.UserCaption);
                Assert.Equal("jane@example.test", added.EmailAddress);
            }
        }

        /// <summary>
        /// Fills in and accepts the user dialog once it shows.
        /// </summary>
        private static void FillUserDialog(object sender, EventArgs e)
        {
            // Idle can be raised before the dialog exists or is visible, and in that case the
            // handler waits for a later Idle event.
            UserProfileEditorDialog dialog = Application.OpenForms.OfType<UserProfileEditorDialog>().FirstOrDefault();
            if ((dialog == null) || !dialog.Visible)
            {
                return;
            }

            // The handler removes itself before it fills in the dialog, so later Idle events,
            // including those raised while OK is handled, do not fill it in again.
            Application.Idle -= FillUserDialog;
            Find<Control>(dialog, "txtUserName").Text = "jane";
            Find<Control>(dialog, "txtCaption").Text = "Jane Doe";
            Find<Control>(dialog, "txtEmailAddress").Text = "jane@example.test";
            Find<Control>(dialog, "txtPassword").Text = "secret-password";
            Find<Control>(dialog, "txtConfirmPassword").Text = "secret-password";
            // Clicking OK closes the dialog, and AddUser then returns.
            Find<Button>(dialog, "btnOK").PerformClick();
        }

        /// <summary>
        /// A running service that keeps the calls made to it.
        /// </summary>
        private sealed class RecordingService : IServiceControl
        {
            /// <summary>
            /// The event accessors do nothing, so handlers are dropped and the events are never
            /// raised.
            /// </summary>
            public event EventHandler StatusChanged { add { } remove { } }

            public event EventHandler StatusChanging { add { } remove { } }

            public List<string> Calls { get; } = new List<string>();

            /// <summary>
            /// The service starts out running, and the storage view test expects it to be running
            /// again at the end.
            /// </summary>
            public ServiceControllerStatus Status { get; private set; } = ServiceControllerStatus.Running;

            public bool IsControllable
            {
                // The service always reports that it can be controlled.
                get { return true; }
            }

            public bool Start()
            {
                // Each call is recorded and the status is changed to match, so the test can check
                // both the order of the calls and the final state.
                Calls.Add("Start");
                Status = ServiceControllerStatus.Running;
                return true;
            }

            public bool Stop()
            {
                Calls.Add("Stop");
                Status = ServiceControllerStatus.Stopped;
                return true;
            }
        }

        /// <summary>
        /// Controls.Find with true searches every child control at any depth, and Assert.Single
        /// fails when a name matches no control or more than one.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            Control[] found = parent.Controls.Find(name, true);
            Assert.Single(found);
            return (T)found[0];
        }
    }
}
