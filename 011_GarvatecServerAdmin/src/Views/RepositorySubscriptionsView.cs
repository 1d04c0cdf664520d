using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Garvatec.Core.Windows.UI;
using Garvatec.Data;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;
using Janus.Windows.UI.CommandBars;

namespace Garvatec.Server.Admin.Views
{
    /// <summary>
    /// A UserControl that displays and removes the client subscriptions of a repository and its upstream subscription
    /// </summary>
    public partial class RepositorySubscriptionsView : XtraUserControl, IUIView
    {
        private CentralRepository m_Repository; //the repository we're displaying
        private IUIContainer m_Container;       //our UIContainer

        /// <summary>
        /// Fired when the View has been closed.
        /// </summary>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Fired when the View is about to be closed.
        /// </summary>
        public event FormClosingEventHandler ViewClosing;

        /// <summary>
        /// Constructor
        /// </summary>
        public RepositorySubscriptionsView()
        {
            InitializeComponent();

            // Must run after InitializeComponent so the controls it restyles already exist.
            FormTools.ApplyOSFont(this); //so this form uses the OS font on Vista and above.
        }

        /// <summary>
        /// The command manager for this display element
        /// </summary>
        public UICommandManager CommandManager { get; private set; }

        /// <summary>
        /// Initialization routine to set all the key properties required for proper function.
        /// </summary>
        public void Initialize(IUIContainer container, CentralRepository repository)
        {
            m_Container = container;
            m_Repository = repository;

            // Must follow the field assignments, since both display routines read m_Repository and
            // m_Container.
            DisplayRepository();
        }

        /// <summary>
        /// Refresh the data displayed on this view.
        /// </summary>
        public void RefreshData()
        {
        }

        /// <summary>
        /// Called when the contained is closed - either via the container's UI or a container autoclose.
        /// </summary>
        public bool Close(CloseReason closeReason)
        {
            // Holds no unsaved state, so closing never needs to be refused.
            return true; //we're de facto always in a position to be closed.
        }

        /// <summary>
        /// Raise the ViewClosed Event
        /// </summary>
        protected virtual void OnViewClosed()
        {
            // Copied to a local so a handler removed on another thread between the check and the
            // call cannot cause a null reference.
            var handler = ViewClosed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raise the ViewClosing Event
        /// </summary>
        protected virtual void OnViewClosing(FormClosingEventArgs e)
        {
            // Same local copy as OnViewClosed, for the same reason.
            var handler = ViewClosing;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        
        #region Actions

        /// <summary>
        /// Refresh the displayed client subscriptions
        /// </summary>
        private void ActionClientRepositoryRefresh()
        {
            using (new WaitCursorManager(this))
            {
                DisplaySubscriptions();
            }
        }

        /// <summary>
        /// Remove a displayed subscription
        /// </summary>
        private void ActionClientRepositoryRemove(Guid repositoryId)
        {
            using (new WaitCursorManager(this))
            {
                DialogResult confirmation =
                    XtraMessageBox.Show(
                        "Are you sure you want to remove the selected subscription?\r\n\r\nThe client will not be able to retrieve data from the server unless it creates a new subscription.\r\n",
                        "Confirm subscription removal", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                if (confirmation == DialogResult.OK)
                {
                    // Progress is reported as step 0, 1 and 2 of 2: before removal, after removal,
                    // and after the list is redrawn.
                    m_Container.DisplayStatus(TraceEventType.Verbose, "Removing subscription...", true, 0, 2);

                    // The grid is reloaded afterwards rather than edited in place, so it reflects
                    // what the repository actually holds.
                    m_Repository.RemoveClientRepository(repositoryId);

                    m_Container.DisplayStatus(TraceEventType.Verbose, "Removing subscription...", true, 1, 2);
                    DisplaySubscriptions();

                    m_Container.DisplayStatus(TraceEventType.Verbose, "Subscription Removed.", true, 2, 2);
                }
            }
        }

        /// <summary>
        /// Change out Upstream subscription for this repository
        /// </summary>
        private void ActionHubSubscriptionChange()
        {
            // Without a repository there is no subscription engine to configure, so the button
            // does nothing.
            if (m_Repository != null)
            {
                using (new WaitCursorManager(this))
                {
                        using (var configDialog = new UIRepositorySyncConfigurationDialog())
                        {
                            // The dialog is modal; the upstream subscription is redisplayed only
                            // after it closes, outside the wait cursor.
                            configDialog.ConfigureRepositorySync(m_Repository.SubscriptionEngine);
                        }
                }

                DisplayHubSubscription();
            }
        }

        #endregion


        #region Display Routines

        //Displays the upstream subscription and the client subscriptions
        private void DisplayRepository()
        {
            // Nested WaitCursorManager scopes are used here and in each display routine, so they
            // must tolerate nesting.
            using (new WaitCursorManager(this))
            {
                DisplayHubSubscription();
                
                DisplaySubscriptions();
            }
        }

        //Displays the upstream subscription that's defined for the current repository
        private void DisplayHubSubscription()
        {
            using (new WaitCursorManager(this))
            {
                RepositorySubscription subscription = null;

                // Both the repository and its SubscriptionEngine may be null; either case leaves
                // subscription null, which hides the panel rather than throwing.
                if ((m_Repository != null) && (m_Repository.SubscriptionEngine

                    != null))
                { 
                    subscription = m_Repository.SubscriptionEngine.GetSubscription();
                }
                
                // A subscription that exists but is not connected is hidden the same way as having
                // none, so the control only ever shows a live upstream connection.
                if ((subscription == null) || (subscription.IsConnected == false))
                {
                    currentSubscription.Visible = false;
                }
                else
                {
                    currentSubscription.Visible = true;
                    currentSubscription.Subscription = subscription;
                }
            }
        }

        //Lists the client subscriptions of the current repository.
        private void DisplaySubscriptions()
        {
            using (new WaitCursorManager(this))
            {
                // Disabled while loading so a second click cannot start an overlapping refresh;
                // re-enabled in the finally block below.
                btnClientRepositoriesRefresh.Enabled = false;

                DataTable table = null;

                //we want to display the work to the user, and in addition to refreshing the controls we're also doing
                // database work.
                try
                {
                    // The container must be set by Initialize before this runs; m_Container is
                    // dereferenced without a null check.
                    m_Container.DisplayStatus(TraceEventType.Verbose, "Refreshing subscriptions...", false);

                    if (m_Repository != null)
                    {
                        DataSet dataSet = m_Repository.GetClientRepositories();
                        // Only the first table of the returned DataSet is bound; a null DataSet
                        // binds null, which empties the grid rather than keeping stale rows.
                        table = (dataSet == null ? null : dataSet.Tables[0]);
                    }

                    m_Container.DisplayStatus(TraceEventType.Verbose, "Displaying subscriptions...", false);
                    // Grid columns bind by FieldName, so the table must supply Host_Name,
                    // Added_Dt, Last_Contact_Dt and Status_Name or those cells stay blank.
                    clientRepositoriesGrid.DataSource = table;
                }
                finally
                {
                    // Runs even when the query throws, so the refresh button is always re-enabled
                    // and the status line never stays on "Refreshing".
                    m_Container.DisplayStatus(TraceEventType.Verbose, "Subscriptions refreshed.", false);

                    btnClientRepositoriesRefresh.Enabled = true;
                }
            }
        }
        #endregion


        #region Control Events

        private void btnClientRepositoriesRefresh_Click(object sender, EventArgs e)
        {
            ActionClientRepositoryRefresh();
        }

        private void btnChangeHubSubscription_Click(object sender, EventArgs e)
        {
            ActionHubSubscriptionChange();
        }

        #endregion
    }
}
