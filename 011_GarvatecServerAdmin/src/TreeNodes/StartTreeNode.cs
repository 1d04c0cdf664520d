/*
 * Builds the root "Start" node of the admin browse tree and brings the server to a state it can be
 * administered in. Initialize creates the server context and the service and web site controllers,
 * runs the initial configuration or SQL migration wizard when the configuration calls for it, then
 * starts LoadRepository. LoadRepository mounts the repository on a background task.
 * RepositoryLoadTaskComplete then hands off either to DisplayRepository, which adds the Server and
 * Repository child nodes, or to DisplayRepositoryRepair. Both hand-offs re-post themselves to the
 * UI thread. m_Repository is written on the worker task and read later by OnOpenView and
 * DisplayRepository.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

using Garvatec.Server.Admin.Controllers;
using Garvatec.Server.Admin.Views;
using Garvatec.Server.Admin.Wizards;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;

using DevExpress.XtraEditors;
using Garvatec.Monitor;

namespace Garvatec.Server.Admin.TreeNodes
{
    /// <summary>
    /// The browse node for the configured server installation.  Provides general access
    /// to server configuration and data structures.  This node is a general container of
    /// specific types of data and configuration.
    /// </summary>
    public class StartTreeNode : UITreeNode
    {
        /// <summary>
        /// Null until Initialize builds it. It is rebuilt after either wizard runs so later checks
        /// read the configuration the wizard wrote.
        /// </summary>
        private ServerContext m_Context;
        /// <summary>
        /// Assigned by AsyncLoadRepository on the worker task. It stays null if mounting fails,
        /// which OnOpenView passes to the dashboard as RepositoryMounted false.
        /// </summary>
        private CentralRepository m_Repository;
        /// <summary>
        /// A WindowsService on Win32NT platforms, a MonoService otherwise. It stays null if
        /// construction threw.
        /// </summary>
        private IServiceControl m_ServiceController;
        private WebSite m_WebSiteController;
        /// <summary>
        /// Set only when the main view opens, so DisplayRepository can update the dashboard's
        /// mounted flag if the view was opened before loading finished.
        /// </summary>
        private StartDashboardView m_StartView;

        /// <summary>
        /// Only sets the label and image; the context and controllers come from a later call to
        /// Initialize.
        /// </summary>
        public StartTreeNode(IUIContainer container)
            : base(container, false)
        {
            //update title and images to reflect our state
            Display();
        }

        /// <summary>
        /// Null before Initialize, or if building the context threw.
        /// </summary>
        public ServerContext Context
        {
            get { return m_Context; }
        }

        public IServiceControl ServiceController
        {
            get { return m_ServiceController; }
        }

        ///<summary>
        /// Initialize me with the server context
        ///</summary>
        public void Initialize()
        {
            // A failure here is reported rather than rethrown; the null check below then ends
            // initialization early.
            try
            {
                m_Context = new ServerContext(true);
            }
            catch (Exception ex)
            {
                Log.ReportException(0, ex, null, "Loupe.Server Admin", true, true);
            }

            if (m_Context == null)
            {
                return;
            }

            try
            {
                //init our service controller
                m_ServiceController = (Environment.OSVersion.Platform == PlatformID.Win32NT) ? (IServiceControl)new WindowsService("garvatecteamservice") : new MonoService();
            }
            catch (Exception ex)
            {
                Log.ReportException(0, ex, null, "Loupe.Server Admin", true, true);
            }

            try
            {
                m_WebSiteController = new WebSite(m_Context.Configuration);
            }
            catch (Exception ex)
            {
                Log.ReportException(0, ex, null, "Loupe.Server Admin", true, true);
            }

            // Checked after the controllers are created, so they remain set even when
            // initialization stops here.
            if (m_Context.Multitenant)
            {
                XtraMessageBox.Show("Multitennant servers can't be configured with this tool", "Unable to read configuration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return; //bail out.
            }

            ((TreeView)TreeView).SelectedNode = this;

            // Starts as OK so the cancel check below passes when neither wizard runs.
            DialogResult wizardResult = DialogResult.OK;

            // An empty data path routes to the initial configuration wizard; otherwise a disabled
            // SQL connector routes to the migration wizard; otherwise no wizard runs.
            if (string.IsNullOrEmpty(m_Context.Configuration.ServerStorage.DataPath))
            {
                //If we're to this point, the server is too busted to continue with normal initial configuration
                //and we must take some more drastic measures to get the server configured and ready to start.
                using (InitialConfigurationWizard initialConfigurationWizard = new InitialConfigurationWizard(m_ServiceController))
                {
                    wizardResult = initialConfigurationWizard.PerformInitialConfiguration();
                }

                //reset our context
                try
                {
                    // If this throws, m_Context still holds the instance created before the wizard
                    // ran.
                    m_Context = new ServerContext(true);
                }
                catch (Exception ex)
                {
                    Log.ReportException(0, ex, null, "Loupe.Server Admin", true, true);
                }
            }
            else if (m_Context.Configuration.SqlServerConnector.Enabled == false)
            {
                //see if this is a legacy server installation and if so do the migration
                using (SqlMigrationWizard sqlWizard = new SqlMigrationWizard())
                {
                    wizardResult = sqlWizard.MigrateToSqlServer(Container, m_ServiceController);
                }

                //reset our context
                try
                {
                    m_Context = new ServerContext(true);
                }
                catch (Exception ex)
                {
                    Log.ReportException(0, ex, null, "Loupe.Server Admin", true, true);
                }
            }

            // Abort is treated the same as Cancel: the user is told to restart, and the repository
            // is not loaded.
            if ((wizardResult == DialogResult.Cancel) || (wizardResult == DialogResult.Abort))
            {
                XtraMessageBox.Show("To re-run the initial configuration wizard just re-start the Server Administrator.", "Initial Configuration Required", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return; //bail out
            }

            // Checked again because a wizard can finish with OK while the reloaded configuration
            // still has no data path.
            if (string.IsNullOrEmpty(m_Context.Configuration.ServerStorage.DataPath))
            {
                XtraMessageBox.Show("A data path is required to administer the server", "Path required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return; //bail out
            }

            //and get our repository and update
            LoadRepository();
        }

        /// <summary>
        /// Only the unnamed view is supported; any other name returns null. The dashboard receives
        /// this node so it can read Context and ServiceController.
        /// </summary>
        protected override IUIView OnOpenView(string viewName)
        {
            IUIView view = null;

            if (viewName.Length == 0)
            {
                m_StartView = new StartDashboardView(this, m_ServiceController, m_WebSiteController);
                view = m_StartView;
                m_StartView.Text = Text;
                m_StartView.Initialize();
                m_StartView.RepositoryMounted = (m_Repository != null);
            }

            return view;
        }

        /// <summary>
        /// Configure the text label and images shown for the node
        /// </summary>
        private void Display()
        {
            Text = "Start";
            ImageKey = "home";
            SelectedImageKey = ImageKey;

            Expand();
        }

        /// <summary>
        /// RepositoryLoadTaskComplete removes its own subscription. Each call here, including the
        /// retry after a successful repair, therefore has exactly one completion handler attached.
        /// </summary>
        private void LoadRepository()
        {
            ContainerProgressMonitor monitor = new ContainerProgressMonitor(Container);
            AsyncTaskArguments arguments = new AsyncTaskArguments("Initializing Repository", null);
            monitor.TaskComplete += RepositoryLoadTaskComplete;
            monitor.Execute(AsyncLoadRepository, arguments);
        }

        private void DisplayRepository()
        {
            // Completion can arrive off the UI thread. The call is re-posted through BeginInvoke
            // because tree nodes must be added on the control's thread.
            if (TreeView.InvokeRequired)
            {
                MethodInvoker invoker = DisplayRepository;
                TreeView.BeginInvoke(invoker);
                return;
            }

            if (m_WebSiteController != null)
            {
                m_WebSiteController.StartTest(); //starts the async test w/timer to web page
            }

            //Create the top level node for server
            ServerTreeNode serverNode = new ServerTreeNode(Container, m_Context, m_Repository, m_WebSiteController, m_ServiceController);
            // Each child is added before Register is called, so its OnRegistered can build its own
            // children beneath it.
            Nodes.Add(serverNode);
            serverNode.Register();

            //and add as a child the central repository node
            RepositoryTreeNode repositoryNode = new RepositoryTreeNode(Container, m_Context, m_Repository, m_ServiceController);
            Nodes.Add(repositoryNode);
            repositoryNode.Register();

            //expand us by default
            Expand();

            if (m_StartView != null)
            {
                m_StartView.RepositoryMounted = true;
            }
        }

        /// <summary>
        /// Matches DisplayRepositoryRepair's signature so the exception can be passed through
        /// BeginInvoke.
        /// </summary>
        private delegate void DisplayRepositoryRepairInvoker(Exception ex);

        private void DisplayRepositoryRepair(Exception ex)
        {
            if (TreeView.InvokeRequired)
            {
                DisplayRepositoryRepairInvoker invoker = DisplayRepositoryRepair;
                TreeView.BeginInvoke(invoker, ex);
                return;
            }

            // Only SqlException failures are offered the repair wizard. When it returns OK, the
            // whole load is started again from LoadRepository.
            if (ex is SqlException)
            {
                //can be repired
                RepairSqlRepositoryWizard wizard = new RepairSqlRepositoryWizard();
                DialogResult result = wizard.RepairConfiguration(Container, ex);

                if (result == DialogResult.OK)
                {
                    //reload it.
                    LoadRepository();
                }
                else
                {
                    XtraMessageBox.Show("The repository data couldn't be mounted and verified, so it isn't safe to continue. You can:\r\n  * Contact Garvatec Support for additional assitance and troubleshooting.\r\n  * Exit and restart this tool to attempt to mount the repository again.", "Unable to mount and validate the repository database", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                string message;
                // ex is null when the task reported Error without attaching an exception.
                if (ex == null)
                {
                    message = "The repository data couldn't be mounted and verified, so it isn't safe to continue.\r\nContact Garvatec Support for additional assitance and troubleshooting.";
                }
                else
                {
                    message = string.Format("The repository data couldn't be mounted and verified, so it isn't safe to continue.\r\nDetails: {0}\r\nContact Garvatec Support for additional assitance and troubleshooting.", ex.Message);
                }

                XtraMessageBox.Show(message, "Unable to mount and validate the repository database", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs on the worker task. While InitializeRepository runs, the application's root form
        /// refuses to close. The using block unhooks that guard when it ends, including when
        /// InitializeRepository throws.
        /// </summary>
        private void AsyncLoadRepository(object state)
        {
            AsyncTaskArguments arguments = (AsyncTaskArguments)state;

            using (PreventApplicationExit preventExit
                = new PreventApplicationExit(Container, "The repository database is being modified, exiting the application would leave data in an inconsistent state.\r\nPlease wait for the verification process to complete before exiting."))
            {
                // A monitor with a single step, updated once before the mount so the user sees
                // activity during the long call.
                using (ProgressMonitor monitor = arguments.ProgressMonitors.NewMonitor(this, "Initializing Server Data", 1))
                {
                    monitor.Update("Mounting and verifying repository (this may take a while)...", 0);

                    m_Repository = m_Context.InitializeRepository(arguments.ProgressMonitors);
                }
            }

            // Reached only if InitializeRepository returned without throwing.
            arguments.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Success, "Repository mounted");
        }

        private void RepositoryLoadTaskComplete(object sender, AsyncTaskResultEventArgs args)
        {
            ContainerProgressMonitor monitor = (ContainerProgressMonitor)sender;
            monitor.TaskComplete -= RepositoryLoadTaskComplete;

            // A null argument is handled the same way as a cancellation.
            if ((args == null) || (args.Result == AsyncTaskResult.Cancelled))
            {
                XtraMessageBox.Show("Repository Loading Canceled", "Unable to mount and validate the repository database", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (args.Result == AsyncTaskResult.Error)
            {
                Exception ex = args.Exception;
                // The exception is logged only when present; DisplayRepositoryRepair is still
                // called with null so the user gets the generic message.
                if (ex != null)
                {
                    Log.RecordException(0, ex, null, "Loupe.Server Admin", false);
                }

                DisplayRepositoryRepair(ex);
            }
            else
            {
                // Any result other than Cancelled or Error is treated as success and builds the
                // child nodes.
                DisplayRepository();
            }
        }
    }
}
