/*
 * A WinForms user control that shows one Session: who ran what and where, the host's environment,
 * message counts and status, plus the session's properties, threads and assemblies, which are
 * handed to child controls. Assigning Session goes through SetDisplaySession, which either clears
 * the fields and child lists or fills them from Session.Summary and the session's own counts.
 * BarManager and VisualStyle are passed on to the threads and assemblies child controls. Whenever
 * the control is scaled, SetPreferredHeight measures the details area and writes that height into
 * the main table's row 1. PreferredHeight exposes that height.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Janus.Windows.GridEX;

using DevExpress.XtraEditors;
using DevExpress.XtraBars;

using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A user control that displays the coarse details for an active session.
    /// </summary>
    public class UISessionDetails : XtraUserControl
    {
        private const double PreferredHeightRatio = 16.53;
        /// <summary>
        /// Index into mainTableLayoutPanel.RowStyles; row 1 holds sessionDetailsLayoutPanel, which
        /// the designer gives an absolute height of 215.
        /// </summary>
        private const int SessionDetailsRowIndex = 1; //our row that controls our preferred height
        /// <summary>
        /// The session on display; null means the display is cleared. It is written only by
        /// SetDisplaySession, so the getter and the shown fields stay in step.
        /// </summary>
        private Session m_Session;
        /// <summary>
        /// Zero until ScaleControl first runs SetPreferredHeight, the only method that writes it.
        /// </summary>
        private int m_PreferredHeight;
        /// <summary>
        /// Kept only for the property getter; the setter also pushes the same value into assemblies
        /// and threads.
        /// </summary>
        private DevExpress.XtraBars.BarManager m_BarManager;

        /// <summary>
        /// Owns the image list and tooltip generator created with it in InitializeComponent, and is
        /// disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label28;
        /// <summary>
        /// Sits in column 2 of sessionDetailsLayoutPanel; when a session has no properties,
        /// SetDisplaySession hides it and collapses that column.
        /// </summary>
        private UIProperties propertiesGrid;
        private UIAssemblies assemblies;
        private System.Windows.Forms.Panel sessionMetricPanel;
        private System.Windows.Forms.Label lblAllMessages;
        private System.Windows.Forms.TextBox txtAllMessages;
        private System.Windows.Forms.TextBox txtStatus;
        private System.Windows.Forms.TextBox txtCriticalMessages;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblCriticalMessages;
        private System.Windows.Forms.Label lblWarningMessages;
        private System.Windows.Forms.TextBox txtErrorMessages;
        private System.Windows.Forms.TextBox txtWarningMessages;
        private System.Windows.Forms.Label lblErrorMessages;
        private System.Windows.Forms.Label label30;
        /// <summary>
        /// Its help file and the topic keyword are set in InitializeComponent; the constructor
        /// passes it to FormTools.FixHelpProviderPath.
        /// </summary>
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;
        private System.Windows.Forms.PictureBox warningIcon;
        private System.Windows.Forms.PictureBox errorIcon;
        private System.Windows.Forms.PictureBox criticalIcon;
        private System.Windows.Forms.PictureBox statusIcon;
        /// <summary>
        /// Images are looked up by the key names assigned with SetKeyName in InitializeComponent,
        /// such as "critical", "error" and "warning".
        /// </summary>
        private System.Windows.Forms.ImageList smallIconImages;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox txtCommandLine;
        private System.Windows.Forms.Label lblCommandLine;
        private System.Windows.Forms.Label lblProductName;
        private System.Windows.Forms.TextBox txtProductName;
        private System.Windows.Forms.TextBox txtTimeZone;
        private System.Windows.Forms.Label lblTimeZone;
        private System.Windows.Forms.TextBox txtDuration;
        private System.Windows.Forms.TextBox txtEndTime;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.TextBox txtStartTime;
        private System.Windows.Forms.Label lblDuration;
        private System.Windows.Forms.Label lblEndTime;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblStartTime;
        private System.Windows.Forms.TextBox txtVersion;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.TextBox txtTerminalServer;
        private System.Windows.Forms.Label lblApplication;
        private System.Windows.Forms.TextBox txtApplication;
        private System.Windows.Forms.Label lblTerminalServer;
        private System.Windows.Forms.Label lblUserInteractive;
        private System.Windows.Forms.TextBox txtUserInteractive;
        private System.Windows.Forms.TextBox txtProcessorArchitecture;
        private System.Windows.Forms.TextBox txtComputer;
        private System.Windows.Forms.TextBox txtRuntimeArchitecture;
        private System.Windows.Forms.Label lblProcessorArchitecture;
        private System.Windows.Forms.TextBox txtRuntimeVersion;
        private System.Windows.Forms.Label lblRuntimeVersion;
        private System.Windows.Forms.Label lblRuntimeArchitecture;
        private System.Windows.Forms.Label lblOSVersion;
        private System.Windows.Forms.TextBox txtCurrentUICulture;
        private System.Windows.Forms.TextBox txtOSVersion;
        private System.Windows.Forms.Label lblCurrentUICulture;
        private System.Windows.Forms.Label lblProcessors;
        private System.Windows.Forms.TextBox txtCurrentCulture;
        private System.Windows.Forms.TextBox txtProcessors;
        private System.Windows.Forms.Label lblCurrentCulture;
        private System.Windows.Forms.Label lblMemory;
        private System.Windows.Forms.TextBox txtOSCulture;
        private System.Windows.Forms.Label lblComputer;
        private System.Windows.Forms.Label lblOSCulture;
        private System.Windows.Forms.TextBox txtMemory;
        private System.Windows.Forms.Label lblScreenSize;
        private System.Windows.Forms.TextBox txtScreenSize;
        /// <summary>
        /// Holds the tooltips placed by AddToolTip; each call replaces the tip already on that
        /// control.
        /// </summary>
        private Janus.Windows.Common.JanusSuperTip toolTipGenerator;
        private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel sessionDetailsLayoutPanel;
        private System.Windows.Forms.Panel sessionDetailsLeftPanel;
        private System.Windows.Forms.Panel sessionDetailsRightPanel;
        private UIThreads threads;
        /// <summary>
        /// Enabled only while the shown session has a FileStorageSummary, so the click handler
        /// always has a session to pass.
        /// </summary>
        private System.Windows.Forms.Button btnSessionFileSummary;
        /// <summary>
        /// Shows how many packets of the session could not be read, and is blank when none were
        /// lost.
        /// </summary>
        private System.Windows.Forms.Label lblDeserializationFailure;
        private System.Windows.Forms.PictureBox deserializationErrorIcon;

        /// <summary>
        /// Create a new instance
        /// </summary>
        public UISessionDetails()
        {
            // Must run first: every control field is created here, and each statement below would
            // otherwise hit a null field.
            InitializeComponent();

            // Applies the OS font to the control as a whole; the assignments below then set the
            // same font on each label and text box one by one.
            FormTools.ApplyOSFont(this);
            FormTools.FixHelpProviderPath(garvatecHelpProvider);

            //We selectively set our fonts rather than just applying it to the form as our designer
            //results are more usable if all fonts are based on the designer default.
            lblAllMessages.Font = FormTools.OSFont;
            lblApplication.Font = FormTools.OSFont;
            lblCommandLine.Font = FormTools.OSFont;
            lblComputer.Font = FormTools.OSFont;
            lblCriticalMessages.Font = FormTools.OSFont;
            lblCurrentCulture.Font = FormTools.OSFont;
            lblCurrentUICulture.Font = FormTools.OSFont;
            lblDescription.Font = FormTools.OSFont;
            lblDeserializationFailure.Font = FormTools.OSFont;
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

            // The value boxes get the same font as their labels, so each label and its value line
            // up at the same text height.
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

            // Goes through the VisualStyle setter, which pushes Office2003 into both threads and
            // assemblies.
            VisualStyle = VisualStyle.Office2003;

            // The status icon reuses the "critical" image; SetDisplaySession shows it only for
            // sessions closed with errors. If a key is renamed in InitializeComponent, the lookup
            // finds no image and the PictureBox shows nothing.
            statusIcon.Image = smallIconImages.Images["critical"];
            criticalIcon.Image = smallIconImages.Images["critical"];
            errorIcon.Image = smallIconImages.Images["error"];
            warningIcon.Image = smallIconImages.Images["warning"];
            // The lost-packets icon reuses the "error" image.
            deserializationErrorIcon.Image = smallIconImages.Images["error"];
        }

        /// <summary>
        /// The bar manager to use for context menus
        /// </summary>
        [Description("The bar manager to use for context menus")]
        [DefaultValue(null)]
        [Browsable(true)]
        public BarManager BarManager
        {
            get{return m_BarManager;}
            // No null check: whatever is assigned, null included, reaches both child controls, so
            // they use the same manager for their context menus.
            set
            {
                m_BarManager = value;

                assemblies.BarManager = value;
                threads.BarManager = value;
            }
        }

        /// <summary>
        /// The current session to be viewed
        /// </summary>
        [Browsable(false)]		
		public Session Session
        {
            get { return m_Session; }
            // Every assignment goes through SetDisplaySession, which ignores a session equal to
            // the one already shown.
            set { SetDisplaySession(value); }
        }

        /// <summary>
        /// The 3D visual appearance of this control
        /// </summary>
        [DefaultValue(Janus.Windows.GridEX.VisualStyle.Office2003)]
        public Janus.Windows.GridEX.VisualStyle VisualStyle
        {
            // Read from threads alone, since the setter always writes the same value to threads
            // and assemblies.
            get{return threads.VisualStyle;}
            set
            {
                threads.VisualStyle = value;
                assemblies.VisualStyle = value;
            }
        }

        /// <summary>
        /// The counterpart to the Control.PreferredSize that can correctly handle scaling.
        /// </summary>
        [Browsable(false)]		
		public int PreferredHeight
        {
            // Stays 0 until the control has been scaled at least once.
            get
            {
                return m_PreferredHeight;
            }
        }

        /// <summary>
        /// Pass through of background
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            // The base call comes first so the control's own BackColor is updated. The read-only,
            // borderless text boxes get an explicit BackColor from the designer, so they do not
            // follow their parent. Each one is copied here so it blends into the background.
            // Labels keep the ambient color and need no copy.
            base.OnBackColorChanged(e);

            txtAllMessages.BackColor = this.BackColor;
            txtApplication.BackColor = this.BackColor;
            txtCommandLine.BackColor = this.BackColor;
            txtComputer.BackColor = this.BackColor;
            txtCriticalMessages.BackColor = this.BackColor;
            txtCurrentCulture.BackColor = this.BackColor;
            txtCurrentUICulture.BackColor = this.BackColor;
            txtDescription.BackColor = this.BackColor;
            txtDuration.BackColor = this.BackColor;
            txtEndTime.BackColor = this.BackColor;
            txtErrorMessages.BackColor = this.BackColor;
            txtMemory.BackColor = this.BackColor;
            txtOSCulture.BackColor = this.BackColor;
            txtOSVersion.BackColor = this.BackColor;
            txtProcessorArchitecture.BackColor = this.BackColor;
            txtProcessors.BackColor = this.BackColor;
            txtProductName.BackColor = this.BackColor;
            txtRuntimeArchitecture.BackColor = this.BackColor;
            txtRuntimeVersion.BackColor = this.BackColor;
            txtScreenSize.BackColor = this.BackColor;
            txtStatus.BackColor = this.BackColor;
            txtStartTime.BackColor = this.BackColor;
            txtTerminalServer.BackColor = this.BackColor;
            txtTimeZone.BackColor = this.BackColor;
            txtUserInteractive.BackColor = this.BackColor;
            txtUserName.BackColor = this.BackColor;
            txtVersion.BackColor = this.BackColor;
            txtWarningMessages.BackColor = this.BackColor;
        }

        /// <summary>
        /// Called by WinForms when the control is scaled for font or DPI changes.
        /// </summary>
        protected override void ScaleControl(System.Drawing.SizeF factor, System.Windows.Forms.BoundsSpecified specified)
        {
            // Must run before SetPreferredHeight, which measures label positions that only the
            // base call updates to the new scale.
            base.ScaleControl(factor, specified);

            //we have to recalculate our preferred sizes when we scale
            SetPreferredHeight();
        }
        #region Private methods

        /// <summary>
        /// Sets up the specified session for viewing OR clears the display if the specified session is null (Nothing in VB)
        /// </summary>
        /// <param name="newSession"></param>        
        private void SetDisplaySession(Session newSession)
        {
            // Setting the same session again does nothing, so the fields and child grids are not
            // rebuilt.
            if (m_Session == newSession)
            {
                return;
            }

            m_Session = newSession;
            
            // A null session clears the text boxes listed below, hides all status icons, empties
            // the child grids and disables the data-size button.
            if (m_Session == null)
            {
                txtAllMessages.Text = String.Empty;
                txtApplication.Text = String.Empty;
                txtComputer.Text = String.Empty;
                txtCriticalMessages.Text = String.Empty;
                txtDuration.Text = String.Empty;
                txtEndTime.Text = String.Empty;
                txtErrorMessages.Text = String.Empty;
                txtStatus.Text = String.Empty;
                txtStartTime.Text = String.Empty;
                txtTimeZone.Text = String.Empty;
                txtUserName.Text = String.Empty;
                txtVersion.Text = String.Empty;
                txtWarningMessages.Text = String.Empty;

                lblDeserializationFailure.Text = String.Empty;

                statusIcon.Visible = false;
                criticalIcon.Visible = false;
                errorIcon.Visible = false;
                warningIcon.Visible = false;
                deserializationErrorIcon.Visible = false;

                // Passing null to the child controls empties the properties, threads and
                // assemblies lists.
                propertiesGrid.Properties = null;
                threads.Threads = null;
                assemblies.Assemblies = null;

                toolTipGenerator.SetSuperTip(txtCommandLine, null);
                btnSessionFileSummary.Enabled = false;

                return;
            }

            // Summary is read once; most text fields below come from it. The icons, threads and
            // assemblies come from the session itself.
            var summary = m_Session.Summary;

            // The "N0" format uses the current culture, so in en-US 12345 becomes "12,345"; the
            // critical, error and warning counts below use the same format.
            txtAllMessages.Text = summary.MessageCount.ToString("N0", System.Globalization.CultureInfo.CurrentCulture);
            txtApplication.Text = summary.Application;
            AddToolTip(txtComputer, txtComputer.Text);
            // The host name and DNS domain are joined with a dot, for example "web01" and
            // "corp.local" become "web01.corp.local". A null or empty domain leaves only the host
            // name.
            txtComputer.Text = (String.IsNullOrEmpty(summary.DnsDomainName) ? summary.HostName : summary.HostName + "." + summary.DnsDomainName);
            AddToolTip(txtComputer, txtComputer.Text); //now add the new text

            txtCriticalMessages.Text = summary.CriticalCount.ToString("N0", System.Globalization.CultureInfo.CurrentCulture);
            txtDescription.Text = summary.ApplicationDescription;
            // Tooltips let the user read values that overflow the narrow, borderless boxes, which
            // are about 88 pixels wide at design scale.
            AddToolTip(txtDescription, txtDescription.Text);
            txtDuration.Text = summary.DurationShort;
            // The box shows the session's display time in full. The tooltip shows the same moment
            // converted with ToLocalTime, followed by " local time".
            txtEndTime.Text = summary.DisplayEndDateTime.FormatDateDisplayFull(); // format the date and time for display.
            AddToolTip(txtEndTime, summary.DisplayEndDateTime.ToLocalTime().FormatDateDisplay() + " local time");
            txtErrorMessages.Text = summary.ErrorCount.ToString("N0", System.Globalization.CultureInfo.CurrentCulture);
            txtProductName.Text = summary.Product;
            AddToolTip(txtProductName, txtProductName.Text);
            txtStatus.Text = summary.Status.ToString();
            txtStartTime.Text = summary.DisplayStartDateTime.FormatDateDisplayFull(); // format the date and time for display.
            // The start time gets the same treatment as the end time: the full display time in the
            // box and the local time in its tooltip.
            AddToolTip(txtStartTime, summary.DisplayStartDateTime.ToLocalTime().FormatDateDisplay() + " local time");
            txtTimeZone.Text = summary.TimeZoneCaption;
            txtUserName.Text = summary.FullyQualifiedUserName;
            txtVersion.Text = summary.ApplicationVersion.ToString();
            txtWarningMessages.Text = summary.WarningCount.ToString("N0", System.Globalization.CultureInfo.CurrentCulture);

            txtCommandLine.Text = summary.CommandLine;
            AddToolTip(txtCommandLine, txtCommandLine.Text);
            txtCurrentCulture.Text = summary.CurrentCultureName;
            txtCurrentUICulture.Text = summary.CurrentUICultureName;
            // The value is in megabytes and has thousands separators, for example 16384 becomes
            // "16,384 MB".
            txtMemory.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:N0} MB", summary.MemoryMB);
            // Built from the summary's raw platform, version, service pack, suite mask and product
            // type. Its full name with the service pack is shown and also used as the tooltip.
            OSVersionInfo osVersion = new OSVersionInfo(summary.OSPlatformCode, summary.OSVersion, summary.OSServicePack, summary.OSSuiteMask, summary.OSProductType);
            txtOSVersion.Text = osVersion.FullNameWithServicePack;
            AddToolTip(txtOSVersion, txtOSVersion.Text);
            txtOSCulture.Text = summary.OSCultureName;
            // Both architecture boxes go through FormatProcessorArchitecture, so Amd64 reads
            // "x64".
            txtProcessorArchitecture.Text = FormatProcessorArchitecture(summary.OSArchitecture);
            // Only counts above 1 take the plural, so 4 gives "4 cores" and 1 gives "1 core".
            txtProcessors.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", summary.ProcessorCores, (summary.ProcessorCores > 1 ? "cores" : "core"));
            txtRuntimeVersion.Text = summary.RuntimeVersion.ToString();
            txtRuntimeArchitecture.Text = FormatProcessorArchitecture(summary.RuntimeArchitecture);
            // For example 1920, 1080 and 32 give "1,920 x 1,080 x 32bits".
            txtScreenSize.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:N0} x {1:N0} x {2:N0}bits", summary.ScreenWidth, summary.ScreenHeight, summary.ColorDepth);
            // Fixed English words are used here, not culture-formatted booleans.
            txtTerminalServer.Text = summary.TerminalServer ? "True" : "False";
            txtUserInteractive.Text = summary.UserInteractive ? "True" : "False";
            // With properties, column 2 takes the same percent width as column 0, which the
            // designer sets to 33.33. Without any, the grid is hidden and column 2 is set to 0
            // percent, so columns 0 and 1 share its space.
            if (summary.Properties.Count > 0)
            {
                propertiesGrid.Properties = summary.Properties;
                propertiesGrid.Visible = true;
                sessionDetailsLayoutPanel.ColumnStyles[2].Width = sessionDetailsLayoutPanel.ColumnStyles[0].Width;
            }
            else
            {
                propertiesGrid.Properties = null;
                propertiesGrid.Visible = false;
                sessionDetailsLayoutPanel.ColumnStyles[2].Width = 0.0f;
            }
            // The threads and assemblies lists come from the session, not from its summary.
            threads.Threads = m_Session.Threads;
            assemblies.Assemblies = m_Session.Assemblies;

            // Each icon reflects the session's current counts. The status icon appears only for
            // SessionStatus.ClosedWithErrors, and each count icon appears only when its count is
            // above zero.
            statusIcon.Visible = (m_Session.Status == Analyst.Data.SessionStatus.ClosedWithErrors);
            criticalIcon.Visible = (m_Session.CriticalCount > 0);
            errorIcon.Visible = (m_Session.ErrorCount > 0);
            warningIcon.Visible = (m_Session.WarningCount > 0);
            btnSessionFileSummary.Enabled = (m_Session.FileStorageSummary != null);
            deserializationErrorIcon.Visible = (m_Session.PacketsLostCount > 0);
            // Blank when no packets were lost; otherwise, for example, 1234 gives "1,234 packets
            // couldn't be read". String.Format without a provider formats the number with the
            // current culture.
            lblDeserializationFailure.Text = (m_Session.PacketsLostCount == 0) ? String.Empty : String.Format("{0:N0} packets couldn't be read", m_Session.PacketsLostCount);
        }

        /// <summary>
        /// Shortens the ProcessorArchitecture for display
        /// </summary>
        public static string FormatProcessorArchitecture(System.Reflection.ProcessorArchitecture architecture)
        {
            // Only Amd64 is shortened. Every other value, such as X86 or MSIL, is shown by its
            // enum name.
            if (architecture == System.Reflection.ProcessorArchitecture.Amd64)
            {
                return "x64";
            }

            return architecture.ToString();
        }

        

        /// <summary>
        /// Add or replace the tooltip text on a control
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value"></param>
        private void AddToolTip(System.ComponentModel.Component target, string value)
        {
            // A fresh settings object is built on each call, and SetSuperTip replaces any tip
            // already on the target.
            Janus.Windows.Common.SuperTipSettings newTip = new Janus.Windows.Common.SuperTipSettings();
            newTip.Text = value;
            toolTipGenerator.SetSuperTip(target, newTip);
        }

        /// <summary>
        /// Sets the height of the details row from the bottom of lblTimeZone, the lowest label in
        /// the left panel: its Top, plus its Height, plus its bottom margin. The left panel sits at
        /// the top of the table cell, so at design scale a Top of 195 and Height of 13 give 208
        /// plus the margin. This method is the only place that writes m_PreferredHeight and the row
        /// height.
        /// </summary>
        private void SetPreferredHeight()
        {
            //because we can change our preferred size and it can result layout issues, we funnel all changes through this single location.
            //We fix our sizes relative to the font height.  We would NEVER do that except we're specifically avoiding docking to get this
            //to work properly and we have specific vertical size ratios we want to maintain.
            var fontHeight = (int)(PreferredHeightRatio * lblProductName.Height);
            
            //We calculate our preferred height exclusively based on the last controls in the table because this provides
            //the most future proof calculation
            fontHeight = (lblTimeZone.Top + lblTimeZone.Height + lblTimeZone.Margin.Bottom);

            // The row style is written only when the value changes, so repeated scaling to the
            // same size triggers no extra table layout.
            if (fontHeight != m_PreferredHeight)
            {
                m_PreferredHeight = fontHeight;

                // Row 1 is sized in absolute pixels, so this value directly sets how tall the
                // session details area is.
                mainTableLayoutPanel.RowStyles[SessionDetailsRowIndex].Height = m_PreferredHeight;
            }
        }

        #endregion

        /// <summary>
        /// Create a session file summary dialog and then open it up and display the info.
        /// </summary>
        private void btnSessionFileSummary_Click(object sender, EventArgs e)
        {
            // The dialog is disposed as soon as DisplaySummary returns. m_Session is not null here
            // because the button is disabled when no session is shown.
            using (var summaryDialog = new Internal.SessionFileSummaryDialog())
            {
                summaryDialog.DisplaySummary(m_Session);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose, not during
            // finalization. The base call then disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UISessionDetails));
            this.label29 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtCommandLine = new System.Windows.Forms.TextBox();
            this.lblCommandLine = new System.Windows.Forms.Label();
            this.lblProductName = new System.Windows.Forms.Label();
            this.txtProductName = new System.Windows.Forms.TextBox();
            this.txtTimeZone = new System.Windows.Forms.TextBox();
            this.lblTimeZone = new System.Windows.Forms.Label();
            this.txtDuration = new System.Windows.Forms.TextBox();
            this.txtEndTime = new System.Windows.Forms.TextBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.txtStartTime = new System.Windows.Forms.TextBox();
            this.lblDuration = new System.Windows.Forms.Label();
            this.lblEndTime = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblStartTime = new System.Windows.Forms.Label();
            this.txtVersion = new System.Windows.Forms.TextBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtTerminalServer = new System.Windows.Forms.TextBox();
            this.lblApplication = new System.Windows.Forms.Label();
            this.txtApplication = new System.Windows.Forms.TextBox();
            this.lblTerminalServer = new System.Windows.Forms.Label();
            this.lblUserInteractive = new System.Windows.Forms.Label();
            this.txtUserInteractive = new System.Windows.Forms.TextBox();
            this.txtProcessorArchitecture = new System.Windows.Forms.TextBox();
            this.txtComputer = new System.Windows.Forms.TextBox();
            this.txtRuntimeArchitecture = new System.Windows.Forms.TextBox();
            this.lblProcessorArchitecture = new System.Windows.Forms.Label();
            this.txtRuntimeVersion = new System.Windows.Forms.TextBox();
            this.lblRuntimeVersion = new System.Windows.Forms.Label();
            this.lblRuntimeArchitecture = new System.Windows.Forms.Label();
            this.lblOSVersion = new System.Windows.Forms.Label();
            this.txtCurrentUICulture = new System.Windows.Forms.TextBox();
            this.txtOSVersion = new System.Windows.Forms.TextBox();
            this.lblCurrentUICulture = new System.Windows.Forms.Label();
            this.lblProcessors = new System.Windows.Forms.Label();
            this.txtCurrentCulture = new System.Windows.Forms.TextBox();
            this.txtProcessors = new System.Windows.Forms.TextBox();
            this.lblCurrentCulture = new System.Windows.Forms.Label();
            this.lblMemory = new System.Windows.Forms.Label();
            this.txtOSCulture = new System.Windows.Forms.TextBox();
            this.lblComputer = new System.Windows.Forms.Label();
            this.lblOSCulture = new System.Windows.Forms.Label();
            this.txtMemory = new System.Windows.Forms.TextBox();
            this.lblScreenSize = new System.Windows.Forms.Label();
            this.txtScreenSize = new System.Windows.Forms.TextBox();
            this.sessionMetricPanel = new System.Windows.Forms.Panel();
            this.lblDeserializationFailure = new System.Windows.Forms.Label();
            this.deserializationErrorIcon = new System.Windows.Forms.PictureBox();
            this.btnSessionFileSummary = new System.Windows.Forms.Button();
            this.warningIcon = new System.Windows.Forms.PictureBox();
            this.errorIcon = new System.Windows.Forms.PictureBox();
            this.criticalIcon = new System.Windows.Forms.PictureBox();
            this.statusIcon = new System.Windows.Forms.PictureBox();
            this.lblAllMessages = new System.Windows.Forms.Label();
            this.txtAllMessages = new System.Windows.Forms.TextBox();
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.txtCriticalMessages = new System.Windows.Forms.TextBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblCriticalMessages = new System.Windows.Forms.Label();
            this.lblWarningMessages = new System.Windows.Forms.Label();
            this.txtErrorMessages = new System.Windows.Forms.TextBox();
            this.txtWarningMessages = new System.Windows.Forms.TextBox();
            this.lblErrorMessages = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            this.smallIconImages = new System.Windows.Forms.ImageList(this.components);
            this.toolTipGenerator = new Janus.Windows.Common.JanusSuperTip(this.components);
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.sessionDetailsLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.propertiesGrid = new UIProperties();
            this.sessionDetailsLeftPanel = new System.Windows.Forms.Panel();
            this.sessionDetailsRightPanel = new System.Windows.Forms.Panel();
            this.assemblies = new UIAssemblies();
            this.threads = new UIThreads();
            this.sessionMetricPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deserializationErrorIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.criticalIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusIcon)).BeginInit();
            this.mainTableLayoutPanel.SuspendLayout();
            this.sessionDetailsLayoutPanel.SuspendLayout();
            this.sessionDetailsLeftPanel.SuspendLayout();
            this.sessionDetailsRightPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label29.ForeColor = System.Drawing.Color.SteelBlue;
            this.label29.Location = new System.Drawing.Point(0, 440);
            this.label29.Margin = new System.Windows.Forms.Padding(0);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(100, 20);
            this.label29.TabIndex = 13;
            this.label29.Text = "Assemblies";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label28.ForeColor = System.Drawing.Color.SteelBlue;
            this.label28.Location = new System.Drawing.Point(0, 241);
            this.label28.Margin = new System.Windows.Forms.Padding(0);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(74, 20);
            this.label28.TabIndex = 12;
            this.label28.Text = "Threads";
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtDescription.BackColor = System.Drawing.SystemColors.Control;
            this.txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDescription.Location = new System.Drawing.Point(69, 51);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ReadOnly = true;
            this.txtDescription.Size = new System.Drawing.Size(88, 13);
            this.txtDescription.TabIndex = 75;
            this.txtDescription.Text = "<Description>";
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(1, 51);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(63, 13);
            this.lblDescription.TabIndex = 74;
            this.lblDescription.Text = "Description:";
            // 
            // txtCommandLine
            // 
            this.txtCommandLine.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtCommandLine.BackColor = System.Drawing.SystemColors.Control;
            this.txtCommandLine.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCommandLine.Location = new System.Drawing.Point(69, 67);
            this.txtCommandLine.Name = "txtCommandLine";
            this.txtCommandLine.ReadOnly = true;
            this.txtCommandLine.Size = new System.Drawing.Size(88, 13);
            this.txtCommandLine.TabIndex = 73;
            this.txtCommandLine.Text = "<Command Line>";
            // 
            // lblCommandLine
            // 
            this.lblCommandLine.AutoSize = true;
            this.lblCommandLine.Location = new System.Drawing.Point(1, 67);
            this.lblCommandLine.Name = "lblCommandLine";
            this.lblCommandLine.Size = new System.Drawing.Size(54, 13);
            this.lblCommandLine.TabIndex = 72;
            this.lblCommandLine.Text = "Cmd Line:";
            // 
            // lblProductName
            // 
            this.lblProductName.AutoSize = true;
            this.lblProductName.Location = new System.Drawing.Point(1, 3);
            this.lblProductName.Name = "lblProductName";
            this.lblProductName.Size = new System.Drawing.Size(47, 13);
            this.lblProductName.TabIndex = 51;
            this.lblProductName.Text = "Product:";
            // 
            // txtProductName
            // 
            this.txtProductName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtProductName.BackColor = System.Drawing.SystemColors.Control;
            this.txtProductName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtProductName.Location = new System.Drawing.Point(69, 3);
            this.txtProductName.Name = "txtProductName";
            this.txtProductName.ReadOnly = true;
            this.txtProductName.Size = new System.Drawing.Size(88, 13);
            this.txtProductName.TabIndex = 50;
            this.txtProductName.Text = "<Product Name>";
            // 
            // txtTimeZone
            // 
            this.txtTimeZone.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtTimeZone.BackColor = System.Drawing.SystemColors.Control;
            this.txtTimeZone.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtTimeZone.Location = new System.Drawing.Point(69, 195);
            this.txtTimeZone.Name = "txtTimeZone";
            this.txtTimeZone.ReadOnly = true;
            this.txtTimeZone.Size = new System.Drawing.Size(88, 13);
            this.txtTimeZone.TabIndex = 61;
            this.txtTimeZone.Text = "<TimeZone>";
            // 
            // lblTimeZone
            // 
            this.lblTimeZone.AutoSize = true;
            this.lblTimeZone.Location = new System.Drawing.Point(1, 195);
            this.lblTimeZone.Name = "lblTimeZone";
            this.lblTimeZone.Size = new System.Drawing.Size(61, 13);
            this.lblTimeZone.TabIndex = 68;
            this.lblTimeZone.Text = "Time Zone:";
            // 
            // txtDuration
            // 
            this.txtDuration.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtDuration.BackColor = System.Drawing.SystemColors.Control;
            this.txtDuration.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDuration.Location = new System.Drawing.Point(69, 179);
            this.txtDuration.Name = "txtDuration";
            this.txtDuration.ReadOnly = true;
            this.txtDuration.Size = new System.Drawing.Size(88, 13);
            this.txtDuration.TabIndex = 60;
            this.txtDuration.Text = "<Duration>";
            // 
            // txtEndTime
            // 
            this.txtEndTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtEndTime.BackColor = System.Drawing.SystemColors.Control;
            this.txtEndTime.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtEndTime.Location = new System.Drawing.Point(69, 163);
            this.txtEndTime.Name = "txtEndTime";
            this.txtEndTime.ReadOnly = true;
            this.txtEndTime.Size = new System.Drawing.Size(88, 13);
            this.txtEndTime.TabIndex = 59;
            this.txtEndTime.Text = "<End Date & Time>";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(1, 35);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(45, 13);
            this.lblVersion.TabIndex = 66;
            this.lblVersion.Text = "Version:";
            // 
            // txtStartTime
            // 
            this.txtStartTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtStartTime.BackColor = System.Drawing.SystemColors.Control;
            this.txtStartTime.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtStartTime.Location = new System.Drawing.Point(69, 147);
            this.txtStartTime.Name = "txtStartTime";
            this.txtStartTime.ReadOnly = true;
            this.txtStartTime.Size = new System.Drawing.Size(88, 13);
            this.txtStartTime.TabIndex = 57;
            this.txtStartTime.Text = "<Start Date & Time>";
            // 
            // lblDuration
            // 
            this.lblDuration.AutoSize = true;
            this.lblDuration.Location = new System.Drawing.Point(1, 179);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.Size = new System.Drawing.Size(50, 13);
            this.lblDuration.TabIndex = 64;
            this.lblDuration.Text = "Duration:";
            // 
            // lblEndTime
            // 
            this.lblEndTime.AutoSize = true;
            this.lblEndTime.Location = new System.Drawing.Point(1, 163);
            this.lblEndTime.Name = "lblEndTime";
            this.lblEndTime.Size = new System.Drawing.Size(29, 13);
            this.lblEndTime.TabIndex = 63;
            this.lblEndTime.Text = "End:";
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(1, 83);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(32, 13);
            this.lblUserName.TabIndex = 67;
            this.lblUserName.Text = "User:";
            // 
            // lblStartTime
            // 
            this.lblStartTime.AutoSize = true;
            this.lblStartTime.Location = new System.Drawing.Point(1, 147);
            this.lblStartTime.Name = "lblStartTime";
            this.lblStartTime.Size = new System.Drawing.Size(32, 13);
            this.lblStartTime.TabIndex = 62;
            this.lblStartTime.Text = "Start:";
            // 
            // txtVersion
            // 
            this.txtVersion.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtVersion.BackColor = System.Drawing.SystemColors.Control;
            this.txtVersion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtVersion.Location = new System.Drawing.Point(69, 35);
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.ReadOnly = true;
            this.txtVersion.Size = new System.Drawing.Size(88, 13);
            this.txtVersion.TabIndex = 53;
            this.txtVersion.Text = "<Version>";
            // 
            // txtUserName
            // 
            this.txtUserName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtUserName.BackColor = System.Drawing.SystemColors.Control;
            this.txtUserName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtUserName.Location = new System.Drawing.Point(69, 83);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.ReadOnly = true;
            this.txtUserName.Size = new System.Drawing.Size(89, 13);
            this.txtUserName.TabIndex = 54;
            this.txtUserName.Text = "<User Name>";
            // 
            // txtTerminalServer
            // 
            this.txtTerminalServer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtTerminalServer.BackColor = System.Drawing.SystemColors.Control;
            this.txtTerminalServer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtTerminalServer.Location = new System.Drawing.Point(69, 115);
            this.txtTerminalServer.Name = "txtTerminalServer";
            this.txtTerminalServer.ReadOnly = true;
            this.txtTerminalServer.Size = new System.Drawing.Size(84, 13);
            this.txtTerminalServer.TabIndex = 58;
            this.txtTerminalServer.Text = "<TerminalServer>";
            // 
            // lblApplication
            // 
            this.lblApplication.AutoSize = true;
            this.lblApplication.Location = new System.Drawing.Point(1, 19);
            this.lblApplication.Name = "lblApplication";
            this.lblApplication.Size = new System.Drawing.Size(62, 13);
            this.lblApplication.TabIndex = 65;
            this.lblApplication.Text = "Application:";
            // 
            // txtApplication
            // 
            this.txtApplication.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtApplication.BackColor = System.Drawing.SystemColors.Control;
            this.txtApplication.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtApplication.Location = new System.Drawing.Point(69, 19);
            this.txtApplication.Name = "txtApplication";
            this.txtApplication.ReadOnly = true;
            this.txtApplication.Size = new System.Drawing.Size(88, 13);
            this.txtApplication.TabIndex = 52;
            this.txtApplication.Text = "<Application Name>";
            // 
            // lblTerminalServer
            // 
            this.lblTerminalServer.AutoSize = true;
            this.lblTerminalServer.Location = new System.Drawing.Point(1, 115);
            this.lblTerminalServer.Name = "lblTerminalServer";
            this.lblTerminalServer.Size = new System.Drawing.Size(47, 13);
            this.lblTerminalServer.TabIndex = 71;
            this.lblTerminalServer.Text = "Remote:";
            // 
            // lblUserInteractive
            // 
            this.lblUserInteractive.AutoSize = true;
            this.lblUserInteractive.Location = new System.Drawing.Point(1, 99);
            this.lblUserInteractive.Name = "lblUserInteractive";
            this.lblUserInteractive.Size = new System.Drawing.Size(60, 13);
            this.lblUserInteractive.TabIndex = 69;
            this.lblUserInteractive.Text = "Interactive:";
            // 
            // txtUserInteractive
            // 
            this.txtUserInteractive.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtUserInteractive.BackColor = System.Drawing.SystemColors.Control;
            this.txtUserInteractive.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtUserInteractive.Location = new System.Drawing.Point(69, 99);
            this.txtUserInteractive.Name = "txtUserInteractive";
            this.txtUserInteractive.ReadOnly = true;
            this.txtUserInteractive.Size = new System.Drawing.Size(84, 13);
            this.txtUserInteractive.TabIndex = 55;
            this.txtUserInteractive.Text = "<UserInteractive>";
            // 
            // txtProcessorArchitecture
            // 
            this.txtProcessorArchitecture.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtProcessorArchitecture.BackColor = System.Drawing.SystemColors.Control;
            this.txtProcessorArchitecture.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtProcessorArchitecture.Location = new System.Drawing.Point(103, 99);
            this.txtProcessorArchitecture.Name = "txtProcessorArchitecture";
            this.txtProcessorArchitecture.ReadOnly = true;
            this.txtProcessorArchitecture.Size = new System.Drawing.Size(54, 13);
            this.txtProcessorArchitecture.TabIndex = 3;
            this.txtProcessorArchitecture.Text = "<Processor Architecture>";
            // 
            // txtComputer
            // 
            this.txtComputer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtComputer.BackColor = System.Drawing.SystemColors.Control;
            this.txtComputer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtComputer.Location = new System.Drawing.Point(74, 3);
            this.txtComputer.Name = "txtComputer";
            this.txtComputer.ReadOnly = true;
            this.txtComputer.Size = new System.Drawing.Size(83, 13);
            this.txtComputer.TabIndex = 0;
            this.txtComputer.Text = "<Computer Caption>";
            // 
            // txtRuntimeArchitecture
            // 
            this.txtRuntimeArchitecture.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtRuntimeArchitecture.BackColor = System.Drawing.SystemColors.Control;
            this.txtRuntimeArchitecture.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtRuntimeArchitecture.Location = new System.Drawing.Point(103, 115);
            this.txtRuntimeArchitecture.Name = "txtRuntimeArchitecture";
            this.txtRuntimeArchitecture.ReadOnly = true;
            this.txtRuntimeArchitecture.Size = new System.Drawing.Size(53, 13);
            this.txtRuntimeArchitecture.TabIndex = 4;
            this.txtRuntimeArchitecture.Text = "<Runtime Architecture>";
            // 
            // lblProcessorArchitecture
            // 
            this.lblProcessorArchitecture.AutoSize = true;
            this.lblProcessorArchitecture.Location = new System.Drawing.Point(3, 99);
            this.lblProcessorArchitecture.Name = "lblProcessorArchitecture";
            this.lblProcessorArchitecture.Size = new System.Drawing.Size(85, 13);
            this.lblProcessorArchitecture.TabIndex = 57;
            this.lblProcessorArchitecture.Text = "OS Architecture:";
            // 
            // txtRuntimeVersion
            // 
            this.txtRuntimeVersion.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtRuntimeVersion.BackColor = System.Drawing.SystemColors.Control;
            this.txtRuntimeVersion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtRuntimeVersion.Location = new System.Drawing.Point(103, 131);
            this.txtRuntimeVersion.Name = "txtRuntimeVersion";
            this.txtRuntimeVersion.ReadOnly = true;
            this.txtRuntimeVersion.Size = new System.Drawing.Size(53, 13);
            this.txtRuntimeVersion.TabIndex = 3;
            this.txtRuntimeVersion.Text = "<RuntimeVersion>";
            // 
            // lblRuntimeVersion
            // 
            this.lblRuntimeVersion.AutoSize = true;
            this.lblRuntimeVersion.Location = new System.Drawing.Point(3, 131);
            this.lblRuntimeVersion.Name = "lblRuntimeVersion";
            this.lblRuntimeVersion.Size = new System.Drawing.Size(73, 13);
            this.lblRuntimeVersion.TabIndex = 53;
            this.lblRuntimeVersion.Text = ".NET Version:";
            // 
            // lblRuntimeArchitecture
            // 
            this.lblRuntimeArchitecture.AutoSize = true;
            this.lblRuntimeArchitecture.Location = new System.Drawing.Point(3, 115);
            this.lblRuntimeArchitecture.Name = "lblRuntimeArchitecture";
            this.lblRuntimeArchitecture.Size = new System.Drawing.Size(89, 13);
            this.lblRuntimeArchitecture.TabIndex = 55;
            this.lblRuntimeArchitecture.Text = "App Architecture:";
            // 
            // lblOSVersion
            // 
            this.lblOSVersion.AutoSize = true;
            this.lblOSVersion.Location = new System.Drawing.Point(3, 19);
            this.lblOSVersion.Name = "lblOSVersion";
            this.lblOSVersion.Size = new System.Drawing.Size(25, 13);
            this.lblOSVersion.TabIndex = 0;
            this.lblOSVersion.Text = "OS:";
            // 
            // txtCurrentUICulture
            // 
            this.txtCurrentUICulture.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtCurrentUICulture.BackColor = System.Drawing.SystemColors.Control;
            this.txtCurrentUICulture.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCurrentUICulture.Location = new System.Drawing.Point(73, 195);
            this.txtCurrentUICulture.Name = "txtCurrentUICulture";
            this.txtCurrentUICulture.ReadOnly = true;
            this.txtCurrentUICulture.Size = new System.Drawing.Size(83, 13);
            this.txtCurrentUICulture.TabIndex = 10;
            this.txtCurrentUICulture.Text = "<UICulture>";
            // 
            // txtOSVersion
            // 
            this.txtOSVersion.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtOSVersion.BackColor = System.Drawing.SystemColors.Control;
            this.txtOSVersion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtOSVersion.Location = new System.Drawing.Point(74, 19);
            this.txtOSVersion.Name = "txtOSVersion";
            this.txtOSVersion.ReadOnly = true;
            this.txtOSVersion.Size = new System.Drawing.Size(83, 13);
            this.txtOSVersion.TabIndex = 1;
            this.txtOSVersion.Text = "<Operating System>";
            // 
            // lblCurrentUICulture
            // 
            this.lblCurrentUICulture.AutoSize = true;
            this.lblCurrentUICulture.Location = new System.Drawing.Point(3, 195);
            this.lblCurrentUICulture.Name = "lblCurrentUICulture";
            this.lblCurrentUICulture.Size = new System.Drawing.Size(57, 13);
            this.lblCurrentUICulture.TabIndex = 51;
            this.lblCurrentUICulture.Text = "UI Culture:";
            // 
            // lblProcessors
            // 
            this.lblProcessors.AutoSize = true;
            this.lblProcessors.Location = new System.Drawing.Point(3, 51);
            this.lblProcessors.Name = "lblProcessors";
            this.lblProcessors.Size = new System.Drawing.Size(62, 13);
            this.lblProcessors.TabIndex = 37;
            this.lblProcessors.Text = "Processors:";
            // 
            // txtCurrentCulture
            // 
            this.txtCurrentCulture.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtCurrentCulture.BackColor = System.Drawing.SystemColors.Control;
            this.txtCurrentCulture.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCurrentCulture.Location = new System.Drawing.Point(73, 179);
            this.txtCurrentCulture.Name = "txtCurrentCulture";
            this.txtCurrentCulture.ReadOnly = true;
            this.txtCurrentCulture.Size = new System.Drawing.Size(83, 13);
            this.txtCurrentCulture.TabIndex = 9;
            this.txtCurrentCulture.Text = "<Culture>";
            // 
            // txtProcessors
            // 
            this.txtProcessors.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtProcessors.BackColor = System.Drawing.SystemColors.Control;
            this.txtProcessors.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtProcessors.Location = new System.Drawing.Point(73, 51);
            this.txtProcessors.Name = "txtProcessors";
            this.txtProcessors.ReadOnly = true;
            this.txtProcessors.Size = new System.Drawing.Size(83, 13);
            this.txtProcessors.TabIndex = 2;
            this.txtProcessors.Text = "<Processors>";
            // 
            // lblCurrentCulture
            // 
            this.lblCurrentCulture.AutoSize = true;
            this.lblCurrentCulture.Location = new System.Drawing.Point(3, 179);
            this.lblCurrentCulture.Name = "lblCurrentCulture";
            this.lblCurrentCulture.Size = new System.Drawing.Size(43, 13);
            this.lblCurrentCulture.TabIndex = 49;
            this.lblCurrentCulture.Text = "Culture:";
            // 
            // lblMemory
            // 
            this.lblMemory.AutoSize = true;
            this.lblMemory.Location = new System.Drawing.Point(3, 35);
            this.lblMemory.Name = "lblMemory";
            this.lblMemory.Size = new System.Drawing.Size(47, 13);
            this.lblMemory.TabIndex = 39;
            this.lblMemory.Text = "Memory:";
            // 
            // txtOSCulture
            // 
            this.txtOSCulture.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtOSCulture.BackColor = System.Drawing.SystemColors.Control;
            this.txtOSCulture.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtOSCulture.Location = new System.Drawing.Point(74, 163);
            this.txtOSCulture.Name = "txtOSCulture";
            this.txtOSCulture.ReadOnly = true;
            this.txtOSCulture.Size = new System.Drawing.Size(83, 13);
            this.txtOSCulture.TabIndex = 8;
            this.txtOSCulture.Text = "<OSCulture>";
            // 
            // lblComputer
            // 
            this.lblComputer.AutoSize = true;
            this.lblComputer.Location = new System.Drawing.Point(3, 3);
            this.lblComputer.Name = "lblComputer";
            this.lblComputer.Size = new System.Drawing.Size(55, 13);
            this.lblComputer.TabIndex = 33;
            this.lblComputer.Text = "Computer:";
            // 
            // lblOSCulture
            // 
            this.lblOSCulture.AutoSize = true;
            this.lblOSCulture.Location = new System.Drawing.Point(3, 163);
            this.lblOSCulture.Name = "lblOSCulture";
            this.lblOSCulture.Size = new System.Drawing.Size(61, 13);
            this.lblOSCulture.TabIndex = 47;
            this.lblOSCulture.Text = "OS Culture:";
            // 
            // txtMemory
            // 
            this.txtMemory.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtMemory.BackColor = System.Drawing.SystemColors.Control;
            this.txtMemory.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMemory.Location = new System.Drawing.Point(74, 35);
            this.txtMemory.Name = "txtMemory";
            this.txtMemory.ReadOnly = true;
            this.txtMemory.Size = new System.Drawing.Size(83, 13);
            this.txtMemory.TabIndex = 4;
            this.txtMemory.Text = "<Memory>";
            // 
            // lblScreenSize
            // 
            this.lblScreenSize.AutoSize = true;
            this.lblScreenSize.Location = new System.Drawing.Point(3, 67);
            this.lblScreenSize.Name = "lblScreenSize";
            this.lblScreenSize.Size = new System.Drawing.Size(67, 13);
            this.lblScreenSize.TabIndex = 41;
            this.lblScreenSize.Text = "Screen Size:";
            // 
            // txtScreenSize
            // 
            this.txtScreenSize.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtScreenSize.BackColor = System.Drawing.SystemColors.Control;
            this.txtScreenSize.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtScreenSize.Location = new System.Drawing.Point(73, 67);
            this.txtScreenSize.Name = "txtScreenSize";
            this.txtScreenSize.ReadOnly = true;
            this.txtScreenSize.Size = new System.Drawing.Size(83, 13);
            this.txtScreenSize.TabIndex = 5;
            this.txtScreenSize.Text = "<Screen Size>";
            // 
            // sessionMetricPanel
            // 
            this.sessionMetricPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.sessionMetricPanel.Controls.Add(this.lblDeserializationFailure);
            this.sessionMetricPanel.Controls.Add(this.deserializationErrorIcon);
            this.sessionMetricPanel.Controls.Add(this.btnSessionFileSummary);
            this.sessionMetricPanel.Controls.Add(this.warningIcon);
            this.sessionMetricPanel.Controls.Add(this.errorIcon);
            this.sessionMetricPanel.Controls.Add(this.criticalIcon);
            this.sessionMetricPanel.Controls.Add(this.statusIcon);
            this.sessionMetricPanel.Controls.Add(this.lblAllMessages);
            this.sessionMetricPanel.Controls.Add(this.txtAllMessages);
            this.sessionMetricPanel.Controls.Add(this.txtStatus);
            this.sessionMetricPanel.Controls.Add(this.txtCriticalMessages);
            this.sessionMetricPanel.Controls.Add(this.lblStatus);
            this.sessionMetricPanel.Controls.Add(this.lblCriticalMessages);
            this.sessionMetricPanel.Controls.Add(this.lblWarningMessages);
            this.sessionMetricPanel.Controls.Add(this.txtErrorMessages);
            this.sessionMetricPanel.Controls.Add(this.txtWarningMessages);
            this.sessionMetricPanel.Controls.Add(this.lblErrorMessages);
            this.sessionMetricPanel.Location = new System.Drawing.Point(481, 0);
            this.sessionMetricPanel.Margin = new System.Windows.Forms.Padding(0);
            this.sessionMetricPanel.Name = "sessionMetricPanel";
            this.sessionMetricPanel.Size = new System.Drawing.Size(168, 212);
            this.sessionMetricPanel.TabIndex = 14;
            // 
            // lblDeserializationFailure
            // 
            this.lblDeserializationFailure.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblDeserializationFailure.AutoEllipsis = true;
            this.lblDeserializationFailure.Location = new System.Drawing.Point(26, 150);
            this.lblDeserializationFailure.Name = "lblDeserializationFailure";
            this.lblDeserializationFailure.Size = new System.Drawing.Size(139, 32);
            this.lblDeserializationFailure.TabIndex = 58;
            this.lblDeserializationFailure.Text = "<Deserialization Failure Message>";
            // 
            // deserializationErrorIcon
            // 
            this.deserializationErrorIcon.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.deserializationErrorIcon.Location = new System.Drawing.Point(4, 147);
            this.deserializationErrorIcon.Name = "deserializationErrorIcon";
            this.deserializationErrorIcon.Size = new System.Drawing.Size(16, 16);
            this.deserializationErrorIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.deserializationErrorIcon.TabIndex = 57;
            this.deserializationErrorIcon.TabStop = false;
            // 
            // btnSessionFileSummary
            // 
            this.btnSessionFileSummary.Location = new System.Drawing.Point(82, 185);
            this.btnSessionFileSummary.Name = "btnSessionFileSummary";
            this.btnSessionFileSummary.Size = new System.Drawing.Size(83, 23);
            this.btnSessionFileSummary.TabIndex = 56;
            this.btnSessionFileSummary.Text = "Data Sizes";
            this.btnSessionFileSummary.UseVisualStyleBackColor = true;
            this.btnSessionFileSummary.Click += new System.EventHandler(this.btnSessionFileSummary_Click);
            // 
            // warningIcon
            // 
            this.warningIcon.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.warningIcon.Location = new System.Drawing.Point(4, 58);
            this.warningIcon.Name = "warningIcon";
            this.warningIcon.Size = new System.Drawing.Size(16, 16);
            this.warningIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.warningIcon.TabIndex = 55;
            this.warningIcon.TabStop = false;
            // 
            // errorIcon
            // 
            this.errorIcon.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.errorIcon.Location = new System.Drawing.Point(4, 39);
            this.errorIcon.Name = "errorIcon";
            this.errorIcon.Size = new System.Drawing.Size(16, 16);
            this.errorIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.errorIcon.TabIndex = 54;
            this.errorIcon.TabStop = false;
            // 
            // criticalIcon
            // 
            this.criticalIcon.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.criticalIcon.Location = new System.Drawing.Point(4, 20);
            this.criticalIcon.Name = "criticalIcon";
            this.criticalIcon.Size = new System.Drawing.Size(16, 16);
            this.criticalIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.criticalIcon.TabIndex = 53;
            this.criticalIcon.TabStop = false;
            // 
            // statusIcon
            // 
            this.statusIcon.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.statusIcon.Location = new System.Drawing.Point(4, 1);
            this.statusIcon.Name = "statusIcon";
            this.statusIcon.Size = new System.Drawing.Size(16, 16);
            this.statusIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.statusIcon.TabIndex = 52;
            this.statusIcon.TabStop = false;
            // 
            // lblAllMessages
            // 
            this.lblAllMessages.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblAllMessages.AutoSize = true;
            this.lblAllMessages.Location = new System.Drawing.Point(19, 79);
            this.lblAllMessages.Name = "lblAllMessages";
            this.lblAllMessages.Size = new System.Drawing.Size(58, 13);
            this.lblAllMessages.TabIndex = 50;
            this.lblAllMessages.Text = "Messages:";
            // 
            // txtAllMessages
            // 
            this.txtAllMessages.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtAllMessages.BackColor = System.Drawing.SystemColors.Control;
            this.txtAllMessages.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAllMessages.Location = new System.Drawing.Point(82, 79);
            this.txtAllMessages.Name = "txtAllMessages";
            this.txtAllMessages.ReadOnly = true;
            this.txtAllMessages.Size = new System.Drawing.Size(83, 13);
            this.txtAllMessages.TabIndex = 51;
            this.txtAllMessages.Text = "<All Messages>";
            this.txtAllMessages.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtStatus
            // 
            this.txtStatus.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtStatus.BackColor = System.Drawing.SystemColors.Control;
            this.txtStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtStatus.Location = new System.Drawing.Point(85, 3);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.ReadOnly = true;
            this.txtStatus.Size = new System.Drawing.Size(80, 13);
            this.txtStatus.TabIndex = 47;
            this.txtStatus.Text = "<Status>";
            this.txtStatus.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtCriticalMessages
            // 
            this.txtCriticalMessages.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtCriticalMessages.BackColor = System.Drawing.SystemColors.Control;
            this.txtCriticalMessages.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCriticalMessages.Location = new System.Drawing.Point(82, 22);
            this.txtCriticalMessages.Name = "txtCriticalMessages";
            this.txtCriticalMessages.ReadOnly = true;
            this.txtCriticalMessages.Size = new System.Drawing.Size(83, 13);
            this.txtCriticalMessages.TabIndex = 43;
            this.txtCriticalMessages.Text = "<Critical Messages>";
            this.txtCriticalMessages.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(19, 3);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(40, 13);
            this.lblStatus.TabIndex = 46;
            this.lblStatus.Text = "Status:";
            // 
            // lblCriticalMessages
            // 
            this.lblCriticalMessages.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblCriticalMessages.AutoSize = true;
            this.lblCriticalMessages.Location = new System.Drawing.Point(19, 22);
            this.lblCriticalMessages.Name = "lblCriticalMessages";
            this.lblCriticalMessages.Size = new System.Drawing.Size(41, 13);
            this.lblCriticalMessages.TabIndex = 42;
            this.lblCriticalMessages.Text = "Critical:";
            // 
            // lblWarningMessages
            // 
            this.lblWarningMessages.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblWarningMessages.AutoSize = true;
            this.lblWarningMessages.Location = new System.Drawing.Point(19, 60);
            this.lblWarningMessages.Name = "lblWarningMessages";
            this.lblWarningMessages.Size = new System.Drawing.Size(50, 13);
            this.lblWarningMessages.TabIndex = 46;
            this.lblWarningMessages.Text = "Warning:";
            // 
            // txtErrorMessages
            // 
            this.txtErrorMessages.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtErrorMessages.BackColor = System.Drawing.SystemColors.Control;
            this.txtErrorMessages.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtErrorMessages.Location = new System.Drawing.Point(82, 41);
            this.txtErrorMessages.Name = "txtErrorMessages";
            this.txtErrorMessages.ReadOnly = true;
            this.txtErrorMessages.Size = new System.Drawing.Size(83, 13);
            this.txtErrorMessages.TabIndex = 45;
            this.txtErrorMessages.Text = "<Error Messages>";
            this.txtErrorMessages.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtWarningMessages
            // 
            this.txtWarningMessages.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtWarningMessages.BackColor = System.Drawing.SystemColors.Control;
            this.txtWarningMessages.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtWarningMessages.Location = new System.Drawing.Point(82, 60);
            this.txtWarningMessages.Name = "txtWarningMessages";
            this.txtWarningMessages.ReadOnly = true;
            this.txtWarningMessages.Size = new System.Drawing.Size(83, 13);
            this.txtWarningMessages.TabIndex = 47;
            this.txtWarningMessages.Text = "<Warning Messages>";
            this.txtWarningMessages.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblErrorMessages
            // 
            this.lblErrorMessages.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblErrorMessages.AutoSize = true;
            this.lblErrorMessages.Location = new System.Drawing.Point(19, 41);
            this.lblErrorMessages.Name = "lblErrorMessages";
            this.lblErrorMessages.Size = new System.Drawing.Size(32, 13);
            this.lblErrorMessages.TabIndex = 44;
            this.lblErrorMessages.Text = "Error:";
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label30.ForeColor = System.Drawing.Color.SteelBlue;
            this.label30.Location = new System.Drawing.Point(0, 0);
            this.label30.Margin = new System.Windows.Forms.Padding(0);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(134, 20);
            this.label30.TabIndex = 16;
            this.label30.Text = "Session Details";
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // smallIconImages
            // 
            this.smallIconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIconImages.ImageStream")));
            this.smallIconImages.TransparentColor = System.Drawing.Color.Magenta;
            this.smallIconImages.Images.SetKeyName(0, "critical");
            this.smallIconImages.Images.SetKeyName(1, "error");
            this.smallIconImages.Images.SetKeyName(2, "warning");
            this.smallIconImages.Images.SetKeyName(3, "information");
            this.smallIconImages.Images.SetKeyName(4, "flag_blue");
            this.smallIconImages.Images.SetKeyName(5, "flag_green");
            this.smallIconImages.Images.SetKeyName(6, "flag_red");
            this.smallIconImages.Images.SetKeyName(7, "comment");
            this.smallIconImages.Images.SetKeyName(8, "details");
            this.smallIconImages.Images.SetKeyName(9, "source");
            // 
            // toolTipGenerator
            // 
            this.toolTipGenerator.AutoPopDelay = 5500;
            this.toolTipGenerator.ImageList = null;
            this.toolTipGenerator.InitialDelay = 200;
            // 
            // mainTableLayoutPanel
            // 
            this.mainTableLayoutPanel.ColumnCount = 1;
            this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainTableLayoutPanel.Controls.Add(this.label29, 0, 4);
            this.mainTableLayoutPanel.Controls.Add(this.sessionDetailsLayoutPanel, 0, 1);
            this.mainTableLayoutPanel.Controls.Add(this.label28, 0, 2);
            this.mainTableLayoutPanel.Controls.Add(this.label30, 0, 0);
            this.mainTableLayoutPanel.Controls.Add(this.assemblies, 0, 5);
            this.mainTableLayoutPanel.Controls.Add(this.threads, 0, 3);
            this.mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mainTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            this.mainTableLayoutPanel.RowCount = 6;
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 215F));
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mainTableLayoutPanel.Size = new System.Drawing.Size(670, 640);
            this.mainTableLayoutPanel.TabIndex = 17;
            // 
            // sessionDetailsLayoutPanel
            // 
            this.sessionDetailsLayoutPanel.ColumnCount = 4;
            this.sessionDetailsLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.sessionDetailsLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.sessionDetailsLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.sessionDetailsLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 169F));
            this.sessionDetailsLayoutPanel.Controls.Add(this.propertiesGrid, 2, 0);
            this.sessionDetailsLayoutPanel.Controls.Add(this.sessionMetricPanel, 3, 0);
            this.sessionDetailsLayoutPanel.Controls.Add(this.sessionDetailsLeftPanel, 0, 0);
            this.sessionDetailsLayoutPanel.Controls.Add(this.sessionDetailsRightPanel, 1, 0);
            this.sessionDetailsLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.sessionDetailsLayoutPanel.Location = new System.Drawing.Point(21, 26);
            this.sessionDetailsLayoutPanel.Margin = new System.Windows.Forms.Padding(21, 0, 0, 0);
            this.sessionDetailsLayoutPanel.Name = "sessionDetailsLayoutPanel";
            this.sessionDetailsLayoutPanel.RowCount = 1;
            this.sessionDetailsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.sessionDetailsLayoutPanel.Size = new System.Drawing.Size(649, 215);
            this.sessionDetailsLayoutPanel.TabIndex = 17;
            // 
            // propertiesGrid
            // 
            this.propertiesGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.propertiesGrid.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.propertiesGrid.Location = new System.Drawing.Point(323, 3);
            this.propertiesGrid.Name = "propertiesGrid";
            this.propertiesGrid.Properties = null;
            this.propertiesGrid.Size = new System.Drawing.Size(154, 209);
            this.propertiesGrid.TabIndex = 1;
            // 
            // sessionDetailsLeftPanel
            // 
            this.sessionDetailsLeftPanel.Controls.Add(this.txtDescription);
            this.sessionDetailsLeftPanel.Controls.Add(this.txtProductName);
            this.sessionDetailsLeftPanel.Controls.Add(this.lblDescription);
            this.sessionDetailsLeftPanel.Controls.Add(this.txtUserInteractive);
            this.sessionDetailsLeftPanel.Controls.Add(this.txtCommandLine);
            this.sessionDetailsLeftPanel.Controls.Add(this.lblUserInteractive);
            this.sessionDetailsLeftPanel.Controls.Add(this.lblCommandLine);
            this.sessionDetailsLeftPanel.Controls.Add(this.lblTerminalServer);
            this.sessionDetailsLeftPanel.Controls.Add(this.lblProductName);
            this.sessionDetailsLeftPanel.Controls.Add(this.txtApplication);
            this.sessionDetailsLeftPanel.Controls.Add(this.lblApplication);
            this.sessionDetailsLeftPanel.Controls.Add(this.txtTimeZone);
            this.sessionDetailsLeftPanel.Controls.Add(this.txtTerminalServer);
            this.sessionDetailsLeftPanel.Controls.Add(this.lblTimeZone);
            this.sessionDetailsLeftPanel.Controls.Add(this.txtUserName);
            this.sessionDetailsLeftPanel.Controls.Add(this.txtDuration);
            this.sessionDetailsLeftPanel.Controls.Add(this.txtVersion);
            this.sessionDetailsLeftPanel.Controls.Add(this.txtEndTime);
            this.sessionDetailsLeftPanel.Controls.Add(this.lblStartTime);
            this.sessionDetailsLeftPanel.Controls.Add(this.lblVersion);
            this.sessionDetailsLeftPanel.Controls.Add(this.lblUserName);
            this.sessionDetailsLeftPanel.Controls.Add(this.txtStartTime);
            this.sessionDetailsLeftPanel.Controls.Add(this.lblEndTime);
            this.sessionDetailsLeftPanel.Controls.Add(this.lblDuration);
            this.sessionDetailsLeftPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sessionDetailsLeftPanel.Location = new System.Drawing.Point(0, 0);
            this.sessionDetailsLeftPanel.Margin = new System.Windows.Forms.Padding(0);
            this.sessionDetailsLeftPanel.Name = "sessionDetailsLeftPanel";
            this.sessionDetailsLeftPanel.Size = new System.Drawing.Size(160, 215);
            this.sessionDetailsLeftPanel.TabIndex = 2;
            // 
            // sessionDetailsRightPanel
            // 
            this.sessionDetailsRightPanel.Controls.Add(this.txtProcessorArchitecture);
            this.sessionDetailsRightPanel.Controls.Add(this.txtComputer);
            this.sessionDetailsRightPanel.Controls.Add(this.txtScreenSize);
            this.sessionDetailsRightPanel.Controls.Add(this.txtRuntimeArchitecture);
            this.sessionDetailsRightPanel.Controls.Add(this.lblScreenSize);
            this.sessionDetailsRightPanel.Controls.Add(this.lblProcessorArchitecture);
            this.sessionDetailsRightPanel.Controls.Add(this.txtMemory);
            this.sessionDetailsRightPanel.Controls.Add(this.txtRuntimeVersion);
            this.sessionDetailsRightPanel.Controls.Add(this.lblOSCulture);
            this.sessionDetailsRightPanel.Controls.Add(this.lblRuntimeVersion);
            this.sessionDetailsRightPanel.Controls.Add(this.lblComputer);
            this.sessionDetailsRightPanel.Controls.Add(this.lblRuntimeArchitecture);
            this.sessionDetailsRightPanel.Controls.Add(this.txtOSCulture);
            this.sessionDetailsRightPanel.Controls.Add(this.lblOSVersion);
            this.sessionDetailsRightPanel.Controls.Add(this.lblMemory);
            this.sessionDetailsRightPanel.Controls.Add(this.txtCurrentUICulture);
            this.sessionDetailsRightPanel.Controls.Add(this.lblCurrentCulture);
            this.sessionDetailsRightPanel.Controls.Add(this.txtOSVersion);
            this.sessionDetailsRightPanel.Controls.Add(this.txtProcessors);
            this.sessionDetailsRightPanel.Controls.Add(this.lblCurrentUICulture);
            this.sessionDetailsRightPanel.Controls.Add(this.txtCurrentCulture);
            this.sessionDetailsRightPanel.Controls.Add(this.lblProcessors);
            this.sessionDetailsRightPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sessionDetailsRightPanel.Location = new System.Drawing.Point(160, 0);
            this.sessionDetailsRightPanel.Margin = new System.Windows.Forms.Padding(0);
            this.sessionDetailsRightPanel.Name = "sessionDetailsRightPanel";
            this.sessionDetailsRightPanel.Size = new System.Drawing.Size(160, 215);
            this.sessionDetailsRightPanel.TabIndex = 3;
            // 
            // assemblies
            // 
            this.assemblies.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.assemblies.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.assemblies.Location = new System.Drawing.Point(21, 469);
            this.assemblies.Margin = new System.Windows.Forms.Padding(21, 3, 3, 3);
            this.assemblies.Name = "assemblies";
            this.assemblies.Size = new System.Drawing.Size(646, 168);
            this.assemblies.TabIndex = 9;
            this.assemblies.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
            // 
            // threads
            // 
            this.threads.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.threads.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.threads.Location = new System.Drawing.Point(21, 270);
            this.threads.Margin = new System.Windows.Forms.Padding(21, 3, 3, 3);
            this.threads.Name = "threads";
            this.threads.Size = new System.Drawing.Size(646, 167);
            this.threads.TabIndex = 18;
            this.threads.Threads = null;
            this.threads.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
            // 
            // UISessionDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainTableLayoutPanel);
            this.garvatecHelpProvider.SetHelpKeyword(this, "Viewer_Session_Details_Introduction.html");
            this.garvatecHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.garvatecHelpProvider.SetHelpString(this, "");
            this.MinimumSize = new System.Drawing.Size(601, 388);
            this.Name = "UISessionDetails";
            this.garvatecHelpProvider.SetShowHelp(this, true);
            this.Size = new System.Drawing.Size(670, 640);
            this.sessionMetricPanel.ResumeLayout(false);
            this.sessionMetricPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deserializationErrorIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.criticalIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusIcon)).EndInit();
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            this.sessionDetailsLayoutPanel.ResumeLayout(false);
            this.sessionDetailsLeftPanel.ResumeLayout(false);
            this.sessionDetailsLeftPanel.PerformLayout();
            this.sessionDetailsRightPanel.ResumeLayout(false);
            this.sessionDetailsRightPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
