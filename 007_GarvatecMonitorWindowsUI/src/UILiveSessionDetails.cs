/*
 * A user control that shows one live session, picked by id from a LiveSessionCollection, on two
 * tabs: a details tab with header fields, message counts and custom properties, and a live log tab
 * that hosts a cached LiveLogViewer for each session. LiveSessionsList has to be set before a
 * non-empty SessionId, because SetDisplaySession throws when it gets a real id and no list;
 * setting the list also resets the display to no session. Setting SessionId goes through
 * SetDisplaySession to either DisplaySession or DisplaySessionNone. DisplaySession runs again on
 * every PropertyChanged of the shown session, moved onto the UI thread first. The View property
 * and the tab strip both go through SetDisplayView and SwitchView, which keep the details layout
 * hidden while no session id is set, and m_Lock guards the session id and the viewer cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Windows.UI;
using DevExpress.XtraEditors;
using Garvatec.Server.Client;
using Janus.Windows.Common;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A User Interface (UI) element for displaying the details of a session summary.
    /// </summary>
    public partial class UILiveSessionDetails : XtraUserControl
    {
        /// <summary>
        /// These are the two texts for lblSessionNotFoundDescription. DisplaySessionNone uses the
        /// first when an id is set but its session can't be found, and the second when the id is
        /// Guid.Empty.
        /// </summary>
        private const string SessionNotFoundDescriptionDetailsMissing = "The session is no longer available on the server.";
        private const string SessionNotFoundDescriptionNoSession = "Select a session from the list above to view details";

        /// <summary>
        /// SetPreferredHeight multiplies this by lblProductName's height. With the designer's 13
        /// pixel label, that is (int)(16.53 * 13) = (int)214.89 = 214 pixels.
        /// </summary>
        private const double PreferredHeightRatio = 16.53; // Ratio of the label height to the approximate height of the control.
        private const int FirstDetailsColumnIndex = 0;
        private const int SecondDetailsColumnIndex = 0;
        /// <summary>
        /// This is the index of the properties grid's column in detailsTableLayoutPanel.
        /// DisplaySession sets this column either to the first column's width or to zero.
        /// </summary>
        private const int PropertiesColumnIndex = 2;

        /// <summary>
        /// This lock guards m_SessionId and m_Viewers. The SessionId setter and SetDisplaySession
        /// both take it, which works because a Monitor lock can be re-entered by the thread that
        /// already holds it.
        /// </summary>
        private readonly object m_Lock = new object();
        /// <summary>
        /// This caches live log viewers by session id, so going back to a session reuses its viewer
        /// instead of building a new one. SetDisplayLiveView adds entries, and drops one only after
        /// its session is gone from the list.
        /// </summary>
        private readonly Dictionary<Guid, LiveLogViewer> m_Viewers = new Dictionary<Guid, LiveLogViewer>();

        /// <summary>
        /// This stays Guid.Empty until a session is chosen. SwitchView and DisplaySessionNone both
        /// treat Guid.Empty as "no session".
        /// </summary>
        private Guid m_SessionId;
        private int m_PreferredHeight; // A calculated preferred height.

        /// <summary>
        /// m_SelectedView is the view requested through View or the tabs. m_CurrentView is the view
        /// SwitchView last laid out, which is None instead of the request whenever no session id is
        /// set.
        /// </summary>
        private SessionDetailsView m_SelectedView;
        private SessionDetailsView m_CurrentView;
        private LiveSessionCollection m_LiveSessionsList;
        /// <summary>
        /// This is the session whose PropertyChanged this control is subscribed to. It is null when
        /// nothing is shown or the requested id wasn't found.
        /// </summary>
        private LiveSession m_LiveSession;
        #region Construction and Destruction

        /// <summary>
        /// Creates a new instance of the UILiveSessionDetails UI element.
        /// </summary>
        public UILiveSessionDetails()
            : base()
        {
            InitializeComponent();

            // Update font for the OS
            FormTools.ApplyOSFont(this);

            //Clone the Off-spec fonts from the tabs so we can handle what the OS is doing...
            viewTabs.TabsStateStyles.FormatStyle.Font = FormTools.MergeFont(viewTabs.TabsStateStyles.FormatStyle.Font);

            // Each label and text box is given FormTools.OSFont one by one, after ApplyOSFont has
            // already run on the whole control.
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
            lblStartTime.Font = FormTools.OSFont;
            lblStatus.Font = FormTools.OSFont;
            lblTerminalServer.Font = FormTools.OSFont;
            lblTimeZone.Font = FormTools.OSFont;
            lblUserInteractive.Font = FormTools.OSFont;
            lblUserName.Font = FormTools.OSFont;
            lblVersion.Font = FormTools.OSFont;
            lblWarningMessages.Font = FormTools.OSFont;
            lblSessionNotFoundDescription.Font = FormTools.OSFont;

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
            txtStartTime.Font = FormTools.OSFont;
            txtStatus.Font = FormTools.OSFont;
            txtTerminalServer.Font = FormTools.OSFont;
            txtTimeZone.Font = FormTools.OSFont;
            txtUserInteractive.Font = FormTools.OSFont;
            txtUserName.Font = FormTools.OSFont;
            txtVersion.Font = FormTools.OSFont;
            txtWarningMessages.Font = FormTools.OSFont;

            // Starting with m_SelectedView as None and m_CurrentView as Details makes the View
            // assignment do real work. SetDisplayView sees None != Details and stores Details.
            // SwitchView then finds SessionId still Guid.Empty, lays out the None view, and
            // records m_CurrentView as None.
            m_CurrentView = SessionDetailsView.Details;
            m_SelectedView = SessionDetailsView.None;
            View = SessionDetailsView.Details;

            // The images are looked up by the key names given to smallIconImages in
            // InitializeComponent. statusIcon reuses the critical image, and DisplaySession shows
            // it only for disconnected sessions.
            statusIcon.Image = smallIconImages.Images["critical"];
            criticalIcon.Image = smallIconImages.Images["critical"];
            errorIcon.Image = smallIconImages.Images["error"];
            warningIcon.Image = smallIconImages.Images["warning"];
        }

        #endregion

        #region UI Support Functions

        /// <summary>
        /// Called when one of the three preferred sizes gets updated.  Allows the parent UI element to correctly manage their size.
        /// </summary>
        public event EventHandler PreferredHeightChanged;

        internal LiveSessionCollection LiveSessionsList
        {
            get
            {
                return m_LiveSessionsList;
            }
            set
            {
                // Assigning a list, even the same one, resets the control to show no session (see
                // SetDisplayLiveSessionList).
                SetDisplayLiveSessionList(value);
            }
        }

        /// <summary>
        /// The sessionId of the session being displayed summary.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid SessionId
        {
            get
            {
                lock (m_Lock)
                {
                    return m_SessionId;
                }
            }
            set
            {
                // The change is logged before the lock is taken, so logging never waits on m_Lock.
                Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View",
                    "Session Details view SessionId set to " + value, null);
                lock (m_Lock)
                {
                    SetDisplaySession(value);
                }
            }
        }

        /// <summary>
        /// The view to display.
        /// </summary>
        [DefaultValue(SessionDetailsView.Details)]
        public SessionDetailsView View
        {
            get
            {
                return m_SelectedView;
            }
            set
            {
                SetDisplayView(value);
            }
        }

        /// <summary>
        /// Called when the SessionOpen event is raised, which can be used to cause a SessionOpen event to be triggered
        /// by inheritors in a thread-safe manner.
        /// </summary>
        public event EventHandler SessionOpen;

        /// <summary>
        /// Called when the ViewChanged event is raised, which can be used to cause a ViewChanged event to be triggered
        /// by inheritors in a thread-safe manner.
        /// </summary>
        public event EventHandler ViewChanged;

        #endregion

        #region UI Events

        /// <summary>
        /// Raised when the element's back color gets set.  Allows us to update all our controls.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            try
            {
                // The designer gives the read-only text boxes no border and paints them in
                // SystemColors.Control. Recoloring them here keeps them blended with the control's
                // new back color.
                detailsTableLayoutPanel.BackColor = BackColor;

                txtAllMessages.BackColor = BackColor;
                txtApplication.BackColor = BackColor;
                txtComputer.BackColor = BackColor;
                txtCommandLine.BackColor = BackColor;
                txtCriticalMessages.BackColor = BackColor;
                txtCurrentCulture.BackColor = BackColor;
                txtCurrentUICulture.BackColor = BackColor;
                txtDescription.BackColor = BackColor;
                txtDuration.BackColor = BackColor;
                txtEndTime.BackColor = BackColor;
                txtErrorMessages.BackColor = BackColor;
                txtMemory.BackColor = BackColor;
                txtOSCulture.BackColor = BackColor;
                txtOSVersion.BackColor = BackColor;
                txtProcessorArchitecture.BackColor = BackColor;
                txtProcessors.BackColor = BackColor;
                txtProductName.BackColor = BackColor;
                txtRuntimeArchitecture.BackColor = BackColor;
                txtRuntimeVersion.BackColor = BackColor;
                txtScreenSize.BackColor = BackColor;
                txtStartTime.BackColor = BackColor;
                txtStatus.BackColor = BackColor;
                txtTerminalServer.BackColor = BackColor;
                txtTimeZone.BackColor = BackColor;
                txtUserInteractive.BackColor = BackColor;
                txtUserName.BackColor = BackColor;
                txtVersion.BackColor = BackColor;
                txtWarningMessages.BackColor = BackColor;
            }
            catch
            {
                //just ignore problems here - control gets disposed.
            }

            // The base handler runs even if copying the color failed, so BackColorChanged is still
            // raised.
            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// A private method to raise the PreferredHeightChanged event.
        /// </summary>
        protected void OnPreferredHeightChange()
        {
            // The delegate is copied to a local before the null check. If a handler is removed on
            // another thread between the check and the call, the call still can't hit a null
            // reference.
            EventHandler handler = PreferredHeightChanged;
            if (handler == null)
                return;

            handler(this, new EventArgs());
        }

        /// <summary>
        /// Called when the SessionOpen event is raised, which can be used to cause a SessionOpen event to be triggered
        /// by inheritors in a thread-safe manner.
        /// </summary>
        protected virtual void OnSessionOpen()
        {
            EventHandler handler = SessionOpen;
            if (handler == null)
                return;

            handler(this, new EventArgs());
        }

        /// <summary>
        /// Raised when the ViewChanged event is raised.
        /// </summary>
        protected virtual void OnViewChanged()
        {
            EventHandler handler = ViewChanged;
            if (handler != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// Raised when the element is being scaled.  Used to recalculate our position.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            // Scaling changes the label height, so the preferred height is recomputed.
            // SetPreferredHeight raises PreferredHeightChanged only when the integer result
            // changes.
            SetPreferredHeight();
        }

        /// <summary>
        /// Allows inheritors a place to release managed resources in a safe context without clobbering the signature of Dispose.
        /// </summary>
        protected virtual void ReleaseManagedResources()
        {
            // Dispose in the designer part calls this only when disposing is true and components
            // isn't null. Detaching the handler stops the session from calling back into a
            // disposed control.
            if (m_LiveSession != null)
            {
                m_LiveSession.PropertyChanged -= LiveSession_PropertyChanged;
            }
        }

        #endregion

        private void SetDisplayLiveSessionList(LiveSessionCollection sessionsList)
        {
            m_LiveSessionsList = sessionsList;

            // A fresh random id can't match Guid.Empty or the current id. That lets the
            // SetDisplaySession(Guid.Empty) call below get past its "already displaying" check, so
            // it really clears the display and unsubscribes from the old session.
            m_SessionId = Guid.NewGuid();
            SetDisplaySession(Guid.Empty);
        }

        private void AddToolTip(Control target, string value)
        {
            // Null, empty or whitespace text removes any existing tip from the control instead of
            // showing an empty one.
            if (String.IsNullOrWhiteSpace(value))
            {
                toolTipGenerator.SetSuperTip(target, null);
                return;
            }

            SuperTipSettings settings = new SuperTipSettings();
            settings.Text = value;
            toolTipGenerator.SetSuperTip(target, settings);
        }

        private void SetDisplaySession(Guid sessionId)
        {
            lock (m_Lock)
            {
                if (m_SessionId == sessionId)
                {
                    return; //already displaying this SessionId.
                }

                // Only a non-empty id needs the list. Guid.Empty is allowed before initialization
                // so that the display can still be cleared.
                if (m_LiveSessionsList == null
                    && sessionId != Guid.Empty)
                {
                    throw new GarvatecException("The session summary view hasn't been initialized yet with an index so it can't display a session.");
                }

                // The id is stored before the lookup. So a session missing from the list still
                // counts as displayed, and asking for the same id again returns early at the check
                // above.
                m_SessionId = sessionId;
                if (m_LiveSession != null)
                {
                    //unsubscribe from the last one.
                    m_LiveSession.PropertyChanged -= LiveSession_PropertyChanged;
                }

                if (m_SessionId == Guid.Empty || m_LiveSessionsList == null)
                {
                    m_LiveSession = null;
                    DisplaySessionNone();
                }
                else
                {
                    // If the indexer returns null, m_LiveSession stays null and unsubscribed, and
                    // only the not-found state is shown.
                    m_LiveSession = m_LiveSessionsList[m_SessionId];
                    if (m_LiveSession == null)
                    {
                        DisplaySessionNone();
                        return;
                    }

                    // Subscribing before DisplaySession means any later header change runs
                    // DisplaySession again through LiveSession_PropertyChanged.
                    m_LiveSession.PropertyChanged += LiveSession_PropertyChanged;

                    DisplaySession(m_LiveSession);
                }
            }
        }

        private void DisplaySessionNone()
        {
            // This reads the id SetDisplaySession already stored. With Guid.Empty, the bold
            // heading is hidden and the description asks the user to pick a session. With an id
            // whose session is missing, the heading shows and the description says the session is
            // no longer on the server.
            bool showSessionNotFound = (SessionId == Guid.Empty);


            txtStatus.Text = string.Empty;

            txtCriticalMessages.Text = string.Empty;
            txtErrorMessages.Text = string.Empty;
            txtWarningMessages.Text = string.Empty;
            txtAllMessages.Text = string.Empty;

            // Open stays disabled until DisplaySession has filled in a session.
            btnOpen.Enabled = false;

            statusIcon.Visible = false;
            criticalIcon.Visible = false;
            errorIcon.Visible = false;
            warningIcon.Visible = false;

            lblSessionNotFound.Visible = !showSessionNotFound;
            lblSessionNotFoundDescription.Text = showSessionNotFound ? SessionNotFoundDescriptionNoSession : SessionNotFoundDescriptionDetailsMissing;
        }

        private void SetDisplayView(SessionDetailsView newView)
        {
            // Returning early here also means no ViewChanged is raised when the same view is
            // requested twice.
            if (m_SelectedView == newView) //nothing to change?
                return;

            m_SelectedView = newView;
            // ViewChanged is raised after the switch, even when SwitchView changes nothing because
            // no session is set.
            SwitchView(newView);
            OnViewChanged();
        }

        private void SwitchView(SessionDetailsView newView)
        {
            // With no session id, every request becomes None, so neither the details layout nor
            // the live view can appear for an empty id. The requested view stays in
            // m_SelectedView, and DisplaySession's later SwitchView call applies it.
            SessionDetailsView actualView = (SessionId == Guid.Empty) ? SessionDetailsView.None : newView;

            if (m_CurrentView == actualView)
                return;

            detailsTableLayoutPanel.SuspendLayout();
            switch (actualView)
            {
                case SessionDetailsView.None:
                    noSessionDetailsPanel.Visible = true;
                    // Row heights are percentages, so giving one row 100 and the other 0 lets the
                    // visible panels fill the whole table. The None view uses row 1, whose panel
                    // spans all three columns.
                    detailsTableLayoutPanel.RowStyles[1].Height = 100;

                    propertiesGrid.Visible = false;
                    firstDetailsPanel.Visible = false;
                    secondDetailsPanel.Visible = false;

                    detailsTableLayoutPanel.RowStyles[0].Height = 0;
                    viewTabs.SelectedTab = sessionDetailsTabPage;
                    break;
                case SessionDetailsView.Details:
                    detailsTableLayoutPanel.RowStyles[0].Height = 100;

                    // The grid is shown only if it already holds properties. DisplaySession sets
                    // its visibility and column width again after calling SwitchView.
                    if (propertiesGrid.Properties != null && propertiesGrid.Properties.Count > 0)
                    {
                        propertiesGrid.Visible = true;
                    }

                    firstDetailsPanel.Visible = true;
                    secondDetailsPanel.Visible = true;

                    noSessionDetailsPanel.Visible = false;
                    detailsTableLayoutPanel.RowStyles[1].Height = 0;
                    viewTabs.SelectedTab = sessionDetailsTabPage;
                    break;
                // The live view leaves the details table as it is and only changes the selected
                // tab and the viewer hosted in it.
                case SessionDetailsView.LiveView:
                    viewTabs.SelectedTab = liveViewTab;
                    SetDisplayLiveView(m_SessionId);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("newView");
            }

            detailsTableLayoutPanel.ResumeLayout(true);

            // The actual view is recorded, not the request. That way a later call with the same
            // request redoes the layout once a session id has been set.
            m_CurrentView = actualView;
        }

        private void SetPreferredHeight()
        {
            // The result is truncated to an int, so a small change in label height can leave it
            // unchanged, and then no event is raised.
            int newPreferredHeight = (int)(PreferredHeightRatio * lblProductName.Height);

            if (newPreferredHeight == m_PreferredHeight)
                return;

            m_PreferredHeight = newPreferredHeight;
            OnPreferredHeightChange();
        }

        private void DisplaySession(LiveSession session)
        {
            Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View", "Updating the session details display with the details for sessionId " + session.Id, null);

            SessionHeader header = session.SessionHeader;

            // Counts use the N0 format with the current culture, so 12345 shows as "12,345" under
            // en-US.
            txtAllMessages.Text = header.MessageCount.ToString("N0", CultureInfo.CurrentCulture);
            txtApplication.Text = header.Application;
            AddToolTip(txtApplication, txtApplication.Text);

            // For a host "pc1" with domain "example.org" this gives "pc1.example.org". With a null
            // or empty domain it gives just "pc1".
            txtComputer.Text = String.IsNullOrEmpty(header.DnsDomainName) ? header.HostName : (header.HostName + "." + header.DnsDomainName);
            AddToolTip(txtComputer, txtComputer.Text);

            txtCriticalMessages.Text = header.CriticalCount.ToString("N0", CultureInfo.CurrentCulture);

            txtDescription.Text = header.ApplicationDescription;
            AddToolTip(txtDescription, txtDescription.Text);

            // The TimeSpan "g" format shows 1 hour 2 minutes 3 seconds as "1:02:03".
            txtDuration.Text = header.Duration.ToString("g");

            // An active session has no end yet, so the end time row is hidden. Any other status
            // shows it with the current culture's short date and time.
            if (header.Status == SessionStatus.Active)
            {
                txtEndTime.Visible = false;
                lblEndTime.Visible = false;
            }
            else
            {
                txtEndTime.Text = header.EndDateTime.ToString("g", CultureInfo.CurrentCulture);
                txtEndTime.Visible = true;
                lblEndTime.Visible = true;
            }

            txtErrorMessages.Text = header.ErrorCount.ToString("N0", CultureInfo.CurrentCulture);

            txtProductName.Text = header.Product;
            AddToolTip(txtProductName, txtProductName.Text);

            txtStatus.Text = header.Status.ToString();

            txtStartTime.Text = header.StartDateTime.ToString("g", CultureInfo.CurrentCulture);

            txtTimeZone.Text = header.TimeZoneCaption;

            txtUserName.Text = header.FullyQualifiedUserName;
            AddToolTip(txtUserName, txtUserName.Text);

            txtVersion.Text = header.ApplicationVersion.ToString();

            txtWarningMessages.Text = header.WarningCount.ToString("N0", CultureInfo.CurrentCulture);

            // This starts at Verbose and only moves toward more severe values, and the comparisons
            // treat smaller enum values as more severe. For example, with 0 critical, 3 error and
            // 5 warning messages, the error check sets Error and the warning check leaves it,
            // because Error is not greater than Warning.
            LogMessageSeverity highestSeverity = LogMessageSeverity.Verbose;

            if (header.CriticalCount > 0)
            {
                highestSeverity = LogMessageSeverity.Critical;
                criticalIcon.Visible = true;
            }
            else
                criticalIcon.Visible = false;

            if (header.ErrorCount > 0)
            {
                if (highestSeverity > LogMessageSeverity.Error)
                    highestSeverity = LogMessageSeverity.Error;

                errorIcon.Visible = true;
            }
            else
                errorIcon.Visible = false;

            if (header.WarningCount > 0)
            {
                if (highestSeverity > LogMessageSeverity.Warning)
                    highestSeverity = LogMessageSeverity.Warning;

                warningIcon.Visible = true;
            }
            else
                warningIcon.Visible = false;

            // The status icon, which holds the critical image, appears only for disconnected
            // sessions, whatever the message counts are.
            statusIcon.Visible = (header.Status == SessionStatus.Disconnected);

            // When there is at least one warning, error or critical message, the severity's name
            // (such as Error) becomes the live tab's image key. For Verbose, the key is left as it
            // was.
            if (highestSeverity <= LogMessageSeverity.Warning)
            {
                string imageKey = highestSeverity.ToString();
                liveViewTab.ImageKey = imageKey;
            }

            // SessionId is non-empty by now, so this call turns a None layout into the selected
            // view.
            SwitchView(m_SelectedView);

            txtCommandLine.Text = header.CommandLine;
            AddToolTip(txtCommandLine, txtCommandLine.Text);
            txtCurrentCulture.Text = header.CurrentCultureName;
            txtCurrentUICulture.Text = header.CurrentUICultureName;
            txtMemory.Text = string.Format(CultureInfo.CurrentCulture, "{0:N0} MB", header.MemoryMB);
            OSVersionInfo version = new OSVersionInfo(header.OSPlatformCode, header.OSVersion, header.OSServicePack, header.OSSuiteMask, header.OSProductType);
            txtOSVersion.Text = version.FullNameWithServicePack;
            AddToolTip(txtOSVersion, txtOSVersion.Text);
            txtOSCulture.Text = header.OSCultureName;
            txtProcessorArchitecture.Text = UISessionDetails.FormatProcessorArchitecture(header.OSArchitecture);
            txtProcessors.Text = string.Format(CultureInfo.CurrentCulture, "{0} cores", header.ProcessorCores);
            txtRuntimeVersion.Text = header.RuntimeVersion.ToString();
            txtRuntimeArchitecture.Text = UISessionDetails.FormatProcessorArchitecture(header.RuntimeArchitecture);
            // A 1920 by 1080 screen at 32 bits shows as "1,920 x 1,080 x 32bits" under en-US.
            txtScreenSize.Text = string.Format(CultureInfo.CurrentCulture, "{0:N0} x {1:N0} x {2:N0}bits", header.ScreenWidth, header.ScreenHeight, header.ColorDepth);
            txtTerminalServer.Text = header.TerminalServer ? "True" : "False";
            txtUserInteractive.Text = header.UserInteractive ? "True" : "False";

            // This runs after SwitchView, so it decides the grid's final visibility. With
            // properties, the third column gets the first column's percentage width (33.33 from
            // the designer). Without them, the third column collapses to zero.
            if (header.Properties.Count > 0)
            {
                propertiesGrid.Properties = header.Properties;
                detailsTableLayoutPanel.ColumnStyles[PropertiesColumnIndex].Width = detailsTableLayoutPanel.ColumnStyles[FirstDetailsColumnIndex].Width;
                propertiesGrid.Visible = true;
            }
            else
            {
                detailsTableLayoutPanel.ColumnStyles[PropertiesColumnIndex].Width = 0;
                propertiesGrid.Visible = false;
            }

            btnOpen.Enabled = true;

            // This is called on every refresh, but the reference check in SetDisplayLiveView
            // leaves the tab alone when the right viewer is already hosted.
            SetDisplayLiveView(header.Id);
        }

        private void SetDisplayLiveView(Guid sessionId)
        {
            //lets see if it's even real... Or in the correct control...
            LiveLogViewer currentViewer = null;
            // This finds the viewer currently hosted in the live tab, if any, by taking the first
            // LiveLogViewer among the tab's children.
            if (liveViewTab.Controls.Count > 0)
            {
                foreach (Control child in liveViewTab.Controls)
                {
                    currentViewer = child as LiveLogViewer;
                    if (currentViewer != null)
                        break;
                }
            }

            // While another view is selected, desiredViewer stays null, so the tab is emptied
            // below; the viewer stays in m_Viewers.
            LiveLogViewer desiredViewer = null;

            //if this view is actually selected...
            if (m_SelectedView == SessionDetailsView.LiveView)
            {
                lock (m_Lock)
                {
                    // A cached viewer is reused if there is one. A new viewer is created and
                    // cached only when none is cached and the list holds the session. An id the
                    // list doesn't know leaves desiredViewer null.
                    LiveSession targetSession;
                    //see if we can find it and add it to our collection...
                    if (!m_Viewers.TryGetValue(sessionId, out desiredViewer)
                        && m_LiveSessionsList.TryGetValue(sessionId, out targetSession))
                    {
                        desiredViewer = new LiveLogViewer(true, false, targetSession);
                        desiredViewer.GetPriorMessages = true;
                        desiredViewer.RunButtonTextVisible = false;
                        m_Viewers.Add(sessionId, desiredViewer);
                    }
                }
            }

            //don't actually replace the control if we don't have to.
            if (ReferenceEquals(desiredViewer, currentViewer))
                return;

            liveViewTab.SuspendLayout();
            // Clearing takes the old viewer out of the tab without disposing it, because it may
            // still be in m_Viewers for reuse.
            liveViewTab.Controls.Clear();

            if (desiredViewer != null)
            {
                liveViewTab.Controls.Add(desiredViewer);
                desiredViewer.Dock = DockStyle.Fill;
            }

            liveViewTab.ResumeLayout(true);

            //remove any viewer we don't have a session for...
            if (currentViewer != null)
            {
                // A viewer is dropped from the cache only when its session has left the list.
                // Viewers for sessions that are still live stay cached even while hidden.
                if ((m_LiveSessionsList[currentViewer.SessionId] == null))
                {
                    lock (m_Lock)
                    {
                        m_Viewers.Remove(currentViewer.SessionId);
                    } //end lock on m_Viewers
                }
            }
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            // Open only raises SessionOpen; the handlers decide what opening means, and can read
            // SessionId to know which session it is.
            OnSessionOpen();
        }

        private void LiveSession_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // PropertyChanged can arrive on a non-UI thread. Invoke runs this same handler again
            // on the UI thread and blocks until it finishes, and then this call returns without
            // doing the work twice.
            if(InvokeRequired)
            {
                PropertyChangedEventHandler handler = LiveSession_PropertyChanged;
                Invoke(handler, sender, e);
                return;
            }

            try
            {
                // Any failure while refreshing is logged as an error instead of being passed back
                // to whatever raised the session's event.
                DisplaySession((LiveSession)sender);
            }
            catch(Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins.Live Sessions View", "Unable to update the live session details display",
                    "Exception: {0}\r\n{1}", ex.GetType(), ex.Message);
            }
        }

        private void viewTabs_SelectedTabChanged(object sender, Janus.Windows.UI.Tab.TabEventArgs e)
        {
            // A page other than the two known ones maps to None.
            SessionDetailsView newView = SessionDetailsView.None;

            if (ReferenceEquals(e.Page, liveViewTab))
            {
                newView = SessionDetailsView.LiveView;
            }
            else if (ReferenceEquals(e.Page, sessionDetailsTabPage))
            {
                newView = SessionDetailsView.Details;
            }

            // Going through SetDisplayView means selecting the tab that is already current does
            // nothing and raises no ViewChanged.
            SetDisplayView(newView);
        }
    }
}
