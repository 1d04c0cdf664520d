/*
 * Shows the user repository's server subscription in an options panel and lets the user change its
 * sync mode or open the connection dialog. InitializeRepository must be called after construction:
 * it caches RepositoryManager.User, hooks the engine's SubscriptionChanged event and renders the
 * current state, and Dispose later unhooks it through ReleaseManagedResources. Each engine change
 * notification is redrawn through DisplaySubscription, which shows or hides the sync-mode item and
 * relabels the button depending on whether a connected subscription exists.
 */
using System;
using System.Windows.Forms;
using Garvatec.Core.Windows.UI;
using Garvatec.Data;
using DevExpress.XtraEditors;

namespace Garvatec.Monitor.Windows.UI.Backstage
{
    public partial class Options : XtraUserControl
    {
        /// <summary>
        /// Null until InitializeRepository runs and set back to null on release, so each use checks
        /// it first.
        /// </summary>
        private Repository m_UserRepository;

        public Options()
        {
            InitializeComponent();
        }

        public void InitializeRepository()
        {
            m_UserRepository = RepositoryManager.User;

            if (m_UserRepository != null && m_UserRepository.SubscriptionEngine != null)
            {
                m_UserRepository.SubscriptionEngine.SubscriptionChanged += UserRepository_SubscriptionChanged;
            }

            DisplaySubscription();
        }

        private void DisplaySubscription()
        {
            RepositorySubscription subscription = SafeGetSubscription;

            // A subscription that exists but is not connected is shown the same way as no
            // subscription: the mode selector is hidden and the button offers to connect.
            if (subscription != null && subscription.IsConnected)
            {
                //make it visible
                repositorySubscriptionSyncModeLayoutItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                repositorySubscriptionSyncMode.Visible = true;
                btnServerWizard.Label = "Change Connection...";
                repositorySubscriptionSyncMode.Mode = subscription.SyncMode;
            }
            else
            {
                //not connected.
                repositorySubscriptionSyncModeLayoutItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                repositorySubscriptionSyncMode.Visible = false;
                btnServerWizard.Label = "Connect to Server...";
            }

            // Runs in both branches, so the subscription display is updated even when it is null
            // or disconnected.
            repositorySubscription.Subscription = subscription;
        }

        private void ReleaseManagedResources()
        {
            if (m_UserRepository != null && m_UserRepository.SubscriptionEngine != null)
            {
                // Removing the same handler undoes the registration from InitializeRepository, so
                // the engine no longer holds a reference to this control.
                m_UserRepository.SubscriptionEngine.SubscriptionChanged -= UserRepository_SubscriptionChanged;
                m_UserRepository = null;
            }
        }

        /// <summary>
        /// Yields null when no repository or engine is cached, so callers only need a null check.
        /// </summary>
        private RepositorySubscription SafeGetSubscription
        {
            get
            {
                RepositorySubscription subscription = null;
                if (m_UserRepository != null && m_UserRepository.SubscriptionEngine != null)
                {
                    subscription = m_UserRepository.SubscriptionEngine.GetSubscription();
                }

                return subscription;
            }
        }

        private void btnChangeConnection_Click(object sender, EventArgs e)
        {
            // Start the automatic tracking of this command.
            using (CommandMetric commandTracker = new CommandMetric("ActionToolsServerWizard", "Connect to Hub Requested", "Connect to Hub Completed"))
            {
                using (UIRepositorySyncConfigurationDialog configurationDialog = new UIRepositorySyncConfigurationDialog())
                {
                    // Reads RepositoryManager.User directly rather than m_UserRepository; without a
                    // user repository or engine there is nothing to configure.
                    Repository userRepository = RepositoryManager.User;
                    if (userRepository != null && userRepository.SubscriptionEngine != null)
                    {
                        configurationDialog.ConfigureRepositorySync(userRepository.SubscriptionEngine);
                    }
                }
            }
        }

        private void UserRepository_SubscriptionChanged(object sender, EventArgs e)
        {
            // If our caller isn't on our window's thread, we need to marshal this request to our thread.
            if (this.InvokeRequired)
            {
                // BeginInvoke posts this same handler to the UI thread without blocking the thread
                // that raised the event; on re-entry InvokeRequired is false and the display is
                // redrawn.
                EventHandler delegated = UserRepository_SubscriptionChanged;
                this.BeginInvoke(delegated, new object[] { sender, e });
                return;
            }

            DisplaySubscription();
        }

        private void repositorySubscriptionSyncMode_ModeChanged(object sender, EventArgs e)
        {
            RepositorySubscription subscription = SafeGetSubscription;
            if (subscription != null)
            {
                // Copies the selected mode into the subscription and persists it before asking the
                // engine to refresh.
                subscription.SyncMode = repositorySubscriptionSyncMode.Mode;
                subscription.Save();

                // m_UserRepository and its engine are known to be non-null here, because
                // SafeGetSubscription returns a subscription only when both exist.
                m_UserRepository.SubscriptionEngine.RefreshSubscription();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooks the engine event before the base control is disposed.
                ReleaseManagedResources();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        
    }
}
