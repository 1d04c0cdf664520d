using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Windows.Forms;
using Garvatec.Licensing;
using Garvatec.Monitor;
using Garvatec.Server.Configuration;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;
using Garvatec;

namespace Garvatec.Server.Admin.Wizards
{
    /// <summary>
    /// UI for the migration wizard for moving the hub repository from VistaDB to SQL Server.
    /// </summary>
    public partial class SqlMigrationWizard : DevExpress.XtraEditors.XtraForm, IUIContainer
    {
        private DialogResult m_Result;
        private IUIContainer m_Container;
        private IServiceControl m_ServiceControl;
        private SqlServerConnectorConfiguration m_SqlConfiguration;
        private bool m_UserApprovedIntegratedSecurity;  // we require the user to explicitly agree to allow integrated security since it adds additional considerations

        /// <summary>
        /// Create a new SQL migration wizard
        /// </summary>
        public SqlMigrationWizard()
        {
            InitializeComponent();
        }

        #region Public Methods

        /// <summary>
        /// Execute the wizard to guide the user through migrating the hub repository from a non-SQL provider to SQL Server.
        /// </summary>
        /// <param name="container">The UI container for status and progress.</param>
        /// <param name="serviceControl">The service control for the service that is stopped during migration.</param>
        /// <returns>The result of the wizard.</returns>
        public DialogResult MigrateToSqlServer(IUIContainer container, IServiceControl serviceControl)
        {
            m_Container = container;
            m_ServiceControl = serviceControl;

            //Construct a SQL configuration. It has to be marked enabled even though we don't otherwise add it to our configuration until we're ready to save.
            SqlServerConnectorConfiguration sqlConfiguration = new SqlServerConnectorConfiguration(new SqlServerConnectorElement());
            // This object is replaced in sqlServerConnectionWizardPage_PageCommit before it is
            // used for the migration. Its main job before then is to give DisplaySqlConnection a
            // starting value.
            sqlConfiguration.Enabled = true;
            m_SqlConfiguration = sqlConfiguration;

            //then run the configuration wizard
            return ShowDialog();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Launch starting the migration of the repository to a SQL database
        /// </summary>
        private void ActionMigrateRepository()
        {
            // Next stays disabled while the migration runs on the monitor's task. Back and Cancel
            // are already disabled on this page in the designer, so the user cannot leave until
            // DisplayAsyncResult re-enables Next.
            performChangesPage.AllowNext = false; //hate to do this, but it's necessary without us backgrounding the wizard

            ((IUIContainer)this).DisplayStatus(TraceEventType.Verbose, "Migrating Repository", true, 0, 0);

            // The monitor is given this form, so its progress reaches the status label and bar
            // through IUIContainer.DisplayStatus.
            ContainerProgressMonitor monitor = new ContainerProgressMonitor(this);
            monitor.TaskComplete += DisplayAsyncResult;

            AsyncTaskArguments arguments = new AsyncTaskArguments("Migrating Repository", null);

            // AsyncLoadRepository runs through the monitor. Its completion comes back only through
            // the TaskComplete handler attached above.
            monitor.Execute(AsyncLoadRepository, arguments);
        }

        private void AsyncLoadRepository(object state)
        {
            AsyncTaskArguments taskArguments = (AsyncTaskArguments)state;

            //Prevent the app from exiting while we're running this task.  This is a bit brutal, but avoids some tricky cross-threading dilemmas that can quickly render the server unusable.
            using (PreventApplicationExit appExitPrevent = new PreventApplicationExit(m_Container, "The repository database is being set up and migrated, exiting the application would leave data in an inconsistent state.\r\nPlease wait for the migration process to complete before exiting."))
            {
                // This monitor has two steps. Step 0 is mounting and verifying, and step 1 is the
                // migration. That matches the Update calls below.
                using (ProgressMonitor progressMonitor = taskArguments.ProgressMonitors.NewMonitor(this, "Migrating Repository", 2))
                {
                    progressMonitor.Update("Mounting and verifying repository...", 0);
                    ServerContext serverContext = new ServerContext(true);
                    CentralRepository centralRepository = serverContext.InitializeRepository(taskArguments.ProgressMonitors);

                    progressMonitor.Update("Migrating repository to SQL Server...", 1);
                    // If it is set to automatic, we must temporarily stop the service or we will get a file access error when we try to access the repo.
                    try
                    {
                        // A failure to stop the service is only logged, and the migration still
                        // goes ahead. Any file access error then surfaces from
                        // MigrateRelationalStore.
                        m_ServiceControl.Stop();
                    }
                    catch (Exception ex)
                    {
                        Log.Write(Garvatec.Analyst.Data.LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Repository", "Unable to stop service prior to migration, we may have trouble migrating", "Service control reported exception:\r\n{0}: {1}", ex.GetType(), ex.Message);
                    }
                    
                    //we want to call the lowest level version here - we're already wrapped with everything we need.
                    centralRepository.MigrateRelationalStore(m_SqlConfiguration, taskArguments.ProgressMonitors);
                }
            }

            //then we report a result - that's how the container knows we're done.
            taskArguments.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Successful, "Repository migrated");
        }

        /// <summary>
        /// Display the results of asynchronous work, moving to the next page of the wizard.
        /// </summary>
        /// <param name="sender">The object sending the message.</param>
        /// <param name="args">The result arguments.</param>
        private void DisplayAsyncResult(object sender, AsyncTaskResultEventArgs args)
        {
            // TaskComplete can be raised off the UI thread. BeginInvoke queues this same method
            // onto the form's thread and returns at once, so the worker is not blocked.
            if (InvokeRequired)
            {
                AsyncTaskResultEventHandler method = DisplayAsyncResult;
                BeginInvoke(method, sender, args);
                return;
            }

            // This is the only place Next is re-enabled after ActionMigrateRepository disabled it.
            performChangesPage.AllowNext = true; //allow moving forward again

            Garvatec.Windows.UI.Internal.UIWizardResultPage newPage = new Garvatec.Windows.UI.Internal.UIWizardResultPage(args);
            completionWizardPage.Controls.Add(newPage);
            // Docking after Controls.Add lets the page size to its parent rather than to its
            // default size.
            newPage.Dock = DockStyle.Fill; //dock it after we've added it so the size will be correct

            completionWizardPage.Text = ((args.Result == AsyncTaskResult.Successful) ? "Migration Completed" : "Unable to Complete Migration");

            // This advances from performChangesPage to completionWizardPage, the last page in the
            // designer's page order.
            wizardControl.SetNextPage(); //display the result of the operation
            // The outcome is only stored here and applied to DialogResult in FormClosing. OK means
            // the migration succeeded and Abort means it failed.
            m_Result = ((args.Result == AsyncTaskResult.Successful) ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Abort);

            ContainerProgressMonitor monitor = (ContainerProgressMonitor)sender;
            // The handler is detached after the first result, so a later TaskComplete from the
            // same monitor cannot add a second result page or advance the wizard again.
            monitor.TaskComplete -= DisplayAsyncResult; //don't want to get confused with something that sends again
        }

        /// <summary>
        /// Display the current status of the migration
        /// </summary>
        void IUIContainer.DisplayStatus(TraceEventType severity, string message, bool useProgress, int progressValue, int progressMaxValue)
        {
            // BeginInvoke returns before the update is applied, so status calls from the worker
            // never wait on the UI thread.
            if (this.InvokeRequired)
            {
                //callback needed
                DisplayStatusInvoker callback = ((IUIContainer)this).DisplayStatus;
                BeginInvoke(callback, severity, message, useProgress, progressValue, progressMaxValue);
                return;
            }

            //do the real work here
            lblStatusMessage.Text = message;
            if (useProgress)
            {
                statusProgressBar.Properties.BeginUpdate();
                statusProgressBar.Visible = true;
                statusProgressBar.Properties.Minimum = 0;
                // The minimum is fixed at 0. ActionMigrateRepository's first call passes 0 and 0,
                // which gives a zero-width range until the progress monitor reports real values.
                statusProgressBar.Properties.Maximum = progressMaxValue;
                statusProgressBar.Position = progressValue;
                statusProgressBar.Properties.EndUpdate();
            }
            else
            {
                statusProgressBar.Visible = false;
            }
        }

        /// <summary>
        /// Renders the SQL Connection for display
        /// </summary>
        private void DisplaySqlConnection()
        {
            //this is the one that doesn't take effect until the user is done with the wizard
            sqlDatabaseConnectionEditor.SqlConnectionString = (m_SqlConfiguration == null ? null : m_SqlConfiguration.ConnectionString);

            //the connection test result label is specific to the wizard
            lblSqlConnectionTestResult.Text = null;
        }

        /// <summary>
        /// Test the validity of the SQL Connection String and display the result to the user.
        /// </summary>
        /// <returns>True if the connection was valid, otherwise false.</returns>
        private bool ValidateSqlConnection()
        {
            string problem;
            bool connectionValid = sqlDatabaseConnectionEditor.TestConnection(out problem);

            lblSqlConnectionTestResult.Text = (connectionValid ? "Connection Valid" : problem);

            //now we further throttle connections with integrated security
            if ((connectionValid) && (m_UserApprovedIntegratedSecurity == false))
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(sqlDatabaseConnectionEditor.SqlConnectionString);

                if (builder.IntegratedSecurity)
                {
                    DialogResult warningResult = DevExpress.XtraEditors.XtraMessageBox.Show("When using Windows Authentication extra steps are required to ensure the web site and\r\nwindows service can connect to the SQL Server - their login credentials will need to have access\r\nto the database.\r\n* If using a remote SQL Server you will need to set them to use an Active Directory account.\r\n* If you are using a local SQL Server you will need to grant the local users access.\r\nTo avoid this extra configuration you can use SQL Authentication. Review the documentation for more details.\r\n\r\nClick OK to continue with Windows Authentication, Cancel to review your selection.", "Additional Manual Configuration required", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

                    // Choosing Cancel turns a successful test into a failure. On a forward move
                    // the page then fails validation and the wizard stays on it.
                    if (warningResult == DialogResult.OK)
                    {
                        m_UserApprovedIntegratedSecurity = true;
                    }
                    else
                    {
                        //user does not want integrated security, so this is an error
                        connectionValid = false;
                    }
                }
            }

            return connectionValid;
        }

        #endregion

        #region Events

        /// <summary>
        /// This container only supports status display. The view, finalization and preference
        /// members all throw NotSupportedException.
        /// </summary>
        void IUIContainer.ActivateView(IUIView view)
        {
            //This is not supported by the wizard container as there isn't a meaningful equivalent action.
            throw new NotSupportedException();
        }

        void IUIContainer.DisplayView(IUIView view)
        {
            //This is not supported by the wizard container.  It could be if we had a place to put other views (an embedded control) for user action.
            throw new NotSupportedException();
        }

        void IUIContainer.CloseView(IUIView view)
        {
            //This is not supported by the wizard container as there isn't a meaningful equivalent action.
            throw new NotSupportedException();
        }

        void IUIContainer.QueueFinalization()
        {
            //This is not supported by the wizard container as there isn't a meaningful equivalent action.
            throw new NotSupportedException();
        }

        object IUIContainer.UserPreferenceManager
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region Form Events

        private void wizardControl_SelectedPageChanging(object sender, DevExpress.XtraWizard.WizardPageChangingEventArgs e)
        {
            // The editor is reloaded from m_SqlConfiguration whenever this page is about to show.
            // Returning to the page therefore shows the last committed string, not unsaved edits.
            if (e.Page == sqlServerConnectionWizardPage)
            {
                DisplaySqlConnection();
            }
        }

        private void wizardControl_SelectedPageChanged(object sender, DevExpress.XtraWizard.WizardPageChangedEventArgs e)
        {
            if (e.Page == performChangesPage)
            {
                //time to do stuff
                ActionMigrateRepository();
            }
        }

        /// <summary>
        /// The configuration is built again from the editor on every commit. Only the last
        /// committed connection string reaches MigrateRelationalStore.
        /// </summary>
        private void sqlServerConnectionWizardPage_PageCommit(object sender, EventArgs e)
        {
            SqlServerConnectorConfiguration sqlConfiguration = new SqlServerConnectorConfiguration(new SqlServerConnectorElement());
            // Enabled must be set here as well, for the same reason it is set when the wizard
            // starts.
            sqlConfiguration.Enabled = true;
            sqlConfiguration.ConnectionString = sqlDatabaseConnectionEditor.SqlConnectionString;
            m_SqlConfiguration = sqlConfiguration; //this won't take effect until the final completion
        }

        private void sqlServerConnectionWizardPage_PageValidating(object sender, DevExpress.XtraWizard.WizardPageValidatingEventArgs e)
        {
            //ValidateSqlConnection sets the connection test result label as a side effect
            if (e.Direction == DevExpress.XtraWizard.Direction.Forward)
            {
                // Only a forward move runs the connection test and the integrated-security prompt.
                // Moving back just clears the result label.
                e.Valid = ValidateSqlConnection();
            }
            else
            {
                lblSqlConnectionTestResult.Text = null;
            }
        }

        private void sqlDatabaseConnectionEditor_SqlConnnectionStringChanged(object sender, EventArgs e)
        {
            //any time it changes the test is invalid.
            lblSqlConnectionTestResult.Text = null;
        }

        private void sqlDatabaseConnectionEditor_ValidChanged(object sender, EventArgs e)
        {
            // The Test button follows the editor's own validity. It cannot run a test on input the
            // editor already rejects.
            btnRepositorySqlConnectionTest.Enabled = sqlDatabaseConnectionEditor.Valid;
        }

        private void btnHelpUsingSQLServer_Click(object sender, EventArgs e)
        {
            // The topic is opened inside the help file named by
            // garvatecHelpProvider.HelpNamespace, which is set in the designer.
            Help.ShowHelp(this, garvatecHelpProvider.HelpNamespace, HelpNavigator.Topic, "ServerAdmin_Storage_SQLServer.html");
        }

        private void btnRepositorySqlConnectionTest_Click(object sender, EventArgs e)
        {
            ValidateSqlConnection();
        }

        private void InitialConfigurationWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            //it only makes sense to override the dialog result if this is closing for a valid reason (for example, if the user
            //was to ESC out of the middle we should not trash the result as it was left with a cancel (which we later use to know
            //NOT to restart the service).
            if (m_Result != DialogResult.None) //nothing to say if there was never finished
            {
                // m_Result stays None unless DisplayAsyncResult ran, so escaping out midway keeps
                // the Cancel result. Callers use that Cancel to decide not to restart the service.
                DialogResult = m_Result; //reset the dialog result to reflect the completion status
            }
        }

        #endregion

    }
}
