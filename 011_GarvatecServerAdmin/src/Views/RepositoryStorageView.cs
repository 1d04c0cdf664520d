using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceProcess;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Server.Admin.Controls;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;
using Janus.Windows.UI.CommandBars;

namespace Garvatec.Server.Admin.Views
{
    /// <summary>
    /// Defines our View for dealing with repository storage settings
    /// </summary>
    public partial class RepositoryStorageView : XtraUserControl, IUIView
    {
        #region Public Properties

        /// <summary>
        /// Gets the command manager used by the view to create its commands
        /// </summary>
        public UICommandManager CommandManager { get; private set; }

        #endregion

        #region Private Fields

        private ServerContext m_Context;
        private CentralRepository m_Repository;
        private IServiceControl m_ServiceControl;
        private string m_SqlConnectionString;

        #endregion

        #region Public Events

        /// <summary>
        /// Raised when the view is done closing and can no longer be interacted with
        /// </summary>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Raised when the view is closing and can be prevented from closing
        /// </summary>
        public event FormClosingEventHandler ViewClosing;

        #endregion

        #region Public Methods

        /// <summary>
        /// Constructs a new instance of the class.
        /// </summary>
        /// <remarks>This class is not meant to be constructed directly outside this project</remarks>
        public RepositoryStorageView()
        {
            InitializeComponent();

            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Refreshes the data displayed in the view from its source database.
        /// </summary>
        public void RefreshData()
        {
            //nothing to refresh
        }

        /// <summary>
        /// Called to request the view close.
        /// </summary>
        /// <param name="closeReason">The reason for the view's closure.</param>
        /// <returns>True if things are in order and the view can be closed, false if the view should stay open.</returns>
        public bool Close(CloseReason closeReason)
        {
            return true;
        }

        /// <summary>
        /// Initializes the view with the specified context
        /// </summary>
        public void Initialize(ServerContext context, CentralRepository repository, IServiceControl serviceControl)
        {
            m_Context = context;
            m_Repository = repository;
            m_ServiceControl = serviceControl;
            // The fields must be assigned before display, because both display methods read them.
            DisplayRepository();
        }

        #endregion

        #region Event Raising Methods

        /// <summary>
        /// Raises the view closed event
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "This is a consistent way to raise events")]
        protected virtual void OnViewClosed()
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot cause a null invocation.
            EventHandler handler = ViewClosed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the view closing event
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "This is a consistent way to raise events")]
        protected virtual void OnViewClosing(FormClosingEventArgs e)
        {
            FormClosingEventHandler handler = ViewClosing;
            if (handler != null)
                handler(this, e);
        }

        #endregion Event Raising Methods

        #region Private Methods

        #region Data Retention

        private void ActionHubRetentionSave()
        {
            // Initialize may not have supplied a repository yet, and then there are no settings to
            // save.
            if (m_Repository == null)
                return;

            // Reading the settings, saving them and reloading them touches the repository, so a
            // wait cursor is shown throughout.
            using (new WaitCursorManager(this))
            {
                CentralRepositorySettings settings = m_Repository.GetRepositorySettings();
                settings.MaximumAgeDays = dataRetentionEditor.MaximumAgeDays;
                // The editor works in megabytes and the settings store bytes; the 1024L literals
                // force 64-bit math so large values don't overflow int. For example, 2048 MB
                // becomes 2048 * 1024 * 1024 = 2,147,483,648 bytes.
                settings.MaximumSizeBytes = dataRetentionEditor.MaximumSizeMegaBytes * 1024L * 1024L;
                settings.MinimumAgeDays = dataRetentionEditor.MinimumAgeDays;

                // The settings are saved under the current user's name, then reloaded so the
                // editor shows exactly what was stored.
                settings.Save(Log.SessionSummary.FullyQualifiedUserName);

                DisplayRepository();
            }
        }

        #endregion

        #region Repository Storage

        private void ActionRepositoryDatabaseChange()
        {
            using (RepositoryDatabaseSelectDialog selectDatabaseDialog = new RepositoryDatabaseSelectDialog())
            {
                SqlServerConnectorConfiguration sqlConnector = m_Context.Configuration.SqlServerConnector;
                bool wasEnabled = sqlConnector.Enabled;
                // The dialog can replace sqlConnector through ref, so wasEnabled has to be read
                // first to detect the transition.
                if (selectDatabaseDialog.SelectDatabase(ref sqlConnector) != DialogResult.OK)
                    return;

                // Migration runs only when SQL Server goes from disabled to enabled. Every other
                // outcome, including switching back to the embedded engine or editing an already
                // enabled connection, just saves the configuration.
                if (sqlConnector.Enabled && !wasEnabled)
                {
                    //we're migrating the repository from one type to another, let's validate that the services are well and truly stopped
                    DialogResult stopResult = XtraMessageBox.Show("Before the index can be migrated please:\r\n* Stop the Garvatec Loupe Service\r\n* Stop the Garvatec Loupe Server Web Site\r\n\r\nWhen these are both stopped, click OK to start the migration.", "Stop Services to Continue", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

                    // On Cancel nothing is saved and the view is not refreshed, so the selection
                    // made in the dialog is not persisted by this method.
                    if (stopResult == DialogResult.OK)
                    {
                        using (UIProgressDialog progress = new UIProgressDialog())
                        {
                            progress.Execute(AsyncMigrateRelationalStore, new AsyncTaskArguments("Migrating repository database", sqlConnector));
                        }
                    }
                }
                else
                {
                    m_Context.Configuration.Save();
                    DisplayRepositoryStorage();
                }
            }
        }
        private void ActionRepositoryDatabaseTest()
        {
            string warningMessage;
            // m_SqlConnectionString is set only by DisplayRepositoryStorage when SQL Server is
            // enabled. The Test button is visible only in that state.
            if (SqlDatabaseProvider.TestProviderSettings(m_SqlConnectionString, out warningMessage) == DatabaseStatus.Connected)
            {
                lblSqlConnectionTestResult.Text = "Connection valid";
            }
            else
            {
                lblSqlConnectionTestResult.Text = "Connection failed";
                XtraMessageBox.Show(string.Format("Unable to connect to the specified SQL Server database:\r\n{0}", warningMessage),
                    "Connection Failed", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void AsyncMigrateRelationalStore(object state)
        {
            AsyncTaskArguments asyncJob = (AsyncTaskArguments)state;
            SqlServerConnectorConfiguration sqlConnector = (SqlServerConnectorConfiguration)asyncJob.State;

            // This runs inside the progress dialog's task. The restart below follows the migration
            // call, so if the migration throws, the application does not restart.
            m_Repository.MigrateRelationalStore(sqlConnector, asyncJob.ProgressMonitors);

            //restart all the services and this application as we've migrated the underlying repository around a bit.
            XtraMessageBox.Show("To complete the migration:\r\n*Restart the web site and windows service\r\n\r\nWhen you click OK, this application will restart.", "Restart Services", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // The application restarts so it reconnects to the migrated store and does not keep
            // using state from the old one.
            Application.Restart();
        }

        private void ActionRepositoryPathChange()
        {
            using (DataPathSelectDialog selectPathDialog = new DataPathSelectDialog())
            {
                string dataPath = m_Context.Configuration.ServerStorage.DataPath;
                // A cancelled dialog or a path that differs from the current one only by case is
                // ignored, so the service is never stopped for a no-op change.
                if (selectPathDialog.SelectPath(ref dataPath) != DialogResult.OK ||
                   dataPath.Equals(m_Context.Configuration.ServerStorage.DataPath, StringComparison.InvariantCultureIgnoreCase))
                    return;

                //ok, we have a new data store. First thing to do is stop trying to write to our old data store.
                // A service that was running runs again when the repository stays where it is.
                bool wasRunning = m_ServiceControl.Status == ServiceControllerStatus.Running;
                m_ServiceControl.Stop();

                //is it something we can get to?
                if (!PathManager.PathIsUsable(dataPath))
                {
                    XtraMessageBox.Show("Unable to change repository path because the provided path couldn't be verified\r\nMake sure it's on a valid drive and you have rights to it.\r\n",
                        "Unable to Move Repository", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    if (wasRunning)
                    {
                        m_ServiceControl.Start();
                    }
                    return;
                }

                // Cancel is the default button so an accidental Enter does not switch to a folder
                // whose files may not have been copied yet. Placeholder {0} is the new path and
                // {1} is the current one.
                DialogResult result = XtraMessageBox.Show(string.Format("To finish moving the repository, you need to:\r\n1. Stop all Loupe services, such as the IIS web site and Garvatec Loupe Service.\r\n2. Relocate all of the files from the original repository directory to the new location:\r\n   Original: \"{1}\"\r\n   New: \"{0}\"\r\nOnce all of the files are copied, Click OK to complete the transition.\r\nClick Cancel to leave the repository as it is currently configured.",
                    dataPath, m_Context.Configuration.ServerStorage.DataPath), "Relocate Files", MessageBoxButtons.OKCancel, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2);

                if (result == DialogResult.OK)
                {
                    //User has indicated they moved the files. Let's save the new repository path.
                    m_Context.Configuration.ServerStorage.DataPath = dataPath;
                    m_Context.Configuration.Save();
                    DisplayRepositoryStorage();
                }
                else if (wasRunning)
                {
                    m_ServiceControl.Start();
                }
            }
        }

        #endregion

        private void DisplayRepository()
        {
            // Without a repository the retention editor and storage fields keep whatever they
            // currently show.
            if (m_Repository == null)
                return;

            CentralRepositorySettings repositorySettings = m_Repository.GetRepositorySettings();

            dataRetentionEditor.MaximumAgeDays = repositorySettings.MaximumAgeDays;
            // Integer division truncates any remainder, so a stored size that is not a whole
            // number of megabytes is shown rounded down. For example, 1,572,864,000 bytes shows as
            // 1500 MB.
            dataRetentionEditor.MaximumSizeMegaBytes = repositorySettings.MaximumSizeBytes / (1024 * 1024);
            dataRetentionEditor.MinimumAgeDays = repositorySettings.MinimumAgeDays;

            DisplayRepositoryStorage();
        }

        private void DisplayRepositoryStorage()
        {
            txtRepositoryDirectory.Text = m_Context.Configuration.ServerStorage.DataPath;

            string providerText;

            SqlServerConnectorConfiguration sqlConnector = m_Context.Configuration.SqlServerConnector;
            // A missing connector configuration is treated the same as a disabled one and shows
            // the embedded engine.
            if (sqlConnector == null || sqlConnector.Enabled == false)
            {
                providerText = "VistaDB embedded database engine";
                btnRepositoryDatabaseTest.Visible = false;
                lblSqlConnectionTestResult.Visible = false;
            }
            else
            {
                providerText = "Microsoft SQL Server";
                btnRepositoryDatabaseTest.Visible = true;
                lblSqlConnectionTestResult.Visible = true;
                // Any earlier test result is cleared because it may refer to a different
                // connection string.
                lblSqlConnectionTestResult.Text = null;

                m_SqlConnectionString = sqlConnector.ConnectionString;
            }

            txtRepositoryDatabase.Text = providerText;
        }

        private void ValidateRepositoryRetention()
        {
            // Save is enabled only while the editor reports valid values, so
            // ActionHubRetentionSave never sees invalid input from this button.
            btnHubRetentionSave.Enabled = dataRetentionEditor.IsValid;
        }

        #endregion

        #region UI Events

        private void btnHubRetentionSave_Click(object sender, EventArgs e)
        {
            ActionHubRetentionSave();
        }

        private void btnRepositoryDatabaseChange_Click(object sender, EventArgs e)
        {
            ActionRepositoryDatabaseChange();
        }

        private void btnRepositoryDirChange_Click(object sender, EventArgs e)
        {
            ActionRepositoryPathChange();
        }

        private void btnRepositoryDatabaseTest_Click(object sender, EventArgs e)
        {
            ActionRepositoryDatabaseTest();
        }

        private void dataRetentionEditor_ValidChanged(object sender, EventArgs e)
        {
            ValidateRepositoryRetention();
        }

        #endregion
    }
}
