/*
 * Runs the main window of a desktop session viewer. It shows a ribbon, a navigation bar with
 * Sessions and Reporting groups, a right-hand panel that holds one user-control view at a time,
 * and a status bar; form views open as MDI children or floating windows. Startup is staged:
 * OnHandleCreated calls Initalize to open the user repository, add-ins and tree view and then
 * raise Initialized, and OnShown waits on Application.Idle before starting the analysis and
 * subscription engines and a recurring idle refresh. Engine and repository events may arrive off
 * the UI thread, so they are re-posted with BeginInvoke before they touch controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Text;
using System.Threading.Tasks;
using System.IO;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using DevExpress.Skins;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraNavBar;
using Garvatec.Analyst.Data;                    //for the LogMessageSeverity enum, plus a few other odds and ends we use everywhere
using Garvatec.Core.Windows.UI;
using Garvatec.Data;                            //for the IRepositoryAnalysisEngine, RepositoryAnalysisEngineState, and Package...
using Garvatec.Monitor.AddIn;            //for the global add in and command types
using Garvatec.Reporting.UI;
using Garvatec.Server.Client;
using Garvatec.Monitor.Windows.UI;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.Viewer
{
    /// <summary>
    /// The main window for our application.
    /// </summary>
    //the main form must be public so it can be launched from Program
    public class MainWindow : RibbonForm, IRepositoryContainer, IUIContainer, ISynchronizeInvoke, IUIDropFileTarget
    {
        /// <summary>
        /// Created in the constructor with this form as its parent and disposed in
        /// ReleaseManagedResources; being readonly, it lives exactly as long as the form.
        /// </summary>
        private readonly UIDragDropManager m_DragDropManager;
        /// <summary>
        /// Remembers, for each navigation group, the last user-control view that SetActiveView made
        /// current, so mainNavBar_ActiveGroupChanged can bring that view back when the user returns
        /// to the group. Keys are the NavBarGroup instances themselves, and the map is cleared in
        /// OnFormClosed.
        /// </summary>
        private readonly Dictionary<NavBarGroup, IUIView> m_CurrentPanelGroupView = new Dictionary<NavBarGroup, IUIView>();
        /// <summary>
        /// Built in OnLoad, once the form has a handle. It stays null if that construction threw,
        /// and Restore then falls back to a normal window state instead of the saved maximized
        /// flag. Disposed in ReleaseManagedResources.
        /// </summary>
        private FormUserPreferences m_UserPreferences;

        /// <summary>
        /// Created on the first DisplayRepositories call during Initalize and never replaced
        /// afterwards. The ribbon package actions call it without a null check, so they rely on
        /// initialization having run; FilesOpen and DisplaySession build it on demand instead.
        /// </summary>
        private UIRepositoryTreeView m_RepositoryTreeView;
        /// <summary>
        /// The user control now visible in the right-hand split panel, or null. SetActiveView hides
        /// the old one before replacing it, and CloseView clears this field when that control is
        /// removed, so it is never touched after disposal.
        /// </summary>
        private UserControl m_CurrentView;
        /// <summary>
        /// Created only on the first visit to the Reporting navigation group, through
        /// mainNavBar_ActiveGroupChanged and DisplayReporting.
        /// </summary>
        private UIReportDefinitionsNavigator m_ReportDefinitionNavigator;
        /// <summary>
        /// Taken from the user repository in DisplayRepositories, which creates the engine if the
        /// repository had none. It is started on the first qualifying idle pass after startup, and
        /// its progress handler is removed in ReleaseManagedResources.
        /// </summary>
        private IRepositoryAnalysisEngine m_AnalysisEngine;
        /// <summary>
        /// The user repository's subscription engine, which may be null. When it is null,
        /// DisplayTimeStates hides both subscription status items and the notifications action logs
        /// a warning and returns.
        /// </summary>
        private RepositorySubscriptionEngine m_SubscriptionEngine;
        /// <summary>
        /// Built lazily in DisplayGlobalCommands from the add-in manager's global commands. The
        /// ribbon page and item handlers check it for null because they can fire before it exists.
        /// </summary>
        private MenuGlobalCommandManager m_CommandMenuManager;
        /// <summary>
        /// Never null after construction, because SetAvailableCommands swaps a null value for a
        /// default-constructed instance.
        /// </summary>
        private RepositoryUiCommands m_PublishedAvailableCommands;
        /// <summary>
        /// Rebuilt by SetFormCaption from the active view's text and then copied into the form's
        /// Text.
        /// </summary>
        private string m_WindowTitle = "Loupe Desktop";
        /// <summary>
        /// Help action that DisplaySubscriptionState picks for the current data state; it runs when
        /// the data-state status item is double-clicked. When it is null, as for the up-to-date
        /// state, a double-click does nothing.
        /// </summary>
        private MethodInvoker m_DataStateDoubleClickAction;
        /// <summary>
        /// Written once, in Initalize's finally block, so it becomes true even when initialization
        /// failed or the form was already disposed. Volatile makes that write visible to callers on
        /// other threads that poll IsInitialized.
        /// </summary>
        private volatile bool m_Initialized;                                           //flags that we've got a main form and all initialization is DONE.
        /// <summary>
        /// Set only when Initalize ends with the form disposing or disposed. A caller that waited
        /// for Initialized can use it to tell that the window never really started.
        /// </summary>
        private volatile bool m_InitializationCanceled;
        /// <summary>
        /// Raised by QueueFinalization or by closing a session view form. Once initialization is
        /// done, OnActivated consumes it by calling ForceFinalization, which resets it.
        /// </summary>
        private bool m_FinalizationRequested;
        /// <summary>
        /// Transient status text from DisplayStatus. While it is set it replaces the analysis
        /// message in the status bar. RefreshStatus clears it once it is more than ten seconds old,
        /// unless its progress is still incomplete.
        /// </summary>
        private string m_StatusMessage;
        /// <summary>
        /// Only Critical and Error change the look: DisplayMergedStatus paints those in firebrick
        /// and resets the appearance for every other severity.
        /// </summary>
        private TraceEventType m_StatusMessageSeverity;
        /// <summary>
        /// Text from the analysis engine's progress, shown whenever there is no transient status
        /// message; it is null while the engine is inactive.
        /// </summary>
        private string m_AnalysisStatusMessage;
        /// <summary>
        /// Progress settings from the last DisplayStatus call. A maximum of zero is allowed, and
        /// RefreshStatus treats it as complete because a value of zero is not below it.
        /// </summary>
        private bool m_UseProgress;
        private int m_ProgressValue;
        private int m_ProgressMaxValue;
        /// <summary>
        /// Time of the last DisplayStatus call, against which RefreshStatus measures the ten-second
        /// minimum display.
        /// </summary>
        private DateTime m_LastStatusUpdate;
        /// <summary>
        /// Earliest time at which Application_Idle may call RefreshRepositories again. It is pushed
        /// one second ahead after each refresh, so a burst of idle events refreshes at most once a
        /// second.
        /// </summary>
        private DateTime m_NextRepositoryRefreshAllowed;
        /// <summary>
        /// Set in OnShown to one second after the window first appears; StartupApplicationIdle
        /// waits until that moment has passed before starting background work.
        /// </summary>
        private DateTime m_StartupDisplayCutoff;
        /// <summary>
        /// Set once DisplayRepositories has built the tree view and wired the engines;
        /// StartupApplicationIdle also waits for it.
        /// </summary>
        private bool m_RepositoryViewsInitialized = false;
        /// <summary>
        /// Makes InitializeBackgroundProcesses run only once. It is set in that method's finally
        /// block even if starting an engine threw.
        /// </summary>
        private bool m_BackgroundTasksInitialized = false;
        /// <summary>
        /// Set at the end of InitializeRepositories whether it succeeded or not, so that method
        /// never runs twice. ActionViewTimeReference ignores time-zone changes until this flag is
        /// set.
        /// </summary>
        private bool m_RepositoriesInitialized = false;
        /// <summary>
        /// Fires when this window has been initialized and is ready to accept commands
        /// </summary>
        public event EventHandler Initialized;

        /// <summary>
        /// The standard initializer for the Loupe Desktop window
        /// </summary>
        public MainWindow()
        {
            // Required designer variable.
            InitializeComponent();

            //enable form skins for ourselves and all our children.
            DevExpress.Skins.SkinManager.EnableFormSkins();              
            // The skin is assigned after form skins are enabled and before InitializeThemeCombo,
            // which selects the combo entry whose name matches this skin.
            defaultLookAndFeel.LookAndFeel.SkinName = "Office 2010 Silver";

            //fix the text for our help file
            FormTools.FixHelpProviderPath(garvatecHelpProvider);
            FormTools.ApplyOSFont(this);

            // The manager is parented to this form. The form implements IUIDropFileTarget, and its
            // OpenFiles method receives the names of dropped files.
            m_DragDropManager = new UIDragDropManager();
            m_DragDropManager.Parent = this;
            // Uses the same path as the AvailableCommands setter, so the ribbon buttons start out
            // matching a default-constructed command set until a caller assigns its own.
            SetAvailableCommands(null);

            // Both combos are filled here, before the form has a handle. If assigning the
            // time-zone EditValue raises EditValueChanged, ActionViewTimeReference ignores it
            // because the repositories are not yet initialized.
            InitializeViewTimeReferenceCombo();
            InitializeThemeCombo();
        }

        /// <summary>
        /// Describes the commands that are available to the user - used to update the UI
        /// </summary>
        public RepositoryUiCommands AvailableCommands
        {
            // Assigning null is allowed; the getter then returns the default-constructed set
            // rather than null.
            set { SetAvailableCommands(value); }
            get { return m_PublishedAvailableCommands; }
        }

        /// <summary>
        /// Copies each flag of the command set onto its ribbon button. The two drop-down buttons
        /// are derived: Merge is enabled when either import is, and Save when either save variant
        /// is. For example, ImportFilesEnabled false with ImportFolderEnabled true still enables
        /// Merge, whose drop-down then has only its folder entry enabled.
        /// </summary>
        private void SetAvailableCommands(RepositoryUiCommands value)
        {
            m_PublishedAvailableCommands = value ?? new RepositoryUiCommands();

            barButtonClosePackage.Enabled = m_PublishedAvailableCommands.ClosePackageEnabled;
            barButtonMergeFiles.Enabled = m_PublishedAvailableCommands.ImportFilesEnabled;
            barButtonMergeFolder.Enabled = m_PublishedAvailableCommands.ImportFolderEnabled;
            barButtonMerge.Enabled = barButtonMergeFiles.Enabled || barButtonMergeFolder.Enabled;
            barButtonNewPackage.Enabled = m_PublishedAvailableCommands.NewPackageEnabled;
            barButtonOpenPackage.Enabled = m_PublishedAvailableCommands.OpenPackageEnabled;
            barButtonSaveAllPackages.Enabled = m_PublishedAvailableCommands.SaveAllPackagesEnabled;
            barButtonSaveAsPackage.Enabled = m_PublishedAvailableCommands.SavePackageAsEnabled;
            barButtonSavePackage.Enabled = m_PublishedAvailableCommands.SavePackageEnabled;
            barButtonSave.Enabled = m_PublishedAvailableCommands.SavePackageAsEnabled || m_PublishedAvailableCommands.SavePackageEnabled;
        }

        /// <summary>
        /// Opens one or more files & directories, supporting drag & drop
        /// </summary>
        /// <remarks>This support via Drag and Drop and is the only way our Analyst library supports opening new files once you're running,
        /// though a developer can isolate a repository if they really want.  Because drag and drop only supports opening files AFTER
        /// we're displaying and we have that support we use that exclusively to support applications that launch before they have their
        /// files ready, as it were.</remarks>
        /// <param name="fileNames">The list of file and/or directory names to load</param>
        public void OpenFiles(string[] fileNames)
        {
            // Wrapped in a CommandMetric scope that ends after the file names have been handed on.
            using (new CommandMetric("OpenFiles", "Received files to open by drag & drop"))
            {
                Log.Write(LogMessageSeverity.Information, "Garvatec.User Interface.Repository Viewer", "Drag and drop file input", "File names: {0}", fileNames);

                // FilesOpen builds the repository tree view first if it doesn't exist yet, so a
                // drop that arrives before initialization still has a target.
                FilesOpen(fileNames);
            }
        }

        /// <summary>
        /// Sets the main window view to the provided view.
        /// </summary>
        /// <param name="view">The view this window should be displaying.</param>
        public void ActivateView(IUIView view)
        {
            // Decides whether this window's caption follows the view. It stays true for user
            // controls and MDI children and becomes false only for floating forms.
            bool processCaption = true;
            UserControl control = view as UserControl;
            Form form = view as Form;

            if (control != null)
            {
                // User-control views are swapped in the right-hand panel by SetActiveView, which
                // returns at once if the control is already current.
                SetActiveView(control);
            }
            else if (form != null)
            {
                if (IsMdiContainer)
                {
                    // An MDI child that is already active is not activated again.
                    if (ActiveMdiChild != form)
                    {
                        ActivateMdiChild(form);
                    }
                }
                else
                {
                    processCaption = false; //floating forms don't own the caption, we'll handle that.
                    form.Activate();
                    // A minimized floating form is restored so that activating it actually brings
                    // it into view.
                    if (form.WindowState == FormWindowState.Minimized)
                    {
                        form.WindowState = FormWindowState.Normal;
                    }
                }
            }

            if (processCaption)
            {
                // A view that is neither a control nor a form still updates the caption, and an
                // empty view text gives the plain title.
                SetFormCaption(view);
            }
        }

        /// <summary>
        /// Remove the view from this window.
        /// </summary>
        /// <param name="view">The view to remove from this window (and is assumed to already be owned by it).</param>
        public void CloseView(IUIView view)
        {
            // Clearing the current view first means the next SetActiveView won't try to hide a
            // control that has just been disposed.
            if (ReferenceEquals(view, m_CurrentView))
                m_CurrentView = null;

            UserControl control = view as UserControl;
            Form form = view as Form;

            if (control != null)
            {
                // The control is detached from the panel before it is disposed. A control that is
                // not hosted here is still disposed.
                if (mainWindowSplitContainer.Panel2.Controls.Contains(control))
                {
                    mainWindowSplitContainer.Panel2.Controls.Remove(control);
                }
                if (!control.IsDisposed)
                {
                    control.Dispose();
                }
            }
            else if (form != null)
            {
                // Close on a shown, non-modal form normally disposes it already. The explicit
                // Dispose only runs when that did not happen, for example when a FormClosing
                // handler cancelled the close.
                form.Close();
                if (!form.IsDisposed)
                {
                    form.Dispose();
                }
                // Closing either session view type queues a forced garbage collection for the next
                // time this window is activated.
                if (form is UISessionView || form is UISessionFullScreenView)
                {
                    m_FinalizationRequested = true;
                }
            }
        }

        /// <summary>
        /// Displays a view in this window, attaching it as necessary
        /// </summary>
        /// <remarks>A window can only have one "userview", so if there are multiple UserControl views we have to unwind the old control
        /// and attach the new one.  FYI - the old control isn't Disposed because the window implements IDisposable and it will get 
        /// disposed when the window is disposed.</remarks>
        /// <param name="view">The view to display</param>        
        public void DisplayView(IUIView view)
        {
            // Unlike ActivateView, this attaches the view first. User controls are added to the
            // right-hand panel once and docked to fill it. Forms become MDI children or floating
            // windows and are then shown.
            bool processCaption = true;
            UserControl control = view as UserControl;
            Form form = view as Form;

            if (control != null)
            {
                // The containment check keeps a re-displayed control from being added to the panel
                // twice.
                if (!mainWindowSplitContainer.Panel2.Controls.Contains(control))
                {
                    mainWindowSplitContainer.Panel2.Controls.Add(control);
                    control.Dock = DockStyle.Fill;  //force our control to always fill the view.
                }
                SetActiveView(control);
            }
            else if (form != null)
            {
                if (IsMdiContainer)
                {
                    // Setting MdiParent before Show makes the form open inside this window.
                    form.MdiParent = this;
                }
                else
                {
                    processCaption = false;  //floating forms will handle their own caption.
                }
                form.Show();
            }

            if (processCaption)
            {
                SetFormCaption(view);
            }
        }

        /// <summary>
        /// Needs UIContext.AddInManager, which InitializeAddInManager sets during
        /// InitializeRepositories, so Initalize calls this method only after that step.
        /// </summary>
        private void DisplayGlobalCommands()
        {
            if (m_CommandMenuManager == null)
            {
                m_CommandMenuManager = new MenuGlobalCommandManager(UIContext.AddInManager.GlobalCommands);
            }

            // The ribbon is reconfigured only when at least one global command exists.
            if (m_CommandMenuManager.HaveCommands)
            {
                m_CommandMenuManager.MenuBarConfigure(ribbon, null);
            }
        }

        /// <summary>
        /// Displays information about the analysis engine's current progress.
        /// </summary>
        /// <param name="state">The current analysis engine state.</param>
        /// <param name="remaining">The number of sessions remaining to be analyzed.</param>
        private void DisplayAnalysisProgress(RepositoryAnalysisEngineState state, int remaining)
        {
            // Maps the engine state to the analysis status text and then redraws the merged
            // status. Inactive leaves the text null, Active with 12 remaining gives "Analyzing
            // Sessions (12 remaining)", and Idle reports that all sessions are analyzed. The text
            // shows only while no transient status message is set.
            string message = null;

            switch (state)
            {
                case RepositoryAnalysisEngineState.Inactive:
                    break;
                case RepositoryAnalysisEngineState.Active:
                    message = string.Format(CultureInfo.CurrentCulture, "Analyzing Sessions ({0} remaining)", remaining);
                    break;
                case RepositoryAnalysisEngineState.Idle:
                    message = "All Sessions Analyzed";
                    break;
                default: // unrecognized programming values
                    // Any other state value is treated as a programming error and throws.
                    throw new ArgumentOutOfRangeException("state");
            }
            m_AnalysisStatusMessage = message;

            DisplayMergedStatus();
        }

        /// <summary>
        /// Displays the requested session in the user repository.
        /// </summary>
        private void DisplaySession(Guid sessionId)
        {
            // If this runs before the tree view exists, DisplayRepositories creates it so the
            // session can still be shown.
            using (new CommandMetric("DisplaySession", "Display the requested session by id from the user repository.\r\nSession Id: {0}", "Completed displaying session.\r\nSession Id: {0}", sessionId))
            {
                if (m_RepositoryTreeView == null)
                    DisplayRepositories();

                m_RepositoryTreeView.DisplaySession(sessionId);
            }
        }

        /// <summary>
        /// Displays the subscription state in the status bar.
        /// </summary>
        private void DisplaySubscriptionState(ChannelConnectionState connectionState, SubscriptionDataState dataState, DateTimeOffset? expirationDt)
        {
            // Turns the connection state, data state and optional expiry into two status-bar
            // captions, a bold firebrick alert style when something needs attention, and the help
            // action for a double-click.
            bool appearAsync = false;
            bool appearAlert = false;
            SessionSynchronizationMode syncMode = SessionSynchronizationMode.None;

            if (m_SubscriptionEngine != null)
            {
                // A connection counts as live only when the engine exists and is Connected or
                // Authenticated. Transferring does not count here, although it is still captioned
                // as Connected below.
                appearAsync = (connectionState == ChannelConnectionState.Connected || connectionState == ChannelConnectionState.Authenticated);

                // The sync mode stays None when the engine or subscription is missing, which turns
                // the outstanding-data cases into "available" captions instead of "retrieving".
                RepositorySubscription subscription = m_SubscriptionEngine.GetSubscription();
                if (subscription != null)
                {
                    syncMode = subscription.SyncMode;
                }
            }

            m_DataStateDoubleClickAction = null;   //clear it until we see something that makes it not null

            // organize the appropriate information based on the current subscription state
            string dataStateMessage;
            switch (dataState)
            {
                case SubscriptionDataState.Unknown:
                    m_DataStateDoubleClickAction = ActionHelpSDSUnknown;
                    dataStateMessage = "Waiting to connect to server";
                    break;
                case SubscriptionDataState.SessionsOutstanding:
                    // Sessions are reported as being fetched only when the link is live and some
                    // synchronization mode is configured; otherwise the user is told they are
                    // available.
                    if (appearAsync && syncMode != SessionSynchronizationMode.None)
                    {
                        dataStateMessage = "Retrieving Sessions";
                    }
                    else
                    {
                        dataStateMessage = "New Sessions Available";
                    }
                    break;
                case SubscriptionDataState.DetailsOutstanding:
                    // Details are reported as being fetched only in Full sync mode with a live
                    // link; any other case reports them as available.
                    if (appearAsync && syncMode == SessionSynchronizationMode.Full)
                    {
                        dataStateMessage = "Retrieving Session Details";
                    }
                    else
                    {
                        dataStateMessage = "Session Details Available";
                    }
                    break;
                case SubscriptionDataState.UpToDate:
                    dataStateMessage = "Repository Up to Date";
                    break;
                // Authentication and license problems set the alert style and point the
                // double-click at the matching help topic.
                case SubscriptionDataState.NotAuthenticated:
                    m_DataStateDoubleClickAction = ActionHelpSDSNotAuthenticated;
                    dataStateMessage = "Configuration Problem";
                    appearAlert = true;
                    break;
                case SubscriptionDataState.LicenseExpired:
                    m_DataStateDoubleClickAction = ActionHelpSDSExpired;
                    dataStateMessage = "Hub License Expired";
                    appearAlert = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("dataState");
            }

            // If we still have time tell them about it.
            if(expirationDt.HasValue)
            {
                // Hours left until expiry; an expiry in the past gives a negative value and adds
                // nothing. For example, 30 hours left prefixes "Subscription expires tomorrow - "
                // to the data-state text, 5 hours left uses the "today" wording, and 48 hours or
                // more adds nothing. Either prefix also sets the alert style and replaces the
                // double-click action with the expiry help.
                double expHours = (expirationDt.Value - DateTimeOffset.Now).TotalHours;
                if(expHours >= 0)
                {
                    if(expHours < 24)
                    {
                        appearAlert = true;

                        dataStateMessage = "Subscription expires today - " + dataStateMessage;
                        m_DataStateDoubleClickAction = ActionHelpSDSExpired;
                    }
                    else if(expHours < 48)
                    {
                        appearAlert = true;

                        dataStateMessage = "Subscription expires tomorrow - " + dataStateMessage;
                        m_DataStateDoubleClickAction = ActionHelpSDSExpired;
                    }
                }
            }

            string connectionStateMessage;
            // Every known connection state maps to one of three captions; an unrecognized value
            // throws.
            switch (connectionState)
            {
                case ChannelConnectionState.Unknown:
                case ChannelConnectionState.Offline:
                case ChannelConnectionState.Disconnected:
                case ChannelConnectionState.Disconnecting:
                case ChannelConnectionState.Closed:
                    connectionStateMessage = "Disconnected";
                    break;
                case ChannelConnectionState.Connecting:
                    connectionStateMessage = "Connecting...";
                    break;
                case ChannelConnectionState.Connected:
                case ChannelConnectionState.Authenticated:
                case ChannelConnectionState.Transferring:
                    connectionStateMessage = "Connected";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("connectionState");
            }

            // Captions, font and colour are written only when they differ from the current value,
            // so repeated timer calls with an unchanged state leave the status bar as it is.
            if (statusBarSubscriptionDataState.Caption != dataStateMessage)
            {
                statusBarSubscriptionDataState.Caption = dataStateMessage;
            }

            DevExpress.XtraBars.BarItemAppearance appearance = statusBarSubscriptionDataState.Appearance;
            if (appearAlert)
            {
                if (!appearance.Font.Bold)
                {
                    // A new bold font is derived from the current one, keeping its family and
                    // size.
                    appearance.Font = new Font(appearance.Font, FontStyle.Bold);
                }
                if (appearance.ForeColor != Color.Firebrick)
                {
                    appearance.ForeColor = Color.Firebrick;
                }
            }
            else
            {
                if (appearance.Font.Bold)
                {
                    appearance.Font = new Font(appearance.Font, FontStyle.Regular);
                }
                if (appearance.ForeColor != statusBarMessage.Appearance.ForeColor)
                {
                    // Leaving the alert style takes the text colour from the normal message item.
                    appearance.ForeColor = statusBarMessage.Appearance.ForeColor;
                }
            }
            if (statusBarSubscriptionConnectionState.Caption != connectionStateMessage)
            {
                statusBarSubscriptionConnectionState.Caption = connectionStateMessage;
            }
        }

        private void DisplaySubscription()
        {
            // Reads the subscription straight from the user repository rather than from
            // m_SubscriptionEngine. A missing repository, engine or subscription all count as not
            // connected.
            Repository userRepository = RepositoryManager.User;
            RepositorySubscription subscription = null;
            if (userRepository != null && userRepository.SubscriptionEngine != null)
                subscription = userRepository.SubscriptionEngine.GetSubscription();

            bool hasSubscription = false;
            // A connected subscription shows the Open Website button, both subscription status
            // items and the Server ribbon group, and relabels the wizard button for changing the
            // connection. Otherwise those are hidden and the wizard offers a first connection.
            if (subscription != null && subscription.IsConnected)
            {
                hasSubscription = true;

                barButtonServerOpen.Visibility = BarItemVisibility.Always;
                barButtonServerWizard.Caption = "Change Connection...";
            }
            else
            {
                barButtonServerWizard.Caption = "Connect to Server...";
                barButtonServerOpen.Visibility = BarItemVisibility.Never;
            }

            statusBarSubscriptionConnectionState.Visibility = hasSubscription ? BarItemVisibility.Always : BarItemVisibility.Never;
            statusBarSubscriptionDataState.Visibility = hasSubscription ? BarItemVisibility.Always : BarItemVisibility.Never;
            ribbonPageGroupSessionsServer.Visible = hasSubscription;
        }

        private void DisplayRegistrationRequestDialog()
        {
            // Does nothing until the tree view exists; StartupApplicationIdle calls it once.
            if (m_RepositoryTreeView != null)
            {
                m_RepositoryTreeView.ShowRegistrationIfRequired();
            }
        }

        /// <summary>
        /// Flags if the window was properly Initialized and is ready for us to close it and clean up.
        /// </summary>
        public bool InitializationCanceled
        {
            // True only when initialization ended with the form already disposing or disposed.
            get { return m_InitializationCanceled; }
        }

        /// <summary>
        /// Indicates if GL has initialized this form and it's ready for regular commands.
        /// </summary>
        public bool IsInitialized
        {
            // Becomes true once Initalize has finished, whatever its outcome, just before
            // Initialized fires.
            get { return m_Initialized; }
        }

        /// <summary>
        /// Processes the provided command line for any valid Loupe commands, such as opening files.
        /// </summary>
        /// <param name="commandLineArguments">The list of command line arguments</param>
        /// <remarks>We assume the hosting application has already taken care of parsing the command line
        /// for its purposes (such as being a bridge, a desktop, or whatever) and is only providing
        /// Loupe commands.</remarks>
        public void ProcessCommandLine(IList<string> commandLineArguments)
        {
            // Any exception while routing the arguments is recorded and shown to the user in a
            // message box rather than thrown to the caller.
            try
            {
                // Element 0 is taken to be the program itself and skipped, so nothing happens with
                // fewer than two entries.
                if (commandLineArguments.Count > 1)
                {
                    StringBuilder builder = new StringBuilder();
                    // Every argument, including element 0, is logged on its own line before
                    // processing.
                    foreach (string argument in commandLineArguments)
                    {
                        builder.AppendLine(argument);
                    }
                    Log.Write(LogMessageSeverity.Information, "Garvatec.User Interface.Repository Viewer", "Received one or more files on command line, processing command line.", "Original: {0}", builder);

                    List<string> filenames = new List<string>();
                    List<string> urls = new List<string>();

                    // Blank entries are dropped, and the rest are sorted by the scheme prefix,
                    // compared case-insensitively, into URL commands and file names. For example,
                    // the program path, one file path and one session URL yield one file name and
                    // one URL.
                    for (int index = 1; index < commandLineArguments.Count; index++)
                    {
                        string line = commandLineArguments[index];
                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            if (line.StartsWith("loupe:", StringComparison.OrdinalIgnoreCase))
                            {
                                urls.Add(line);
                            }
                            else
                            {
                                filenames.Add(line);
                            }
                        }
                    }

                    // Files are opened before any URL commands run.
                    if (filenames.Count > 0)
                    {
                        FilesOpen(filenames);
                    }

                    if (urls.Count > 0)
                    {
                        ProcessUrlCommands(urls);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error dialog reports the exception's type and message.
                Log.RecordException(0, ex, null, "Garvatec.User Interface.Repository Viewer", true);
                XtraMessageBox.Show(
                    string.Format("The file couldn't be opened:\r\n\r\n{0}: {1}", ex.GetType(), ex.Message),
                    "Unable to load Garvatec Data File", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Allows someone to request we destroy this object
        /// </summary>
        /// <remarks>It's a shame you can't reach into a Form after it's Closed and clean up your own
        /// mess since we are intentionally hiding here and not releasing resources until the user
        /// actually exits - but that's just the way it works if you can't use reference counting 
        /// and the Form Only Closes when the User Closes it.</remarks>
        public void QueueFinalization()
        {
            // Only sets the flag; the collection itself waits for the next OnActivated after
            // initialization.
            m_FinalizationRequested = true;
        }

        /// <summary>
        /// Restores this window from minimized
        /// </summary>
        public void Restore()
        {
            // When user preferences were loaded, restoring from minimized reuses the saved
            // maximized preference; otherwise the window comes back in its normal state. Activate
            // runs in every case.
            if (WindowState == FormWindowState.Minimized)
            {
                if (m_UserPreferences != null)
                {
                    //restore the state we had originally.
                    WindowState = m_UserPreferences.MainWindowMaximized ? FormWindowState.Maximized : FormWindowState.Normal;
                }
                else
                {
                WindowState = FormWindowState.Normal;
                }
            }

            Activate();
        }

        /// <summary>
        /// The user preference manager for Loupe.
        /// </summary>
        public object UserPreferenceManager
        {
            // Exposed as object and read from the current analyst context on each call, not
            // cached.
            get { return AnalystContext.Current.UserPreferencesManager; }
        }

        /// <inheritdoc />
        /// <remarks>Ensures any packages that need saving have been saved, and cancels the close if the user can't make up their minds.</remarks>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing all packages may prompt the user to save; if the user cancels that prompt,
            // the form's close is cancelled too.
            if (m_RepositoryTreeView != null)
            {
                DialogResult result = m_RepositoryTreeView.CloseAllPackages();

                if (result == DialogResult.Cancel)
                {
                    //we can't cancel the close of the repository, so we have to cancel the close of the form.
                    e.Cancel = true;
                }
            }

            // The base call comes after e.Cancel is set, so FormClosing subscribers see the final
            // decision.
            base.OnFormClosing(e);
        }

        /// <inheritdoc />
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Undoes the wiring from OnHandleCreated and InitializeAddInManager. The add-in
            // configuration handler and the repository collection handler are removed, and every
            // repository's SyncObject is cleared so none of them keeps pointing at this closed
            // form.
            UIContext.EditConfiguration -= UIContext_EditConfiguration;
            RepositoryManager.Repositories.CollectionChanged -= RepositoryManager_CollectionChanged;

            foreach (IAnalystRepository repository in RepositoryManager.Repositories)
            {
                repository.SyncObject = null;
            }

            // The current view and the per-group view map are dropped; the hosted controls are
            // disposed along with the form.
            m_CurrentView = null;
            m_CurrentPanelGroupView.Clear();

            Log.Write(LogMessageSeverity.Information, "Garvatec.User Interface.Repository Viewer", "Main form closed", "Reason: {0}", e.CloseReason);

            base.OnFormClosed(e);
        }

        /// <inheritdoc />
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Ctrl+Alt+F6 without Shift always sets the repository manager's session-visibility
            // flag to true. With Shift it flips the flag, because the expression then reduces to
            // the flag's negation. The key is marked handled before the base class sees it.
            if (e.KeyCode == Keys.F6 && e.Control && e.Alt)
            {
                e.Handled = true;
                RepositoryManager.ShowGarvatecSessions = !e.Shift || !RepositoryManager.ShowGarvatecSessions;
            }

            base.OnKeyDown(e);
        }

        /// <inheritdoc />
        protected override void OnHandleCreated(EventArgs e)
        {
            // The base call comes first so the handle exists before repositories receive this form
            // as their SyncObject.
            base.OnHandleCreated(e);

            // Subscribing before the loop means repositories added later also get this form as
            // SyncObject, together with the user data preferences, through
            // RepositoryManager_CollectionChanged.
            RepositoryManager.Repositories.CollectionChanged += RepositoryManager_CollectionChanged;

            foreach (IAnalystRepository repository in RepositoryManager.Repositories)
            {
                // null check for runtime behavior.
                if (repository != null)
                {
                    repository.SyncObject = this;
                }
            }

            // Initalize runs only for the first handle; if the handle is recreated later,
            // m_Initialized is already true and initialization is skipped. The progress monitor
            // stack is disposed when Initalize returns.
            if (!m_Initialized)
            {
                using (ProgressMonitorStack monitorStack = new ProgressMonitorStack("Initializing"))
                {
                    Initalize(monitorStack);
                }
            }
        }

        private void RepositoryManager_CollectionChanged(object sender, CollectionChangedEventArgs<RepositoryCollection, IAnalystRepository> e)
        {
            // Only additions are handled; removed repositories keep whatever SyncObject they had.
            if (e.Action == CollectionAction.Add)
            {
                e.Subject.UserDataPreferences = AnalystContext.Current.UserPreferencesManager.Data;
                e.Subject.SyncObject = this;
            }
        }

        /// <inheritdoc />
        /// <remarks>We wait for the form to load to manage the user experience, and then the delayed onload handler finish the loading
        /// process behind the scenes and without holding up the start of the user experience.</remarks>
        protected override void OnLoad(EventArgs e)
        {
            //start the GUI user experience management right away.

            try
            {
                //MUST be created here because we MUST have a Handle for the Main Form to procrastinate and manage the user experience.
                m_UserPreferences = new FormUserPreferences(this);
            }
            catch (Exception ex)
            {
                // A failure while building preferences is logged as a queued warning and does not
                // stop the load; Restore copes with the null field.
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Garvatec.User Interface.Repository Viewer", "Exception forming user preferences.", null);
            }

            base.OnLoad(e);
        }

        /// <inheritdoc />
        protected override void OnShown(EventArgs e)
        {
            // After the base call, TopMost is cleared, the one-second startup cutoff is set and
            // the startup idle handler is attached; that handler detaches itself once background
            // work has started.
            base.OnShown(e);

            // And if we're a child we definitely don't want to have Top: we don't want to fight our parent on overlap.
            TopMost = false;
            m_StartupDisplayCutoff = DateTime.Now.AddSeconds(1);
            Application.Idle += StartupApplicationIdle;
        }

        /// <summary>
        /// On Activated we make sure we aren't top most and perform any finalization that was requested.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            // Runs on every activation, so TopMost cannot stay set.
            TopMost = false;
            base.OnActivated(e);
            //If we're indicated that we should force finalization, then we should do that when we are 
            //activated, because at that moment we should have already freed up anything else we were using.
            if (m_Initialized && m_FinalizationRequested)
            {
                // The forced collection waits until initialization has finished, so it never runs
                // during startup.
                ForceFinalization();
            }
        }

        /// <summary>
        /// Initialization is complete and we're now running
        /// </summary>
        protected void OnInitialized()
        {
            // Copying the event to a local keeps a handler that unsubscribes on another thread
            // from nulling it between the check and the call.
            EventHandler handler = Initialized;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        #region User controlled behaviors, available via menu options or events

        private void ActionSetSkin(string newSkinName)
        {
            // Changing the default look-and-feel skin affects every control that uses the default
            // look and feel.
            defaultLookAndFeel.LookAndFeel.SkinName = newSkinName;
        }

        private void ActionPackageClose()
        {
            // The package actions below call the repository tree view without a null check, so
            // they assume initialization has already created it.
            using (new CommandMetric("ActionFileClose"))
            {
                m_RepositoryTreeView.ClosePackage();
            }
        }

        private void ActionFileExit()
        {
            using (new CommandMetric("ActionFileExit"))
            {
                // Ended through the program's context, as .NET's Application.ExitThread ends it: Mono's closes the
                // forms but leaves the context, whose loop then runs on without its clean-up. The packages are closed
                // first: the context disposes the window even when Cancel on a save prompt cancelled its close.
                if (m_RepositoryTreeView.CloseAllPackages() != DialogResult.Cancel)
                {
                    AnalystContext.Current.ExitThread();
                }
            }
        }

        private void ActionPackageNew()
        {
            using (new CommandMetric("ActionFileNew"))
            {
                m_RepositoryTreeView.New();
            }
        }

        private void ActionFileOpen()
        {
            using (new CommandMetric("ActionFileOpen", "File Open (only for solutions) Requested", "File Open Completed"))
            {
                m_RepositoryTreeView.Open();
            }
        }

        private void ActionPackageSave()
        {
            using (new CommandMetric("ActionFileSave", "File Save Requested", "File Save Completed"))
            {
                m_RepositoryTreeView.Save();
            }
        }

        private void ActionPackageSaveAll()
        {
            using (new CommandMetric("ActionFileSave", "File Save Requested", "File Save Completed"))
            {
                m_RepositoryTreeView.SaveAll();
            }
        }

        private void ActionPackageSaveAs()
        {
            using (new CommandMetric("ActionFileSaveAs", "File Save As Requested", "File Save As Completed"))
            {
                m_RepositoryTreeView.SaveAs();
            }
        }

        private void ActionImportFolder()
        {
            using (new CommandMetric("ActionFolderOpen", "Folder Open Requested", "Folder Open Completed"))
            {
                m_RepositoryTreeView.ImportFolder();
            }
        }

        private void ActionImportFiles()
        {
            using (new CommandMetric("ActionFilesImport", "Files Import Requested", "Files Import Completed"))
            {
                m_RepositoryTreeView.ImportFiles();
            }
        }

        private void ActionHelpAbout()
        {
            using (new CommandMetric("ActionHelpAbout", "Help About Requested", "Help About Completed"))
            {
                using (AboutDialog dialog = new AboutDialog())
                {
                    dialog.ShowDialog();
                }
            }
        }

        private void ActionHelpCheckForUpdates(bool interactive)
        {
            using (new CommandMetric("ActionHelpCheckForUpdates", "Help Check for Updates Requested", "Help Check for Updates Completed"))
            {
                // The updater is looked for one directory above the executing assembly's folder.
                // For example, an assembly in C:\App\bin gives C:\App\bin\..\Updater.exe, which
                // resolves to C:\App\Updater.exe.
                string viewerPath = Assembly.GetExecutingAssembly().Location;
                string updaterPath = Path.Combine(Path.GetDirectoryName(viewerPath), @"..\Updater.exe");

                // A missing updater is logged only at verbose level, and no check takes place.
                if (!File.Exists(updaterPath))
                {
                    Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository Viewer", "Auto-updater executable not found, no check for updates possible", "We couldn't find the updater executable at '{0}'", updaterPath);
                }
                else
                {
                    try
                    {
                        // interactive selects /checknow for the menu command and /silent for the
                        // startup check. A failure to start the process is logged, not shown to
                        // the user.
                        Process.Start(updaterPath, interactive ? "/checknow" : "/silent");
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Garvatec.User Interface.Repository Viewer", "Unable to start auto-updater due to " + ex.GetType(),
                            "The user won't see the auto-updater control\r\n{0}", ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// The three help actions open topics in the help file named by the help provider;
        /// DisplaySubscriptionState picks one of them as the status double-click action.
        /// </summary>
        private void ActionHelpSDSUnknown()
        {
            using(new CommandMetric("ActionHelpSDSUnknown", "Help on Session Data State Unknown Requested", "Help on Session Data State Unknown Completed"))
            {
                Help.ShowHelp(this, garvatecHelpProvider.HelpNamespace, HelpNavigator.Topic, "Viewer_Hub_DataUnknown.html");
            }
        }

        private void ActionHelpSDSNotAuthenticated()
        {
            using (new CommandMetric("ActionHelpSDSNotAuthenticated", "Help on Session Data State Not Authenticated Requested", "Help on Session Data State Not Authenticated Completed"))
            {
                Help.ShowHelp(this, garvatecHelpProvider.HelpNamespace, HelpNavigator.Topic, "Viewer_Hub_DataNotAuthenticated.html");
            }
        }

        private void ActionHelpSDSExpired()
        {
            using (new CommandMetric("ActionHelpSDSExpired", "Help on Session Data State Expired Requested", "Help on Session Data State Expired Completed"))
            {
                Help.ShowHelp(this, garvatecHelpProvider.HelpNamespace, HelpNavigator.Topic, "Viewer_Hub_DataExpired.html");
            }
        }

        private void ActionToolsAddInEditConfiguration(GlobalAddIn addIn)
        {
            using (new CommandMetric("ActionToolsAddInEditConfiguration", "Add In Edit Configuration Dialog Requested", "Add In Edit Configuration Dialog Completed"))
            {
                try
                {
                    // The add-in's configuration runs inside a catch, so a failing add-in is
                    // reported without breaking the caller.
                    addIn.Configure(false);
                }
                catch (Exception ex)
                {
                    Log.ReportException(0, ex, null, "Loupe.Add Ins", true, false);
            }
            }
        }

        private void ActionToolsAllowRemoteConnections(bool allow)
        {
            using (new CommandMetric("ActionToolsAllowRemoteConnections", "Allow Remote Connections Set to {0} Requested", "Allow Remote Connections Set to {0} Completed", allow))
            {
                // The setting is saved as soon as it changes.
                AnalystSettings settings = AnalystContext.Current.UserPreferencesManager.Analyst;
                settings.EnableLiveSessionServer = allow;
                settings.Save();
            }
        }

        private void ActionToolsSetRunAtStartup(bool runAtStartup)
        {
            using (new CommandMetric("ActionToolsSetRunAtStartup", "Run at Startup Set to {0} Requested", "Run at Startup Set to {0} Completed", runAtStartup))
            {
                Program.SetRunAtStartup(runAtStartup);
            }
        }

        private void ActionToolsServerOpenSite()
        {
            using (new CommandMetric("ActionToolsServerOpenSite", "Open Hub website requested", "Open Hub website completed"))
            {
                // Reached from the Open Website button, which DisplaySubscription shows only while
                // the user repository has a connected subscription. An exception from opening the
                // site is recorded, not thrown.
                RepositorySubscription subscription = m_SubscriptionEngine.GetSubscription();
                if (subscription != null)
                {
                    try
                    {
                        subscription.OpenWebsite();
                    }
                    catch (Exception ex)
                    {
                        Log.RecordException(0, ex, null, "Garvatec.Repository.Subscription", true);
                    }
                }
            }
        }

        /// <summary>
        /// Static because it only uses RepositoryManager.User; the dialog is disposed once the
        /// configuration call returns.
        /// </summary>
        private static void ActionToolsServerWizard()
        {
            using (new CommandMetric("ActionToolsServerWizard", "Connect to Hub Requested", "Connect to Hub Completed"))
            {
                using (UIRepositorySyncConfigurationDialog dialog = new UIRepositorySyncConfigurationDialog())
                {
                    dialog.ConfigureRepositorySync(RepositoryManager.User.SubscriptionEngine);
                }
            }
        }

        private void ActionToolsServerNotifications()
        {
            // There are three outcomes. With no engine a warning is logged; with no subscription a
            // message box explains that a server connection is needed; otherwise the
            // subscription's website is opened.
            if (m_SubscriptionEngine == null)
            {
                Log.Write(LogMessageSeverity.Warning, "Garvatec.User Interface.Repository Viewer", "No subscription engine available to configure notifications with",
                       "The user has requested that we configure server notifications, but we can't find a subscription engine object to get the (potential) subscription from.  This is an unexpected state, and the user will be surprised to see nothing happen.");
                return; //whoops.
            }

            if (!m_SubscriptionEngine.HasSubscription)
            {
                XtraMessageBox.Show("Notifications require Loupe Server.  If you have a server, please connect to it first.\r\n\r\nYou can get a trial Loupe Server in seconds at www.vendor.example", "No Loupe Server", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            RepositorySubscription subscription = m_SubscriptionEngine.GetSubscription();
            if (subscription != null)
            {
                try
                {
                    subscription.OpenWebsite();
                }
                catch (Exception ex)
                {
                    Log.RecordException(0, ex, null, "Garvatec.Repository.Subscription", true);
                }
            }
        }

        /// <summary>
        /// Ignored until InitializeRepositories has finished, so combo changes during construction
        /// don't write preferences. An explicit zone comes only with ExplicitTimeZone; for the two
        /// fixed choices explicitTimeZone is null.
        /// </summary>
        private void ActionViewTimeReference(TimeZonePreference preference, TimeZoneInfo explicitTimeZone)
        {
            //only makes sense if we're fully open.
            if (m_RepositoriesInitialized)
            {
                // The wait cursor and a batch scope on the user repository both span the two
                // preference writes and end once those writes are done.
                using (WaitCursorManager waitManager = new WaitCursorManager(this))
                {
                    using (RepositoryManager.User.BatchStart())
                    {
                        UserDataPreferences preferences = AnalystContext.Current.UserPreferencesManager.Data;
                        preferences.DisplayTimeZone = explicitTimeZone;
                        preferences.DisplayTimeOption = preference;
                    }
                }
            }
        }

        #endregion User controlled behaviors, available via menu options or events

        #region Operational Methods

        /// <summary>
        /// True only when neither this window nor any other open form of the application has the
        /// focus. Null entries in the form collection are skipped, and the scan stops at the first
        /// focused form.
        /// </summary>
        private bool AlertsShouldDisplay
        {
            get
            {
                bool suppressNotify = false;
                if (ContainsFocus)
                    suppressNotify = true; //if we contain focus we overrule any child forms
                else
                {
                    // Scan open forms in Loupe.
                    FormCollection forms = Application.OpenForms;
                    foreach (Form form in forms)
                    {
                        if (form != null && form.ContainsFocus)
                        {
                            suppressNotify = true;
                            break;  //we can stop now, no reason to process the rest.
                        }
                    }
                }

                return (!suppressNotify);
            }
        }

        /// <summary>
        /// Called from the refresh task's continuation on a pool thread. It re-posts itself with
        /// BeginInvoke, so UseWaitCursor is changed only on the UI thread.
        /// </summary>
        private void ClearWaitCursor()
        {
            if (InvokeRequired)
            {
                MethodInvoker clearWaitCursor = ClearWaitCursor;
                BeginInvoke(clearWaitCursor);
                return;
            }

            UseWaitCursor = false;
        }

        private void DisplayRepositories()
        {
            // The first call builds the tree view inside the Sessions group, hooks the engines and
            // the live sessions client, and sets m_RepositoryViewsInitialized. Later calls only
            // switch to Sessions and refresh the data. Layout stays suspended throughout both
            // paths.
            using (new CommandMetric("DisplayRepositories", "Displaying the initial repositories.", "Completed displaying the repositories."))
            {
                SuspendLayout();
                if (m_RepositoryTreeView == null)
                {
                    Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository Viewer", "There is no current tree view, creating a fresh one.", null);
                    m_RepositoryTreeView = new UIRepositoryTreeView(this);
                    navGroupSessions.ControlContainer.Controls.Add(m_RepositoryTreeView);
                    m_RepositoryTreeView.Dock = DockStyle.Fill;
                    m_RepositoryTreeView.BarManager = ribbon.Manager;
                    m_RepositoryTreeView.VisualStyle = VisualStyle.Office2010;
                    // The start page is shown from the tree view's Load event, once the tree view
                    // has loaded.
                    m_RepositoryTreeView.Load += RepositoryTreeViewLoaded;
                    
                    // The designer starts the nav bar on Reporting; this moves it to Sessions.
                    mainNavBar.ActiveGroup = navGroupSessions; // Start on the session view
                    Repository repository = RepositoryManager.User;
                    if (repository != null)
                    {
                        //need to configure the analysis engine
                        if (repository.AnalysisEngine == null)
                        {
                            // An analysis engine is created only when the repository has none,
                            // using the add-in repository manager for that repository; either way,
                            // the engine is then taken from the repository.
                            repository.AnalysisEngine = new SessionAnalysisEngine(repository, AnalystContext.Current.AddInManager.GetRepositoryManager(repository));
                        }
                        m_AnalysisEngine = repository.AnalysisEngine;
                        m_AnalysisEngine.AnalysisProgress += UserRepository_AnalysisProgress;

                        //and the subscription engine
                        m_SubscriptionEngine = repository.SubscriptionEngine;
                        if (m_SubscriptionEngine != null)
                        {
                            m_SubscriptionEngine.SubscriptionChanged += UserRepository_SubscriptionChanged;
                            m_SubscriptionEngine.StateChanged += UserRepository_SubscriptionStateChanged;
                            // The current state is displayed at once rather than waiting for the
                            // first StateChanged event or the refresh timer.
                            DisplaySubscriptionState(m_SubscriptionEngine.ConnectionState, m_SubscriptionEngine.DataState,
                                m_SubscriptionEngine.ExpirationDt);
                        }

                        //configure the back stage options.
                        backStageOptions.InitializeRepository();
                    }

                    //live sessions
                    m_RepositoryTreeView.LocalLiveSessionsClient = AnalystContext.Current.LocalSessionsManager.LiveClient;
                    // The live client is assigned now and kept current through LiveClientChanged,
                    // which is unhooked in ReleaseManagedResources.
                    AnalystContext.Current.LocalSessionsManager.LiveClientChanged += LocalSessionsManager_LiveClientChanged;

                    // Once this is set, StartupApplicationIdle may start background processing.
                    m_RepositoryViewsInitialized = true;
                }
                else
                {
                    Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository Viewer", "There is a current tree view, so just refreshing the current display.", null);
                    mainNavBar.ActiveGroup = navGroupSessions; // Start on the session view
                    m_RepositoryTreeView.RefreshData();
                }

                // The ribbon's subscription controls are refreshed on both paths.
                DisplaySubscription();
                ResumeLayout();
            }
        }

        private void DisplayReporting()
        {
            // Follows the same pattern as DisplayRepositories. The report navigator is created and
            // docked in the Reporting group on first use; later calls only reselect the group and
            // refresh its data.
            using (new CommandMetric("DisplayReporting", "Displaying the initial reporting definitions.", "Completed displaying the reporting definitions."))
            {
                SuspendLayout();
                if (m_ReportDefinitionNavigator == null)
                {
                    Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository Viewer", "There is no current definition navigator, creating a fresh one.", null);
                    m_ReportDefinitionNavigator = new UIReportDefinitionsNavigator(this);
                    navGroupReporting.ControlContainer.Controls.Add(m_ReportDefinitionNavigator);
                    m_ReportDefinitionNavigator.Dock = DockStyle.Fill;
                    mainNavBar.ActiveGroup = navGroupReporting; // Switch to the reporting view
                }
                else
                {
                    Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository Viewer", "There is a current definition navigator, so just refreshing the current display.", null);
                    mainNavBar.ActiveGroup = navGroupReporting; // Switch to the reporting view
                    m_ReportDefinitionNavigator.RefreshData();
                }
                ResumeLayout();
        }
        }

        private void DisplayStartPage()
        {
            // Called from the tree view's Load event, by which time the tree view exists.
            m_RepositoryTreeView.DisplayStartPage();
        }

        /// <summary>
        /// Displays a status message in the main window
        /// </summary>
        /// <param name="severity">The severity level of the message</param>
        /// <param name="message">The message to display</param>
        /// <param name="useProgress">True to update the progress bar value</param>
        /// <param name="progressValue">The value to set on the progress bar</param>
        /// <param name="progressMaxValue">The maximum value to set on the progress bar (zero is allowed, which would be a complete progress)</param>
        public void DisplayStatus(TraceEventType severity, string message, bool useProgress = false, int progressValue = 0, int progressMaxValue=0)
        {
            // Callable from any thread. Off the UI thread the call is re-posted with BeginInvoke
            // and returns at once, so the display updates later.
            if (InvokeRequired)
            {
                DisplayStatusInvoker statusInvoke = DisplayStatus;
                BeginInvoke(statusInvoke, severity, message, useProgress, progressValue, progressMaxValue);
                return;
            }

            // The new message replaces any earlier one and restarts the ten-second minimum display
            // that RefreshStatus measures.
            m_StatusMessage = message;
            m_StatusMessageSeverity = severity;
            m_UseProgress = useProgress;
            m_ProgressValue = progressValue;
            m_ProgressMaxValue = progressMaxValue;
            m_LastStatusUpdate = DateTime.Now;

            DisplayMergedStatus();
        }

        private void DisplayMergedStatus()
        {
            // A transient message takes priority over the analysis text. Without one, the analysis
            // text is shown in the default style and the progress bar is hidden; a null analysis
            // text leaves the message item blank.
            if (String.IsNullOrEmpty(m_StatusMessage))
            {
                statusBarMessage.Caption = m_AnalysisStatusMessage;
                statusBarMessage.Appearance.Reset();
                statusBarProgress.Visibility = BarItemVisibility.Never; //empty the status
            }
            else
            {
                statusBarMessage.Caption = m_StatusMessage;
                switch (m_StatusMessageSeverity)
                {
                    // Only Critical and Error get the firebrick colour; warnings and lower
                    // severities reset to the default appearance.
                    case TraceEventType.Critical:
                    case TraceEventType.Error:
                        statusBarMessage.Appearance.ForeColor = Color.Firebrick;
                        break;
                    default:
                        statusBarMessage.Appearance.Reset();
                        break;
                }
                if (m_UseProgress)
                {
                    // The designer binds a progress bar editor to this item, so the cast yields
                    // the editor whose range is set here. For example, a value of 3 with a maximum
                    // of 10 draws the bar 30% full.
                    RepositoryItemProgressBar progressEdit = statusBarProgress.Edit as RepositoryItemProgressBar;
                    progressEdit.Minimum = 0;
                    progressEdit.Maximum = m_ProgressMaxValue;
                    statusBarProgress.EditValue = m_ProgressValue;
                    statusBarProgress.Visibility = BarItemVisibility.Always;
                }
                else
                {
                    statusBarProgress.Visibility = BarItemVisibility.Never;
                }
            }
        }

        /// <summary>
        /// Determines the current state of all our status indicators and displays it to the user
        /// </summary>
        private void DisplayTimeStates()
        {
            // Uses Invoke rather than BeginInvoke, so a caller on another thread waits until the
            // captions are updated. The timer tick already arrives on the UI thread and goes
            // straight through.
            if (InvokeRequired)
            {
                MethodInvoker updateTimeStates = DisplayTimeStates;
                Invoke(updateTimeStates);
                return;
            }

            // Without an engine, both subscription items are hidden. The state display still runs
            // with Closed and Unknown, so the captions and the double-click action are reset.
            if (m_SubscriptionEngine == null)
            {
                statusBarSubscriptionDataState.Visibility = BarItemVisibility.Never;
                statusBarSubscriptionConnectionState.Visibility = BarItemVisibility.Never;
                DisplaySubscriptionState(ChannelConnectionState.Closed, SubscriptionDataState.Unknown, null);
                return;
            }

            DisplaySubscriptionState(m_SubscriptionEngine.ConnectionState, m_SubscriptionEngine.DataState, m_SubscriptionEngine.ExpirationDt);
        }

        private void Initalize(ProgressMonitorStack monitorStack)
        {
            // The order matters: the status bar is reset first, then the repositories are opened,
            // then global commands and the tree view are built, and finally the DPI check and the
            // refresh timer run. The disposal checks skip the later steps when repository startup
            // ended with the form closing, as Application.Exit may do after a fatal error.
            try
            {
                //first initialize our various bits.
                DisplayAnalysisProgress(RepositoryAnalysisEngineState.Inactive, 0);
                DisplayTimeStates();

                InitializeRepositories(monitorStack);

                if (!Disposing && !IsDisposed)
                {
                    DisplayGlobalCommands();
                    DisplayRepositories();
                }

                //setup the final things
                if (!Disposing && !IsDisposed)
                {
                    // A display that is not 96 DPI on either axis is logged as a warning with both
                    // values; nothing else changes.
                    Graphics graphics = CreateGraphics();
                    if ((graphics.DpiX != 96) || (graphics.DpiY != 96))
                    {
                        //this is a rather mundane entry to post as a warning, however, we do want to record it
                        //since it may cause GUI issues...
                        Log.Write(LogMessageSeverity.Warning, "Garvatec.User Interface.Repository Viewer", "Screen at Nonstandard DPI",
                            "The screen is currently set to a DPI of {0} x {1} instead of the standard 96 x 96.\r\nThe user will be warned that this is not recommended.", 
                            graphics.DpiX, graphics.DpiY);
                    }

                    //now that we're initialized, kick off a timer that can ping the subscription state every
                    //so often.
                    displayDataRefresh.Interval = 30000; //30 seconds            
                    // The interval set just above replaces the designer's 3600000 ms value before
                    // the timer is first enabled.
                    displayDataRefresh.Enabled = true;
                }
            }
            finally
            {
                // This finally block runs on every path. When the form was closed during startup,
                // the cancelled flag records it.
                if (Disposing || IsDisposed)
                {
                    //well, then it turns out we cancelled initialization because the form was closed, so nobody
                    //is coming to check for that problem, let's make sure we log it.
                    m_InitializationCanceled = true;
                }

                // The window is always marked initialized and Initialized is always raised, even
                // after an exception or a close during startup, so listeners must check
                // InitializationCanceled.
                m_Initialized = true;
                OnInitialized();       
            }
        }

        private void InitializeAddInManager()
        {
            // An add-in manager already set on UIContext is kept; only an empty slot gets the
            // analyst context's manager.
            if (UIContext.AddInManager == null)
            {
                //establish a custom context for this application
                UIContext.SetAddInManager(AnalystContext.Current.AddInManager);
            }

            //establish events
            UIContext.EditConfiguration -= UIContext_EditConfiguration;
            // Removing the handler before adding it keeps exactly one subscription if this method
            // runs again.
            UIContext.EditConfiguration += UIContext_EditConfiguration;

            //and finally establish the visual representation of our Add Ins
            backStageAddIns.Initialize(UIContext.AddInManager);
        }

        private void InitializeBackgroundProcesses()
        {
            // Runs once, and only while the form is alive. If starting either engine throws, the
            // exception is reported and the flag is still set, so the start is not retried.
            if (!Disposing && !IsDisposed && !m_BackgroundTasksInitialized)
            {
                Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository Viewer", "Starting background processes", "The application has gone idle for the first time so we'll start up our background tasks now.");
                try
                {
                    if (m_AnalysisEngine != null)
                    {
                        // The analysis engine starts before the subscription engine; either one
                        // may be null and is then skipped.
                        m_AnalysisEngine.Start();
                    }

                    if (m_SubscriptionEngine != null)
                    {
                        m_SubscriptionEngine.Start();
                    }
                }
                catch (Exception ex)
                {
                    Log.ReportException(0, ex, null, "Garvatec.User Interface.Repository Viewer", true, false);
                }
                finally
                {
                    m_BackgroundTasksInitialized = true;
                }
            }
        }

        public void InitializeRepositories(ProgressMonitorStack monitorStack)
        {
            // Later calls return at once, even if the first one failed.
            if(m_RepositoriesInitialized)
                return;

            // The monitor is given three steps and is advanced to steps 1, 2 and 3 as the
            // repository is opened, verified and loaded.
            using (ProgressMonitor currentMonitor = monitorStack.NewMonitor(this, "Opening and Verifying Local Data...", 3))
            {
                bool cancelStart = false;

                try
                {
                    RepositoryManager.UserDataPreferences = AnalystContext.Current.UserPreferencesManager.Data;
                    // UpgradeEnd is hooked only for the duration of this method and removed in the
                    // finally block; a failed upgrade shows its message and exits the application.
                    RepositoryManager.UpgradeEnd += Repository_UpgradeEnd;

                    //we now have the event we need our user repository setup so we can mount it.
                    Repository repository = null;
                    // Names the repository in the error message, and is set before the first call
                    // that can fail.
                    string repTypeName = string.Empty;

                    try
                    {
                        //Open the users's repository
                        currentMonitor.Update("Verifying & Loading User Repository...");
                        repTypeName = "User";
                        repository = RepositoryManager.User;

                        currentMonitor.Update("Verifying & Loading User Repository...", 1);
                        repository.Initialize();

                        currentMonitor.Update("User Repository Verified.", 2);
                    }
                    catch (Exception ex)
                    {
                        // On failure the user chooses. OK builds a new Repository for the
                        // ApplicationData path type and mounts it. Cancel aborts startup, logs an
                        // error and marks sessions to be sent on exit. If the repair itself fails,
                        // the outer catch handles it.
                        string message = string.Format("The {0} Repository couldn't be opened due to an unrecoverable error, so Loupe Desktop can't start.\r\nClick OK to attempt to automatically recover or Cancel to exit Loupe.\r\nYou may need to contact support@vendor.example for assistance.\r\n\r\nRaw Error: {1}", repTypeName, ex.Message);
                        DialogResult userOption = XtraMessageBox.Show(message, "Unable to Start Loupe Desktop", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                        if (userOption == DialogResult.OK)
                        {
                            currentMonitor.Update("Repairing User Repository...");
                            //try repairing the repository - if that doesn't work going to have to let the exception bubble up
                            repository = new Repository(PathType.ApplicationData);
                            RepositoryManager.MountRepository(repository, true);
                        }
                        else
                        {
                            cancelStart = true;
                            Log.Write(LogMessageSeverity.Error, LogWriteMode.WaitForCommit, ex, "Garvatec.User Interface.Repository Viewer", "Aborting application startup due to repository failure.",
                                "Displaying the following message to the user:\r\n{0}", message);
                            Log.SendSessionsOnExit = true;
                        }
                    }

                    //see if we need to do an upgrade PRIOR to loading the entire repository.
                    if (!cancelStart && repository.IsNewerVersion)
                    {
                        // Skipped when startup is already cancelled. A repository from a newer
                        // version prompts the user, and Cancel on that prompt aborts startup.
                        DialogResult result = UIRepositoryTreeView.PromptRepositoryTooNew(repository.Caption);
                        if (result == DialogResult.Cancel)
                        {
                            Log.Write(LogMessageSeverity.Warning, "Garvatec.User Interface.Repository Viewer", "User elected to exit application due to newer repository",
                                "Repository: {0}\r\nRepository Version: {1}\r\n", repository, repository.Version);
                            cancelStart = true;
                        }
                    }

                    if (!cancelStart)
                    {
                        //We've got the repository opened now finish the load.  Much of it will be postponed until we're idle.
                        currentMonitor.Update("Loading User Repository...", 3);
                        // The repository is refreshed, as the third monitor step, only after both
                        // checks have passed.
                        repository.Refresh();
                    }
                }
                catch (Exception ex)
                {
                    //we don't have the time to show this one later - that would be poor form.
                    cancelStart = true;
                    // Any other failure, including one from the repair path, aborts startup: it is
                    // logged, sessions are marked to be sent on exit, and the user sees the error
                    // before the application exits.
                    string message = string.Format("The repositories couldn't be initialized due to an unrecoverable error so Loupe Desktop can't start.\r\n\r\nYou may need to contact support@vendor.example for assistance.\r\n\r\nRaw Error: {0}", ex.Message);
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.WaitForCommit, ex, "Garvatec.User Interface.Repository Viewer", "Aborting application startup due to repository post-initialization failure.",
                        "Displaying the following message to the user:\r\n{0}", message);
                    Log.SendSessionsOnExit = true;
                    XtraMessageBox.Show(message, "Unable to Start Analyst", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // The upgrade handler is removed on every path before the outcome is acted on.
                    RepositoryManager.UpgradeEnd -= Repository_UpgradeEnd;

                    //this form can't do anything since it's not shown
                    //it isn't going to be displayed, so it really must go away.
                    if (cancelStart)
                    {
                        //unfortunately our only option here to halt the application is to elevate it to its being closed.
                        Application.Exit();
                    }
                    else
                    {
                        // Add-ins are wired only when startup continues;
                        // m_RepositoriesInitialized, below, is set either way.
                        InitializeAddInManager();
                    }

                    //if we got this far we are now initialized - we may have declared it otherwise if we had an unexpected error.
                    m_RepositoriesInitialized = true;
                }
            }
        }

        private void InitializeViewTimeReferenceCombo()
        {
            // Builds the time-zone list: the two preference choices come first, then every system
            // time zone by display name. Each entry's Value, the lookup's ValueMember, is either a
            // TimeZonePreference or a TimeZoneInfo, which is why barEditTimeZone_EditValueChanged
            // tests the value's type.
            List<NameValuePair<object>> entries = new List<NameValuePair<object>>();

            entries.Add(new NameValuePair<object>("My Current Time Zone", TimeZonePreference.DisplayClientTimeZone));
            entries.Add(new NameValuePair<object>("Source Time Zone", TimeZonePreference.DisplaySourceTimeZone));
            foreach (TimeZoneInfo timeZone in TimeZoneInfo.GetSystemTimeZones())
            {
                entries.Add(new NameValuePair<object>(timeZone.DisplayName, timeZone));
            }

            //we want to start with client time zone - and that's the default.


            // Configure the combo box.
            RepositoryItemLookUpEdit repositoryItem = (RepositoryItemLookUpEdit)barEditTimeZone.Edit;
            repositoryItem.DataSource = entries;
            // Selecting the client-time-zone entry by its value makes it the initial choice.
            barEditTimeZone.EditValue = TimeZonePreference.DisplayClientTimeZone;
        }

        private void InitializeThemeCombo()
        {
            // Every registered skin is listed. The entry whose name matches the current skin,
            // ignoring case, becomes the selected value; with no match, nothing is selected.
            RepositoryItemComboBox repositoryItem = (RepositoryItemComboBox) barEditTheme.Edit;

            //fill up our combo
            foreach (SkinContainer container in SkinManager.Default.Skins)
            {
                repositoryItem.Items.Add(container.SkinName);
                if (container.SkinName.Equals(defaultLookAndFeel.LookAndFeel.SkinName,
                                              StringComparison.OrdinalIgnoreCase))
                {
                    barEditTheme.EditValue = container.SkinName;
                }
            }
        }

        private void Repository_UpgradeEnd(object sender, DatabaseUpgradeEventArgs e)
        {
            // The arguments are null when the upgrade threw; that error reaches the caller itself.
            if ((e != null) && (e.Result == AsyncTaskResult.Failed))
            {
                //shut down!
                XtraMessageBox.Show(e.Message, "Unable to Upgrade Repository", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A failed upgrade ends the application after the user has seen the message.
                Application.Exit();
            }
        }

        #endregion Operational Methods

        #region CLI Command Handling

        private void FilesOpen(IList<string> fileNames)
        {
            using (new CommandMetric("FilesOpen", "Open the provided files into the current application space.", "Completed opening files"))
            {
                if (m_RepositoryTreeView == null) //this can only happen if we haven't Initialized yet, but we handle it anyway.
                    DisplayRepositories();

                // The list is handed on unchanged; both the drag-and-drop path and the
                // command-line path end here.
                m_RepositoryTreeView.OpenFiles(fileNames);
            }
        }

        private void ProcessUrlCommands(IList<string> uriHandlerCommands)
        {
            // The prefix is 8 characters long, the scheme name plus ":" and two slashes, and is
            // skipped by length alone without checking its text. For example,
            // "<scheme>://session/<guid>/open" leaves "session/<guid>/open", which splits into
            // "session", "<guid>" and "open" and displays that session.
            int schemeLength = "loupe://".Length;  //the : and two /'s which must follow the scheme name.

            foreach (string commandUrl in uriHandlerCommands)
            {
                string urlTokenString = null;
                // A URL no longer than the prefix leaves the token string null, and the URL is
                // skipped.
                if (commandUrl.Length > schemeLength)
                {
                    urlTokenString = commandUrl.Substring(schemeLength);
                }

                if (!string.IsNullOrWhiteSpace(urlTokenString)) //if there's nothing to do, don't do it.
                {
                    // Split always returns at least one element for a non-blank string, so the
                    // first token is always present.
                    string[] tokens = urlTokenString.Split('/'); //it's already URL encoded so we're safe, but there could be other
                    //invalid characters for file names here.
                    if (tokens.Length > 0)
                    {
                        //check the command token first.
                        if (!string.Equals(tokens[0], "session", StringComparison.OrdinalIgnoreCase))
                        {
                            // Only the "session" command is known, matched ignoring case; anything
                            // else is logged as a warning and skipped.
                            Log.Write(LogMessageSeverity.Warning, "Garvatec.User Interface.Repository Viewer", "Unable to parse Uri Command",
                               "The first token of the URI is not a known command and will be ignored.\r\nFull URI command: {0}",
                               commandUrl);
                        }
                        else
                        {
                            string sessionIdText = tokens.Length > 1 ? tokens[1] : null;
                            Guid launchSessionId;
                            // A missing second token gives null, which Guid.TryParse rejects just
                            // like a malformed id.
                            if (!Guid.TryParse(sessionIdText, out launchSessionId))
                            {
                                Log.Write(LogMessageSeverity.Warning, "Garvatec.User Interface.Repository Viewer", "Unable to parse session id from Uri Command",
                                    "The current Uri command begins with a session directive but doesn't have a valid Guid as a second parameter and will be ignored.\r\nFull URI command: {0}\r\nSession Id Token: {1}",
                                    commandUrl, sessionIdText);
                            }
                            else
                            {
                                // The third token must be "open", ignoring case. Tokens after it
                                // are ignored, so a trailing slash still works.
                                if (tokens.Length < 3 || !string.Equals(tokens[2], "open", StringComparison.OrdinalIgnoreCase))
                                {
                                    Log.Write(LogMessageSeverity.Warning, "Garvatec.User Interface.Repository Viewer", "Unable to parse Session Uri Command",
                                        "The command token of the URI is not a known session command and will be ignored.\r\nFull URI command: {0}",
                                        commandUrl);
                                }
                                else
                                {
                                    DisplaySession(launchSessionId);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion CLI Command Handling

        #region Resource Cleanup

        /// <summary>
        /// Releases any managed resources held by this instance.
        /// </summary>
        private void ReleaseManagedResources()
        {
            // Static and long-lived event sources such as Application.Idle and the local sessions
            // manager would otherwise keep this form reachable, so every handler attached during
            // startup is removed here.
            Application.Idle -= Application_Idle;
            if (displayDataRefresh != null)
                displayDataRefresh.Tick -= displayDataRefresh_Tick;

            //live sessions
            AnalystContext.Current.LocalSessionsManager.LiveClientChanged -= LocalSessionsManager_LiveClientChanged;

            if(m_UserPreferences != null)
            {
                // The preferences object is disposed and the field cleared.
                m_UserPreferences.Dispose();
                m_UserPreferences = null;
            }

            if (m_AnalysisEngine != null)
            {
                m_AnalysisEngine.AnalysisProgress -= UserRepository_AnalysisProgress;
            }
            if (m_SubscriptionEngine != null)
            {
                m_SubscriptionEngine.SubscriptionChanged -= UserRepository_SubscriptionChanged;
                m_SubscriptionEngine.StateChanged -= UserRepository_SubscriptionStateChanged;
            }

            if (m_DragDropManager != null)
            {
                m_DragDropManager.Dispose();
            }

            try
            {
                // Repository cleanup runs in its own try block, so a failure is only logged as a
                // warning and the package removal below still happens.
                RepositoryManager.User.BatchOperationEnd -= UserRepository_BatchOperationEnd;

                foreach (IAnalystRepository repository in RepositoryManager.Repositories)
                {
                    repository.SyncObject = null;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Garvatec.User Interface.Repository Viewer",
                    "Unable to entirely clean up repository object references while closing form", "Exception {0}:\r\n{1}", ex.GetType(), ex.Message);
            }

            try
            {
                // Packages are collected first and removed in a second loop, because removing
                // items from the collection while enumerating it would invalidate the enumerator.
                var packages = new List<IAnalystRepository>();
                foreach (IAnalystRepository repository in RepositoryManager.Repositories)
                {
                    if (repository is Package)
                    {
                        packages.Add(repository);
                    }
                }
                foreach (IAnalystRepository repository in packages)
                {
                    RepositoryManager.Repositories.Remove(repository);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Garvatec.User Interface.Repository Viewer",
                    "Unable to close all packages while closing form", "Exception {0}:\r\n{1}", ex.GetType(), ex.Message);
            }
        }

        private void ForceFinalization()
        {
            // The flag is reset first, so a later activation doesn't repeat the collection.
            m_FinalizationRequested = false;

            //now it's time to really go away.  When we're told to do this we'll force things into some sort of final state.
            using (new CommandMetric("ForceFinalization"))
            {
                //and a forced collection pass - this should drive the garbage collection to its lowest application wide footprint.
                // After finalization we need a second pass to clean up the objects which can only be freed after the finalization queue 
                // is empty.
                GC.Collect();        
                GC.WaitForPendingFinalizers();
                GC.Collect();

                //also we want to pack any static references that survived garbage collection so that they take the least amount of memory.
                StringReference.Pack();
            }
        }

        #endregion Resource Cleanup

        #region Helper Methods

        private void RefreshRepositories()
        {
            // refresh each loaded repository (those in a batch at most once a minute),
            // the copy of the list is to avoid modified enumerator issues
            foreach (IAnalystRepository repository in new List<IAnalystRepository>(RepositoryManager.Repositories))
            {
                // A repository in a batch is skipped while its last refresh is at most a minute
                // old. For example, one refreshed 30 seconds ago is left alone, while one
                // refreshed 90 seconds ago is refreshed even in the middle of a batch.
                if (repository.InBatch && (DateTimeOffset.Now - repository.LastRefresh).TotalMinutes <= 1)
                    continue; //don't muck with batch operations

                repository.Refresh(true, false);
            }
        }

        /// <summary>
        /// Refresh the status display if there is one (also controls removing it if expired)
        /// </summary>
        private void RefreshStatus()
        {
            // A status message is removed only when all three conditions hold: one is set, its
            // last update is more than ten seconds old, and any progress shown has reached its
            // maximum. For example, a message set at 12:00:00 with progress 10 of 10 clears on the
            // first idle pass after 12:00:10, while 4 of 10 keeps it until a later DisplayStatus
            // completes it.
            if (String.IsNullOrEmpty(m_StatusMessage))
                return;

            if (m_LastStatusUpdate >= DateTime.Now.AddSeconds(-10))
                return; //not yet.

            //but if we're done & we've shown sufficient time, then erase it and return control to analyst.
            if (m_UseProgress && m_ProgressValue < m_ProgressMaxValue)
                return; //we're not really done yet, so just fall out.

            m_StatusMessage = null;
            DisplayMergedStatus();
        }

        /// <summary>
        /// Sets the provided user control as the active view for the application.
        /// </summary>
        /// <param name="newView">The user view to activate/display</param>
        /// <remarks>We have to set the focus to the new control, display it, INTELLIGENTLY manage the control priorities, and then make room for the new control.</remarks>
        private void SetActiveView(UserControl newView)
        {
            // Activating the view that is already current returns at once, so the ribbon merge and
            // the group bookkeeping run only on a real change.
            if (newView == m_CurrentView)
            {
                return; 
            } 
            
            // The new view is shown before the old one is hidden.
            newView.Visible = true;
            if (m_CurrentView != null)
    {
                m_CurrentView.Visible = false;
        }

            m_CurrentView = newView;
            // A view with its own ribbon is merged into the main ribbon and its first merged page
            // is selected; any other view unmerges whatever ribbon was merged before.
            IUIRibbonView ribbonView = newView as IUIRibbonView;
            if (ribbonView != null && ribbonView.CurrentRibbon != null)
            {
                ribbon.MergeRibbon(ribbonView.CurrentRibbon);
                if (ribbon.MergedPages.Count > 0)
                {
                    ribbon.SelectedPage = ribbon.MergedPages[0];
                }
            }
            else
            {
                //make sure we're not currently merged in another ribbon
                ribbon.UnMergeRibbon();
            }

            //now stash this view for the current navigation bar
            if (m_CurrentPanelGroupView.ContainsKey(mainNavBar.ActiveGroup))
            {
                // The view is filed under whichever nav group is active at this moment, and
                // mainNavBar_ActiveGroupChanged later uses that entry to restore it.
                m_CurrentPanelGroupView[mainNavBar.ActiveGroup] = (IUIView)m_CurrentView;
            }
            else
            {
                m_CurrentPanelGroupView.Add(mainNavBar.ActiveGroup, (IUIView)m_CurrentView);
            }
        }

        private void SetFormCaption(IUIView view)
        {
            // A null view or an empty view text gives the plain application title; otherwise the
            // view's text comes first, followed by " - " and the title.
            if (view == null || String.IsNullOrEmpty(view.Text))
            {
                m_WindowTitle = "Loupe Desktop";
            }
            else
            {
                m_WindowTitle = view.Text + " - Loupe Desktop";
            }
            Text = m_WindowTitle;
        }

        private void SetLocalSessionsLiveClient(LiveSessionsClient liveClient)
        {
            // A client that arrives before the tree view exists is dropped; DisplayRepositories
            // reads the current client when it builds the view.
            if (m_RepositoryTreeView != null)
            {
                m_RepositoryTreeView.LocalLiveSessionsClient = liveClient;
            }
        }

        #endregion Helper Methods

        #region Event Handlers

        private void backstageViewButtonCheckUpdates_ItemClick(object sender, BackstageViewItemEventArgs e)
        {
            // The menu command runs the updater interactively; the startup check in
            // StartupApplicationIdle passes false.
            ActionHelpCheckForUpdates(true);
        }

        private void backstageViewButtonAbout_ItemClick(object sender, BackstageViewItemEventArgs e)
        {
            ActionHelpAbout();
        }

        private void backstageViewButtonExit_ItemClick(object sender, BackstageViewItemEventArgs e)
        {
            ActionFileExit();
        }

        private void barButtonOpenPackage_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionFileOpen();
        }

        private void barButtonClosePackage_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionPackageClose();
        }

        /// <summary>
        /// The designer also attaches this handler to the Merge drop-down button, so clicking that
        /// button's main part imports files.
        /// </summary>
        private void barButtonMergeFiles_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionImportFiles();
        }

        private void barButtonMergeFolder_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionImportFolder();
        }

        private void barButtonNewPackage_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionPackageNew();
        }

        /// <summary>
        /// Also attached to the main part of the Save drop-down button, which therefore saves the
        /// current package.
        /// </summary>
        private void barButtonSavePackage_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionPackageSave();
        }

        private void barButtonSaveAsPackage_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionPackageSaveAs();
        }

    	private void barButtonSaveAllPackages_ItemClick(object sender, ItemClickEventArgs e)
    	{
            ActionPackageSaveAll();
    	}

        private void barButtonServerNotifications_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionToolsServerNotifications();
        }

        private void barButtonServerOpen_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionToolsServerOpenSite();
        }

        private void barButtonServerWizard_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionToolsServerWizard();
        }

        /// <summary>
        /// The lookup's value is either a TimeZoneInfo for an explicit zone, which maps to
        /// ExplicitTimeZone, or a boxed TimeZonePreference for the two fixed entries, which is
        /// unboxed and passed on with a null zone.
        /// </summary>
        private void barEditTimeZone_EditValueChanged(object sender, EventArgs e)
        {
            TimeZoneInfo displayZone = barEditTimeZone.EditValue as TimeZoneInfo;
            TimeZonePreference preference;
            if (displayZone == null)
            {
                preference = (TimeZonePreference)barEditTimeZone.EditValue;
            }
            else
            {
                preference = TimeZonePreference.ExplicitTimeZone;
        }

            ActionViewTimeReference(preference, displayZone);
        }

        private void barEditTheme_EditValueChanged(object sender, EventArgs e)
        {
            // Blank or non-string values are ignored, leaving the current skin in place.
            BarEditItem editItem = (BarEditItem) sender;
            string themeName = editItem.EditValue as string;
            if (!string.IsNullOrWhiteSpace(themeName))
            {
                ActionSetSkin(themeName);
            }
        }

        private void mainNavBar_ActiveGroupChanged(object sender, NavBarGroupEventArgs e)
        {
            // The report navigator is built the first time Reporting is opened. After that, the
            // last view shown under the newly active group, if there is one, is brought back
            // through ActivateView.
            if (ReferenceEquals(e.Group, navGroupReporting))
            {
                if (m_ReportDefinitionNavigator == null)
                {
                    DisplayReporting();
                }
            }

            //make the last view we were dealing with for this nav group active.
            IUIView activateView;
            if (m_CurrentPanelGroupView.TryGetValue(mainNavBar.ActiveGroup, out activateView))
            {
                ActivateView(activateView);
            }
        }

        private void LocalSessionsManager_LiveClientChanged(object sender, EventArgs e)
        {
            // Re-posted to the UI thread when raised elsewhere. The sender must be the local
            // sessions manager, whose current live client is passed to the tree view.
            if (InvokeRequired)
            {
                EventHandler invokeMethod = LocalSessionsManager_LiveClientChanged;
                BeginInvoke(invokeMethod, sender, e);
                return;
            }

            SetLocalSessionsLiveClient(((LocalSessionsManager)sender).LiveClient);
        }

        private void UserRepository_AnalysisProgress(object sender, RepositoryAnalysisProgressEventArgs e)
        {
            // Progress events are re-posted to the UI thread before the status bar text is
            // updated.
            if (InvokeRequired)
            {
                RepositoryAnalysisProgressEventHandler invokeMethod = UserRepository_AnalysisProgress;
                BeginInvoke(invokeMethod, sender, e);
                return;
            }

            DisplayAnalysisProgress(e.State, e.SessionsRemaining);
        }

        private void UserRepository_BatchOperationEnd(object sender, EventArgs e)
        {
            // Marshalled first so that UseWaitCursor is set on the UI thread.
            if (InvokeRequired)
            {
                EventHandler invokeMethod = UserRepository_BatchOperationEnd;
                BeginInvoke(invokeMethod, sender, e);
                return;
            }

            RepositoryBase targetRepository = sender as RepositoryBase;
            if (targetRepository != null)
            {
                UseWaitCursor = true;
                // After a batch on the user repository ends, the repository is refreshed on a pool
                // task while the wait cursor shows. The continuation runs whether or not the
                // refresh failed: it logs any exception as a warning and clears the cursor through
                // ClearWaitCursor, which marshals back to the UI thread.
                Task refreshTask = new Task(() => targetRepository.Refresh());
                refreshTask.ContinueWith(t =>
                                         {
                                             if (t.Exception != null)
                                             {
                                                 Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, t.Exception, "Garvatec.User Interface.Repository Viewer",
                                                           "While ending a batch operation a " + t.Exception.GetType() +
                                                           " exception was thrown.", t.Exception.Message);
                                             }
                                             ClearWaitCursor();
                                         });
                refreshTask.Start();
            }
        }

        private void UserRepository_SubscriptionChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                EventHandler invokeMethod = UserRepository_SubscriptionChanged;
                // The sender and arguments are passed to BeginInvoke as one object array, matching
                // the handler's two parameters.
                BeginInvoke(invokeMethod, new[] { sender, e });
                return;
            }

            DisplaySubscription();
        }

        private void UserRepository_SubscriptionStateChanged(object sender, RepositorySubscriptionStateChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                SubscriptionDataStateChangedEventHandler invokeMethod = UserRepository_SubscriptionStateChanged;
                BeginInvoke(invokeMethod, new[] { sender, e });
                return;
            }

            DisplaySubscriptionState(e.ConnectionState, e.DataState, e.ExpirationDt);
        }

        private void statusBarSubscriptionDataState_ItemDoubleClick(object sender, ItemClickEventArgs e)
        {
            // Only data states that picked a help action respond to a double-click.
            if (m_DataStateDoubleClickAction != null)
            {
                m_DataStateDoubleClickAction.Invoke();
            }
        }

        private void displayDataRefresh_Tick(object sender, EventArgs e)
        {
            // Exceptions are recorded rather than rethrown, so a failing check doesn't escape the
            // timer tick.
            try
            {
                DisplayTimeStates();
            }
            catch (Exception ex)
            {
                Log.RecordException(0, ex, null, "Garvatec.User Interface.Repository Viewer", true);
            }
        }

        private void ribbon_SelectedPageChanging(object sender, RibbonPageChangingEventArgs e)
        {
            // Pages tagged with a global add-in are handed to the command menu manager while they
            // are being selected.
            if (e.Page.Tag is GlobalAddIn && m_CommandMenuManager != null)
            {
                m_CommandMenuManager.MenuDisplay(e.Page);
            }
        }

        private void ribbon_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Only ribbon items tagged with a global command are processed here; the built-in
            // buttons have their own handlers.
            GlobalCommand command = e.Item.Tag as GlobalCommand;
            if (command != null && m_CommandMenuManager != null)
            {
                m_CommandMenuManager.MenuProcess(command);
            }
        }

        /// <summary>
        /// Triggers when the form has displayed the startup page and is now idle.
        /// </summary>
        /// <param name="sender">Who sent this message.</param>
        /// <param name="e">Unused.</param>
        /// <remarks>At this stage we can do background (stuff (access the repository) which might cause a redraw without causing user frustration.</remarks>
        private void StartupApplicationIdle(object sender, EventArgs e)
        {
            // Each idle pass checks two conditions: the one-second cutoff from OnShown must have
            // passed and the repository views must be built. The first pass that meets both
            // detaches this handler, so everything that follows runs once.
            if ((m_StartupDisplayCutoff < DateTime.Now) && m_RepositoryViewsInitialized)
            {
                Application.Idle -= StartupApplicationIdle;

                Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository Viewer", "Initial start page view loaded, enabling background processes",
                    "The startup page has signaled that it has completed loading so we are going to enable the idle detection for background process start.");

                // After the engines start, the steps run in this order: the consent dialog, a
                // silent update check, the registration prompt, the recurring idle handler, and
                // finally the user repository's batch-end handler, which refreshes the repository
                // after each batch.
                InitializeBackgroundProcesses();

                Log.DisplayStartupConsentDialog();
                ActionHelpCheckForUpdates(false);
                DisplayRegistrationRequestDialog();

                // Now kick off our recurring idle processing stuff
                Application.Idle += Application_Idle;

                //and now that we're all done with the rest of it, we also want to know when our repository is in batch mode so that we can refresh ourselves when we're through
                RepositoryManager.User.BatchOperationEnd += UserRepository_BatchOperationEnd;
            }
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            // Repository refreshes are throttled to one per second, while status expiry is checked
            // on every idle pass.
            if (m_NextRepositoryRefreshAllowed < DateTime.Now)
            {
                RefreshRepositories();
                m_NextRepositoryRefreshAllowed = DateTime.Now.AddSeconds(1);
            }

            RefreshStatus();
        }

        private void UIContext_EditConfiguration(object sender, EditConfigurationEventArgs e)
        {
            // Routes the add-in carried by the event to ActionToolsAddInEditConfiguration.
            ActionToolsAddInEditConfiguration(e.AddIn);
        }

        private void RepositoryTreeViewLoaded(object sender, EventArgs e)
        {
            DisplayStartPage();
        }

        #endregion Event Handlers

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if we're disposing of the instance.</param>
        protected override void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases the handlers and the designer components; the
            // finalizer path goes straight to the base class.
            if (disposing)
            {
                ReleaseManagedResources();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Matches DisplayStatus's signature so the call can be re-posted with BeginInvoke.
        /// Optional defaults don't carry over to a delegate, so all five arguments are passed.
        /// </summary>
        private delegate void DisplayStatusInvoker(TraceEventType severity, string message, bool useProgress, int progressValue, int progressMaxValue);

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
        private DevExpress.XtraBars.Ribbon.RibbonPage sessionsRibbonPage;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupSessionsImport;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;
        private DevExpress.XtraBars.Ribbon.BackstageViewControl backstageView;
        private DevExpress.XtraBars.Ribbon.BackstageViewTabItem backstageViewTabHelp;
        private DevExpress.XtraBars.Ribbon.BackstageViewClientControl backstageViewHelpContainer;
        private DevExpress.XtraBars.Ribbon.BackstageViewClientControl backstageViewCEIPContainer;
        private DevExpress.XtraBars.Ribbon.BackstageViewTabItem backstageViewTabCEIP;
        private DevExpress.XtraBars.Ribbon.BackstageViewClientControl backstageViewAddInsContainer;
        private DevExpress.XtraBars.Ribbon.BackstageViewClientControl backstageViewOptionsContainer;
        private DevExpress.XtraBars.Ribbon.BackstageViewTabItem backstageViewTabOptions;
        private DevExpress.XtraBars.Ribbon.BackstageViewTabItem backstageViewTabAddIns;
        private DevExpress.XtraBars.Ribbon.BackstageViewButtonItem backstageViewButtonExit;
        private DevExpress.XtraBars.BarButtonItem barButtonMergeFiles;
        private DevExpress.XtraBars.BarButtonItem barButtonMergeFolder;
        private DevExpress.XtraBars.BarButtonItem barButtonNewPackage;
        private DevExpress.XtraBars.BarButtonItem barButtonOpenPackage;
        private DevExpress.XtraBars.BarButtonItem barButtonSavePackage;
        private DevExpress.XtraBars.BarButtonItem barButtonSaveAsPackage;
        private DevExpress.XtraBars.BarButtonItem barButtonClosePackage;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupSessionPackages;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupSessionsServer;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupSessionsDisplay;
        private DevExpress.XtraBars.BarButtonItem barButtonServerNotifications;
        private DevExpress.XtraBars.BarEditItem barEditTimeZone;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraNavBar.NavBarControl mainNavBar;
        private DevExpress.XtraNavBar.NavBarGroup navGroupSessions;
        private DevExpress.XtraNavBar.NavBarGroup navGroupReporting;
        private DevExpress.XtraBars.BarEditItem barEditTheme;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraEditors.SplitContainerControl mainWindowSplitContainer;
        private System.Windows.Forms.ImageList menuImageList;
        private System.Windows.Forms.OpenFileDialog openPackageDialog;
        private System.Windows.Forms.FolderBrowserDialog openFolderDialog;
        private System.Windows.Forms.SaveFileDialog savePackageDialog;
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;
        private System.Windows.Forms.ImageList alertImageList;
        /// <summary>
        /// Designed with a one-hour interval and not enabled; Initalize shortens the interval to 30
        /// seconds and enables the timer once the views exist.
        /// </summary>
        private System.Windows.Forms.Timer displayDataRefresh;
        /// <summary>
        /// Progress bar item in the status bar, shown only while a status message with progress is
        /// displayed.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem statusBarProgress;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar1;
        private DevExpress.XtraBars.BarStaticItem statusBarMessage;
        /// <summary>
        /// Status item whose double-click runs m_DataStateDoubleClickAction.
        /// </summary>
        private DevExpress.XtraBars.BarStaticItem statusBarSubscriptionDataState;
        private DevExpress.XtraBars.BarStaticItem statusBarSubscriptionConnectionState;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer1;
        private Garvatec.Monitor.Windows.UI.Backstage.Options backStageOptions;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer2;
        private DevExpress.XtraBars.BarButtonItem barButtonServerOpen;
        private DevExpress.XtraBars.BarButtonItem barButtonServerWizard;
        private Garvatec.Monitor.Windows.UI.Backstage.ManageAddIns backStageAddIns;
        private DevExpress.Utils.ImageCollection ribbonLargeImages;
        /// <summary>
        /// Split-style buttons: Merge drops down the folder and file imports, and Save drops down
        /// Save and Save As.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem barButtonMerge;
        private DevExpress.XtraBars.PopupMenu mergePopupMenu;
        private DevExpress.XtraBars.BarButtonItem barButtonSave;
        private DevExpress.XtraBars.PopupMenu savePopupMenu;
        private Garvatec.Core.Windows.UI.Backstage.Help backStageHelp;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemTimeZoneLookUpEdit;
        private Garvatec.Core.Windows.UI.Backstage.Feedback backStageFeedback;
        private DevExpress.XtraBars.Ribbon.BackstageViewButtonItem backstageViewButtonAbout;
        private DevExpress.XtraBars.BarButtonItem barButtonSaveAllPackages;
        private DevExpress.XtraBars.Ribbon.BackstageViewButtonItem backstageViewButtonCheckUpdates;

        /// <summary>
        /// Builds the ribbon, backstage tabs, status bar, navigation bar and split container. Along
        /// the way it wires the ribbon's item-click and page-changing events, the nav bar's group
        /// change, the status double-click and the refresh timer tick. It also binds the time-zone
        /// lookup to its Value member and starts the nav bar on the Reporting group, which
        /// DisplayRepositories later switches to Sessions.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
			this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
			this.backstageView = new DevExpress.XtraBars.Ribbon.BackstageViewControl();
			this.backstageViewOptionsContainer = new DevExpress.XtraBars.Ribbon.BackstageViewClientControl();
			this.backStageOptions = new Garvatec.Monitor.Windows.UI.Backstage.Options();
			this.backstageViewHelpContainer = new DevExpress.XtraBars.Ribbon.BackstageViewClientControl();
			this.backStageHelp = new Garvatec.Core.Windows.UI.Backstage.Help();
			this.backstageViewCEIPContainer = new DevExpress.XtraBars.Ribbon.BackstageViewClientControl();
			this.backStageFeedback = new Garvatec.Core.Windows.UI.Backstage.Feedback();
			this.backstageViewAddInsContainer = new DevExpress.XtraBars.Ribbon.BackstageViewClientControl();
			this.backStageAddIns = new Garvatec.Monitor.Windows.UI.Backstage.ManageAddIns();
			this.backstageViewTabOptions = new DevExpress.XtraBars.Ribbon.BackstageViewTabItem();
			this.backstageViewTabHelp = new DevExpress.XtraBars.Ribbon.BackstageViewTabItem();
			this.backstageViewTabCEIP = new DevExpress.XtraBars.Ribbon.BackstageViewTabItem();
			this.backstageViewTabAddIns = new DevExpress.XtraBars.Ribbon.BackstageViewTabItem();
			this.backstageViewButtonAbout = new DevExpress.XtraBars.Ribbon.BackstageViewButtonItem();
			this.backstageViewButtonCheckUpdates = new DevExpress.XtraBars.Ribbon.BackstageViewButtonItem();
			this.backstageViewButtonExit = new DevExpress.XtraBars.Ribbon.BackstageViewButtonItem();
			this.menuImageList = new System.Windows.Forms.ImageList(this.components);
			this.barButtonMergeFiles = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonMergeFolder = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonNewPackage = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonOpenPackage = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonSavePackage = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonSaveAsPackage = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonClosePackage = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonServerNotifications = new DevExpress.XtraBars.BarButtonItem();
			this.barEditTimeZone = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemTimeZoneLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.barEditTheme = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.statusBarProgress = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
			this.statusBarMessage = new DevExpress.XtraBars.BarStaticItem();
			this.statusBarSubscriptionDataState = new DevExpress.XtraBars.BarStaticItem();
			this.statusBarSubscriptionConnectionState = new DevExpress.XtraBars.BarStaticItem();
			this.barButtonServerOpen = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonServerWizard = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonMerge = new DevExpress.XtraBars.BarButtonItem();
			this.mergePopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			this.barButtonSave = new DevExpress.XtraBars.BarButtonItem();
			this.savePopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			this.barButtonSaveAllPackages = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonLargeImages = new DevExpress.Utils.ImageCollection(this.components);
			this.sessionsRibbonPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.ribbonPageGroupSessionsImport = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroupSessionPackages = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroupSessionsServer = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroupSessionsDisplay = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
			this.defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
			this.mainNavBar = new DevExpress.XtraNavBar.NavBarControl();
			this.navGroupReporting = new DevExpress.XtraNavBar.NavBarGroup();
			this.navBarGroupControlContainer2 = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
			this.navBarGroupControlContainer1 = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
			this.navGroupSessions = new DevExpress.XtraNavBar.NavBarGroup();
			this.mainWindowSplitContainer = new DevExpress.XtraEditors.SplitContainerControl();
			this.openPackageDialog = new System.Windows.Forms.OpenFileDialog();
			this.openFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.savePackageDialog = new System.Windows.Forms.SaveFileDialog();
			this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
			this.alertImageList = new System.Windows.Forms.ImageList(this.components);
			this.displayDataRefresh = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
			this.backstageView.SuspendLayout();
			this.backstageViewOptionsContainer.SuspendLayout();
			this.backstageViewHelpContainer.SuspendLayout();
			this.backstageViewCEIPContainer.SuspendLayout();
			this.backstageViewAddInsContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTimeZoneLookUpEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mergePopupMenu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.savePopupMenu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ribbonLargeImages)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mainNavBar)).BeginInit();
			this.mainNavBar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mainWindowSplitContainer)).BeginInit();
			this.mainWindowSplitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// ribbon
			// 
			this.ribbon.ApplicationButtonDropDownControl = this.backstageView;
			this.ribbon.ExpandCollapseItem.Id = 0;
			this.garvatecHelpProvider.SetHelpKeyword(this.ribbon, "Viewer_Introduction.html");
			this.garvatecHelpProvider.SetHelpNavigator(this.ribbon, System.Windows.Forms.HelpNavigator.Topic);
			this.ribbon.Images = this.menuImageList;
			this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbon.ExpandCollapseItem,
            this.barButtonMergeFiles,
            this.barButtonMergeFolder,
            this.barButtonNewPackage,
            this.barButtonOpenPackage,
            this.barButtonSavePackage,
            this.barButtonSaveAsPackage,
            this.barButtonClosePackage,
            this.barButtonServerNotifications,
            this.barEditTimeZone,
            this.barEditTheme,
            this.statusBarProgress,
            this.statusBarMessage,
            this.statusBarSubscriptionDataState,
            this.statusBarSubscriptionConnectionState,
            this.barButtonServerOpen,
            this.barButtonServerWizard,
            this.barButtonMerge,
            this.barButtonSave,
            this.barButtonSaveAllPackages});
			this.ribbon.LargeImages = this.ribbonLargeImages;
			this.ribbon.Location = new System.Drawing.Point(0, 0);
			this.ribbon.MaxItemId = 127;
			this.ribbon.MdiMergeStyle = DevExpress.XtraBars.Ribbon.RibbonMdiMergeStyle.Always;
			this.ribbon.Name = "ribbon";
			this.ribbon.PageHeaderItemLinks.Add(this.barEditTheme);
			this.ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.sessionsRibbonPage});
			this.ribbon.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1,
            this.repositoryItemComboBox2,
            this.repositoryItemProgressBar1,
            this.repositoryItemTimeZoneLookUpEdit});
			this.ribbon.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2010;
			this.garvatecHelpProvider.SetShowHelp(this.ribbon, true);
			this.ribbon.Size = new System.Drawing.Size(944, 145);
			this.ribbon.StatusBar = this.ribbonStatusBar;
			this.ribbon.TransparentEditors = true;
			this.ribbon.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ribbon_ItemClick);
			this.ribbon.SelectedPageChanging += new DevExpress.XtraBars.Ribbon.RibbonPageChangingEventHandler(this.ribbon_SelectedPageChanging);
			// 
			// backstageView
			// 
			this.backstageView.ColorScheme = DevExpress.XtraBars.Ribbon.RibbonControlColorScheme.Default;
			this.backstageView.Controls.Add(this.backstageViewOptionsContainer);
			this.backstageView.Controls.Add(this.backstageViewHelpContainer);
			this.backstageView.Controls.Add(this.backstageViewCEIPContainer);
			this.backstageView.Controls.Add(this.backstageViewAddInsContainer);
			this.backstageView.Items.Add(this.backstageViewTabOptions);
			this.backstageView.Items.Add(this.backstageViewTabHelp);
			this.backstageView.Items.Add(this.backstageViewTabCEIP);
			this.backstageView.Items.Add(this.backstageViewTabAddIns);
			this.backstageView.Items.Add(this.backstageViewButtonAbout);
			this.backstageView.Items.Add(this.backstageViewButtonCheckUpdates);
			this.backstageView.Items.Add(this.backstageViewButtonExit);
			this.backstageView.Location = new System.Drawing.Point(144, 151);
			this.backstageView.Name = "backstageView";
			this.backstageView.Ribbon = this.ribbon;
			this.backstageView.SelectedTab = this.backstageViewTabOptions;
			this.backstageView.SelectedTabIndex = 0;
			this.backstageView.Size = new System.Drawing.Size(793, 422);
			this.backstageView.TabIndex = 3;
			// 
			// backstageViewOptionsContainer
			// 
			this.backstageViewOptionsContainer.Controls.Add(this.backStageOptions);
			this.backstageViewOptionsContainer.Location = new System.Drawing.Point(213, 2);
			this.backstageViewOptionsContainer.Name = "backstageViewOptionsContainer";
			this.backstageViewOptionsContainer.Size = new System.Drawing.Size(577, 420);
			this.backstageViewOptionsContainer.TabIndex = 4;
			// 
			// backStageOptions
			// 
			this.backStageOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.backStageOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.backStageOptions.Appearance.Options.UseBackColor = true;
			this.backStageOptions.Location = new System.Drawing.Point(0, 0);
			this.backStageOptions.Name = "backStageOptions";
			this.backStageOptions.Size = new System.Drawing.Size(571, 412);
			this.backStageOptions.TabIndex = 0;
			// 
			// backstageViewHelpContainer
			// 
			this.backstageViewHelpContainer.Controls.Add(this.backStageHelp);
			this.backstageViewHelpContainer.Location = new System.Drawing.Point(213, 2);
			this.backstageViewHelpContainer.Name = "backstageViewHelpContainer";
			this.backstageViewHelpContainer.Size = new System.Drawing.Size(577, 420);
			this.backstageViewHelpContainer.TabIndex = 0;
			// 
			// backStageHelp
			// 
			this.backStageHelp.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.backStageHelp.Appearance.Options.UseBackColor = true;
			this.backStageHelp.Location = new System.Drawing.Point(2, 5);
			this.backStageHelp.Name = "backStageHelp";
			this.backStageHelp.Size = new System.Drawing.Size(578, 410);
			this.backStageHelp.TabIndex = 0;
			// 
			// backstageViewCEIPContainer
			// 
			this.backstageViewCEIPContainer.Controls.Add(this.backStageFeedback);
			this.backstageViewCEIPContainer.Location = new System.Drawing.Point(213, 2);
			this.backstageViewCEIPContainer.Name = "backstageViewCEIPContainer";
			this.backstageViewCEIPContainer.Size = new System.Drawing.Size(577, 420);
			this.backstageViewCEIPContainer.TabIndex = 2;
			// 
			// backStageFeedback
			// 
			this.backStageFeedback.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.backStageFeedback.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.backStageFeedback.Appearance.Options.UseBackColor = true;
			this.backStageFeedback.Location = new System.Drawing.Point(0, 0);
			this.backStageFeedback.Name = "backStageFeedback";
			this.backStageFeedback.Size = new System.Drawing.Size(576, 417);
			this.backStageFeedback.TabIndex = 0;
			// 
			// backstageViewAddInsContainer
			// 
			this.backstageViewAddInsContainer.Controls.Add(this.backStageAddIns);
			this.backstageViewAddInsContainer.Location = new System.Drawing.Point(151, 0);
			this.backstageViewAddInsContainer.Name = "backstageViewAddInsContainer";
			this.backstageViewAddInsContainer.Size = new System.Drawing.Size(639, 422);
			this.backstageViewAddInsContainer.TabIndex = 3;
			// 
			// backStageAddIns
			// 
			this.backStageAddIns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.backStageAddIns.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.backStageAddIns.Appearance.Options.UseBackColor = true;
			this.backStageAddIns.Location = new System.Drawing.Point(0, 0);
			this.backStageAddIns.Name = "backStageAddIns";
			this.backStageAddIns.Size = new System.Drawing.Size(634, 413);
			this.backStageAddIns.TabIndex = 0;
			// 
			// backstageViewTabOptions
			// 
			this.backstageViewTabOptions.Caption = "Options";
			this.backstageViewTabOptions.ContentControl = this.backstageViewOptionsContainer;
			this.backstageViewTabOptions.Name = "backstageViewTabOptions";
			this.backstageViewTabOptions.Selected = true;
			// 
			// backstageViewTabHelp
			// 
			this.backstageViewTabHelp.Caption = "Help";
			this.backstageViewTabHelp.ContentControl = this.backstageViewHelpContainer;
			this.backstageViewTabHelp.Name = "backstageViewTabHelp";
			this.backstageViewTabHelp.Selected = false;
			// 
			// backstageViewTabCEIP
			// 
			this.backstageViewTabCEIP.Caption = "Support Options";
			this.backstageViewTabCEIP.ContentControl = this.backstageViewCEIPContainer;
			this.backstageViewTabCEIP.Name = "backstageViewTabCEIP";
			this.backstageViewTabCEIP.Selected = false;
			// 
			// backstageViewTabAddIns
			// 
			this.backstageViewTabAddIns.Caption = "Manage Add Ins";
			this.backstageViewTabAddIns.ContentControl = this.backstageViewAddInsContainer;
			this.backstageViewTabAddIns.Name = "backstageViewTabAddIns";
			this.backstageViewTabAddIns.Selected = false;
			// 
			// backstageViewButtonAbout
			// 
			this.backstageViewButtonAbout.Caption = "About Loupe";
			this.backstageViewButtonAbout.Name = "backstageViewButtonAbout";
			this.backstageViewButtonAbout.ItemClick += new DevExpress.XtraBars.Ribbon.BackstageViewItemEventHandler(this.backstageViewButtonAbout_ItemClick);
			// 
			// backstageViewButtonCheckUpdates
			// 
			this.backstageViewButtonCheckUpdates.Caption = "Check for Updates";
			this.backstageViewButtonCheckUpdates.Name = "backstageViewButtonCheckUpdates";
			this.backstageViewButtonCheckUpdates.ItemClick += new DevExpress.XtraBars.Ribbon.BackstageViewItemEventHandler(this.backstageViewButtonCheckUpdates_ItemClick);
			// 
			// backstageViewButtonExit
			// 
			this.backstageViewButtonExit.Caption = "Exit";
			this.backstageViewButtonExit.Glyph = ((System.Drawing.Image)(resources.GetObject("backstageViewButtonExit.Glyph")));
			this.backstageViewButtonExit.Name = "backstageViewButtonExit";
			this.backstageViewButtonExit.ItemClick += new DevExpress.XtraBars.Ribbon.BackstageViewItemEventHandler(this.backstageViewButtonExit_ItemClick);
			// 
			// menuImageList
			// 
			this.menuImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("menuImageList.ImageStream")));
			this.menuImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.menuImageList.Images.SetKeyName(0, "newsolution");
			this.menuImageList.Images.SetKeyName(1, "new");
			this.menuImageList.Images.SetKeyName(2, "open");
			this.menuImageList.Images.SetKeyName(3, "save");
			this.menuImageList.Images.SetKeyName(4, "saveall");
			this.menuImageList.Images.SetKeyName(5, "cut");
			this.menuImageList.Images.SetKeyName(6, "copy");
			this.menuImageList.Images.SetKeyName(7, "paste");
			this.menuImageList.Images.SetKeyName(8, "sidebyside");
			this.menuImageList.Images.SetKeyName(9, "tilevertical");
			this.menuImageList.Images.SetKeyName(10, "cascade");
			this.menuImageList.Images.SetKeyName(11, "mergefolder");
			this.menuImageList.Images.SetKeyName(12, "openfolder");
			this.menuImageList.Images.SetKeyName(13, "startpage");
			this.menuImageList.Images.SetKeyName(14, "help");
			this.menuImageList.Images.SetKeyName(15, "hyperlink");
			this.menuImageList.Images.SetKeyName(16, "notification");
			this.menuImageList.Images.SetKeyName(17, "addins");
			this.menuImageList.Images.SetKeyName(18, "close");
			// 
			// barButtonMergeFiles
			// 
			this.barButtonMergeFiles.Caption = "Files";
			this.barButtonMergeFiles.Id = 1;
			this.barButtonMergeFiles.Name = "barButtonMergeFiles";
			this.barButtonMergeFiles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonMergeFiles_ItemClick);
			// 
			// barButtonMergeFolder
			// 
			this.barButtonMergeFolder.Caption = "Folder";
			this.barButtonMergeFolder.Id = 2;
			this.barButtonMergeFolder.Name = "barButtonMergeFolder";
			this.barButtonMergeFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonMergeFolder_ItemClick);
			// 
			// barButtonNewPackage
			// 
			this.barButtonNewPackage.Caption = "New";
			this.barButtonNewPackage.Id = 3;
			this.barButtonNewPackage.ImageIndex = 1;
			this.barButtonNewPackage.Name = "barButtonNewPackage";
			this.barButtonNewPackage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonNewPackage_ItemClick);
			// 
			// barButtonOpenPackage
			// 
			this.barButtonOpenPackage.Caption = "Open";
			this.barButtonOpenPackage.Id = 4;
			this.barButtonOpenPackage.ImageIndex = 2;
			this.barButtonOpenPackage.Name = "barButtonOpenPackage";
			this.barButtonOpenPackage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonOpenPackage_ItemClick);
			// 
			// barButtonSavePackage
			// 
			this.barButtonSavePackage.Caption = "Save";
			this.barButtonSavePackage.Id = 5;
			this.barButtonSavePackage.Name = "barButtonSavePackage";
			this.barButtonSavePackage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSavePackage_ItemClick);
			// 
			// barButtonSaveAsPackage
			// 
			this.barButtonSaveAsPackage.Caption = "Save As";
			this.barButtonSaveAsPackage.Id = 6;
			this.barButtonSaveAsPackage.Name = "barButtonSaveAsPackage";
			this.barButtonSaveAsPackage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSaveAsPackage_ItemClick);
			// 
			// barButtonClosePackage
			// 
			this.barButtonClosePackage.Caption = "Close";
			this.barButtonClosePackage.Id = 7;
			this.barButtonClosePackage.ImageIndex = 18;
			this.barButtonClosePackage.Name = "barButtonClosePackage";
			this.barButtonClosePackage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonClosePackage_ItemClick);
			// 
			// barButtonServerNotifications
			// 
			this.barButtonServerNotifications.Caption = "Notifications";
			this.barButtonServerNotifications.Id = 9;
			this.barButtonServerNotifications.ImageIndex = 16;
			this.barButtonServerNotifications.Name = "barButtonServerNotifications";
			this.barButtonServerNotifications.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonServerNotifications_ItemClick);
			// 
			// barEditTimeZone
			// 
			this.barEditTimeZone.Caption = "Time Zone";
			this.barEditTimeZone.Edit = this.repositoryItemTimeZoneLookUpEdit;
			this.barEditTimeZone.Id = 11;
			this.barEditTimeZone.Name = "barEditTimeZone";
			this.barEditTimeZone.Width = 150;
			this.barEditTimeZone.EditValueChanged += new System.EventHandler(this.barEditTimeZone_EditValueChanged);
			// 
			// repositoryItemTimeZoneLookUpEdit
			// 
			this.repositoryItemTimeZoneLookUpEdit.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFit;
			this.repositoryItemTimeZoneLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
			this.repositoryItemTimeZoneLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value", "Value", 20, DevExpress.Utils.FormatType.None, "", false, DevExpress.Utils.HorzAlignment.Default)});
			this.repositoryItemTimeZoneLookUpEdit.HideSelection = false;
			this.repositoryItemTimeZoneLookUpEdit.Name = "repositoryItemTimeZoneLookUpEdit";
			this.repositoryItemTimeZoneLookUpEdit.ShowFooter = false;
			this.repositoryItemTimeZoneLookUpEdit.ShowHeader = false;
			this.repositoryItemTimeZoneLookUpEdit.ShowLines = false;
			this.repositoryItemTimeZoneLookUpEdit.ValueMember = "Value";
			// 
			// barEditTheme
			// 
			this.barEditTheme.Caption = "Theme";
			this.barEditTheme.Edit = this.repositoryItemComboBox2;
			this.barEditTheme.Id = 103;
			this.barEditTheme.Name = "barEditTheme";
			this.barEditTheme.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
			this.barEditTheme.Width = 150;
			this.barEditTheme.EditValueChanged += new System.EventHandler(this.barEditTheme_EditValueChanged);
			// 
			// repositoryItemComboBox2
			// 
			this.repositoryItemComboBox2.AutoHeight = false;
			this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
			this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
			this.repositoryItemComboBox2.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// statusBarProgress
			// 
			this.statusBarProgress.Edit = this.repositoryItemProgressBar1;
			this.statusBarProgress.Id = 105;
			this.statusBarProgress.Name = "statusBarProgress";
			this.statusBarProgress.Width = 100;
			// 
			// repositoryItemProgressBar1
			// 
			this.repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
			// 
			// statusBarMessage
			// 
			this.statusBarMessage.AutoSize = DevExpress.XtraBars.BarStaticItemSize.Spring;
			this.statusBarMessage.Caption = "<Status Message>";
			this.statusBarMessage.Id = 106;
			this.statusBarMessage.Name = "statusBarMessage";
			this.statusBarMessage.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// statusBarSubscriptionDataState
			// 
			this.statusBarSubscriptionDataState.Caption = "<Data State>";
			this.statusBarSubscriptionDataState.Id = 107;
			this.statusBarSubscriptionDataState.Name = "statusBarSubscriptionDataState";
			this.statusBarSubscriptionDataState.TextAlignment = System.Drawing.StringAlignment.Near;
			this.statusBarSubscriptionDataState.ItemDoubleClick += new DevExpress.XtraBars.ItemClickEventHandler(this.statusBarSubscriptionDataState_ItemDoubleClick);
			// 
			// statusBarSubscriptionConnectionState
			// 
			this.statusBarSubscriptionConnectionState.Caption = "<Connection State>";
			this.statusBarSubscriptionConnectionState.Id = 108;
			this.statusBarSubscriptionConnectionState.Name = "statusBarSubscriptionConnectionState";
			this.statusBarSubscriptionConnectionState.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barButtonServerOpen
			// 
			this.barButtonServerOpen.Caption = "Open Website";
			this.barButtonServerOpen.Id = 118;
			this.barButtonServerOpen.ImageIndex = 15;
			this.barButtonServerOpen.Name = "barButtonServerOpen";
			this.barButtonServerOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonServerOpen_ItemClick);
			// 
			// barButtonServerWizard
			// 
			this.barButtonServerWizard.Caption = "Connect to Server";
			this.barButtonServerWizard.Id = 119;
			this.barButtonServerWizard.ImageIndex = 17;
			this.barButtonServerWizard.Name = "barButtonServerWizard";
			this.barButtonServerWizard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonServerWizard_ItemClick);
			// 
			// barButtonMerge
			// 
			this.barButtonMerge.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
			this.barButtonMerge.Caption = "Merge";
			this.barButtonMerge.DropDownControl = this.mergePopupMenu;
			this.barButtonMerge.Id = 121;
			this.barButtonMerge.LargeImageIndex = 1;
			this.barButtonMerge.Name = "barButtonMerge";
			this.barButtonMerge.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonMergeFiles_ItemClick);
			// 
			// mergePopupMenu
			// 
			this.mergePopupMenu.ItemLinks.Add(this.barButtonMergeFolder);
			this.mergePopupMenu.ItemLinks.Add(this.barButtonMergeFiles);
			this.mergePopupMenu.Name = "mergePopupMenu";
			this.mergePopupMenu.Ribbon = this.ribbon;
			// 
			// barButtonSave
			// 
			this.barButtonSave.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
			this.barButtonSave.Caption = "Save";
			this.barButtonSave.DropDownControl = this.savePopupMenu;
			this.barButtonSave.Id = 122;
			this.barButtonSave.LargeImageIndex = 2;
			this.barButtonSave.Name = "barButtonSave";
			this.barButtonSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSavePackage_ItemClick);
			// 
			// savePopupMenu
			// 
			this.savePopupMenu.ItemLinks.Add(this.barButtonSavePackage);
			this.savePopupMenu.ItemLinks.Add(this.barButtonSaveAsPackage);
			this.savePopupMenu.Name = "savePopupMenu";
			this.savePopupMenu.Ribbon = this.ribbon;
			// 
			// barButtonSaveAllPackages
			// 
			this.barButtonSaveAllPackages.Caption = "Save All";
			this.barButtonSaveAllPackages.Id = 126;
			this.barButtonSaveAllPackages.LargeImageIndex = 5;
			this.barButtonSaveAllPackages.Name = "barButtonSaveAllPackages";
			this.barButtonSaveAllPackages.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSaveAllPackages_ItemClick);
			// 
			// ribbonLargeImages
			// 
			this.ribbonLargeImages.ImageSize = new System.Drawing.Size(32, 32);
			this.ribbonLargeImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("ribbonLargeImages.ImageStream")));
			this.ribbonLargeImages.Images.SetKeyName(0, "Import");
			this.ribbonLargeImages.Images.SetKeyName(1, "AddFolder");
			this.ribbonLargeImages.Images.SetKeyName(2, "Save");
			this.ribbonLargeImages.Images.SetKeyName(3, "NewPackage");
			this.ribbonLargeImages.Images.SetKeyName(4, "Close");
			this.ribbonLargeImages.Images.SetKeyName(5, "SaveAll");
			// 
			// sessionsRibbonPage
			// 
			this.sessionsRibbonPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupSessionsImport,
            this.ribbonPageGroupSessionPackages,
            this.ribbonPageGroupSessionsServer,
            this.ribbonPageGroupSessionsDisplay});
			this.sessionsRibbonPage.Name = "sessionsRibbonPage";
			this.sessionsRibbonPage.Text = "Sessions";
			// 
			// ribbonPageGroupSessionsImport
			// 
			this.ribbonPageGroupSessionsImport.ItemLinks.Add(this.barButtonMerge);
			this.ribbonPageGroupSessionsImport.Name = "ribbonPageGroupSessionsImport";
			this.ribbonPageGroupSessionsImport.Text = "Import";
			// 
			// ribbonPageGroupSessionPackages
			// 
			this.ribbonPageGroupSessionPackages.ItemLinks.Add(this.barButtonNewPackage);
			this.ribbonPageGroupSessionPackages.ItemLinks.Add(this.barButtonOpenPackage);
			this.ribbonPageGroupSessionPackages.ItemLinks.Add(this.barButtonClosePackage);
			this.ribbonPageGroupSessionPackages.ItemLinks.Add(this.barButtonSave);
			this.ribbonPageGroupSessionPackages.ItemLinks.Add(this.barButtonSaveAllPackages);
			this.ribbonPageGroupSessionPackages.Name = "ribbonPageGroupSessionPackages";
			this.ribbonPageGroupSessionPackages.Text = "Packages";
			// 
			// ribbonPageGroupSessionsServer
			// 
			this.ribbonPageGroupSessionsServer.ItemLinks.Add(this.barButtonServerOpen);
			this.ribbonPageGroupSessionsServer.ItemLinks.Add(this.barButtonServerNotifications);
			this.ribbonPageGroupSessionsServer.ItemLinks.Add(this.barButtonServerWizard);
			this.ribbonPageGroupSessionsServer.Name = "ribbonPageGroupSessionsServer";
			this.ribbonPageGroupSessionsServer.Text = "Server";
			// 
			// ribbonPageGroupSessionsDisplay
			// 
			this.ribbonPageGroupSessionsDisplay.ItemLinks.Add(this.barEditTimeZone);
			this.ribbonPageGroupSessionsDisplay.Name = "ribbonPageGroupSessionsDisplay";
			this.ribbonPageGroupSessionsDisplay.Text = "Display";
			// 
			// repositoryItemComboBox1
			// 
			this.repositoryItemComboBox1.AutoHeight = false;
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// ribbonStatusBar
			// 
			this.ribbonStatusBar.ItemLinks.Add(this.statusBarProgress);
			this.ribbonStatusBar.ItemLinks.Add(this.statusBarMessage);
			this.ribbonStatusBar.ItemLinks.Add(this.statusBarSubscriptionDataState, true);
			this.ribbonStatusBar.ItemLinks.Add(this.statusBarSubscriptionConnectionState, true);
			this.ribbonStatusBar.Location = new System.Drawing.Point(0, 526);
			this.ribbonStatusBar.Name = "ribbonStatusBar";
			this.ribbonStatusBar.Ribbon = this.ribbon;
			this.ribbonStatusBar.Size = new System.Drawing.Size(944, 32);
			// 
			// defaultLookAndFeel
			// 
			this.defaultLookAndFeel.LookAndFeel.SkinName = "Office 2010 Silver";
			// 
			// mainNavBar
			// 
			this.mainNavBar.ActiveGroup = this.navGroupReporting;
			this.mainNavBar.Controls.Add(this.navBarGroupControlContainer1);
			this.mainNavBar.Controls.Add(this.navBarGroupControlContainer2);
			this.mainNavBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainNavBar.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
            this.navGroupSessions,
            this.navGroupReporting});
			this.mainNavBar.Location = new System.Drawing.Point(0, 0);
			this.mainNavBar.Name = "mainNavBar";
			this.mainNavBar.OptionsNavPane.ExpandedWidth = 175;
			this.mainNavBar.OptionsNavPane.ShowOverflowButton = false;
			this.mainNavBar.OptionsNavPane.ShowOverflowPanel = false;
			this.mainNavBar.OptionsNavPane.ShowSplitter = false;
			this.mainNavBar.PaintStyleKind = DevExpress.XtraNavBar.NavBarViewKind.NavigationPane;
			this.mainNavBar.Size = new System.Drawing.Size(175, 381);
			this.mainNavBar.TabIndex = 6;
			this.mainNavBar.Text = "navBarControl1";
			this.mainNavBar.ActiveGroupChanged += new DevExpress.XtraNavBar.NavBarGroupEventHandler(this.mainNavBar_ActiveGroupChanged);
			// 
			// navGroupReporting
			// 
			this.navGroupReporting.Caption = "Reporting";
			this.navGroupReporting.ControlContainer = this.navBarGroupControlContainer2;
			this.navGroupReporting.Expanded = true;
			this.navGroupReporting.GroupClientHeight = 80;
			this.navGroupReporting.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
			this.navGroupReporting.Name = "navGroupReporting";
			// 
			// navBarGroupControlContainer2
			// 
			this.navBarGroupControlContainer2.Name = "navBarGroupControlContainer2";
			this.navBarGroupControlContainer2.Size = new System.Drawing.Size(175, 290);
			this.navBarGroupControlContainer2.TabIndex = 1;
			// 
			// navBarGroupControlContainer1
			// 
			this.navBarGroupControlContainer1.Name = "navBarGroupControlContainer1";
			this.navBarGroupControlContainer1.Size = new System.Drawing.Size(175, 254);
			this.navBarGroupControlContainer1.TabIndex = 0;
			// 
			// navGroupSessions
			// 
			this.navGroupSessions.Caption = "Sessions";
			this.navGroupSessions.ControlContainer = this.navBarGroupControlContainer1;
			this.navGroupSessions.GroupClientHeight = 80;
			this.navGroupSessions.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
			this.navGroupSessions.Name = "navGroupSessions";
			// 
			// mainWindowSplitContainer
			// 
			this.mainWindowSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainWindowSplitContainer.Location = new System.Drawing.Point(0, 145);
			this.mainWindowSplitContainer.Name = "mainWindowSplitContainer";
			this.mainWindowSplitContainer.Panel1.Controls.Add(this.mainNavBar);
			this.mainWindowSplitContainer.Panel1.Text = "Panel1";
			this.mainWindowSplitContainer.Panel2.Text = "Panel2";
			this.mainWindowSplitContainer.Size = new System.Drawing.Size(944, 381);
			this.mainWindowSplitContainer.SplitterPosition = 175;
			this.mainWindowSplitContainer.TabIndex = 14;
			this.mainWindowSplitContainer.Text = "splitContainerControl1";
			// 
			// openFolderDialog
			// 
			this.openFolderDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
			// 
			// garvatecHelpProvider
			// 
			this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
			// 
			// alertImageList
			// 
			this.alertImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.alertImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.alertImageList.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// displayDataRefresh
			// 
			this.displayDataRefresh.Interval = 3600000;
			this.displayDataRefresh.Tick += new System.EventHandler(this.displayDataRefresh_Tick);
			// 
			// MainWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(944, 558);
			this.Controls.Add(this.backstageView);
			this.Controls.Add(this.mainWindowSplitContainer);
			this.Controls.Add(this.ribbonStatusBar);
			this.Controls.Add(this.ribbon);
			this.garvatecHelpProvider.SetHelpKeyword(this, "Viewer_Introduction.html");
			this.garvatecHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainWindow";
			this.Ribbon = this.ribbon;
			this.garvatecHelpProvider.SetShowHelp(this, true);
			this.StatusBar = this.ribbonStatusBar;
			this.Text = "MainWindow";
			((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
			this.backstageView.ResumeLayout(false);
			this.backstageViewOptionsContainer.ResumeLayout(false);
			this.backstageViewHelpContainer.ResumeLayout(false);
			this.backstageViewCEIPContainer.ResumeLayout(false);
			this.backstageViewAddInsContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTimeZoneLookUpEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mergePopupMenu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.savePopupMenu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ribbonLargeImages)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mainNavBar)).EndInit();
			this.mainNavBar.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mainWindowSplitContainer)).EndInit();
			this.mainWindowSplitContainer.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        #endregion
    }
}
