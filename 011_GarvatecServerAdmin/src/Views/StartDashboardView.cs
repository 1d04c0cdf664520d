/*
 * Shows a start dashboard with panels for the background service, the web site, the user license
 * key and user accounts, plus news and blog feeds, and hides each panel when it has nothing to
 * warn about. The constructor subscribes to the service and site controllers: their Changing
 * events disable the matching button, and their Changed events redraw the matching panel.
 * Initialize fills every panel once and loads both feeds, RefreshData redraws most panels, and
 * setting RepositoryMounted redraws the panels that depend on a mounted repository. Most Display
 * methods re-post themselves through BeginInvoke when called off the UI thread, so controller
 * events raised elsewhere still update controls on the UI thread.
 */
using System;
using System.Data.Entity;
using System.Drawing;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;
using Garvatec.Licensing;
using Garvatec.Server.Admin.TreeNodes;
using Garvatec.Server.Data;
using Garvatec.Server.Data.Entity;
using UserType = Garvatec.Server.Data.UserType;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.Views
{
    /// <summary>
    /// The view that describes and configures the current repository.
    /// </summary>
    public partial class StartDashboardView : DevExpress.XtraEditors.XtraUserControl, IUIView
    {
        private readonly StartTreeNode m_StartNode;
        private readonly IServiceControl m_ServiceControl;
        private readonly IWebSiteControl m_SiteControl;
        /// <summary>
        /// Starts false, so the service, site and user panels stay hidden until RepositoryMounted
        /// is set to true.
        /// </summary>
        private bool m_RepositoryMounted;

        /// <summary>
        /// Create a new view for a repository
        /// </summary>
        public StartDashboardView(StartTreeNode startNode, IServiceControl serviceControl, IWebSiteControl siteControl)
        {
            m_StartNode = startNode;

            m_ServiceControl = serviceControl;
            // Changed redraws the service panel; Changing disables the Start button until that
            // redraw decides whether it should be enabled again.
            m_ServiceControl.StatusChanged += ServiceControlOnStatusChanged;
            m_ServiceControl.StatusChanging += ServiceControlOnStatusChanging;

            m_SiteControl = siteControl;
            m_SiteControl.StatusChanged += SiteControlOnStatusChanged;
            m_SiteControl.StatusChanging += SiteControlOnStatusChanging;

            InitializeComponent();
            // Runs after InitializeComponent so the font change reaches the controls it has just
            // created.
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Forcibly refreshes the data currently displayed in the view.
        /// </summary>
        /// <remarks>This insures that the view represents the accurate and current state of the item being viewed.</remarks>
        public void RefreshData()
        {
            // Unlike Initialize, this does not recheck the user license key or reload the feeds.
            // DisplayLicense only sets the news feed address while it is still empty, so repeated
            // refreshes leave the news feed as it is.
            DisplayLicense();
            DisplayService();
            DisplayHubStatus();
            DisplayUserStatus();
        }

        /// <summary>
        /// Called to try and close the view. 
        /// </summary>
        /// <param name="closeReason">Why the view is being closed.</param>
        /// <returns>Whether or not the close was successful.</returns>
        public bool Close(CloseReason closeReason)
        {
            // Always accepts the close, because the view holds no unsaved state.
            return true;
        }

        /// <summary>
        /// The command manager that must be added to the parent of this view any time this view is activated.
        /// </summary>
        /// <remarks>
        /// If a manager is specified that already exists it will be ignored.
        /// Views that do not have or do not make use of UI Commands should return null.
        /// </remarks>
        public Janus.Windows.UI.CommandBars.UICommandManager CommandManager { get; private set; }

        /// <summary>
        /// Called exactly once after the view is created and before it is displayed.
        /// </summary>
        /// <remarks>
        /// This is a good place to do initialization of the view that can't be done reliably in the constructor.
        /// This method is always called from the UI thread.
        /// </remarks>
        public void Initialize()
        {
            // This is the only caller of DisplayUserKeyStatus apart from ActionAddUserKey, so the
            // key panel is otherwise drawn only once. DisplayLicense sets the news feed address on
            // this first pass when it is empty. The blog feed keeps the address it was given in
            // the designer.
            DisplayUserKeyStatus();
            DisplayService();
            DisplayLicense();
            DisplayHubStatus();
            DisplayUserStatus();
            newsRSSFeed.RefreshData();
            blogRssReader.RefreshData();
        }

        /// <summary>
        /// Called when repository mount changes to update this view.
        /// </summary>
        public bool RepositoryMounted
        {
            // The setter stores the flag and redraws the dependent panels, while the getter only
            // returns the stored flag.
            set { SetDisplayRepositoryMounted(value); }
            get { return m_RepositoryMounted; }
        }

        /// <summary>
        /// Event raised when the view is closed.
        /// </summary>
        /// <remarks>At this point the view is no longer visible.</remarks>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Event raised just before the view is closed, allowing the view to cancel the close.
        /// </summary>
        public event FormClosingEventHandler ViewClosing;
        

        /// <summary>
        /// Raises the ViewClosed event.
        /// </summary>
        protected virtual void OnViewClosed()
        {
            // The handler is copied into a local so that an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            var handler = ViewClosed;

            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the ViewClosing event.
        /// </summary>
        protected virtual void OnViewClosing(FormClosingEventArgs e)
        {
            var handler = ViewClosing;

            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Prompts for a key for the per-user feature and redraws the key panel whatever the
        /// outcome. The restart notice appears only when a license comes back and is valid; a null
        /// or invalid result shows nothing further.
        /// </summary>
        private void ActionAddUserKey()
        {
            ApplicationFeatureLicense featureLicense = LicensingContext.EnterKey(ApplicationFeature.TeamDashboardUser);
            DisplayUserKeyStatus();

            if ((featureLicense != null) && featureLicense.IsValid)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("For your new license key to be updated immediately you will need to restart the web site.", "Web Site Restart Required", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void ActionWebSiteTest()
        {
            m_SiteControl.StartTest();
        }

        /// <summary>
        /// Decision order: if there is no base license or it is a trial, the panel is hidden. If
        /// the base license is present but there is no user license, the panel is shown with Add
        /// Key enabled. A valid user license hides the panel. A user license that comes back but is
        /// not valid shows the panel again with the button enabled.
        /// </summary>
        private void DisplayUserKeyStatus()
        {
            if (InvokeRequired)
            {
                MethodInvoker callback = DisplayUserKeyStatus;
                BeginInvoke(callback);
                return;
            }

            ApplicationFeatureLicense license = LicensingContext.Validate(ApplicationFeature.TeamDashboard, false);

            if ((license == null) || (license.IsTrial))
            {
                userLicenseKeyControlItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                return;
            }

            ApplicationFeatureLicense userLicense = LicensingContext.Validate(ApplicationFeature.TeamDashboardUser, false);
            if (userLicense == null)
            {
                btnAddUserKey.Enabled = true;
                userLicenseKeyControlItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                return;
            }

            if (userLicense.IsValid)
            {
                userLicenseKeyControlItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                return;
            }

            btnAddUserKey.Enabled = true;
            userLicenseKeyControlItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
        }

        /// <summary>
        /// Wired up in the designer; it only forwards to the action, so other callers can reuse the
        /// same action.
        /// </summary>
        private void btnAddUserKey_Click(object sender, EventArgs e)
        {
            ActionAddUserKey();
        }

        private void DisplayHubStatus()
        {
            if (InvokeRequired)
            {
                MethodInvoker callback = DisplayHubStatus;

                BeginInvoke(callback);
                return;
            }

            // Both conditions must hold. If the repository is not mounted or the site cannot be
            // controlled, the else branch hides the panel.
            if (m_RepositoryMounted && m_SiteControl.IsControllable)
            {
                switch (m_SiteControl.Status)
                {
                    // Error and UsersRequired both show the panel with the site control's message;
                    // Ok hides the panel but still copies the message.
                    case Client.HubStatus.Error:
                        webSiteStatusLayoutItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                        lblWebSiteMessage.Text = m_SiteControl.Message;
                        break;
                    case Client.HubStatus.Ok:
                        webSiteStatusLayoutItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                        lblWebSiteMessage.Text = m_SiteControl.Message;
                        break;
                    case Client.HubStatus.UsersRequired:
                        webSiteStatusLayoutItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                        lblWebSiteMessage.Text = m_SiteControl.Message;
                        break;
                    // A null status hides the panel and clears the message label.
                    case null:
                        webSiteStatusLayoutItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                        lblWebSiteMessage.Text = null;
                        break;
                    default:
                        // Any status value not listed here throws, so new enum members need a
                        // case.
                        throw new ArgumentOutOfRangeException("status");
                }
            }
            else
            {
                // The message is written even though the panel is hidden, so it is ready if the
                // panel is shown later.
                lblWebSiteMessage.Text = "Unable to monitor site";
                webSiteStatusLayoutItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            // Reached on every non-throwing path, which re-enables Test after
            // SiteControlOnStatusChanging disabled it.
            btnWebSiteTest.Enabled = true;
        }


        /// <summary>
        /// The panel is shown only when the repository is mounted and reachable but holds no user
        /// profile of type Administrator or Full. In every other case it is hidden.
        /// </summary>
        private void DisplayUserStatus()
        {
            if (InvokeRequired)
            {
                MethodInvoker callback = DisplayUserStatus;
                BeginInvoke(callback);
                return;
            }

            if (!m_RepositoryMounted)
            {
                usersLayoutControlItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                return;
            }

            CentralRepository repository = m_StartNode.Context.GetRepositoryForRequest();
            if (repository == null)
            {
                usersLayoutControlItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                return;
            }

            try
            {
                // The data context is disposed when the using block ends, including when the query
                // throws.
                using (IDbContext context = repository.GetContext())
                {
                    // The enum names are captured as locals so the query compares user type names
                    // against plain string values.
                    var administrator = UserType.Administrator.ToString();
                    var full = UserType.Full.ToString();
                    var activeUsersQuery = context.Set<UserProfile>().Where(u => u.Type.Name == administrator ||
                        u.Type.Name == full);

                    // Any() runs the query against the database. One matching user hides the
                    // warning, and zero matching users shows it.
                    usersLayoutControlItem.Visibility = activeUsersQuery.Any() ? DevExpress.XtraLayout.Utils.LayoutVisibility.Never : DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                }
            }
            catch (Exception ex)
            {
                // On failure the error is logged as a queued warning and the panel is shown, which
                // treats the repository as having no valid users.
                Monitor.Log.Write(Analyst.Data.LogMessageSeverity.Warning, Monitor.LogWriteMode.Queued, ex, "Loupe.Server Admin", "Unable to verify user profiles from mounted repository due to " + ex.GetType() + " exception", "We will assume there aren't a valid set of users.\r\nException: {0}", ex.Message);
                usersLayoutControlItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
        }

        private void btnServiceStart_Click(object sender, EventArgs e)
        {
            ActionStartService();
        }

        private void ActionStartService()
        {
            m_ServiceControl.Start();
        }

        private void DisplayService()
        {
            if (InvokeRequired)
            {
                MethodInvoker callback = DisplayService;

                BeginInvoke(callback);
                return;
            }

            // In this branch the Start button keeps whatever enabled state it already had; only
            // the label and panel visibility change.
            if (!m_RepositoryMounted || !m_ServiceControl.IsControllable)
            {
                lblServiceStatus.Text = "Unable to monitor service";
                teamServiceLayoutControlItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                return;
            }

            ServiceControllerStatus status = m_ServiceControl.Status;

            string message;
            // Defaults apply to every pending or paused state: neutral text colour, Start
            // disabled, and the panel visible.
            bool startButtonEnabled = false;
            bool isRunning = false;
            Color color = SystemColors.ControlText;
            switch (status)
            {
                case ServiceControllerStatus.ContinuePending:
                case ServiceControllerStatus.PausePending:
                    message = "Service resuming...";
                    break;
                case ServiceControllerStatus.Paused:
                    message = "Service paused.";
                    break;
                case ServiceControllerStatus.Running:
                    message = "Service running.";
                    isRunning = true;
                    color = Color.ForestGreen;
                    break;
                case ServiceControllerStatus.StartPending:
                    message = "Service starting...";
                    break;
                case ServiceControllerStatus.Stopped:
                    message = "Service stopped.";
                    // Stopped is the only status that enables Start, which is the one state where
                    // starting makes sense.
                    startButtonEnabled = true;
                    color = Color.Firebrick;
                    break;
                case ServiceControllerStatus.StopPending:
                    message = "Service stopping...";
                    break;
                default:
                    // Any value outside the six listed statuses throws.
                    throw new ArgumentOutOfRangeException();
            }

            lblServiceStatus.Text = message;
            lblServiceStatus.ForeColor = color;

            btnServiceStart.Enabled = startButtonEnabled;
            // For example, Stopped shows "Service stopped." in Firebrick with Start enabled and
            // the panel visible. Running shows green text and hides the panel entirely.
            teamServiceLayoutControlItem.Visibility = isRunning ? DevExpress.XtraLayout.Utils.LayoutVisibility.Never : DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
        }

        private void DisplayLicense()
        {
            // Without a license the view is treated as a trial, which selects the trial news feed.
            var isTrial = true; 
            var license = LicensingContext.Validate(ApplicationFeature.TeamDashboard);
            if (license != null)
                isTrial = license.IsTrial;

            // Once an address is set, later calls skip this block, so a license change after the
            // first load does not switch the news feed.
            if (string.IsNullOrEmpty(newsRSSFeed.FeedURL))
            {
                //only update the news on the first load of the view.
                if (isTrial)
                    newsRSSFeed.FeedURL = "http://www.vendor.example/feeds/news_trial.rss";
                else
                    newsRSSFeed.FeedURL = "http://www.vendor.example/feeds/news_registered.rss";

                newsRSSFeed.RefreshData();
            }
        }

        private void SetDisplayRepositoryMounted(bool value)
        {
            // The flag must be stored before the redraws, because each Display method reads it to
            // decide what to show.
            m_RepositoryMounted = value;

            DisplayService();
            DisplayHubStatus();
            DisplayUserStatus();
        }

        private void SiteControlOnStatusChanging(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                // The handler is re-posted with its original arguments so the button is changed on
                // the UI thread.
                BeginInvoke(new EventHandler(SiteControlOnStatusChanging), sender, e);
                return;
            }

            // Test stays disabled during the change until DisplayHubStatus re-enables it.
            btnWebSiteTest.Enabled = false;
        }

        private void SiteControlOnStatusChanged(object sender, EventArgs e)
        {
            // No thread check is needed here because DisplayHubStatus marshals itself to the UI
            // thread.
            DisplayHubStatus();
        }

        private void btnWebSiteTest_Click(object sender, EventArgs e)
        {
            ActionWebSiteTest();
        }

        private void ServiceControlOnStatusChanging(object sender, EventArgs eventArgs)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(ServiceControlOnStatusChanging), sender, eventArgs);
                return;
            }

            // Start stays disabled during the transition; DisplayService enables it again only if
            // the new status is Stopped.
            btnServiceStart.Enabled = false;
        }

        private void ServiceControlOnStatusChanged(object sender, EventArgs eventArgs)
        {
            DisplayService();
        }
    }
}
