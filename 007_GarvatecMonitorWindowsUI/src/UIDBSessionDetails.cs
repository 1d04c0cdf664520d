/*
 * Shows one session summary as read-only fields, message-count metrics with severity icons, an
 * optional properties grid and two error-analysis tabs. A host calls Initialize with a repository
 * first, which decides read-only mode and whether the analysis tabs exist, then assigns Session.
 * SetDisplaySession subscribes to the session's PropertyChanged and fills the fields through
 * DisplaySession, which also picks the layout through ThreadSafeSwitchView. m_SelectedView holds
 * the view the caller or user asked for, while m_CurrentView holds the layout actually shown,
 * which is None whenever there is no session. The Open and Remove buttons do no work themselves
 * and only raise events for the host.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;

using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    public partial class UIDBSessionDetails : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Placed in lblSessionNotFoundDescription by DisplaySessionNone when Session is non-null
        /// at the time it runs.
        /// </summary>
        private const string SessionNotFoundDescriptionDetailsMissing =
            "The session has probably been removed in the background while you were working with this view or was only partly added to the repository.\r\nIf this persists for the same session you may want to removeit from the repository to clean up the data.";

        /// <summary>
        /// Placed in lblSessionNotFoundDescription by DisplaySessionNone when Session is null.
        /// </summary>
        private const string SessionNotFoundDescriptionNoSession = "Select a session from the list above to view details";

        /// <summary>
        /// Multiplied by the height of lblProductName in SetPreferredHeight; a 13 pixel label gives
        /// (int)(16.53 * 13) = (int)214.89 = 214.
        /// </summary>
        private const double PreferredHeightRatio = 16.53;

        /// <summary>
        /// Indexes into detailsTableLayoutPanel.ColumnStyles; they match the cells where the
        /// designer places firstDetailsPanel, secondDetailsPanel and propertiesGrid.
        /// </summary>
        private const int FirstDetailsColumnIndex = 0;
        private const int SecondDetailsColumnIndex = 1;
        private const int PropertiesColumnIndex = 2;

        /// <summary>
        /// Guards m_Session in the Session accessors and in SetDisplaySession; the setter takes it
        /// and SetDisplaySession takes it again, which works because C# lock is re-entrant on the
        /// same thread.
        /// </summary>
        private readonly object m_Lock = new object();

        /// <summary>
        /// The displayed session; while it is held, this control is subscribed to its
        /// PropertyChanged event.
        /// </summary>
        private ISessionSummary m_Session;
        /// <summary>
        /// Changed only through SetReadOnly so that the Remove button's visibility stays in step.
        /// </summary>
        private bool m_ReadOnly;

        /// <summary>
        /// Last height reported by SetPreferredHeight; it starts at 0, so the first nonzero
        /// computation always raises PreferredHeightChanged.
        /// </summary>
        private int m_PreferredHeight;
        /// <summary>
        /// What View returns: the view last requested, even when no session is loaded and the
        /// layout shows None.
        /// </summary>
        private SessionDetailsView m_SelectedView;
        /// <summary>
        /// The layout actually applied by ThreadSafeSwitchView, used there to skip redundant
        /// relayouts.
        /// </summary>
        private SessionDetailsView m_CurrentView;

        /// <summary>
        /// Matches ThreadSafeSwitchView so it can be passed to BeginInvoke when called off the UI
        /// thread.
        /// </summary>
        private delegate void ThreadSafeSwitchViewInvoker(SessionDetailsView newView);

        /// <summary>
        /// Font setup, initial view, icons, child event hooks, the empty display and theme colors
        /// are done in this order after the designer has built the controls.
        /// </summary>
        public UIDBSessionDetails()
        {
            InitializeComponent();

            // Each label and text box is then given FormTools.OSFont explicitly, so the fields
            // share one font whatever the designer serialized.
            FormTools.ApplyOSFont(this);
            viewTabs.AppearancePage.Header.Font = FormTools.MergeFont(viewTabs.AppearancePage.Header.Font);

            lblAddedDt.Font = FormTools.OSFont;
            lblAllMessages.Font = FormTools.OSFont;
            lblApplication.Font = FormTools.OSFont;
            lblCommandLine.Font = FormTools.OSFont;
            lblComputer.Font = FormTools.OSFont;
            lblCriticalMessages.Font = FormTools.OSFont;
            lblCurrentCulture.Font = FormTools.OSFont;
            lblCurrentUICulture.Font = FormTools.OSFont;
            lblDescription.Font = FormTools.OSFont;
            lblDuration.Font = FormTools.OSFont;
            lblEndTime.Font = FormTools.OSFont;
            lblErrorMessages.Font = FormTools.OSFont;
            lblMemory.Font = FormTools.OSFont;
            lblOSCulture.Font = FormTools.OSFont;
            lblOSVersion.Font = FormTools.OSFont;
            lblProcessorArchitecture.Font = FormTools.OSFont;
            lblProcessors.Font = FormTools.OSFont;
            lblProductName.Font = FormTools.OSFont;
            lblRuntimeArchitecture.Font = FormTools.OSFont;
            lblRuntimeVersion.Font = FormTools.OSFont;
            lblScreenSize.Font = FormTools.OSFont;
            lblStatus.Font = FormTools.OSFont;
            lblStartTime.Font = FormTools.OSFont;
            lblTerminalServer.Font = FormTools.OSFont;
            lblTimeZone.Font = FormTools.OSFont;
            lblUserInteractive.Font = FormTools.OSFont;
            lblUserName.Font = FormTools.OSFont;
            lblVersion.Font = FormTools.OSFont;
            lblWarningMessages.Font = FormTools.OSFont;
            lblSessionNotFoundDescription.Font = FormTools.OSFont;
            txtAddedDt.Font = FormTools.OSFont;
            txtAllMessages.Font = FormTools.OSFont;
            txtApplication.Font = FormTools.OSFont;
            txtCommandLine.Font = FormTools.OSFont;
            txtComputer.Font = FormTools.OSFont;
            txtCriticalMessages.Font = FormTools.OSFont;
            txtCurrentCulture.Font = FormTools.OSFont;
            txtCurrentUICulture.Font = FormTools.OSFont;
            txtDescription.Font = FormTools.OSFont;
            txtDuration.Font = FormTools.OSFont;
            txtEndTime.Font = FormTools.OSFont;
            txtErrorMessages.Font = FormTools.OSFont;
            txtMemory.Font = FormTools.OSFont;
            txtOSCulture.Font = FormTools.OSFont;
            txtOSVersion.Font = FormTools.OSFont;
            txtProcessorArchitecture.Font = FormTools.OSFont;
            txtProcessors.Font = FormTools.OSFont;
            txtProductName.Font = FormTools.OSFont;
            txtRuntimeArchitecture.Font = FormTools.OSFont;
            txtRuntimeVersion.Font = FormTools.OSFont;
            txtScreenSize.Font = FormTools.OSFont;
            txtStatus.Font = FormTools.OSFont;
            txtStartTime.Font = FormTools.OSFont;
            txtTerminalServer.Font = FormTools.OSFont;
            txtTimeZone.Font = FormTools.OSFont;
            txtUserInteractive.Font = FormTools.OSFont;
            txtUserName.Font = FormTools.OSFont;
            txtVersion.Font = FormTools.OSFont;
            txtWarningMessages.Font = FormTools.OSFont;

            // Seeding m_CurrentView with Details and m_SelectedView with None makes the next
            // assignment pass SetDisplayView's equality check; since m_Session is still null,
            // ThreadSafeSwitchView computes None, which differs from Details and so applies the
            // no-session layout.
            m_CurrentView = SessionDetailsView.Details;
            m_SelectedView = SessionDetailsView.None;
            View = SessionDetailsView.Details;
            // The status icon reuses the critical image; DisplaySession shows it only for crashed
            // sessions.
            statusIcon.Image = smallIconImages.Images["critical"];
            criticalIcon.Image = smallIconImages.Images["critical"];
            errorIcon.Image = smallIconImages.Images["error"];
            warningIcon.Image = smallIconImages.Images["warning"];

            // Keeps each analysis tab's caption equal to its view's Text.
            errorsByClassAnalysisView.TextChanged += errorsByClassAnalysisView_TextChanged;
            errorsByCategoryAnalysisView.TextChanged += errorsByCategoryAnalysisView_TextChanged;

            // Clears the placeholder texts from the designer and disables Open before any session
            // is set.
            DisplaySessionNone();

            SetColorsFromTheme();

            // This is a static event, so the subscription is removed in ReleaseManagedResources;
            // otherwise the shared look-and-feel would keep calling into a disposed control.
            DevExpress.LookAndFeel.UserLookAndFeel.Default.StyleChanged += Default_StyleChanged;
        }

        /// <summary>
        /// Without a repository the control becomes read-only. With one, it only takes the
        /// repository's flag when not already read-only, so once ReadOnly is true, Initialize never
        /// clears it.
        /// </summary>
        public void Initialize(IAnalystRepository repository = null)
        {
            if (repository == null)
            {
                //by default we need to make sure we're readonly if we aren't pointed to one.
                ReadOnly = true;
            }
            else if (ReadOnly == false)
            {
                ReadOnly = repository.IsReadOnly;
            }

            // Analysis tabs are shown only for a Repository whose PathType is FileSystem; every
            // other repository, including null or another IAnalystRepository type, hides them.
            Repository dbRepository = repository as Repository;
            if (dbRepository != null && dbRepository.PathType == PathType.FileSystem)
            {
                //it's a local repository so we're able to do analsysis
                errorsByCategoryTabPage.PageVisible = true;
                errorsByClassTabPage.PageVisible = true;
                errorsByCategoryAnalysisView.Initialize(dbRepository);
                errorsByClassAnalysisView.Initialize(dbRepository);
            }
            else
            {
                //no analysis
                errorsByCategoryTabPage.PageVisible = false;
                errorsByClassTabPage.PageVisible = false;
            }

            // If no session is held this returns at once through the reference check; otherwise it
            // detaches the current session and shows the empty state.
            SetDisplaySession(null);
        }

        public bool ReadOnly
        {
            get { return m_ReadOnly; }
            // Routed through SetReadOnly so that setting the value also shows or hides the Remove
            // button.
            set { SetReadOnly(value); }
        }

        /// <summary> The session we're currently displaying </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ISessionSummary Session
        {
            get
            {
                lock (m_Lock)
                {
                    return m_Session;
                }
            }
            // Goes through SetDisplaySession, so assigning the same instance again does not
            // refresh the display.
            set
            {
                lock (m_Lock)
                {
                    SetDisplaySession(value);
                }
            }
        }

        /// <summary>
        /// The getter returns the requested view, which can differ from what is on screen while no
        /// session is loaded.
        /// </summary>
        [DefaultValue(SessionDetailsView.Details)]
        public SessionDetailsView View
        {
            get { return m_SelectedView; }
            set { SetDisplayView(value); }
        }

        /// <summary>
        /// Raised by the Open button and also when either analysis view raises its own SessionOpen.
        /// </summary>
        public event EventHandler SessionOpen;

        /// <summary>
        /// Raised only by the Remove button, which is hidden in read-only mode and disabled for
        /// running sessions.
        /// </summary>
        public event EventHandler SessionRemove;

        /// <summary>
        /// Raised when SetPreferredHeight computes a height different from the last one.
        /// </summary>
        public event EventHandler PreferredHeightChanged;

        /// <summary>
        /// Raised by SetDisplayView after a requested view change has been recorded.
        /// </summary>
        public event EventHandler ViewChanged;

        protected void OnPreferredHeightChange()
        {
            if (PreferredHeightChanged != null)
                PreferredHeightChanged(this, new EventArgs());
        }

        protected virtual void OnSessionOpen()
        {
            if (SessionOpen != null)
                SessionOpen(this, new EventArgs());
        }

        protected virtual void OnSessionRemove()
        {
            //we just bubble up any remove request
            if (SessionRemove != null)
                SessionRemove(this, new EventArgs());
        }

        protected virtual void OnViewChanged()
        {
            //just bubble up changes until someone complains
            if (ViewChanged != null)
                ViewChanged(this, new EventArgs());
        }

        /// <summary>
        /// Scaling changes label heights, so the preferred height is recomputed after the base
        /// scaling has run.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            SetPreferredHeight();
        }

        /// <summary>
        /// Called from Dispose only on the disposing path; it detaches from the session and from
        /// the static style event.
        /// </summary>
        private void ReleaseManagedResources()
        {
            //clear our event subscription if we have one
            if (m_Session != null)
            {
                m_Session.PropertyChanged -= Session_PropertyChanged;
                m_Session = null;
            }

            DevExpress.LookAndFeel.UserLookAndFeel.Default.StyleChanged -= Default_StyleChanged;
        }

        /// <summary>
        /// Reads the tab pane's center color from the tab skin and the Control color from the
        /// common skin, then hands both to SetTextBoxBackColor. Skipped in design mode.
        /// </summary>
        private void SetColorsFromTheme()
        {
            if (DesignMode)
                return;

            Skin skin = TabSkins.GetSkin(this.LookAndFeel);
            SkinElement tabElement = skin[TabSkins.SkinTabPane];

            //tab background color should be the same as our background color
            skin = CommonSkins.GetSkin(this.LookAndFeel);
            Color windowColor = skin.Colors.GetColor(CommonColors.Control);

            SetTextBoxBackColor(tabElement.Color.GetSolidImageCenterColor(), windowColor);
        }

        /// <summary>
        /// Detail fields sit on the tab pages and take the tab color; the status and message-count
        /// boxes in metricsPanel sit outside the tabs and take the window color.
        /// </summary>
        private void SetTextBoxBackColor(Color tabColor, Color windowColor)
        {
            //for some reason when the designer renders us, it gets an exception here. Ignore it.
            try
            {
                txtAddedDt.BackColor = tabColor;
                txtAllMessages.BackColor = windowColor;
                txtApplication.BackColor = tabColor;
                txtCommandLine.BackColor = tabColor;
                txtComputer.BackColor = tabColor;
                txtCriticalMessages.BackColor = windowColor;
                txtCurrentCulture.BackColor = tabColor;
                txtCurrentUICulture.BackColor = tabColor;
                txtDescription.BackColor = tabColor;
                txtDuration.BackColor = tabColor;
                txtEndTime.BackColor = tabColor;
                txtErrorMessages.BackColor = windowColor;
                txtMemory.BackColor = tabColor;
                txtOSCulture.BackColor = tabColor;
                txtOSVersion.BackColor = tabColor;
                txtProcessorArchitecture.BackColor = tabColor;
                txtProcessors.BackColor = tabColor;
                txtProductName.BackColor = tabColor;
                txtRuntimeArchitecture.BackColor = tabColor;
                txtRuntimeVersion.BackColor = tabColor;
                txtScreenSize.BackColor = tabColor;
                txtStatus.BackColor = windowColor;
                txtStartTime.BackColor = tabColor;
                txtTerminalServer.BackColor = tabColor;
                txtTimeZone.BackColor = tabColor;
                txtUserInteractive.BackColor = tabColor;
                txtUserName.BackColor = tabColor;
                txtVersion.BackColor = tabColor;
                txtWarningMessages.BackColor = windowColor;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Swaps the displayed session under the lock, detaching the old PropertyChanged handler
        /// before attaching to the new session so that updates from the old one stop reaching this
        /// control.
        /// </summary>
        private void SetDisplaySession(ISessionSummary session)
        {
            lock (m_Lock)
            {
                //is there a change?
                if (ReferenceEquals(m_Session, session))
                    return; //nothing to do, it's already the same we're displaying.

                //remove any existing event binding
                if (m_Session != null)
                {
                    m_Session.PropertyChanged -= Session_PropertyChanged;
                }
                m_Session = session;
                if (m_Session == null)
                {
                    // With m_Session now null, ThreadSafeSwitchView maps any selected view to
                    // None, which hides the detail panels and disables the analysis tabs while
                    // keeping m_SelectedView for the next session.
                    ThreadSafeSwitchView(m_SelectedView);
                    DisplaySessionNone();
                }
                else
                {
                    m_Session.PropertyChanged += Session_PropertyChanged;

                    DisplaySession(m_Session);
                }

                // The analysis views always receive an id; Guid.Empty stands for no session.
                Guid sessionId = (m_Session != null) ? m_Session.Id : Guid.Empty;
                errorsByCategoryAnalysisView.SessionId = sessionId;
                errorsByClassAnalysisView.SessionId = sessionId;
            }
        }

        /// <summary>
        /// Blanks the metrics, hides all severity icons, disables Open and picks the message for
        /// the empty panel.
        /// </summary>
        private void DisplaySessionNone()
        {
            //Are we displaying or actively trying to display a session?
            bool isSessionNull = this.Session == null;

            txtStatus.Text = string.Empty;
            txtCriticalMessages.Text = string.Empty;
            txtErrorMessages.Text = string.Empty;
            txtWarningMessages.Text = string.Empty;
            txtAllMessages.Text = string.Empty;

            btnOpen.Enabled = false;
            // Remove stays enabled only when a session object is present; with none there is
            // nothing to remove.
            btnRemove.Enabled = !isSessionNull;

            statusIcon.Visible = false;
            criticalIcon.Visible = false;
            errorIcon.Visible = false;
            warningIcon.Visible = false;

            lblSessionNotFound.Visible = !isSessionNull;
            lblSessionNotFoundDescription.Text = isSessionNull ? SessionNotFoundDescriptionNoSession : SessionNotFoundDescriptionDetailsMissing;

            // Also shows the "No Session Data Available" label in the metrics panel.
            SetDataAvailable(false);
        }

        private void SetReadOnly(bool value)
        {
            m_ReadOnly = value;

            // Uses Visible rather than Enabled, so DisplaySession's Enabled changes for running
            // sessions do not reveal the button in read-only mode.
            btnRemove.Visible = (m_ReadOnly == false);
        }

        /// <summary>
        /// Open is enabled exactly when data is available, and the no-data label shows in the
        /// opposite case.
        /// </summary>
        private void SetDataAvailable(bool value)
        {
            btnOpen.Enabled = value;

            lblNoSessionData.Visible = !value;
        }

        /// <summary>
        /// Applies the layout first and records the selection after; a tab click enters here
        /// through viewTabs_SelectedPageChanged, and the equality check ends the round trip once
        /// m_SelectedView matches.
        /// </summary>
        private void SetDisplayView(SessionDetailsView newView)
        {
            if (m_SelectedView == newView)
                return; //no change!

            ThreadSafeSwitchView(newView);

            m_SelectedView = newView;

            OnViewChanged();
        }

        /// <summary>
        /// Off the UI thread the call is queued with BeginInvoke and returns at once, so callers
        /// such as SetDisplayView go on before the layout has changed.
        /// </summary>
        private void ThreadSafeSwitchView(SessionDetailsView newView)
        {
            //we may need to run this on the main thread instead of directly.
            if (InvokeRequired)
            {
                ThreadSafeSwitchViewInvoker method = ThreadSafeSwitchView;
                this.BeginInvoke(method, new object[] { newView });
            }
            else
            {
                // Without a session every request collapses to None; for example, asking for
                // AnalysisByClass with m_Session null lays out None and selects the details tab.
                SessionDetailsView effectiveView = (m_Session == null) ? SessionDetailsView.None : newView;
                if (m_CurrentView == effectiveView)
                    return; //no change from display. Bail early.

                // Layout is suspended while row heights and panel visibility change together and
                // resumed with a forced layout at the end.
                detailsTableLayoutPanel.SuspendLayout();

                switch (effectiveView)
                {
                    case SessionDetailsView.None:
                        noSessionDetailsPanel.Visible = true;
                        // Row heights are percent styles, so 100 and 0 give the whole height to
                        // one row and collapse the other.
                        detailsTableLayoutPanel.RowStyles[1].Height = 100; //properties take the entire height of the control
                        propertiesGrid.Visible = false; //never on none
                        firstDetailsPanel.Visible = false;
                        secondDetailsPanel.Visible = false;
                        detailsTableLayoutPanel.RowStyles[0].Height = 0; //first, details, hide the properties grid.

                        viewTabs.SelectedTabPage = sessionDetailsTabPage;
                        // Analysis tabs are disabled only when Initialize made them visible;
                        // DisplaySession re-enables them the same way.
                        if (errorsByCategoryTabPage.PageVisible)
                            errorsByCategoryTabPage.Enabled = false;
                        if (errorsByClassTabPage.PageVisible)
                            errorsByClassTabPage.Enabled = false;

                        UseWaitCursor = false;
                        break;

                    case SessionDetailsView.Details:
                        detailsTableLayoutPanel.RowStyles[0].Height = 100; //the details row holds properties and details

                        // The grid is shown only if it already holds properties; DisplaySession
                        // sets or clears them and also sets the visibility itself.
                        if (((propertiesGrid.Properties != null) && (propertiesGrid.Properties.Count > 0)))
                            propertiesGrid.Visible = true;

                        firstDetailsPanel.Visible = true;
                        secondDetailsPanel.Visible = true;
                        noSessionDetailsPanel.Visible = false;
                        detailsTableLayoutPanel.RowStyles[1].Height = 0; //no session not visible

                        viewTabs.SelectedTabPage = sessionDetailsTabPage;
                        break;

                    // The analysis cases change only the selected tab and leave the row layout
                    // from the previous Details or None layout.
                    case SessionDetailsView.AnalysisByClass:
                        viewTabs.SelectedTabPage = errorsByClassTabPage;
                        break;

                    case SessionDetailsView.AnalysisByCategory:
                        viewTabs.SelectedTabPage = errorsByCategoryTabPage;
                        break;

                    // LiveView changes nothing here but is still recorded as the current view.
                    case SessionDetailsView.LiveView:
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("newView");
                }

                detailsTableLayoutPanel.ResumeLayout(true);

                // Recorded last, so a repeated request for the same effective view returns early
                // above.
                m_CurrentView = effectiveView; //by the end we've updated the current view
            }
        }

        private void SetPreferredHeight()
        {
            // The ratio scales with the label's font height, so a larger system font yields a
            // larger preferred height for the host.
            int preferredHeight = (int)(PreferredHeightRatio * lblProductName.Height);
            if (preferredHeight != m_PreferredHeight)
            {
                m_PreferredHeight = preferredHeight;
                OnPreferredHeightChange();
            }
        }

        /// <summary>
        /// Fills every field from the session summary. ThreadSafeSwitchView runs both at the start
        /// and after the metrics, and the properties column is sized last.
        /// </summary>
        private void DisplaySession(ISessionSummary session)
        {
            ThreadSafeSwitchView(m_SelectedView);

            // Open is allowed when the session has data or is still incomplete; for example,
            // HasData false and IsComplete true disables Open and shows the no-data label.
            SetDataAvailable(session.HasData || session.IsComplete == false);
            txtAddedDt.Text = session.DisplayAddedDateTime.FormatDateDisplayFull();
            txtAddedDt.ToolTip = session.DisplayAddedDateTime.ToLocalTime().FormatDateDisplay() + " local time";
            txtAllMessages.Text = session.MessageCount.ToString("N0", CultureInfo.CurrentCulture);
            txtApplication.Text = session.Application;
            txtApplication.ToolTip = txtApplication.Text;
            // The domain is appended with a dot only when it is non-empty; otherwise the bare host
            // name is shown.
            txtComputer.Text = (string.IsNullOrEmpty(session.DnsDomainName) ? session.HostName : session.HostName + "." +
                                                                                                 session.DnsDomainName);
            txtComputer.ToolTip = txtComputer.Text;
            txtCriticalMessages.Text = session.CriticalCount.ToString("N0", CultureInfo.CurrentCulture);
            txtDescription.Text = session.ApplicationDescription;
            txtDescription.ToolTip = txtDescription.Text;
            txtDuration.Text = session.Duration.ToString();
            txtEndTime.Text = session.DisplayEndDateTime.FormatDateDisplayFull();
            txtEndTime.ToolTip = session.DisplayEndDateTime.ToLocalTime().FormatDateDisplay() + " local time";
            txtErrorMessages.Text = session.ErrorCount.ToString("N0", CultureInfo.CurrentCulture);
            txtProductName.Text = session.Product;
            txtProductName.ToolTip = txtProductName.Text;
            txtStatus.Text = session.Status.ToString();
            txtStartTime.Text = session.DisplayStartDateTime.FormatDateDisplayFull();
            txtStartTime.ToolTip = session.DisplayStartDateTime.ToLocalTime().FormatDateDisplay() + " local time";
            txtTimeZone.Text = session.TimeZoneCaption;
            txtUserName.Text = session.FullyQualifiedUserName;
            txtUserName.ToolTip = txtUserName.Text;
            txtVersion.Text = session.ApplicationVersion.ToString();
            txtWarningMessages.Text = session.WarningCount.ToString("N0", CultureInfo.CurrentCulture);

            //pick the highest severity and make that the session icon.
            LogMessageSeverity severity = LogMessageSeverity.Verbose;

            if (session.CriticalCount > 0)
            {
                severity = LogMessageSeverity.Critical;
                criticalIcon.Visible = true;
            }
            else
            {
                criticalIcon.Visible = false;
            }

            if (session.ErrorCount > 0)
            {
                severity = (severity > LogMessageSeverity.Error) ? LogMessageSeverity.Error : severity;
                errorIcon.Visible = true;
            }
            else
            {
                errorIcon.Visible = false;
            }

            if (session.WarningCount > 0)
            {
                severity = (severity > LogMessageSeverity.Warning) ? LogMessageSeverity.Warning : severity;
                warningIcon.Visible = true;
            }
            else
            {
                warningIcon.Visible = false;
            }

            if (session.Status == SessionStatus.Crashed)
                statusIcon.Visible = true;
            else
                statusIcon.Visible = false;

            // Indexes 0, 1 and 2 match the critical, error and warning keys of smallIconImages. A
            // session with no critical, error or warning messages stays at Verbose and gets -1, so
            // the tabs show no image.
            if (severity <= LogMessageSeverity.Warning)
            {
                int imageIndex = 0;
                switch (severity)
                {
                    case LogMessageSeverity.Critical:
                        imageIndex = 0;
                        break;

                    case LogMessageSeverity.Error:
                        imageIndex = 1;
                        break;

                    case LogMessageSeverity.Warning:
                        imageIndex = 2;
                        break;
                }
                errorsByCategoryTabPage.ImageIndex = imageIndex;
                errorsByClassTabPage.ImageIndex = imageIndex;
            }
            else
            {
                errorsByCategoryTabPage.ImageIndex = -1;
                errorsByClassTabPage.ImageIndex = -1;
            }

            //this is certainly not the prettiest icon but likely enough...if it's running, you cannot remove it.
            btnRemove.Enabled = (session.Status != SessionStatus.Running);

            // Re-applies the selected view now that a session exists, then re-enables the analysis
            // tabs that the None layout disabled.
            ThreadSafeSwitchView(m_SelectedView); //reset the tab layout
            if (errorsByCategoryTabPage.PageVisible)
                errorsByCategoryTabPage.Enabled = true;
            if (errorsByClassTabPage.PageVisible)
                errorsByClassTabPage.Enabled = true;

            txtCommandLine.Text = session.CommandLine;
            txtCommandLine.ToolTip = txtCommandLine.Text;
            txtCurrentCulture.Text = session.CurrentCultureName;
            txtCurrentUICulture.Text = session.CurrentUICultureName;
            // Formatted with the current culture, so 2048 displays as "2,048 MB" under en-US.
            txtMemory.Text = string.Format(CultureInfo.CurrentCulture, "{0:N0} MB", session.MemoryMB);
            txtOSVersion.Text = session.OSFullNameWithServicePack;
            txtOSVersion.ToolTip = txtOSVersion.Text;
            txtOSCulture.Text = session.OSCultureName;
            txtProcessorArchitecture.Text = UISessionDetails.FormatProcessorArchitecture(session.OSArchitecture);
            txtProcessors.Text = string.Format(CultureInfo.CurrentCulture, "{0} cores", session.ProcessorCores);
            txtRuntimeVersion.Text = session.RuntimeVersion.ToString();
            txtRuntimeArchitecture.Text = UISessionDetails.FormatProcessorArchitecture(session.RuntimeArchitecture);
            // For a width of 1920, a height of 1080 and a depth of 32 this gives "1,920 x 1,080 x
            // 32bits" under en-US.
            txtScreenSize.Text = string.Format(CultureInfo.CurrentCulture, "{0:N0} x {1:N0} x {2:N0}bits",
                                               session.ScreenWidth, session.ScreenHeight, session.ColorDepth);
            txtTerminalServer.Text = session.TerminalServer ? bool.TrueString : bool.FalseString;
            txtUserInteractive.Text = session.UserInteractive ? bool.TrueString : bool.FalseString;

            // The properties column gets the same percent width as the first details column when
            // there are properties, and width 0 when there are none, so the two detail panels
            // share the space.
            if (session.Properties.Count > 0)
            {
                //We have user-defined properties in the session, so show them in the grid
                propertiesGrid.Properties = session.Properties;
                detailsTableLayoutPanel.ColumnStyles[PropertiesColumnIndex].Width = detailsTableLayoutPanel.ColumnStyles[FirstDetailsColumnIndex].Width; //same width as the first details column

                propertiesGrid.Visible = true;
            }
            else
            {
                detailsTableLayoutPanel.ColumnStyles[PropertiesColumnIndex].Width = 0;
                propertiesGrid.Properties = null;
                propertiesGrid.Visible = false;
            }
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            OnSessionOpen();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            OnSessionRemove();
        }

        /// <summary>
        /// Either analysis view's open request is passed on as this control's SessionOpen.
        /// </summary>
        private void sessionAnalysisView_SessionOpen(object sender, EventArgs e)
        {
            //bubble up as if we opened it
            OnSessionOpen();
        }

        private void errorsByCategoryAnalysisView_TextChanged(object sender, EventArgs e)
        {
            //push the view text out
            errorsByCategoryTabPage.Text = errorsByCategoryAnalysisView.Text;
        }

        private void errorsByClassAnalysisView_TextChanged(object sender, EventArgs e)
        {
            //push the view text out
            errorsByClassTabPage.Text = errorsByClassAnalysisView.Text;
        }

        /// <summary>
        /// Uses a blocking Invoke, so the thread raising PropertyChanged waits until the display is
        /// refreshed on the UI thread.
        /// </summary>
        private void Session_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                PropertyChangedEventHandler method = Session_PropertyChanged;
                Invoke(method, new object[] { sender, e });
                return;
            }

            try
            {
                DisplaySession((ISessionSummary)sender);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins.Live Sessions View", "Unable to update the live session details display", "Exception: {0}\r\n{1}", ex.GetType(), ex.Message);
            }
        }

        private void Default_StyleChanged(object sender, EventArgs e)
        {
            // Recomputes the text box back colors whenever the global skin changes.
            SetColorsFromTheme();
        }

        private void viewTabs_BackColorChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Maps the chosen tab page to a view; a page that matches none of the three becomes None.
        /// </summary>
        private void viewTabs_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            //This is to prevent events at design-time...otherwise we get all sorts of infinite loops
            if (DesignMode) return;

            SessionDetailsView newView = SessionDetailsView.None;

            if (ReferenceEquals(e.Page, errorsByClassTabPage))
                newView = SessionDetailsView.AnalysisByClass;
            else if (ReferenceEquals(e.Page, errorsByCategoryTabPage))
                newView = SessionDetailsView.AnalysisByCategory;
            else if (ReferenceEquals(e.Page, sessionDetailsTabPage))
                newView = SessionDetailsView.Details;

            SetDisplayView(newView);
        }

        /// <summary>
        /// Disposes the designer components, then unhooks the session and the static style event,
        /// but only on the disposing path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                ReleaseManagedResources(); //this should not execute if we're being called from the finalizer!
            }
            base.Dispose(disposing);
        }
    }
}
