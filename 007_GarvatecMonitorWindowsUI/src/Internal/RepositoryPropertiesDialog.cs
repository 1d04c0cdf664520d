using System;
using System.Windows.Forms;

using Garvatec.Analyst.Data;

using Garvatec.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// A dialog for displaying/editing the properties of a repository
    /// </summary>
    public partial class RepositoryPropertiesDialog : PropertiesDialog, IUIView
    {
        private readonly IPersistentRepository m_Repository;

        /// <summary>
        /// Constructs a new instance of this dialog.
        /// </summary>
        /// <param name="repository"> </param>
        public RepositoryPropertiesDialog(IPersistentRepository repository)
        {
            m_Repository = repository;
            // The repository is stored before InitializeComponent, so it is already set when
            // designer-created controls start raising events.
            InitializeComponent();

            // On Windows XP and Server 2003, we need to explicitly set the font
            //   otherwise we'll be using an ugly system font.
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Schedules the control to be refreshed from the underlying data.
        /// </summary>
        public void RefreshData()
        {
            // The form is redisplayed immediately on the calling thread.
            OnDisplay();
        }

        #region IUIView Members

        public new bool Close(CloseReason closeReason)
        {
            // This always returns true, whatever the closing handlers decide.
            Close();
            return true;
        }

        //we have no command manager.
        public Janus.Windows.UI.CommandBars.UICommandManager CommandManager
        {
            get
            {
                // A null here means this view contributes no commands.
                return null;
            }
        }

        public event EventHandler ViewClosed;

        public event FormClosingEventHandler ViewClosing;

        #endregion

        #region Action Invokers
        //This region is where we call our actions - this is separated out from the
        //  primary event handling because it's called from a variety of different
        //  places that the user can activate the functionality.

        /// <summary>
        /// Performs the "Subscription Configuration" action, which configures (or reconfigures) the subscription service.
        /// </summary>
        protected void ActionSubscriptionChange()
        {
            //make sure we can access the features we require.
            Repository repository = m_Repository as Repository;

            // Only a writable Repository has a subscription engine to configure. Anything else is
            // logged and ignored without telling the user.
            if (repository == null || repository.IsReadOnly)
            {
                Log.Write(LogMessageSeverity.Warning, "Garvatec.Analyst", "Subscription change requested but current repository doesn't support subscriptions"
                    , "This command shouldn't have been available.  We won't display anything to the user.");
                return;
            }

            //turn off
            btnConfigure.Enabled = false;

            try
            {
                using (Core.Windows.UI.UIRepositorySyncConfigurationDialog dialog = new Core.Windows.UI.UIRepositorySyncConfigurationDialog())
                {
                    // This call is made inside the using block so the dialog is disposed
                    // afterwards. OnDisplay then runs whatever the user chose, picking up any new
                    // connection state.
                    dialog.ConfigureRepositorySync(repository.SubscriptionEngine);
                }

                //now reload the whole form to show the new properties.
                OnDisplay();
            }
            finally
            {
                //re-enable everything
                btnConfigure.Enabled = true;
            }
        }

        /// <summary>
        /// Handles the action "Find Out More" about subscribing to Garvatec SDS
        /// </summary>
        protected void ActionGarvatecSDSFindOutMore()
        {
            Monitor.Log.DisplayWebPage(@"garvatec-sds-info.aspx");
        }

        /// <summary>
        /// The action for performing a database compact and repair.
        /// </summary>
        protected void ActionPerformRepair()
        {
            //turn off
            btnPerformRepair.Enabled = false;

            try
            {
                using (UIProgressDialog dialog = new UIProgressDialog())
                {
                    dialog.Execute(AsyncPerformRepair, new AsyncTaskArguments("Compacting and Repairing Index", null));
                }
            }
            finally
            {
                //re-enable everything
                btnPerformRepair.Enabled = true;
            }
        }

        private void AsyncPerformRepair(object state)
        {
            AsyncTaskArguments arguments = (AsyncTaskArguments)state;

            // This runs as the task handed to UIProgressDialog.Execute. Complete is set only after
            // Repair returns, so an exception from Repair leaves the monitor incomplete.
            using (ProgressMonitor monitor = arguments.ProgressMonitors.NewMonitor(this, "Performing Compact and Repair", 0))
            {
                // A direct cast is used here, so a repository that is not a RepositoryBase throws
                // InvalidCastException inside the task.
                RepositoryBase repositoryBase = (RepositoryBase)m_Repository;
                repositoryBase.Repair();

                monitor.Complete = true;
            }
        }
        #endregion
        #region Display Control Handling

        /// <summary>
        /// Overrides method to handle the initial load of the form, if in addition to the
        /// default functionality we want to also display data when it is loaded.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            //do our initial display
            OnDisplay();

            //listen for changes in repository properties.
            if (m_Repository != null)
            {
                m_Repository.PropertyChanged += m_Repository_PropertyChanged;
            }
        }

        /// <summary>
        /// Overrides method to handle the form being closing.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // The handler is removed on close so that later repository changes don't call back
            // into a closed form.
            base.OnClosed(e);

            //stop listening for changes in repository properties.
            if (m_Repository != null)
            {
                m_Repository.PropertyChanged -= m_Repository_PropertyChanged;
            }
        }

        /// <summary>
        /// Overrides method to handle the form being closed.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // ViewClosed is raised before the base FormClosed handling.
            OnViewClosed(new EventArgs());
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Overrides method to handle the form closing.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // ViewClosing subscribers receive the same event arguments before the base handler
            // runs, so they can set Cancel in time.
            OnViewClosing(e);
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Raises the view closed event.
        /// </summary>
        protected void OnViewClosed(EventArgs e)
        {
            if (ViewClosed != null)
                ViewClosed(this, e);
        }

        /// <summary>
        /// Raises the ViewClosing event.
        /// </summary>
        protected void OnViewClosing(FormClosingEventArgs e)
        {
            if (ViewClosing != null)
                ViewClosing(this, e);
        }

        /// <summary>
        /// Causes the form to completely redisplay from the model
        /// </summary>
        private void OnDisplay()
        {
            //We put all our display update calls in a single method for consisten update handling.
            if (m_Repository == null)
            {
                //no repository selected - clear everything and disable all controls
                Text = "Repository Properties";
                txtCaption.Text = string.Empty;
                txtDescription.Text = string.Empty;
                lblLocation.Text = string.Empty;
                lblSessions.Text = string.Empty;
                lblSize.Text = string.Empty;
                lblType.Text = string.Empty;

                // Without a repository both extra tabs are hidden, leaving only the General page.
                toolsPropertyPage.TabVisible = false;
                sessionDataServicePropertyPage.TabVisible = false;
            }
            else
            {
                Text = m_Repository.Caption + " Properties";
                txtCaption.Text = m_Repository.Caption;
                txtDescription.Text = m_Repository.Description;

                //load the information about the stores.
                int sessionCount;
                int deletedSessionCount;
                int sessionIndexOnlySessionCount;
                long sizeOnDisk;
                m_Repository.GetStats(out sessionCount, out deletedSessionCount, out sessionIndexOnlySessionCount, out sizeOnDisk);
                // N0 adds group separators with no decimals; for example, 12345 becomes "12,345"
                // under an en-US culture.
                lblSessions.Text = sessionCount.ToString("N0");
                // A size of 1048576 is shown as "1,048,576 bytes" under an en-US culture.
                lblSize.Text = string.Format("{0:N0} bytes", sizeOnDisk);

                Repository repository = m_Repository as Repository;
                // Both casts are tried because the Repository and Package blocks below are
                // independent, not else-branches.
                Package package = m_Repository as Package;

                if (repository != null)
                {
                    //its a repository - are we local or a package?
                    switch (repository.PathType)
                    {
                        case PathType.Global:
                            lblLocation.Text = "Local Program Data";
                            lblType.Text = "Local data collection";
                            // The hub connection tab is shown only for a Profile repository, and
                            // the subscription block below is skipped otherwise.
                            sessionDataServicePropertyPage.TabVisible = false;
                            break;
                        case PathType.User:
                        case PathType.Profile:
                            lblLocation.Text = "Local User Profile";
                            lblType.Text = "Current user repository";
                            sessionDataServicePropertyPage.TabVisible = true;
                            break;
                        default:
                            // Only Global and the user repository (User or Profile) are handled.
                            // Any other PathType throws, and because OnDisplay runs from OnLoad,
                            // the dialog then fails while loading.
                            throw new ArgumentOutOfRangeException();
                    }

                    //don't allow the editing of any controls because none of this is saved as a file anyway.
                    txtCaption.ReadOnly = true;
                    txtDescription.ReadOnly = true;
                    toolsPropertyPage.Visible = true;

                    //synchronization status
                    if (sessionDataServicePropertyPage.TabVisible)
                    {
                        RepositorySubscription subscription = null;
                        if (repository.SubscriptionEngine != null)
                        {
                            subscription = repository.SubscriptionEngine.GetSubscription();
                        }

                        // A missing subscription engine, no subscription, and a disconnected
                        // subscription are all treated alike: the info panel and the "Connect to a
                        // Hub" label are shown.
                        if (subscription == null || !subscription.IsConnected)
                        {
                            sessionDataServiceInfoPanel.Visible = true;
                            currentSubscription.Visible = false;
                            btnConfigure.Label = "Connect to a Hub";
                        }
                        else
                        {
                            //show that they are connected and to where.
                            sessionDataServiceInfoPanel.Visible = false;
                            currentSubscription.Visible = true;
                            currentSubscription.Subscription = subscription;
                            btnConfigure.Label = "Change your Hub Conection";
                        }
                    }
                }

                // This block runs after the Repository block, so if the object is also a Package
                // its editable fields, location and type, and hidden tabs win over anything set
                // above.
                if (package != null)
                {
                    //allow them to edit caption as they wish - not used for identification anything, except while they're viewing the repository.
                    txtCaption.ReadOnly = false;
                    txtDescription.ReadOnly = false;
                    lblLocation.Text = package.FileNamePath;
                    lblType.Text = "Portable Session Package";

                    toolsPropertyPage.TabVisible = false;
                    sessionDataServicePropertyPage.TabVisible = false;
                }
            }

            // Every redisplay leaves Apply disabled. Only a Validated event on either text box
            // turns it back on, so Apply means there was an edit since the last display.
            btnApply.Enabled = false;
        }

        private void OnApply()
        {
            if (m_Repository != null)
            {
                string caption = txtCaption.Text;
                // Trimming happens only for a non-empty value. An empty or null caption is passed
                // to the repository unchanged.
                if (!string.IsNullOrEmpty(caption))
                {
                    caption = caption.Trim();
                }

                string description = txtDescription.Text;
                if (!string.IsNullOrEmpty(description))
                {
                    description = description.Trim();
                }

                m_Repository.Caption = caption;
                m_Repository.Description = description;
            }
        }
        #endregion
        
        #region Event Handlers

        private void m_Repository_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                // The repository may raise PropertyChanged on another thread, so the handler
                // re-enters itself on the UI thread through Invoke. This blocks until it runs, and
                // the code after the return only ever touches controls on the UI thread.
                Invoke(new System.ComponentModel.PropertyChangedEventHandler(m_Repository_PropertyChanged), new[]{sender, e});
                return;
            }

            switch (e.PropertyName)
            {
                case "caption":
                    // The text box is refreshed only while it is read-only. For a package, where
                    // the user may be editing, an incoming change never overwrites what has been
                    // typed.
                    if (txtCaption.ReadOnly)
                    {
                        txtCaption.Text = m_Repository.Caption;
                    }
                    break;
                case "description":
                    // Same rule as for the caption: an editable description is left as the user
                    // has it.
                    if (txtDescription.ReadOnly)
                    {
                        txtDescription.Text = m_Repository.Description;
                    }
                    break;
            }
            //couldn't match the argument - if we wanted to, we could iterate over the properties individually here.
        }
        
        #region Validation

        /// <summary>
        /// Handles a validation event on the repository caption.
        /// </summary>
        private void txtCaption_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //check for null or empty or whitespace only string values
            if (string.IsNullOrEmpty(txtCaption.Text))
            {
                // A null or empty caption fails validation. Cancelling keeps focus in the box, so
                // Validated never fires and Apply stays as it was.
                e.Cancel = true;
            }
            else
            {
                // A caption made only of whitespace is rejected too. For example, "   " trims to
                // an empty string.
                if (string.IsNullOrEmpty(txtCaption.Text.Trim()))
                {
                    e.Cancel = true;
                }
            }
        }

        #endregion

        private void txtDescription_Validated(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }

        private void txtCaption_Validated(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }

        /// <summary>
        /// Handles a click of the Apply button.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            OnApply();
        }

        /// <summary>
        /// Handles a click on the OK button.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            //close the dialog.
            if (btnApply.Enabled)
            {
                // Changes are saved on OK only when Apply is still enabled. After Apply has been
                // pressed, OK closes without saving again.
                OnApply();
            }
            Close();
        }

        /// <summary>
        /// Handles a cancel button click.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            //close the dialog.
            Close();
        }

        private void btnFindOutMoreGarvatecSDS_Click(object sender, EventArgs e)
        {
            ActionGarvatecSDSFindOutMore();
        }

        private void btnConfigure_Click(object sender, EventArgs e)
        {
            ActionSubscriptionChange();
        }

        private void btnPerformRepair_Click(object sender, EventArgs e)
        {
            ActionPerformRepair();
        }
        #endregion
    }


}
