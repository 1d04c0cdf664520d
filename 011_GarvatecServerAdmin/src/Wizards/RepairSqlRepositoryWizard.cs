/*
 * Walks the user through re-entering the SQL Server connection for the server's repository and
 * then mounting that repository, as a modal wizard. RepairConfiguration puts the failure message
 * on the welcome page and shows the dialog. Entering the connection page loads the saved
 * connection string. Leaving it forward requires a passing connection test, and committing saves
 * the string with the connector enabled. Showing the progress page starts LoadRepository on a
 * worker, whose completion fills the completion page and sets the result the form returns when it
 * closes.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraWizard;
using DevExpress.XtraEditors.Controls;

using Garvatec;
using Garvatec.Server.Data;
using Garvatec.Server.Admin;
using Garvatec.Server.Admin.Controls;
using Garvatec.Windows.UI;
using Garvatec.Windows.UI.Internal;

namespace Garvatec.Server.Admin.Wizards
{
    /// <summary>
    /// A wizard for repairing the Server's SQL Server repository configuration and mounting the repository
    /// </summary>
    public partial class RepairSqlRepositoryWizard : XtraForm, IUIContainer 
    {
        /// <summary>
        /// Set by RepairConfiguration and read only by LoadRepository, which passes it to the guard
        /// that blocks application exit while the repository is modified.
        /// </summary>
        private IUIContainer m_Container;
        /// <summary>
        /// Stays None until the load task completes, then becomes OK on success or Abort on any
        /// other result; the closing handler copies it into DialogResult.
        /// </summary>
        private DialogResult m_Result = DialogResult.None;

        /// <summary>
        /// Create a new instance of our wizard
        /// </summary>
        public RepairSqlRepositoryWizard()
        {
            InitializeComponent();
        }


         /// <summary>
        /// Run the wizard to repair the repository configuration
        /// </summary>
        /// <param name="container"></param>
        /// <param name="ex"></param>
        /// <returns></returns>
        public DialogResult RepairConfiguration(IUIContainer container, Exception ex)
        {
            // Start the repair process
            m_Container = container;
            // The exception must not be null, because its Message is read here and embedded in the
            // welcome page text.
            lblSqlServerErrorMessageDescription.Text = String.Format("The Loupe Server couldn't mount and verify the Sql Database based on the current configuration. The specific error is:\r\n\r\n{0}\r\n\r\nThis wizard will attempt to correct the problems so the Server can start successfully.", ex.Message);

            // Blocks until the form closes and returns the DialogResult that
            // InitialConfigurationWizard_FormClosing leaves in place.
            return ShowDialog();
        }

        /// <summary>
        /// Runs once the progress page is shown: it blocks the Next button, resets the status area
        /// and starts LoadRepository on the progress monitor; DisplayAsyncResult later re-enables
        /// Next.
        /// </summary>
        private void ActionLoadRepository()
        {
            //Don't allow them to navigate away from this page until it's complete, because it is processing.
            performChangesPage.AllowNext = false;

            //set the status area to the default initial state.
            ((IUIContainer)this).DisplayStatus(TraceEventType.Verbose, "Initializing Server Data", true, 0, 0);

            ContainerProgressMonitor worker = new ContainerProgressMonitor(this);
            // Completion is handled by DisplayAsyncResult, which also removes this subscription.
            worker.TaskComplete += DisplayAsyncResult;
            AsyncTaskArguments args = new AsyncTaskArguments(@"Initializing Server Data", null);
            
            worker.Execute(LoadRepository, args);
        }

        /// <summary>
        /// Handles the completion of the asynchronous task, updating the UI as needed
        /// </summary>
        private void DisplayAsyncResult(object sender, AsyncTaskResultEventArgs args)
        {
            //marshall over to the right thread
            if (InvokeRequired)
            {
                // BeginInvoke queues the call on the UI thread and returns at once, so the worker
                // thread does not wait for the UI to update.
                AsyncTaskResultEventHandler dDisplayAsyncResult = DisplayAsyncResult;
                BeginInvoke(dDisplayAsyncResult, new object[] { sender, args });
                return;
            }

            //look at the result and update our UI
            performChangesPage.AllowNext = true;

            // The task arguments, including a failure result, are shown on a result page that
            // fills the completion page.
            UIWizardResultPage resultPage = new UIWizardResultPage(args);
            completionWizardPage.Controls.Add(resultPage);
            resultPage.Dock = DockStyle.Fill;

            switch (args.Result)
            {
                case AsyncTaskResult.Success:
                    completionWizardPage.Text = @"Server Initialization Completed";
                    break;
                default:
                    completionWizardPage.Text = @"Unable to Complete Server Initialization";
                    break;
            }

            // Moves from the progress page to the completion page; Next was re-enabled above.
            wizardControl.SetNextPage();

            //set the result for our UI
            m_Result = args.Result == AsyncTaskResult.Success ? DialogResult.OK : DialogResult.Abort;
            
            // The sender is the monitor created in ActionLoadRepository; removing the handler
            // means that monitor no longer refers to this form.
            ContainerProgressMonitor container = (ContainerProgressMonitor)sender;
            container.TaskComplete -= DisplayAsyncResult;
        }

        private void DisplaySqlConnection()
        {
            // Clears any earlier test result so it does not stay next to a reloaded connection
            // string.
            lblSqlConnectionTestResult.Text = null;

            ServerContext context = new ServerContext(true);
            SqlServerConnectorConfiguration sqlConfiguration = context.Configuration.SqlServerConnector;
            // A missing SQL Server connector gives the editor a null string instead of failing.
            sqlDatabaseConnectionEditor.SqlConnectionString = sqlConfiguration == null ? null : sqlConfiguration.ConnectionString;
        }

        private void LoadRepository(object state)
        {
            // State is the AsyncTaskArguments that ActionLoadRepository passed to Execute.
            AsyncTaskArguments args = (AsyncTaskArguments)state;

            // Lock out the UI so we don't have a conflict while we're doing this
            using (PreventApplicationExit preventExit = new PreventApplicationExit(m_Container, "The repository database is being modified, exiting the application would leave data in an inconsistent state.\r\nPlease wait for the verification process to complete before exiting."))
            {
                //Since we don't have a new way currently to get a monitor inside the server,
                //and the repository creation happens there, real quick we'll create a single right here.
                using (ProgressMonitor monitor = args.ProgressMonitors.NewMonitor(this, @"Initializing Server Data", 1))
                {
                    // A one-step monitor set to step 0, so the user sees a message while
                    // InitializeRepository does the work with its own monitors.
                    monitor.Update(@"Mounting and verifying repository (this may take a while)...", 0);

                    ServerContext context = new ServerContext(true);
                    context.InitializeRepository(args.ProgressMonitors);
                }
            }
            
            // Reached only if InitializeRepository returns without throwing, so Success is never
            // recorded after an exception.
            args.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Success,@"Repository mounted");
        }

        private bool ValidateSqlConnection()
        {
            string errorMessage;
            // The label shows either the editor's error text or a success message, and Test and
            // forward navigation share this path.
            bool isValid = sqlDatabaseConnectionEditor.TestConnection(out errorMessage);

            if (isValid == false)
                lblSqlConnectionTestResult.Text = errorMessage;
            else
                lblSqlConnectionTestResult.Text = @"Connection Valid";

            return isValid;
        }

        void IUIContainer.ActivateView(IUIView view)
        {
            throw new NotImplementedException();
        }

        void IUIContainer.DisplayView(IUIView view)
        {
            throw new NotImplementedException();
        }

        void IUIContainer.CloseView(IUIView view)
        {
            throw new NotImplementedException();
        }

        void IUIContainer.QueueFinalization()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// May be called from a worker thread, in which case it re-posts itself to the UI thread
        /// with the same arguments.
        /// </summary>
        void IUIContainer.DisplayStatus(TraceEventType severity, string message, bool useProgress, int progressValue, int progressMaxValue)
        {
            //marshall over to the right thread
            if (InvokeRequired)
            {
                DisplayStatusInvoker dDisplayStatus = ((IUIContainer)this).DisplayStatus;
                BeginInvoke(dDisplayStatus, new object[] {severity, message, useProgress, progressValue, progressMaxValue});
                return;
            }
            lblStatusMessage.Text = message;
            if (useProgress)
            {
                statusProgressBar.Properties.BeginUpdate();
                statusProgressBar.Visible = true;
                statusProgressBar.Properties.Minimum = 0;
                // The range is 0 to progressMaxValue, so the initial call with 0 and 0 shows an
                // empty bar.
                statusProgressBar.Properties.Maximum = progressMaxValue;
                statusProgressBar.Position = progressValue;
                statusProgressBar.Properties.EndUpdate();
            }
            else
            {
                statusProgressBar.Visible = false;
            }
        }

        object IUIContainer.UserPreferenceManager
        {
            get { throw new NotImplementedException(); }
        }

        private void wizardControl_SelectedPageChanging(object sender, WizardPageChangingEventArgs e)
        {
            // Changing fires before the page appears, so on each entry the editor is filled from
            // the saved configuration and any unsaved edits are replaced.
            if (e.Page == sqlServerConnectionWizardPage)
            {
                DisplaySqlConnection();
            }
        }

        private void wizardControl_SelectedPageChanged(object sender, WizardPageChangedEventArgs e)
        {
            // Changed fires after the page is displayed, so the status label and progress bar are
            // visible when the task starts.
            if (e.Page == performChangesPage)
            {
                ActionLoadRepository();
            }
        }

        private void sqlServerConnectionWizardPage_PageCommit(object sender, EventArgs e)
        {
            //commit the SQL Server connection settings
            ServerContext context = new ServerContext(true);
            SqlServerConnectorConfiguration sqlConfiguration = context.Configuration.SqlServerConnector;
            // Enabling the connector while saving the new string means the following repository
            // load uses SQL Server.
            sqlConfiguration.Enabled = true;
            sqlConfiguration.ConnectionString = sqlDatabaseConnectionEditor.SqlConnectionString;
            context.Configuration.Save();
        }

        private void sqlServerConnectionWizardPage_PageValidating(object sender, WizardPageValidatingEventArgs e)
        {
            // Going back skips the connection test and clears its result, so the user is never
            // blocked from returning.
            if (e.Direction != Direction.Forward)
            {
                lblSqlConnectionTestResult.Text = null;
                return;
            }

            // A false result keeps the wizard on this page, so PageCommit runs only after a
            // passing test.
            e.Valid = ValidateSqlConnection();
        }

        private void sqlDatabaseConnectionEditor_SqlConnnectionStringChanged(object sender, EventArgs e)
        {
            lblSqlConnectionTestResult.Text = null;
        }

        private void sqlDatabaseConnectionEditor_ValidChanged(object sender, EventArgs e)
        {
            // The Test button is enabled only while the editor reports its fields are valid.
            btnRepositorySqlConnectionTest.Enabled = sqlDatabaseConnectionEditor.Valid;
        }

        private void btnHelpUsingSQLServer_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, garvatecHelpProvider.HelpNamespace, HelpNavigator.Topic, "ServerAdmin_Storage_SQLServer.html");
        }

        private void btnRepositorySqlConnectionTest_Click(object sender, EventArgs e)
        {
            ValidateSqlConnection();
        }

        private void InitialConfigurationWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            // If the task never finished, for example after cancelling on an earlier page, the
            // form's own DialogResult is left unchanged.
            if (m_Result != DialogResult.None)
                DialogResult = m_Result;
        }
    }
}
