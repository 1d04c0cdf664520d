/*
 * Runs the server administration main window, a ribbon form. It hosts views in the right panel of
 * a split container or as separate forms, keeps a navigation tree on the left, and shows message,
 * progress and licensing items in the status bar. Construction builds the controls, fills the
 * theme list, clears the status and evaluates licensing. After the form is shown, the first idle
 * cycle loads the tree and the service controller, evaluates licensing again and starts a silent
 * update check. Status values are kept in fields so later idle cycles can time them out. Callbacks
 * from other threads are posted to the UI thread with BeginInvoke before they touch any control.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Garvatec.Analyst.Data;
using Garvatec.Licensing;
using Garvatec.Monitor;
using Garvatec.Server.Admin.Controls;
using Garvatec.Server.Admin.Properties;
using Garvatec.Server.Admin.TreeNodes;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin
{
    /// <summary>
    /// Implements IUIContainer, so views ask this window to display, activate and close them and to
    /// post status messages.
    /// </summary>
    public class MainWindow : RibbonForm, IUIContainer
    {
        /// <summary>
        /// Base caption for the window. DisplayLicensing switches it between the trial and the full
        /// text, and SetFormCaption appends it after the active view's text.
        /// </summary>
        private string m_WindowTitle = "Loupe Server Administrator";
        /// <summary>
        /// Runs when the licensing status item is double-clicked. DisplayLicensing resets it to
        /// null and then picks an action from the license state, so a double-click does nothing
        /// when no case applies.
        /// </summary>
        private MethodInvoker m_LicensingDoubleClickAction;
        /// <summary>
        /// The UserControl visible in the right panel. SetActiveView uses it to skip re-activation
        /// and to hide the previous view, and CloseView clears it when that view closes.
        /// </summary>
        private UserControl m_CurrentView;
        /// <summary>
        /// Last message given to DisplayStatus. Null or empty means the status area is blank, and
        /// RefreshStatus clears the message once it goes stale.
        /// </summary>
        private string m_StatusMessage;

        /// <summary>
        /// Severity and progress values are stored with the message, so DisplayMergedStatus can
        /// redraw the whole status area from fields alone, including when RefreshStatus clears it
        /// later.
        /// </summary>
        private TraceEventType m_StatusMessageSeverity;
        private bool m_UseProgress;
        private int m_ProgressValue;
        private int m_ProgressMaxValue;
        /// <summary>
        /// Time of the last DisplayStatus call. RefreshStatus compares it with a ten second window.
        /// </summary>
        private DateTime m_LastStatusUpdate;
        /// <summary>
        /// Taken from the start tree node in DisplayConfiguration. It stays null until the first
        /// idle cycle, which is why the start and stop actions check it for null.
        /// </summary>
        private IServiceControl m_ServiceController;
        private static readonly Color sm_InvalidDataColor = Color.LightPink;

        /// <summary>
        /// Owns the components created with it, the two image lists and the look-and-feel
        /// component, so Dispose releases them together.
        /// </summary>
        private IContainer components;
        private RibbonControl ribbon;
        private RibbonPage serverRibbonPage;
        private RibbonPageGroup ribbonPageGroup1;
        private RibbonStatusBar ribbonStatusBar;
        private BackstageViewControl mainBackstageView;
        private BackstageViewClientControl backstageViewClientControl1;
        private BackstageViewTabItem helpBackstageViewTab;
        private BackstageViewButtonItem exitViewButtonItem;
        private HelpProvider garvatecHelpProvider;
        private BarStaticItem statusBarMessage;
        private BarStaticItem licensingStatusBar;
        /// <summary>
        /// Visible only while the license is a trial. DisplayLicensing sets its visibility on every
        /// pass.
        /// </summary>
        private RibbonPage evaulationRibbonPage;
        private RibbonPageCategory evaluationRibbonPageCategory;
        private UITreeView navigationTreeView;
        /// <summary>
        /// Panel2 hosts every UserControl view shown through DisplayView, and Panel1 holds the
        /// navigation tree.
        /// </summary>
        private SplitContainerControl mainSplitContainer;
        /// <summary>
        /// Progress item in the status bar. Its editor is the RepositoryItemProgressBar, which
        /// DisplayMergedStatus casts to set the range.
        /// </summary>
        private BarEditItem statusBarProgress;
        private RepositoryItemProgressBar repositoryItemProgressBar1;
        private ImageList treeViewImageList;
        private ImageList flatImageList;
        /// <summary>
        /// Theme picker in the ribbon page header. InitializeThemeCombo fills its items, and a
        /// change applies the chosen skin.
        /// </summary>
        private BarEditItem barEditTheme;
        private RepositoryItemComboBox repositoryItemComboBox1;
        private BarButtonItem serviceStartButtonItem;
        private BarButtonItem serviceStopButtonItem;
        private BarButtonItem servicesButtonItem;
        private RibbonPageGroup serviceRibbonPageGroup;
        private DefaultLookAndFeel defaultLookAndFeel;
        private GettingStartedTaskPanel gettingStartedTaskPanel;
        private BackstageViewClientControl backstageViewClientControl2;
        private BackstageViewTabItem feedbackBackstageTab;
        private Garvatec.Core.Windows.UI.Backstage.Feedback feedbackBackStage;
        private Garvatec.Core.Windows.UI.Backstage.Help helpBackStage;
        private BackstageViewButtonItem aboutViewButtonItem;
        private BarButtonItem buyNowButtonItem;
        private BarButtonItem liveChatButtonItem;
        private BarButtonItem enterLicenseKeyButtonItem;
        private RibbonPageGroup licensingPageGroup;
        private RibbonPageGroup supportPageGroup;
        private BackstageViewButtonItem checkUpdatesViewButtonItem;

        /// <summary>
        /// Licensing is checked here already, so a missing license calls Application.Exit before
        /// the form is shown. It is checked again on the first idle cycle.
        /// </summary>
        public MainWindow()
        {
            // Must run first, because every later step uses the controls it creates, including the
            // theme combo filled on the next line.
            InitializeComponent();
            InitializeThemeCombo();

            // start up our status rotator timer and clear it
            DisplayStatus(TraceEventType.Verbose, null);

            // Display the licensing status
            DisplayLicensing();
        }

        #region IUIContainer Implementation

        /// <summary>
        /// Activates the provided view in this container, bringing it to focus.
        /// </summary>
        /// <remarks>If this container can only display or has already only displayed a single view 
        /// no actual focus change may occur, but the view will still receive an Activated event.</remarks>
        /// <param name="view"></param>
        public void ActivateView(IUIView view)
        {
            // Stays true unless the view is a standalone form. Such a form keeps its own caption
            // instead of changing this window's title.
            bool changeCaption = true;
            UserControl viewControl = view as UserControl;
            Form viewForm = view as Form;
            if (viewControl != null)
            {
                // UserControl views already sit in the right panel, so activating one only shows
                // it and merges its ribbon.
                SetActiveView(viewControl);
            }
            else if (viewForm != null)
            {
                // If we're an MDI container, only activate if we aren't already active.
                if (IsMdiContainer)
                {
                    // Skipped when the form is already the active MDI child, so repeated calls
                    // cause no focus change.
                    if (ActiveMdiChild != viewForm)
                    {
                        ActivateMdiChild(viewForm);
                    }
                }
                else
                {
                    changeCaption = false;
                    viewForm.Activate();

                    // A minimized form is restored to Normal, so it is visible once activated.
                    if (viewForm.WindowState == FormWindowState.Minimized)
                    {
                        viewForm.WindowState = FormWindowState.Normal;
                    }
                }
            }

            // If we didn't do activation, we didn't change the main window caption.
            if (changeCaption)
            {
                SetFormCaption(view);
            }
        }

        /// <summary>
        /// Closes the specified view, free resources and removing it from the container
        /// </summary>
        /// <param name="view"></param>
        public void CloseView(IUIView view)
        {
            // Cleared first so that SetActiveView will not later hide a control that is about to
            // be disposed. It also means that showing a new view is not mistaken for a repeat of
            // this one.
            if (ReferenceEquals(view, m_CurrentView))
            {
                m_CurrentView = null;
            }

            UserControl viewControl = view as UserControl;
            Form viewForm = view as Form;
            if (viewControl != null)
            {
                // Removal from the panel comes before Dispose. The Contains check also lets a view
                // that was never displayed be closed.
                if (mainSplitContainer.Panel2.Controls.Contains(viewControl))
                {
                    mainSplitContainer.Panel2.Controls.Remove(viewControl);
                }

                // The IsDisposed check makes a second close of the same view a no-op.
                if (!viewControl.IsDisposed)
                {
                    viewControl.Dispose();
                }
            }
            else if (viewForm != null)
            {
                // Closing a modeless form can already dispose it, hence the IsDisposed check
                // before Dispose.
                viewForm.Close();

                if (!viewForm.IsDisposed)
                {
                    viewForm.Dispose();
                }
            }
        }

        /// <summary>
        /// Updates the status area for this container with a new message.
        /// </summary>
        /// <param name="severity">The sererity of the message.</param>
        /// <param name="message">The message text to display.  Null to clear any existing message.</param>
        /// <param name="useProgress">True if this message contains progress information.</param>
        /// <param name="progressValue">If this message contains progress information, the current value.</param>
        /// <param name="progressMaxValue">If this message contains progress information, the maximum value.</param>
        public void DisplayStatus(TraceEventType severity, string message, bool useProgress = false, int progressValue = 0, int progressMaxValue = 0)
        {
            // Callers may post status from worker threads. The call is re-queued on the UI thread
            // with the same arguments and returns at once, so the fields are written only on the
            // UI thread.
            if (InvokeRequired)
            {
                DisplayStatusInvoker invoker = DisplayStatus;
                BeginInvoke(invoker, severity, message, useProgress, progressValue, progressMaxValue);
                return;
            }

            // Every value is stored before drawing, so RefreshStatus can redraw or clear from the
            // same state. The timestamp restarts the ten second timeout.
            m_StatusMessage = message;
            m_StatusMessageSeverity = severity;
            m_UseProgress = useProgress;
            m_ProgressValue = progressValue;
            m_ProgressMaxValue = progressMaxValue;
            m_LastStatusUpdate = DateTime.Now;
            DisplayMergedStatus();
        }

        /// <summary>
        /// Displays the currently saved status information on the progress bars and status area
        /// </summary>
        private void DisplayMergedStatus()
        {
            // The caption is written even when empty, so a null message blanks the item. The
            // branches below only adjust the color and the progress bar.
            statusBarMessage.Caption = m_StatusMessage;

            if (string.IsNullOrEmpty(m_StatusMessage))
            {
                // Reset restores the skin's default look, undoing an error color left by an
                // earlier message. The progress bar is hidden along with the message.
                statusBarMessage.Appearance.Reset();
                statusBarProgress.Visibility = BarItemVisibility.Never;
            }
            else
            {
                switch (m_StatusMessageSeverity)
                {
                    // Only Critical and Error turn the text red. Warning, Information, Verbose and
                    // the remaining values use the default appearance.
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
                    // Fine tune the edit look
                    var progressBar = (RepositoryItemProgressBar)statusBarProgress.Edit;

                    // Initialize properties  
                    progressBar.Minimum = 0;
                    // The range runs from 0 to the given maximum. With progressValue 3 and
                    // progressMaxValue 10, the bar shows 30 percent.
                    progressBar.Maximum = m_ProgressMaxValue;
                    statusBarProgress.EditValue = m_ProgressValue;

                    // Display
                    statusBarProgress.Visibility = BarItemVisibility.Always;
                }
                else
                {
                    // A message without progress hides any bar left over from an earlier progress
                    // message.
                    statusBarProgress.Visibility = BarItemVisibility.Never;
                }
            }
        }

        /// <summary>
        /// Presents to the user, docking if appropriate, the provided view.  Creates the view if necessary.
        /// </summary>
        /// <param name="view"></param>
        public void DisplayView(IUIView view)
        {
            // Same caption rule as ActivateView: a standalone form keeps its own caption.
            bool changeCaption = true;
            UserControl viewControl = view as UserControl;
            Form viewForm = view as Form;
            if (viewControl != null)
            {
                // A view is added and docked only once. Displaying a view that is already hosted
                // just activates it.
                if (!mainSplitContainer.Panel2.Controls.Contains(viewControl))
                {
                    mainSplitContainer.Panel2.Controls.Add(viewControl);
                    viewControl.Dock = DockStyle.Fill;
                }

                SetActiveView(viewControl);
            }
            else if (viewForm != null)
            {
                if (IsMdiContainer)
                {
                    // In an MDI window the form becomes a child, so its caption feeds this
                    // window's title.
                    viewForm.MdiParent = this;
                }
                else
                {
                    // If we're not an MDI form, we will simply show the new form.
                    changeCaption = false;
                }

                viewForm.Show();
            }

            // If we're not displaying in an MDI, we're just activating an existing form.
            if (changeCaption)
            {
                SetFormCaption(view);
            }
        }

        /// <summary>
        /// Queues the form display to occur on the next display cycle.  This typically indicates that we are loading additional
        /// data and we want to finish the display flow before attempting to do the display.
        /// </summary>
        public void QueueFinalization()
        {
            //We don't support this capability.
        }

        /// <summary>
        /// The preference manager that the container is managing.
        /// </summary>
        /// <remarks>This shows user preferences which can be changed for the display.  Whenever possible, all preferences
        /// should be reflected here rather than being stored within the forms or controls.  Most preferences should be 
        /// un-decorated to make them as generic as possible.</remarks>
        public object UserPreferenceManager
        {
            // No preference manager is provided, so callers always get null.
            get { return null; }
        }
        #endregion IUIContainer Implementation

        /// <summary>
        /// The color we use to background invalid data.
        /// </summary>
        public static Color InvalidDataColor
        {
            get { return sm_InvalidDataColor; }
        }

        #region Event Handlers

        /// <summary>
        /// Startup work is put off until the first idle cycle after showing, so the window paints
        /// before the slower configuration load.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            // Resets the caption to the plain title. The licensing pass on the first idle cycle
            // writes m_WindowTitle back, which restores the trial caption when it applies.
            Text = "Loupe Server Administrator";

            //Initialize the application only once the control is show and the form has started idle processing.
            Application.Idle += StartupApplication_Idle;

            base.OnShown(e);
        }

        /// <summary>
        /// Invoked when the user wants to activate an evaluation key
        /// </summary>
        private void ActionActivateKey()
        {
            // The status caption is set directly around the blocking activation call. It is
            // blanked once licensing has been evaluated again.
            SetDisplayStatus("Activating license key");
            LicensingContext.ActivateKey(Program.FeatureName);
            DisplayLicensing();
            SetDisplayStatus(string.Empty);
        }

        /// <summary>
        /// Invoked when the user wants to go to BuyNow web page for licensing
        /// </summary>
        private void ActionEvalBuyNow()
        {
            LicensingContext.DisplayBuyNow();
        }

        /// <summary>
        /// Invoked when the user wants to enter a valid license key for the evaluation
        /// </summary>
        private void ActionEvalEnterKey()
        {
            SetDisplayStatus("Entering new license key");
            LicensingContext.EnterKey(Program.FeatureName);
            // Licensing is evaluated again right away, so a new key hides the evaluation page and
            // changes the double-click action.
            DisplayLicensing();
            SetDisplayStatus(string.Empty);
        }

        /// <summary>
        /// Invoked when the user wants to start a live chat with support
        /// </summary>
        private void ActionEvalLiveChat()
        {
            SetDisplayStatus("Starting live chat via web browser");
            try
            {
                // Opens the support chat page through the shell's default handler. A failure is
                // caught and passed to Log.RecordException instead of propagating.
                Process.Start("http://messenger.providesupport.com/messenger/garvatec.html");
            }
            catch (Exception ex)
            {
                Log.RecordException(0, ex, null, "Loupe.Server Admin", true);
            }
            // Runs whether or not the launch failed, so the status text does not linger.
            SetDisplayStatus(string.Empty);
        }

        /// <summary>
        /// Invoked when the user wants to close the application
        /// </summary>
        private void ActionFileExit()
        {
            Application.Exit();
        }

        /// <summary>
        /// Invoked when the user wants to view information about the current application
        /// </summary>
        private void ActionHelpAbout()
        {
            //grab the license info
            ApplicationFeatureLicense featureLicense = null;

            // Lookup errors are swallowed so the About dialog still opens. In that case
            // featureLicense stays null and the dialog receives null.
            try
            {
                LicensingContext.TryGetValue(Program.FeatureName, out featureLicense);

            }
            catch
            {
                //don't care, it's informational
            }

            // The using block disposes the modal dialog once it closes.
            using (AboutDialog aboutDialog = new AboutDialog(featureLicense))
            {
                aboutDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Launches the external updater in interactive or silent mode. Startup uses it silently.
        /// The backstage button and the new-version double-click action use it interactively.
        /// </summary>
        private void ActionHelpCheckForUpdates(bool interactive)
        {
            // form the path and confirm that the file exists
            string updaterLocation = Path.Combine(Environment.CurrentDirectory, @"..\Updater.exe");
            // The updater is looked for one directory above the current working directory, not the
            // executable's folder, so a different working directory changes the path.
            if (!File.Exists(updaterLocation))
            {
                // A missing updater is only logged at Verbose level, and the method returns
                // quietly.
                Log.Write(LogMessageSeverity.Verbose, "Loupe.Server Admin", "Auto-updater executable not found, no check for updates possible", "We couldn't find the updater executable at '{0}'", updaterLocation);
                return;
            }

            try
            {
                // Passes /checknow for a check the user asked for and /silent for the startup
                // check.
                Process.Start(updaterLocation, interactive ? "/checknow" : "/silent");
            }
            catch (Exception ex)
            {
                // A start failure is queued to the log with the exception type in the caption. The
                // user sees nothing.
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server Admin", "Unable to start auto-updater due to " + ex.GetType(), "The user won't see the auto-updater control\r\n{0}", ex.Message);
            }
        }


        /// <summary>
        /// Sets the form's skin to the specified skin
        /// </summary>
        /// <param name="newSkinName">The name of the skin to use</param>
        private void ActionSetSkin(string newSkinName)
        {
            // Changing the default look-and-feel skin restyles the DevExpress controls that follow
            // the default skin.
            defaultLookAndFeel.LookAndFeel.SkinName = newSkinName;
        }

        /// <summary>
        /// Invoked when the user wants to open the Windows Services application
        /// </summary>
        private void ActionToolsServicesManager()
        {
            try
            {
                // Launches services.msc through the shell. Errors are logged, not raised.
                Process.Start("services.msc");
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server Admin", "Unable to start services management console", "While attempting to start the management console process an exception was thrown.");
            }
        }

        /// <summary>
        /// Invoked when the user wants to start the Loupe repository service
        /// </summary>
        private void ActionToolsServiceStart()
        {
            // Null until DisplayConfiguration runs on the first idle cycle, so a click before then
            // does nothing.
            if (m_ServiceController != null)
            {
                // Button state is not changed here. For a controllable service, the buttons follow
                // the controller's StatusChanging and StatusChanged events.
                m_ServiceController.Start();
            }
        }

        /// <summary>
        /// Invoked when the user wants to stop the Loupe repository service
        /// </summary>
        private void ActionToolsServiceStop()
        {
            if (m_ServiceController != null)
            {
                m_ServiceController.Stop();
            }
        }

        /// <summary>
        /// Initialize the tree view and the display and load the repository configuration
        /// </summary>
        private void DisplayConfiguration()
        {
            // The wait cursor is scoped to the loading work. The using block disposes it even if
            // loading throws.
            using (new WaitCursorManager(this))
            {
                SetDisplayStatus("Loading existing server configuration...");

                //Get the storage node
                StartTreeNode startNode = new StartTreeNode(this);
                // The node is added to the tree and registered first, and only then initialized.
                navigationTreeView.Nodes.Add(startNode);
                navigationTreeView.RegisterNode(startNode);
                startNode.Initialize();

                //get our initial service status
                m_ServiceController = startNode.ServiceController;
                // Events are wired only for a controllable service. Otherwise both buttons are
                // disabled and their hints explain why, and nothing here enables them again.
                if (m_ServiceController.IsControllable)
                {
                    m_ServiceController.StatusChanged += ServiceControllerOnStatusChanged;
                    m_ServiceController.StatusChanging += ServiceControllerOnStatusChanging;
                    // Sets the initial button state from the current status before any event
                    // arrives.
                    DisplayServiceStatus();
                }
                else
                {
                    serviceStartButtonItem.Enabled = false;
                    serviceStopButtonItem.Enabled = false;
                    serviceStartButtonItem.Hint = "Unable to control the service, usually due to UAC";
                    serviceStopButtonItem.Hint = serviceStartButtonItem.Hint;
                }

                // Progress complete
                SetDisplayStatus(string.Empty);
            }

            //Out of the storage node processing, we will now be able to display the consent dialog.
            Log.DisplayStartupConsentDialog();
        }

        /// <summary>
        /// Adjusts the enabled/disabled state of the service start/stop menus from the current service status.  
        /// This also updates the status icon on the primary form
        /// </summary>
        private void DisplayServiceStatus()
        {
            // Nothing changes while no controller has been loaded.
            if (m_ServiceController != null)
            {
                switch (m_ServiceController.Status)
                {
                    // In any pending state both buttons are disabled, so a second command cannot
                    // be issued during a transition.
                    case System.ServiceProcess.ServiceControllerStatus.StartPending:
                    case System.ServiceProcess.ServiceControllerStatus.StopPending:
                    case System.ServiceProcess.ServiceControllerStatus.ContinuePending:
                    case System.ServiceProcess.ServiceControllerStatus.PausePending:
                        serviceStartButtonItem.Enabled = false;
                        serviceStopButtonItem.Enabled = false;
                        break;

                    // Running allows only Stop, while Stopped and Paused allow only Start.
                    case System.ServiceProcess.ServiceControllerStatus.Running:
                        serviceStartButtonItem.Enabled = false;
                        serviceStopButtonItem.Enabled = true;
                        break;
                    case System.ServiceProcess.ServiceControllerStatus.Stopped:
                    case System.ServiceProcess.ServiceControllerStatus.Paused:
                        serviceStartButtonItem.Enabled = true;
                        serviceStopButtonItem.Enabled = false;
                        break;

                    default:
                        // ServiceControllerStatus has no members beyond those listed, so this
                        // throw is reached only for a value outside the enum.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Adjusts the enabled/disabled state of this form based on the licensing status and 
        /// displays the appropriate warning dialogs if necessary
        /// </summary>
        private void DisplayLicensing()
        {
            // Source name used for the log entries written here.
            const string logSystemName = "Loupe.Server Admin";
            using (new WaitCursorManager(this))
            {
                SetDisplayStatus("Verifying licensing...");

                // Assume nothing
                m_LicensingDoubleClickAction = null;

                // Get our license for the current feature
                ApplicationFeatureLicense license;
                // Without a license for Program.FeatureName the application exits. The return
                // skips every UI update below.
                if (!LicensingContext.TryGetValue(Program.FeatureName, out license))
                {
                    Log.Write(LogMessageSeverity.Error, logSystemName, "No License Available", "While initializing the main form, no license was available for this application so the form will exit.");

                    //We can't do anything without a license, so we simply close since we can't launch the form without a license.
                    Application.Exit();
                    return;
                }

                // problem marks a warning, shown in bold red. notification marks the update
                // notice, shown in bold green. A message, when set, replaces the owner caption in
                // the status bar.
                bool problem = false;
                bool notification = false;
                string message = null;

                //Trial
                if (license.IsTrial)
                {
                    //Evaluation...
                    evaulationRibbonPage.Visible = true;

                    //Display counts...
                    if (license.ExpirationDt != null)
                    {
                        // Hours left choose the message: below 0 means expired, below 24 means
                        // today, below 48 means tomorrow. For example, an expiry 30 hours ahead
                        // gives hours of 30, so the text says it expires tomorrow and problem is
                        // set.
                        double hours = (license.ExpirationDt.Value - DateTimeOffset.Now).TotalHours;
                        if (hours < 0)
                        {
                            problem = true;
                            message = "Your evaluation has expired.";
                        }
                        else if (hours < 24)
                        {
                            problem = true;
                            message = "Your evaluation expires today.";
                        }
                        else if (hours < 48)
                        {
                            problem = true;
                            message = "Your evaluation expires tomorrow.";
                        }
                        else
                        {
                            // Reached only at 48 hours or more, so days is at least 2. N0 rounds
                            // the value: 2.6 days shows as 3 Days but still counts as a problem
                            // because 2.6 < 3. A 100 hour expiry is 4.17 days, shown as 4, with no
                            // problem.
                            double days = (license.ExpirationDt.Value - DateTimeOffset.Now).TotalDays;
                            message = string.Format("{0:N0} Days Evaluation Remaining", days);
                            problem = (days < 3);
                        }
                    }
                    else
                    {
                        // A trial with no expiry date shows this fixed text and raises no warning.
                        message = "Time-limited Evaluation Edition";
                    }

                    //Set the double-click action for trial
                    m_LicensingDoubleClickAction = ActionEvalEnterKey;

                    //Set our title since we're using an trial
                    m_WindowTitle = "Time-limited Evaluation - Loupe Server Administrator";
                }
                else
                {
                    //Licensed full-time
                    evaulationRibbonPage.Visible = false;

                    //Check for expiring license
                    if (license.IsExpiring)
                    {
                        // A non-trial license shows a message only when IsExpiring is true and a
                        // date is set. Otherwise message stays null and the owner caption is used
                        // below.
                        if (license.ExpirationDt != null)
                        {
                            double hours = (license.ExpirationDt.Value - DateTimeOffset.Now).TotalHours;
                            if (hours < 0)
                            {
                                problem = true;
                                message = "Your license has expired.";
                                // Near or past expiry, a double-click starts key activation
                                // instead of opening the About box.
                                m_LicensingDoubleClickAction = ActionActivateKey;
                            }
                            else if (hours < 24)
                            {
                                problem = true;
                                message = "Your license expires today.";
                                m_LicensingDoubleClickAction = ActionActivateKey;
                            }
                            else if (hours < 48)
                            {
                                problem = true;
                                message = "Your license expires tomorrow.";
                                m_LicensingDoubleClickAction = ActionActivateKey;
                            }
                            else
                            {
                                // Rounds the same way as the trial branch, but at 48 hours or more
                                // problem stays false here, and a double-click opens About.
                                message = string.Format("{0:N0} Days License Remaining", (license.ExpirationDt.Value - DateTimeOffset.Now).TotalDays);
                                m_LicensingDoubleClickAction = ActionHelpAbout;
                            }
                        }
                    }

                    //Set our standard title since we're fully licensed
                    m_WindowTitle = "Loupe Server Administrator";
                }


                //Check for updates
                if (license.NewerVersionReleased && !problem && license.LatestVersion > Log.SessionSummary.ApplicationVersion)
                {
                    // The update notice replaces any non-problem message, such as "5 Days License
                    // Remaining", and takes over the double-click to run an interactive update
                    // check. Warnings keep priority because the condition requires !problem.
                    notification = true;
                    message = "New Version Available";
                    m_LicensingDoubleClickAction = () => ActionHelpCheckForUpdates(true);
                }

                //Choose a default if we don't have an overriding message.
                if (string.IsNullOrEmpty(message))
                {
                    // With no message, an owner caption shows as "Licensed to" plus the owner, and
                    // a double-click opens About. Without an owner caption the licensing item is
                    // hidden.
                    if (string.IsNullOrEmpty(license.OwnerCaption))
                    {
                        licensingStatusBar.Visibility = BarItemVisibility.Never;
                    }
                    else
                    {
                        //The name to whom the license is registered
                        licensingStatusBar.Visibility = BarItemVisibility.Always;
                        licensingStatusBar.Caption = "Licensed to " + license.OwnerCaption;
                        m_LicensingDoubleClickAction = ActionHelpAbout;
                    }
                }
                else
                {
                    licensingStatusBar.Visibility = BarItemVisibility.Always;
                    licensingStatusBar.Caption = message;
                }

                if (problem)
                {
                    // A new Font is built from the item's current font each time, so the Regular
                    // branch below restores normal weight after a bold state.
                    licensingStatusBar.Appearance.Font = new Font(licensingStatusBar.Appearance.Font, FontStyle.Bold);
                    licensingStatusBar.Appearance.ForeColor = Color.Firebrick;
                }
                else if (notification)
                {
                    licensingStatusBar.Appearance.Font = new Font(licensingStatusBar.Appearance.Font, FontStyle.Bold);
                    // The fixed green color marks the update notice.
                    licensingStatusBar.Appearance.ForeColor = Color.FromArgb(0, 103, 18);
                }
                else
                {
                    licensingStatusBar.Appearance.Font = new Font(licensingStatusBar.Appearance.Font, FontStyle.Regular);
                    // The plain state copies the message item's foreground color.
                    licensingStatusBar.Appearance.ForeColor = statusBarMessage.Appearance.ForeColor;
                    //no problem
                }

                // Applies the title chosen above. SetFormCaption uses the same field when a view
                // supplies text.
                Text = m_WindowTitle;

                SetDisplayStatus(string.Empty);
            }
        }

        /// <summary>
        /// Initialize the theme combo box and set its value to the default skin
        /// </summary>
        private void InitializeThemeCombo()
        {
            // The cast holds because the designer assigns a RepositoryItemComboBox to this item.
            // Items are appended rather than replaced, and the method runs once, from the
            // constructor.
            RepositoryItemComboBox comboBox = (RepositoryItemComboBox)barEditTheme.Edit;

            foreach (SkinContainer skin in SkinManager.Default.Skins)
            {
                comboBox.Items.Add(skin.SkinName);

                // The active skin is matched case-insensitively and selected, so the combo starts
                // on the current theme.
                if (skin.SkinName.Equals(defaultLookAndFeel.LookAndFeel.SkinName, StringComparison.OrdinalIgnoreCase))
                {
                    barEditTheme.EditValue = skin.SkinName;
                }
            }
        }

        /// <summary>
        /// Events an existing status that hasn't been updated recently for time-out.
        /// </summary>
        private void RefreshStatus()
        {
            // Runs on every idle cycle, so this early return keeps idle work small when nothing is
            // shown.
            if (string.IsNullOrEmpty(m_StatusMessage))
                return; //already blank.

            // The message is cleared only when it is over ten seconds old and no unfinished
            // progress remains. Progress of 5 of 10 keeps it, while 10 of 10 or no progress clears
            // it. Because this runs on idle, the clear happens at the next idle cycle after the
            // ten seconds.
            if (m_LastStatusUpdate < DateTime.Now.AddSeconds(-10))
            {
                //it's been more than 10 seconds since the last update - clear the existing display if we're not actively doing anything.
                if (!m_UseProgress || m_ProgressValue >= m_ProgressMaxValue)
                {
                    // Only the message is cleared. DisplayMergedStatus then blanks the caption and
                    // hides the bar because the message is empty.
                    m_StatusMessage = null;
                    DisplayMergedStatus();
                }
            }
        }

        /// <summary>
        /// Sets the specified new view to be the active view, which means it becomes visible and gets its ribbon merged.
        /// </summary>
        /// <param name="newView"></param>
        private void SetActiveView(UserControl newView)
        {
            // Activating the current view again returns early and leaves its ribbon merge
            // untouched.
            if (ReferenceEquals(m_CurrentView, newView))
            {
                return;
            }

            //Set this as the new current view
            newView.Visible = true;
            // The new view is made visible before the previous one is hidden.
            if (m_CurrentView != null)
            {
                m_CurrentView.Visible = false;
            }
            m_CurrentView = newView;

            //If this is a ribbon view, merge the ribbon.
            IUIRibbonView ribbonView = newView as IUIRibbonView;
            // Views without a ribbon, and ribbon views whose current ribbon is null, unmerge any
            // ribbon left by the previous view.
            if ((ribbonView == null) || (ribbonView.CurrentRibbon == null))
            {
                ribbon.UnMergeRibbon();
                return;
            }

            ribbon.MergeRibbon(ribbonView.CurrentRibbon);
            // After merging, the first merged page is selected so the view's commands come to the
            // front. If nothing merged, the selection is left alone.
            if (ribbon.MergedPages.Count > 0)
            {
                ribbon.SelectedPage = ribbon.MergedPages[0];
            }
        }

        /// <summary>
        /// Sets the form caption (general window title area) and the tab caption to match the view provided.
        /// </summary>
        /// <param name="view"></param>
        private void SetFormCaption(IUIView view)
        {
            // A null view or one without text leaves only the base title. Otherwise a view text of
            // "Users" becomes "Users - " followed by m_WindowTitle.
            if ((view == null) || string.IsNullOrEmpty(view.Text))
            {
                Text = m_WindowTitle;
                return;
            }

            Text = view.Text + " - " + m_WindowTitle;
        }

        /// <summary>
        /// Sets the display to the given message or status
        /// </summary>
        /// <param name="message">A message, or null to clear the message</param>
        private void SetDisplayStatus(string message)
        {
            // Writes the caption directly without touching m_StatusMessage or the timestamp.
            // RefreshStatus therefore does not time this text out, and the next DisplayStatus
            // overwrites it.
            statusBarMessage.Caption = message;
        }

        #region UI Control Event Handlers
        private void buyNowButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionEvalBuyNow();
        }

        private void enterLicenseKeyButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionEvalEnterKey();
        }

        private void liveChatButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionEvalLiveChat();
        }

        private void licensingStatusBar_ItemDoubleClick(object sender, ItemClickEventArgs e)
        {
            // Does nothing when DisplayLicensing chose no action.
            if (m_LicensingDoubleClickAction != null)
            {
                m_LicensingDoubleClickAction.Invoke();
            }
        }

        /// <summary>
        /// The handler unsubscribes first, so the startup work runs once even though Idle fires
        /// repeatedly.
        /// </summary>
        private void StartupApplication_Idle(object sender, EventArgs e)
        {
            //We only need to do this the first time things start running.
            Application.Idle -= StartupApplication_Idle;

            //Subscribe to ongoing idle processing.
            Application.Idle += Application_Idle;

            //now load the data
            DisplayConfiguration();
            // Licensing is evaluated again after the configuration load, which also restores the
            // title that OnShown reset.
            DisplayLicensing();

            //And the Getting Started stuff.
            gettingStartedTaskPanel.Initialize();

            //Kick off the auto-updater (if licensing allows) - we do this to avoid a race condition between the app and the updater.
            ActionHelpCheckForUpdates(false);
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            // Each idle cycle gives a stale status message a chance to time out.
            RefreshStatus();
        }

        #endregion

        #region Designer Event Handlers

        private void barEditTheme_EditValueChanged(object sender, EventArgs e)
        {
            // sender is the theme bar item, as wired in InitializeComponent.
            var barEditItem = (BarEditItem)sender;
            var newSkinName = barEditItem.EditValue as string;
            // Empty or whitespace values are ignored, so clearing the combo keeps the current
            // skin.
            if (!string.IsNullOrWhiteSpace(newSkinName))
            {
                ActionSetSkin(newSkinName);
            }
        }

        private void aboutViewButtonItem_ItemClick(object sender, BackstageViewItemEventArgs e)
        {
            ActionHelpAbout();
        }

        private void checkUpdatesViewButtonItem_ItemClick(object sender, BackstageViewItemEventArgs e)
        {
            ActionHelpCheckForUpdates(true);
        }

        private void exitViewButtonItem_ItemClick(object sender, BackstageViewItemEventArgs e)
        {
            ActionFileExit();
        }

        private void servicesButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionToolsServicesManager();
        }

        private void serviceStartButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionToolsServiceStart();
        }

        private void serviceStopButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionToolsServiceStop();
        }

        private void ServiceControllerOnStatusChanging(object sender, EventArgs eventArgs)
        {
            // The service control may report from a worker thread.
            if (InvokeRequired)
            {
                // Posts the same handler to the UI thread and returns, so the buttons are changed
                // only on the UI thread.
                BeginInvoke(new EventHandler(ServiceControllerOnStatusChanging), sender, eventArgs);
                return;
            }

            // Both buttons are disabled while a change is under way. StatusChanged later sets them
            // from the final status.
            serviceStartButtonItem.Enabled = false;
            serviceStopButtonItem.Enabled = false;
        }

        private void ServiceControllerOnStatusChanged(object sender, EventArgs eventArgs)
        {
            if (InvokeRequired)
            {
                // Posts to the UI thread the same way as the StatusChanging handler.
                BeginInvoke(new EventHandler(ServiceControllerOnStatusChanged), sender, eventArgs);
                return;
            }

            // Reads the new status and sets both buttons from it.
            DisplayServiceStatus();
        }
        #endregion

        #endregion //Event Handlers

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The component container is released only during managed disposal. base.Dispose runs
            // in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainWindow));
            SuperToolTip superToolTip1 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem1 = new ToolTipTitleItem();
            ToolTipItem toolTipItem1 = new ToolTipItem();
            ribbon = new RibbonControl();
            mainBackstageView = new BackstageViewControl();
            backstageViewClientControl1 = new BackstageViewClientControl();
            helpBackStage = new Garvatec.Core.Windows.UI.Backstage.Help();
            backstageViewClientControl2 = new BackstageViewClientControl();
            feedbackBackStage = new Garvatec.Core.Windows.UI.Backstage.Feedback();
            helpBackstageViewTab = new BackstageViewTabItem();
            feedbackBackstageTab = new BackstageViewTabItem();
            aboutViewButtonItem = new BackstageViewButtonItem();
            exitViewButtonItem = new BackstageViewButtonItem();
            statusBarMessage = new BarStaticItem();
            licensingStatusBar = new BarStaticItem();
            statusBarProgress = new BarEditItem();
            repositoryItemProgressBar1 = new RepositoryItemProgressBar();
            barEditTheme = new BarEditItem();
            repositoryItemComboBox1 = new RepositoryItemComboBox();
            serviceStartButtonItem = new BarButtonItem();
            serviceStopButtonItem = new BarButtonItem();
            servicesButtonItem = new BarButtonItem();
            buyNowButtonItem = new BarButtonItem();
            liveChatButtonItem = new BarButtonItem();
            enterLicenseKeyButtonItem = new BarButtonItem();
            evaluationRibbonPageCategory = new RibbonPageCategory();
            evaulationRibbonPage = new RibbonPage();
            licensingPageGroup = new RibbonPageGroup();
            supportPageGroup = new RibbonPageGroup();
            serverRibbonPage = new RibbonPage();
            ribbonPageGroup1 = new RibbonPageGroup();
            serviceRibbonPageGroup = new RibbonPageGroup();
            ribbonStatusBar = new RibbonStatusBar();
            garvatecHelpProvider = new HelpProvider();
            navigationTreeView = new UITreeView();
            flatImageList = new ImageList(components);
            treeViewImageList = new ImageList(components);
            mainSplitContainer = new SplitContainerControl();
            defaultLookAndFeel = new DefaultLookAndFeel(components);
            gettingStartedTaskPanel = new GettingStartedTaskPanel();
            checkUpdatesViewButtonItem = new BackstageViewButtonItem();
            ((ISupportInitialize)ribbon).BeginInit();
            mainBackstageView.SuspendLayout();
            backstageViewClientControl1.SuspendLayout();
            backstageViewClientControl2.SuspendLayout();
            ((ISupportInitialize)repositoryItemProgressBar1).BeginInit();
            ((ISupportInitialize)repositoryItemComboBox1).BeginInit();
            ((ISupportInitialize)mainSplitContainer).BeginInit();
            mainSplitContainer.SuspendLayout();
            SuspendLayout();
            // 
            // ribbon
            // 
            ribbon.ApplicationButtonDropDownControl = mainBackstageView;
            ribbon.ExpandCollapseItem.Id = 0;
            ribbon.Items.AddRange(new BarItem[] {
                ribbon.ExpandCollapseItem,
                statusBarMessage,
                licensingStatusBar,
                statusBarProgress,
                barEditTheme,
                serviceStartButtonItem,
                serviceStopButtonItem,
                servicesButtonItem,
                buyNowButtonItem,
                liveChatButtonItem,
                enterLicenseKeyButtonItem});
            ribbon.Location = new Point(0, 0);
            ribbon.MaxItemId = 11;
            ribbon.Name = "ribbon";
            ribbon.PageCategories.AddRange(new RibbonPageCategory[] {
                evaluationRibbonPageCategory});
            ribbon.PageHeaderItemLinks.Add(barEditTheme);
            ribbon.Pages.AddRange(new RibbonPage[] {
                serverRibbonPage});
            ribbon.RepositoryItems.AddRange(new RepositoryItem[] {
                repositoryItemProgressBar1,
                repositoryItemComboBox1});
            ribbon.RibbonStyle = RibbonControlStyle.Office2010;
            ribbon.Size = new Size(900, 145);
            ribbon.StatusBar = ribbonStatusBar;
            ribbon.TransparentEditors = true;
            // 
            // mainBackstageView
            // 
            mainBackstageView.ColorScheme = RibbonControlColorScheme.Default;
            mainBackstageView.Controls.Add(backstageViewClientControl1);
            mainBackstageView.Controls.Add(backstageViewClientControl2);
            mainBackstageView.Items.Add(helpBackstageViewTab);
            mainBackstageView.Items.Add(feedbackBackstageTab);
            mainBackstageView.Items.Add(aboutViewButtonItem);
            mainBackstageView.Items.Add(checkUpdatesViewButtonItem);
            mainBackstageView.Items.Add(exitViewButtonItem);
            mainBackstageView.Location = new Point(155, 245);
            mainBackstageView.Name = "mainBackstageView";
            mainBackstageView.Ribbon = ribbon;
            mainBackstageView.SelectedTab = helpBackstageViewTab;
            mainBackstageView.SelectedTabIndex = 0;
            mainBackstageView.Size = new Size(470, 395);
            mainBackstageView.TabIndex = 2;
            mainBackstageView.Text = "backstageViewControl1";
            // 
            // backstageViewClientControl1
            // 
            backstageViewClientControl1.Controls.Add(helpBackStage);
            backstageViewClientControl1.Location = new Point(169, 2);
            backstageViewClientControl1.Name = "backstageViewClientControl1";
            backstageViewClientControl1.Size = new Size(301, 393);
            backstageViewClientControl1.TabIndex = 0;
            // 
            // helpBackStage
            // 
            helpBackStage.Appearance.BackColor = Color.Transparent;
            helpBackStage.Appearance.Options.UseBackColor = true;
            helpBackStage.Dock = DockStyle.Fill;
            helpBackStage.Location = new Point(0, 0);
            helpBackStage.Name = "helpBackStage";
            helpBackStage.Size = new Size(301, 393);
            helpBackStage.TabIndex = 0;
            // 
            // backstageViewClientControl2
            // 
            backstageViewClientControl2.Controls.Add(feedbackBackStage);
            backstageViewClientControl2.Location = new Point(157, 0);
            backstageViewClientControl2.Name = "backstageViewClientControl2";
            backstageViewClientControl2.Size = new Size(313, 395);
            backstageViewClientControl2.TabIndex = 1;
            // 
            // feedbackBackStage
            // 
            feedbackBackStage.Appearance.BackColor = Color.Transparent;
            feedbackBackStage.Appearance.Options.UseBackColor = true;
            feedbackBackStage.Dock = DockStyle.Fill;
            feedbackBackStage.Location = new Point(0, 0);
            feedbackBackStage.Name = "feedbackBackStage";
            feedbackBackStage.Size = new Size(313, 395);
            feedbackBackStage.TabIndex = 0;
            // 
            // helpBackstageViewTab
            // 
            helpBackstageViewTab.Caption = "Help";
            helpBackstageViewTab.ContentControl = backstageViewClientControl1;
            helpBackstageViewTab.Name = "helpBackstageViewTab";
            helpBackstageViewTab.Selected = true;
            // 
            // feedbackBackstageTab
            // 
            feedbackBackstageTab.Caption = "Customer Feedback";
            feedbackBackstageTab.ContentControl = backstageViewClientControl2;
            feedbackBackstageTab.Name = "feedbackBackstageTab";
            feedbackBackstageTab.Selected = false;
            // 
            // aboutViewButtonItem
            // 
            aboutViewButtonItem.Caption = "About Loupe";
            aboutViewButtonItem.Name = "aboutViewButtonItem";
            aboutViewButtonItem.ItemClick += aboutViewButtonItem_ItemClick;
            // 
            // exitViewButtonItem
            // 
            exitViewButtonItem.Caption = "Exit";
            exitViewButtonItem.Glyph = (Image)resources.GetObject("exitViewButtonItem.Glyph");
            exitViewButtonItem.Name = "exitViewButtonItem";
            exitViewButtonItem.ItemClick += exitViewButtonItem_ItemClick;
            // 
            // statusBarMessage
            // 
            statusBarMessage.AutoSize = BarStaticItemSize.Spring;
            statusBarMessage.Caption = "<Message>";
            statusBarMessage.Id = 1;
            statusBarMessage.Name = "statusBarMessage";
            statusBarMessage.TextAlignment = StringAlignment.Near;
            // 
            // licensingStatusBar
            // 
            licensingStatusBar.Caption = "<Licensing Status>";
            licensingStatusBar.Id = 2;
            licensingStatusBar.Name = "licensingStatusBar";
            licensingStatusBar.TextAlignment = StringAlignment.Center;
            licensingStatusBar.Width = 176;
            licensingStatusBar.ItemDoubleClick += licensingStatusBar_ItemDoubleClick;
            // 
            // statusBarProgress
            // 
            statusBarProgress.Edit = repositoryItemProgressBar1;
            statusBarProgress.Id = 3;
            statusBarProgress.Name = "statusBarProgress";
            statusBarProgress.Width = 100;
            // 
            // repositoryItemProgressBar1
            // 
            repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
            repositoryItemProgressBar1.UseParentBackground = true;
            // 
            // barEditTheme
            // 
            barEditTheme.Caption = "Theme";
            barEditTheme.Edit = repositoryItemComboBox1;
            barEditTheme.Id = 4;
            barEditTheme.Name = "barEditTheme";
            barEditTheme.Width = 150;
            barEditTheme.EditValueChanged += barEditTheme_EditValueChanged;
            // 
            // repositoryItemComboBox1
            // 
            repositoryItemComboBox1.AutoHeight = false;
            repositoryItemComboBox1.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            repositoryItemComboBox1.TextEditStyle = TextEditStyles.DisableTextEditor;
            repositoryItemComboBox1.UseParentBackground = true;
            // 
            // serviceStartButtonItem
            // 
            serviceStartButtonItem.Caption = "Start";
            serviceStartButtonItem.Glyph = (Image)resources.GetObject("serviceStartButtonItem.Glyph");
            serviceStartButtonItem.Id = 5;
            serviceStartButtonItem.Name = "serviceStartButtonItem";
            serviceStartButtonItem.ItemClick += serviceStartButtonItem_ItemClick;
            // 
            // serviceStopButtonItem
            // 
            serviceStopButtonItem.Caption = "Stop";
            serviceStopButtonItem.Glyph = (Image)resources.GetObject("serviceStopButtonItem.Glyph");
            serviceStopButtonItem.Id = 6;
            serviceStopButtonItem.Name = "serviceStopButtonItem";
            serviceStopButtonItem.ItemClick += serviceStopButtonItem_ItemClick;
            // 
            // servicesButtonItem
            // 
            servicesButtonItem.Caption = "Services";
            servicesButtonItem.Glyph = (Image)resources.GetObject("servicesButtonItem.Glyph");
            servicesButtonItem.Id = 7;
            servicesButtonItem.Name = "servicesButtonItem";
            toolTipTitleItem1.Text = "Manage Services";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Start the Windows Services management console";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            servicesButtonItem.SuperTip = superToolTip1;
            servicesButtonItem.ItemClick += servicesButtonItem_ItemClick;
            // 
            // buyNowButtonItem
            // 
            buyNowButtonItem.Caption = "Buy Now";
            buyNowButtonItem.Description = "Go Online to Garvatec Software and purchase licenses";
            buyNowButtonItem.Id = 8;
            buyNowButtonItem.LargeGlyph = Resources.Buy;
            buyNowButtonItem.Name = "buyNowButtonItem";
            buyNowButtonItem.ItemClick += buyNowButtonItem_ItemClick;
            // 
            // liveChatButtonItem
            // 
            liveChatButtonItem.Caption = "Live Chat";
            liveChatButtonItem.Description = "Start a real time live chat with our support staff";
            liveChatButtonItem.Id = 9;
            liveChatButtonItem.LargeGlyph = Resources.Help_32x32;
            liveChatButtonItem.Name = "liveChatButtonItem";
            liveChatButtonItem.ItemClick += liveChatButtonItem_ItemClick;
            // 
            // enterLicenseKeyButtonItem
            // 
            enterLicenseKeyButtonItem.Caption = "Enter Key";
            enterLicenseKeyButtonItem.Id = 10;
            enterLicenseKeyButtonItem.LargeGlyph = Resources.keys_32x32;
            enterLicenseKeyButtonItem.Name = "enterLicenseKeyButtonItem";
            enterLicenseKeyButtonItem.ItemClick += enterLicenseKeyButtonItem_ItemClick;
            // 
            // evaluationRibbonPageCategory
            // 
            evaluationRibbonPageCategory.Color = Color.Green;
            evaluationRibbonPageCategory.Name = "evaluationRibbonPageCategory";
            evaluationRibbonPageCategory.Pages.AddRange(new RibbonPage[] {
                evaulationRibbonPage});
            evaluationRibbonPageCategory.Text = "Evaluation";
            // 
            // evaulationRibbonPage
            // 
            evaulationRibbonPage.Groups.AddRange(new RibbonPageGroup[] {
                licensingPageGroup,
                supportPageGroup});
            evaulationRibbonPage.Name = "evaulationRibbonPage";
            evaulationRibbonPage.Text = "Support and Licensing Options";
            // 
            // licensingPageGroup
            // 
            licensingPageGroup.ItemLinks.Add(buyNowButtonItem);
            licensingPageGroup.ItemLinks.Add(enterLicenseKeyButtonItem);
            licensingPageGroup.Name = "licensingPageGroup";
            licensingPageGroup.Text = "Licensing";
            // 
            // supportPageGroup
            // 
            supportPageGroup.ItemLinks.Add(liveChatButtonItem);
            supportPageGroup.Name = "supportPageGroup";
            supportPageGroup.Text = "Support";
            // 
            // serverRibbonPage
            // 
            serverRibbonPage.Groups.AddRange(new RibbonPageGroup[] {
                ribbonPageGroup1,
                serviceRibbonPageGroup});
            serverRibbonPage.Name = "serverRibbonPage";
            serverRibbonPage.Text = "Server";
            // 
            // ribbonPageGroup1
            // 
            ribbonPageGroup1.Name = "ribbonPageGroup1";
            ribbonPageGroup1.Text = "First Content Group";
            ribbonPageGroup1.Visible = false;
            // 
            // serviceRibbonPageGroup
            // 
            serviceRibbonPageGroup.ItemLinks.Add(servicesButtonItem);
            serviceRibbonPageGroup.ItemLinks.Add(serviceStartButtonItem, true);
            serviceRibbonPageGroup.ItemLinks.Add(serviceStopButtonItem);
            serviceRibbonPageGroup.Name = "serviceRibbonPageGroup";
            serviceRibbonPageGroup.Text = "Team Service";
            // 
            // ribbonStatusBar
            // 
            ribbonStatusBar.ItemLinks.Add(statusBarProgress);
            ribbonStatusBar.ItemLinks.Add(statusBarMessage);
            ribbonStatusBar.ItemLinks.Add(licensingStatusBar, true);
            ribbonStatusBar.Location = new Point(0, 712);
            ribbonStatusBar.Name = "ribbonStatusBar";
            ribbonStatusBar.Ribbon = ribbon;
            ribbonStatusBar.Size = new Size(900, 32);
            // 
            // garvatecHelpProvider
            // 
            garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // navigationTreeView
            // 
            navigationTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            navigationTreeView.Dock = DockStyle.Fill;
            navigationTreeView.HideSelection = false;
            navigationTreeView.HotTracking = true;
            navigationTreeView.ImageIndex = 0;
            navigationTreeView.ImageList = flatImageList;
            navigationTreeView.Location = new Point(0, 0);
            navigationTreeView.Name = "navigationTreeView";
            navigationTreeView.SelectedImageIndex = 0;
            navigationTreeView.Size = new Size(176, 567);
            navigationTreeView.TabIndex = 0;
            navigationTreeView.TrackSelection = true;
            // 
            // flatImageList
            // 
            flatImageList.ImageStream = (ImageListStreamer)resources.GetObject("flatImageList.ImageStream");
            flatImageList.TransparentColor = Color.Magenta;
            flatImageList.Images.SetKeyName(0, "folderclosed");
            flatImageList.Images.SetKeyName(1, "users");
            flatImageList.Images.SetKeyName(2, "storage");
            flatImageList.Images.SetKeyName(3, "server");
            flatImageList.Images.SetKeyName(4, "mailbox");
            flatImageList.Images.SetKeyName(5, "addin");
            flatImageList.Images.SetKeyName(6, "liveSessions");
            flatImageList.Images.SetKeyName(7, "folderopen");
            flatImageList.Images.SetKeyName(8, "subscriptions");
            flatImageList.Images.SetKeyName(9, "repository");
            // 
            // treeViewImageList
            // 
            treeViewImageList.ImageStream = (ImageListStreamer)resources.GetObject("treeViewImageList.ImageStream");
            treeViewImageList.TransparentColor = Color.Magenta;
            treeViewImageList.Images.SetKeyName(0, "storage");
            treeViewImageList.Images.SetKeyName(1, "mailbox");
            treeViewImageList.Images.SetKeyName(2, "server");
            treeViewImageList.Images.SetKeyName(3, "home");
            treeViewImageList.Images.SetKeyName(4, "users");
            treeViewImageList.Images.SetKeyName(5, "addin");
            // 
            // mainSplitContainer
            // 
            mainSplitContainer.Dock = DockStyle.Fill;
            mainSplitContainer.Location = new Point(0, 145);
            mainSplitContainer.Name = "mainSplitContainer";
            mainSplitContainer.Panel1.Controls.Add(navigationTreeView);
            mainSplitContainer.Panel1.Text = "Panel1";
            mainSplitContainer.Panel2.Text = "Panel2";
            mainSplitContainer.Size = new Size(700, 567);
            mainSplitContainer.SplitterPosition = 176;
            mainSplitContainer.TabIndex = 7;
            mainSplitContainer.Text = "splitContainerControl1";
            // 
            // defaultLookAndFeel
            // 
            defaultLookAndFeel.LookAndFeel.SkinName = "Office 2010 Silver";
            // 
            // gettingStartedTaskPanel
            // 
            gettingStartedTaskPanel.Dock = DockStyle.Right;
            gettingStartedTaskPanel.Location = new Point(700, 145);
            gettingStartedTaskPanel.Name = "gettingStartedTaskPanel";
            gettingStartedTaskPanel.Size = new Size(200, 567);
            gettingStartedTaskPanel.TabIndex = 10;
            // 
            // checkUpdatesViewButtonItem
            // 
            checkUpdatesViewButtonItem.Caption = "Check For Updates";
            checkUpdatesViewButtonItem.Name = "checkUpdatesViewButtonItem";
            checkUpdatesViewButtonItem.ItemClick += checkUpdatesViewButtonItem_ItemClick;
            // 
            // MainWindow
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(900, 744);
            Controls.Add(mainBackstageView);
            Controls.Add(mainSplitContainer);
            Controls.Add(gettingStartedTaskPanel);
            Controls.Add(ribbonStatusBar);
            Controls.Add(ribbon);
            garvatecHelpProvider.SetHelpKeyword(this, "ServerAdmin_Introduction.html");
            garvatecHelpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MinimumSize = new Size(860, 600);
            Name = "MainWindow";
            Ribbon = ribbon;
            garvatecHelpProvider.SetShowHelp(this, true);
            StatusBar = ribbonStatusBar;
            Text = "Loupe Server Administration";
            ((ISupportInitialize)ribbon).EndInit();
            mainBackstageView.ResumeLayout(false);
            backstageViewClientControl1.ResumeLayout(false);
            backstageViewClientControl2.ResumeLayout(false);
            ((ISupportInitialize)repositoryItemProgressBar1).EndInit();
            ((ISupportInitialize)repositoryItemComboBox1).EndInit();
            ((ISupportInitialize)mainSplitContainer).EndInit();
            mainSplitContainer.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
