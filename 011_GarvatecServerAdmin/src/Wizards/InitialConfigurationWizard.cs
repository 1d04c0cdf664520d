/*
 * Runs a first-time server setup wizard and keeps every page's choices in one private
 * ConfigurationOptions object. Pages go welcome, data directory, storage limits, SQL Server, web
 * site, server password, live sessions, mail server, apply changes, then completion. On entering a
 * page, SelectedPageChanging loads that page's editor from the options; PageValidating blocks
 * forward moves on bad input; PageCommit copies edited values back into the options. Entering the
 * apply page runs ConfigurationOptions.Commit through a ContainerProgressMonitor.
 * DisplayAsyncResult then shows the outcome, moves to the completion page and records m_Result,
 * which FormClosing copies into DialogResult.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Monitor;
using Garvatec.Server.Configuration;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;
using Garvatec.Windows.UI.Internal;

namespace Garvatec.Server.Admin.Wizards
{
    public partial class InitialConfigurationWizard : XtraForm, IUIContainer
    {
        /// <summary>
        /// Passed on to ConfigurationOptions so that Commit can start the background service once
        /// the settings are saved.
        /// </summary>
        private readonly IServiceControl m_ServiceControl;
        /// <summary>
        /// Stays DialogResult.None (the enum default) until the async commit reports back, so
        /// FormClosing only overrides DialogResult after a commit has finished.
        /// </summary>
        private DialogResult m_Result;
        /// <summary>
        /// The one shared store of wizard values; page editors read from it on entry and write to
        /// it on commit, so going back to a page shows the values last committed.
        /// </summary>
        private ConfigurationOptions m_Options;
        /// <summary>
        /// Set once the user accepts the Windows Authentication warning and never cleared, so the
        /// prompt appears at most once per dialog even if the connection string changes later.
        /// </summary>
        private bool m_UserApprovedIntegratedSecurity;

        /// <summary>Class used to retain the configuration options specified during the wizard</summary>
        private class ConfigurationOptions
        {
            /// <summary>
            /// Checked and used only at the end of Commit, to start the service when it is
            /// controllable.
            /// </summary>
            private readonly IServiceControl m_ServiceControl;

            /// <summary>
            /// Fills in defaults so every page has something to show on first entry: 14 to 180 days
            /// of retention and 20000 MB, which Commit turns into 20000 * 1024 * 1024 =
            /// 20,971,520,000 bytes. Each sub-configuration starts from a new, empty element.
            /// </summary>
            public ConfigurationOptions(IServiceControl serviceControl)
            {
                m_ServiceControl = serviceControl;
                SqlConnection = new SqlServerConnectorElement();
                Storage = new ServerStorageElement();

                // The live stream and mail configurations wrap fresh agent elements, so MailServer
                // keeps these defaults if the mail page is skipped.
                LiveStream = new Messaging.LiveStreamConfiguration(new Agent.LiveStreamElement());
                MailServer = new EmailConfiguration(new Agent.EmailElement());
                Site = new SiteConfiguration(new SiteElement());

                MinimumAgeDays = 14;
                MaximumAgeDays = 180;
                MaximumSizeMegaBytes = 20000;
                // SQL storage is always on; the SQL page commit also sets this again.
                SqlConnection.Enabled = true;
            }

            /// <summary>The password to set for the server - it must be provided</summary>
            public string HubPassword { get; set; }

            /// <summary>The number of days of sessions to retain</summary>
            public int MaximumAgeDays { get; set; }

            /// <summary>The minimum number of days of sessions to keep</summary>
            public int MinimumAgeDays { get; set; }

            /// <summary>The size to limit the datastore - it must be specified</summary>
            public long MaximumSizeMegaBytes { get; set; }

            /// <summary>The SQL Connection information - it must be specified</summary>
            public SqlServerConnectorElement SqlConnection { get; private set; }
            
            /// <summary>The storage location - it must be specified</summary>
            public ServerStorageElement Storage { get; private set; }

            /// <summary>The live stream configuration</summary>
            public Messaging.LiveStreamConfiguration LiveStream { get; private set; }

            /// <summary>The mail server configuration</summary>
            public EmailConfiguration MailServer { get; private set; }

            /// <summary>The web site configuration</summary>
            public SiteConfiguration Site { get; private set; }

            /// <summary>Commits the results (optionally async)</summary>
            public void Commit(object state)
            {
                // The state object has to be AsyncTaskArguments; Commit reports its outcome only
                // through args.TaskResult, not through a return value or exception.
                AsyncTaskArguments args = (AsyncTaskArguments)state;

                // Every failure, whether from saving, mounting the repository or starting the
                // service, goes to the single catch below and becomes an Error result.
                try
                {
                    // Outer monitor with two steps: save the configuration (0), then mount the
                    // repository (1). The nested monitor below reports the finer steps.
                    using (ProgressMonitor overallMonitor = args.ProgressMonitors.NewMonitor(this, "Configuring the Server", 2))
                    {
                        overallMonitor.Update("Saving configuration options...", 0);

                        //save the async configuration - this also sets the default external repository for all future threads
                        ServerContext editContext = new ServerContext(true);

                        //update all the configurations (all of which get saved in one atomic operation)
                        editContext.Configuration.Email.Load(MailServer);
                        // All five sections are loaded into the one edit context before Sanitize
                        // and Save, so they are written together.
                        editContext.Configuration.LiveStream.Load(LiveStream);
                        editContext.Configuration.SqlServerConnector.Load(SqlConnection);
                        editContext.Configuration.ServerStorage.Load(Storage);
                        editContext.Configuration.Site.Load(Site);

                        // Sanitize runs before Save, so whatever it changes is what gets written.
                        editContext.Configuration.Sanitize();
                        editContext.Configuration.Save();

                        //now that we've saved the configuration, mount and verify the repository
                        overallMonitor.Update("Mounting and verifying index database...", 1);
                        // The repository can only be set up after Save, because the steps that
                        // follow need the saved storage and SQL settings in place.
                        CentralRepository repository = editContext.InitializeRepository(args.ProgressMonitors);

                        // Three-step monitor: password (0), storage (1), service (2); the update
                        // at 3 marks it complete.
                        using (ProgressMonitor preparationMonitor = args.ProgressMonitors.NewMonitor(this, "Setting Server Options", 3))
                        {
                            preparationMonitor.Update("Setting Server Password...", 0);
                            // HubPassword comes from the password page commit, and that page
                            // cannot be left going forward without a matching, non-empty entry.
                            repository.SetSharedSecret(HubPassword);

                            preparationMonitor.Update("Setting Server Storage Options...", 1);

                            // Existing repository settings are read, changed and saved, so fields
                            // not set here keep their current values.
                            CentralRepositorySettings settings = repository.GetRepositorySettings();
                            settings.AutoPruneData = true;
                            settings.MaximumAgeDays = MaximumAgeDays;
                            settings.MinimumAgeDays = MinimumAgeDays;
                            // MaximumSizeMegaBytes is a long, so the product is computed in 64
                            // bits; the 20000 MB default gives 20,971,520,000, which would not fit
                            // in an int.
                            settings.MaximumSizeBytes = MaximumSizeMegaBytes * 1024 * 1024; //convert to bytes
                            // The save is attributed to the current session's fully qualified user
                            // name.
                            settings.Save(Log.SessionSummary.FullyQualifiedUserName);

                            preparationMonitor.Update("Starting Background Service...", 2);
                            // The service is started only when it can be controlled from here;
                            // otherwise this step does nothing and the run still succeeds.
                            if (m_ServiceControl.IsControllable)
                            {
                                m_ServiceControl.Start();
                            }

                            preparationMonitor.Update("Finalizing Server Settings...", 3);
                        }
                    }

                    //successfully prepared! (though it won't be "working" until it's running again).
                    args.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Success,
                        "The Loupe Server has been completely configured with the options you selected.\r\n"+
                        "You can use this application to change the configuration at any point.\r\n");

                }
                catch (Exception ex) //exceptions can bubble, then shut the whole app down. Oops. Don't let that happen
                {
                    // The exception is logged here and turned into an Error result that carries
                    // it, so the completion page can show what went wrong.
                    Log.RecordException(0, ex, null, "Loupe.Server Admin", false);

                    //failed to verify it, FAIL!
                    string description =
                        string.Format(
                            "The server initialization couldn't be completed and verified, so it isn't safe to continue.\r\n" +
                            "Details: {0}\r\n" +
                            "Contact Garvatec Support for additional assitance and troubleshooting.", ex.Message);

                    // The message embeds ex.Message and the result keeps the exception itself.
                    args.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Error, description, ex);

                }
            }

        }

        /// <summary>Creates a new instance of this dialog</summary>
        public InitialConfigurationWizard(IServiceControl serviceControl)
        {
            // Stored before InitializeComponent; the same service object is handed to the options
            // below.
            m_ServiceControl = serviceControl;

            // Controls must exist before ApplyOSFont can restyle them.
            InitializeComponent();
            FormTools.ApplyOSFont(this);

            // Options are created after the UI, but nothing reads them until the first page
            // change.
            m_Options = new ConfigurationOptions(serviceControl);
        }

      
        /// <summary>Call this method to display the dialog and let the user do all the work</summary>
        /// <returns>DialogResult.OK if a configuration was created.  Anything else if they cancelled/were unsuccessful</returns>
        public DialogResult PerformInitialConfiguration()
        {
            //we implement a modal form these days - quite a bit easier
            return ShowDialog();
        }

        /// <summary>Mostly unimplemented methods of the IUIContainer interface</summary>
        void IUIContainer.ActivateView(IUIView view)
        {
            // The wizard hosts no views, so this member of IUIContainer, like the others that
            // throw here, is unsupported; only DisplayStatus does real work.
            throw new NotSupportedException();
        }

        /// <summary>Mostly unimplemented methods of the IUIContainer interface</summary>
        void IUIContainer.DisplayView(IUIView view)
        {
            throw new NotSupportedException();
        }

        /// <summary>Mostly unimplemented methods of the IUIContainer interface</summary>
        void IUIContainer.CloseView(IUIView view)
        {
            throw new NotSupportedException();
        }

        /// <summary>Mostly unimplemented methods of the IUIContainer interface</summary>
        void IUIContainer.QueueFinalization()
        {
            throw new NotSupportedException();
        }

        /// <summary>Used to display status text without needing to create and destroy UI</summary>
        void IUIContainer.DisplayStatus(System.Diagnostics.TraceEventType severity, string message, bool useProgress, int progressValue, int progressMaxValue)
        {
            // Status can come from the worker thread running Commit, so the call is re-posted to
            // the UI thread with the same five arguments and this call returns at once.
            if (InvokeRequired)
            {
                DisplayStatusInvoker method = new DisplayStatusInvoker(((IUIContainer)this).DisplayStatus);
                BeginInvoke(method, new object[] { severity, message, useProgress, progressValue, progressMaxValue });
                return;
            }

            // Text is updated on every call; the progress bar is shown or hidden below.
            lblStatusMessage.Text = message;

            if (useProgress)
            {
                // BeginUpdate and EndUpdate bracket the changes so Minimum, Maximum and Position
                // are applied together; setting Position before Maximum could clamp it against the
                // old range.
                statusProgressBar.Properties.BeginUpdate();
                statusProgressBar.Visible = true;
                statusProgressBar.Properties.Minimum = 0;
                statusProgressBar.Properties.Maximum = progressMaxValue;
                statusProgressBar.Position = progressValue;
                statusProgressBar.Properties.EndUpdate();
            }
            else
            {
                // With useProgress false the bar is hidden and its range and position are left as
                // they were.
                statusProgressBar.Visible = false;
            }
        }

        /// <summary>Mostly unimplemented methods of the IUIContainer interface</summary>
        object IUIContainer.UserPreferenceManager
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>Called when the last page appears and the user has completed all the configuration options</summary>
        private void ActionCommitConfiguration()
        {
            //we need to disable Next while the action proceeds
            performChangesPage.AllowNext = false;
            ((IUIContainer)this).DisplayStatus(System.Diagnostics.TraceEventType.Verbose, "Completing Configuration", true, 0, 0);

            // The monitor runs m_Options.Commit and raises TaskComplete when it ends;
            // DisplayAsyncResult is subscribed before Execute so the completion event is always
            // caught.
            ContainerProgressMonitor monitor = new ContainerProgressMonitor(this);
            monitor.TaskComplete += DisplayAsyncResult;
            // The arguments object becomes Commit's state, which Commit casts back to
            // AsyncTaskArguments.
            monitor.Execute(m_Options.Commit, new AsyncTaskArguments("Completing Configuration", null));
        }

        /// <summary>Hooked to the event for completion of the async operation</summary>
        void DisplayAsyncResult(object sender, AsyncTaskResultEventArgs args)
        {
            // TaskComplete may be raised off the UI thread, so the handler re-posts itself and
            // returns.
            if (InvokeRequired)
            {
                AsyncTaskResultEventHandler invoker = DisplayAsyncResult;
                BeginInvoke(invoker, new object[] { sender, args });
                return;
            }

            // Next is enabled again, matching the AllowNext = false set when the commit started.
            performChangesPage.AllowNext = true;

            // The result page shows the outcome text from args and fills the completion page; its
            // title depends on success or failure.
            UIWizardResultPage resultPage = new UIWizardResultPage(args);
            completionWizardPage.Controls.Add(resultPage);
            resultPage.Dock = DockStyle.Fill;
            completionWizardPage.Text = args.Result == AsyncTaskResult.Success ? "Server Initialization Completed" : "Unable to Complete Server Initialization";
            // Moves on to the completion page; this runs only after the commit has finished.
            wizardControl.SetNextPage();

            // Anything but Success becomes Cancel, so the caller of PerformInitialConfiguration
            // sees OK only for a finished configuration.
            m_Result = args.Result == AsyncTaskResult.Success ? DialogResult.OK : DialogResult.Cancel;
            
            ContainerProgressMonitor monitor = (ContainerProgressMonitor)sender;
            // Unsubscribes from the monitor that raised the event, the one made in
            // ActionCommitConfiguration.
            monitor.TaskComplete -= DisplayAsyncResult; //don't need to know any more about this monitor.

            return;
        }

        /// <summary>Indicates if the data path selection is valid</summary>
        private bool ValidateDirectorySelection()
        {
            // Validation is left to the selector control itself.
            return dataPathSelector.ValidateDataPath();
        }

        /// <summary>Verify that the server head password is set and valid</summary>
        private bool ValidateHubPassword()
        {
            // Four cases in order: new empty, where both boxes return to the normal color and the
            // result is false; confirm empty, false with colors untouched; mismatch, for example
            // "abc" against "abd", which marks the confirm box invalid and gives false; match,
            // which resets the confirm box and gives true.
            bool result = true;
            if (string.IsNullOrEmpty(txtHubPasswordNew.Text))
            {
                result = false;
                txtHubPasswordNew.BackColor = System.Drawing.SystemColors.Window;
                txtHubPasswordConfirm.BackColor = System.Drawing.SystemColors.Window;
            }
            else if (string.IsNullOrEmpty(txtHubPasswordConfirm.Text))
            {
                result = false;
            }
            else if (txtHubPasswordNew.Text != txtHubPasswordConfirm.Text)
            {
                result = false;
                txtHubPasswordConfirm.BackColor = MainWindow.InvalidDataColor;
            }
            else
            {
                txtHubPasswordConfirm.BackColor = System.Drawing.SystemColors.Window;
            }
            return result;
        }

        /// <summary>Verify that it's possible to connect to the SQL Server repository</summary>
        private bool ValidateSqlConnection()
        {
            // TestConnection fills the error text on failure; that text or "Connection Valid" is
            // shown beside the Test button.
            string error;
            bool result = sqlDatabaseConnectionEditor.TestConnection(out error);
            lblSqlConnectionTestResult.Text = result ? "Connection Valid" : error;

            // The integrated-security check runs only after a successful test and only until the
            // user has accepted it once.
            if (result && (m_UserApprovedIntegratedSecurity == false))
            {
                //warn them about extra steps needed if integrated security is used.
                System.Data.SqlClient.SqlConnectionStringBuilder builder = new System.Data.SqlClient.SqlConnectionStringBuilder(sqlDatabaseConnectionEditor.SqlConnectionString);
                // The connection string is parsed again here just to read its IntegratedSecurity
                // flag.
                if (builder.IntegratedSecurity)
                {
                    // The warning is modal; OK records approval, and Cancel turns an otherwise
                    // good test into false, which keeps the page from moving forward.
                    DialogResult confirmResult = XtraMessageBox.Show(
                        "When using Windows Authentication extra steps are required to ensure the web site and\r\n" +
                        "windows service can connect to the SQL Server - their login credentials will need to have access\r\n" +
                        "to the database.\r\n" +
                        "* If using a remote SQL Server you will need to set them to use an Active Directory account.\r\n" +
                        "* If you are using a local SQL Server you will need to grant the local users access.\r\n" +
                        "To avoid this extra configuration you can use SQL Authentication. Review the documentation for more details.\r\n" +
                        "\r\n" +
                        "Click OK to continue with Windows Authentication, Cancel to review your selection.", 
                        "Additional Manual Configuration required", MessageBoxButtons.OKCancel, 
                        MessageBoxIcon.Warning);

                    // Since the Test button also calls this method, the approval may be given
                    // there before Next is ever pressed.
                    if (confirmResult == DialogResult.OK)
                    {
                        m_UserApprovedIntegratedSecurity = true;                        
                    }
                    else
                    {
                        //not approved, set it to false and continue under that assumption.
                        result = false;
                    }
                }
            }

            // Both PageValidating and the Test button use this result; the button ignores it.
            return result;
        }

        /// <summary>
        /// e.Page is the page being moved to; its editor is reloaded from m_Options on every entry,
        /// in either direction.
        /// </summary>
        private void wizardControl_SelectedPageChanging(object sender, DevExpress.XtraWizard.WizardPageChangingEventArgs e)
        {
            //load the page's data from the option object
            if (e.Page == directorySelectionWizardPage)
            {
                // The path is read back into the options only by this page's commit handler.
                dataPathSelector.DataPath = m_Options.Storage.DataPath;
            }
            else if (e.Page == sqlServerConnectionWizardPage)
            {
                sqlDatabaseConnectionEditor.SqlConnectionString = m_Options.SqlConnection.ConnectionString;
                // Clearing the label removes any old test result, so it has to be run again on
                // this visit.
                lblSqlConnectionTestResult.Text = null;
            }
            else if (e.Page == webSiteWizardPage)
            {
                // The editor is given the options' SiteConfiguration object itself rather than
                // values copied out of it.
                webSiteEditor.Configuration = m_Options.Site;
            }
            else if (e.Page == hubPasswordPage)
            {
                // Both boxes get the stored password, so coming back shows a matching pair; on
                // first entry HubPassword is null.
                txtHubPasswordNew.Text = m_Options.HubPassword;
                txtHubPasswordConfirm.Text = m_Options.HubPassword;
            }
            else if (e.Page == storageLimitsWizardPage)
            {
                // All three retention values come from the options, starting at 14, 180 and 20000
                // MB.
                dataRetentionEditor.MaximumAgeDays = m_Options.MaximumAgeDays;
                dataRetentionEditor.MaximumSizeMegaBytes = m_Options.MaximumSizeMegaBytes;
                dataRetentionEditor.MinimumAgeDays = m_Options.MinimumAgeDays;
            }
            else if (e.Page == liveSessionsWizardPage)
            {
                // Reload fills the editor from the options' LiveStream object; the commit handler
                // saves back into the same object.
                liveSessionsEditor.Reload(m_Options.LiveStream);
            }
            else if (e.Page == mailServerWizardPage)
            {
                //" If the configuration isn't valid we may as well skip it."
                if (mailServerEditor.IsValid == false)
                {
                    // The mail editor is not loaded from the options; if it is invalid on entry,
                    // the skip option is chosen so that validation lets the page pass.
                    optSkipMailServer.Checked = true;
                }
            }
            else if (e.Page == performChangesPage)
            {
                //we no longer go back from here, the user isn't allowed to back up past this page
                //the start button on the last page starts the updating.
                ActionCommitConfiguration();
            }

        }

        /// <summary>
        /// Enabled is set again together with the string, so the saved SQL connector is always
        /// marked as in use.
        /// </summary>
        private void sqlServerConnectionWizardPage_PageCommit(object sender, EventArgs e)
        {
            m_Options.SqlConnection.Enabled = true;
            m_Options.SqlConnection.ConnectionString = sqlDatabaseConnectionEditor.SqlConnectionString;
        }

        private void directorySelectionWizardPage_PageCommit(object sender, EventArgs e)
        {
            m_Options.Storage.DataPath = dataPathSelector.DataPath;
        }

        private void storageLimitsWizardPage_PageCommit(object sender, EventArgs e)
        {
            // The three values are copied back together; no check here that the minimum is within
            // the maximum.
            m_Options.MaximumAgeDays = dataRetentionEditor.MaximumAgeDays;
            m_Options.MinimumAgeDays = dataRetentionEditor.MinimumAgeDays;
            m_Options.MaximumSizeMegaBytes = dataRetentionEditor.MaximumSizeMegaBytes;
        }

        private void hubPasswordPage_PageCommit(object sender, EventArgs e)
        {
            // Only the new-password box is stored; validation has already checked that it matches
            // the confirm box.
            m_Options.HubPassword = txtHubPasswordNew.Text;
        }

        private void liveSessionsWizardPage_PageCommit(object sender, EventArgs e)
        {
            // Writes the editor's state into the LiveStream object created in the options
            // constructor.
            liveSessionsEditor.Save(m_Options.LiveStream);
        }

        private void mailServerWizardPage_PageCommit(object sender, EventArgs e)
        {
            // When skip is chosen, MailServer keeps its constructor defaults.
            if (optConfigureMailServer.Checked)
            {
                mailServerEditor.Save(m_Options.MailServer);
            }
        }

        private void webSiteWizardPage_PageCommit(object sender, EventArgs e)
        {
            // Save takes no target here; the editor holds m_Options.Site from when this page was
            // entered.
            if (webSiteEditor.IsValid)
            {
                webSiteEditor.Save();
            }
        }

        /// <summary>
        /// Checks again on each keystroke so the confirm box color follows the current state.
        /// </summary>
        private void txtHubPasswordNew_EditValueChanged(object sender, EventArgs e)
        {
            ValidateHubPassword();
        }

        private void txtHubPasswordConfirm_EditValueChanged(object sender, EventArgs e)
        {
            ValidateHubPassword();
        }

        /// <summary>
        /// Only forward moves are checked, so the user can go back with an unfinished password.
        /// </summary>
        private void hubPasswordPage_PageValidating(object sender, DevExpress.XtraWizard.WizardPageValidatingEventArgs e)
        {
            if (e.Direction == DevExpress.XtraWizard.Direction.Forward)
            {
                e.Valid = ValidateHubPassword();
            }
        }

        /// <summary>
        /// Forward runs the full connection test, which may show the Windows Authentication prompt.
        /// </summary>
        private void sqlServerConnectionWizardPage_PageValidating(object sender, DevExpress.XtraWizard.WizardPageValidatingEventArgs e)
        {
            if (e.Direction == DevExpress.XtraWizard.Direction.Forward)
            {
                e.Valid = ValidateSqlConnection();
            }
            else
            {
                // Going back clears the result so an old test does not carry over.
                lblSqlConnectionTestResult.Text = null;  //mark it as not tested so the back isn't triggered by an old test.
            }
            
        }

        /// <summary>
        /// Validity is decided by the live sessions editor itself.
        /// </summary>
        private void liveSessionsWizardPage_PageValidating(object sender, DevExpress.XtraWizard.WizardPageValidatingEventArgs e)
        {
            if (e.Direction == DevExpress.XtraWizard.Direction.Forward)
            {
                e.Valid = liveSessionsEditor.IsValid;
            }
        }

        /// <summary>
        /// Editing the connection string makes any earlier test result stale.
        /// </summary>
        private void sqlDatabaseConnectionEditor_SqlConnnectionStringChanged(object sender, EventArgs e)
        {
            lblSqlConnectionTestResult.Text = null;
        }

        /// <summary>
        /// The editor reports when its own fields are valid, and the Test button follows that
        /// state.
        /// </summary>
        private void sqlDatabaseConnectionEditor_ValidChanged(object sender, EventArgs e)
        {
            //verify if the connection is valid so we don't allow testing.
            btnRepositorySqlConnectionTest.Enabled = sqlDatabaseConnectionEditor.Valid;   
        }

        private void directorySelectionWizardPage_PageValidating(object sender, DevExpress.XtraWizard.WizardPageValidatingEventArgs e)
        {
            if (e.Direction == DevExpress.XtraWizard.Direction.Forward)
            {
                e.Valid = ValidateDirectorySelection();
            }
        }

        /// <summary>
        /// Forward is allowed when skip is chosen or the editor holds a valid setup.
        /// </summary>
        private void mailServerWizardPage_PageValidating(object sender, DevExpress.XtraWizard.WizardPageValidatingEventArgs e)
        {
            if (e.Direction == DevExpress.XtraWizard.Direction.Forward)
            {
                // If configure is chosen, the editor must be valid.
                e.Valid = optSkipMailServer.Checked || mailServerEditor.IsValid;
            }
        }

        private void webSiteWizardPage_PageValidating(object sender, DevExpress.XtraWizard.WizardPageValidatingEventArgs e)
        {
            if (e.Direction == DevExpress.XtraWizard.Direction.Forward)
            {
                e.Valid = webSiteEditor.IsValid;
            }
        }

        /// <summary>
        /// Opens the introduction topic in the help file named by the help provider.
        /// </summary>
        private void btnShowInstallationHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, garvatecHelpProvider.HelpNamespace, HelpNavigator.Topic, "ServerAdmin_Introduction.html");
        }

        /// <summary>
        /// Opens the storage limits topic in the same help file.
        /// </summary>
        private void btnHelpStorageLimits_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, garvatecHelpProvider.HelpNamespace, HelpNavigator.Topic, "ServerAdmin_StorageLimits.html");
        }

        private void btnHelpUsingSQLServer_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, garvatecHelpProvider.HelpNamespace, HelpNavigator.Topic, "ServerAdmin_Storage_SQLServer.html");
        }

        private void btnRepositorySqlConnectionTest_Click(object sender, EventArgs e)
        {
            ValidateSqlConnection();
        }

        /// <summary>
        /// The two mail options share radio group 1 and both use this handler, so the editor is
        /// enabled exactly when configure is checked.
        /// </summary>
        private void optConfigureMailServer_CheckedChanged(object sender, EventArgs e)
        {
            mailServerEditor.Enabled = optConfigureMailServer.Checked;
        }

        /// <summary>
        /// Closing before a commit result exists leaves DialogResult as it was; once a result
        /// exists, OK or Cancel from DisplayAsyncResult overrides it.
        /// </summary>
        private void InitialConfigurationWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_Result != DialogResult.None)
            {
                DialogResult = m_Result;
            }
        }



    }
}
