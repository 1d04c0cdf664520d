using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Analyst.Data;
using Garvatec.Monitor.Windows.UI.Internal;
using Garvatec.Windows.UI;
using Janus.Windows.GridEX;
using Janus.Windows.UI.CommandBars;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// <para>
    /// Displays details about a specific log message.
    /// </para><para>
    /// This form is intended to be used as a modeless window.
    /// </para>
    /// </summary>
    public class UILogMessageView : XtraForm, IUIView
    {
        /// <summary>
        /// The session never changes for the life of the form and supplies the total count shown in
        /// the caption.
        /// </summary>
        private readonly Session m_Session;
        private UILogMessageViewUserPreferences m_UserPreferences;

        private LogMessage m_LogMessage;

        /// <summary>
        /// Set when the form is shown and used on close to measure how long the view was open for
        /// usage metrics.
        /// </summary>
        private DateTimeOffset m_LastShowDt;

        /// <summary>
        /// Fires after the view is closed
        /// </summary>
        /// <remarks>Only occurs after an UI close is confirmed and the view is closed</remarks>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Fires before the view is closed
        /// </summary>
        /// <remarks>Only occurs after an UI close is confirmed - EventArgs.CloseReason will always by WindowsFormsControlExited.</remarks>
        public event FormClosingEventHandler ViewClosing;

        /// <summary>
        /// Creates a new instance of this form with the specified log message selected.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="message">A log message to select or null</param>
        /// <param name="visualStyle">The style to apply to new child controls</param>
        public UILogMessageView(Session session, LogMessage message, VisualStyle visualStyle)
        {
            //store off our session.
            m_Session = session;

            //required for desinger support of this form.
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            logMessageDetail.VisualStyle = visualStyle;

            //Do these two after the form is initialized and the controls are initialized.
            logMessageDetail.Session = session;
            SetDisplayLogMessage(message);                //sets a property on the control...
        }

        /// <summary>
        /// Refreshes the information on this view from its source session.
        /// </summary>
        public void RefreshData()
        {
            //do nothing - we no longer have to manually update the displays.
        }

        /// <summary>
        /// Closes the view
        /// </summary>
        /// <param name="closeReason">The reason the close was initiated</param>
        /// <returns>True if the view was successfully closed or false if it may not be closed now.</returns>
        public bool Close(CloseReason closeReason)
        {
            //nothing special to do, we can always close happily.
            return true;
        }

        /// <summary>
        /// Gets the UI Command manager used by this control, if any.
        /// </summary>
        public UICommandManager CommandManager
        {
            get
            {
                //we don't have one.
                return null;
            }
        }

        /// <summary>
        /// Get the log message being displayed.
        /// </summary>
        public LogMessage LogMessage
        {
            get { return m_LogMessage; }
        }

        /// <summary>
        /// Controls whether the message shows "preformatted" or still marked up in xml.
        /// </summary>
        /// <remarks>
        /// Setting to false turns off the &lt;PRE&gt; section around the description.
        /// To be clear, although the text may be marked up in XML, it is already completely formatted -
        /// the room need not be preserved. Thus, we go further with the standard "preformat" setting
        /// and manually control the rooms so we can clean up the presentation all the more.
        /// </remarks>
        public bool ShowDescriptionPreformatted
        {
            get
            {
                return logMessageDetail.ShowDescriptionPreformatted;
            }

            set
            {
                logMessageDetail.ShowDescriptionPreformatted = value;
            }
        }

        /// <summary>
        /// Ensures that we are properly restored when activated.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            // If the form is restored by activation while minimized, it returns to the maximized
            // or normal state saved in the user's preferences. m_UserPreferences is set in OnShown
            // and stays null if creating it failed.
            if (WindowState == FormWindowState.Minimized)
            {
                //unminimize...
                WindowState = (m_UserPreferences != null && m_UserPreferences.MainWindowMaximized) ? FormWindowState.Maximized : FormWindowState.Normal;
            }
        }

        /// <summary>
        /// User preferences are loaded on first show rather than in the constructor, and are built
        /// from this form. A failure is logged as a warning and the view still opens with its
        /// default settings.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            try
            {
                m_UserPreferences = new UILogMessageViewUserPreferences(this);

                ShowDescriptionPreformatted = m_UserPreferences.ShowDescriptionPreformatted;
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.WaitForCommit, ex, "Garvatec.User Interface.Session Viewer", "Exception forming user preferences.", null);
            }

            //Required to refresh our controls.
            RefreshData();

            m_LastShowDt = DateTimeOffset.Now;
        }

        /// <summary>
        /// Raise an event that our view has closed
        /// </summary>
        /// <param name="e">Close event parameters</param>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // This assumes OnShown has run; otherwise m_LastShowDt is still its default and the
            // recorded duration would be meaningless.
            UsageMetrics.RecordLogMessageViewUsageMetric(DateTimeOffset.Now - m_LastShowDt);

            // The display preference is written back only if the preferences object was created
            // successfully.
            if (m_UserPreferences != null)
            {
                m_UserPreferences.ShowDescriptionPreformatted = ShowDescriptionPreformatted;
            }

            OnViewClosed(new EventArgs()); //The closing itself is the closer param

            base.OnFormClosed(e);
        }

        /// <summary>
        /// Fires before the view is closed
        /// </summary>
        /// <remarks>Only occurs after an UI close is confirmed - EventArgs.CloseReason will always by WindowsFormsControlExited.</remarks>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            OnViewClosing(e);

            base.OnFormClosing (e);
        }

        /// <summary>
        /// Invokes the ViewClosed event as needed
        /// </summary>
        protected void OnViewClosed(EventArgs e)
        {
            EventHandler localHandler = ViewClosed;
            if (localHandler != null)
            {
                localHandler(this, e);
            }
        }

        /// <summary>
        /// Invokes the ViewClosing event as needed
        /// </summary>
        protected void OnViewClosing(FormClosingEventArgs e)
        {
            FormClosingEventHandler localHandler = ViewClosing;
            if (localHandler != null)
            {
                localHandler(this, e);
            }
        }

        /// <summary>
        /// Writes the current preformatted setting into the preferences so it can be saved while
        /// the form is still open.
        /// </summary>
        internal void SaveSettings()
        {
            if (m_UserPreferences != null)
            {
                //display state
                m_UserPreferences.ShowDescriptionPreformatted = ShowDescriptionPreformatted;
            }
        }

        /// <summary>
        /// Updates the selected log message
        /// </summary>
        /// <param name="newMessage">The new log message</param>
        private void SetDisplayLogMessage(LogMessage newMessage)
        {
            //see if we already are displaying this message.
            if (object.ReferenceEquals(m_LogMessage, newMessage))
            {
                return;
            }

            m_LogMessage = newMessage;

            //update our display as appropriate.
            if (m_LogMessage == null)
            {
                Text = "(No log message)";
            }
            else
            {
                //NOTE: We use the INDEX of the log message so if we start with the first message, it is 1 even though its index is 0.
                string caption = String.Format("{0:N0} of {1:N0}: {2}", m_LogMessage.IndexOf + 1, m_Session.MessageCount, m_LogMessage.Caption);
                // Captions longer than 100 characters are cut to 100 and an ellipsis is added, so
                // the title bar can show at most 103 characters.
                if (caption.Length > 100)
                {
                    caption = caption.Substring(0, 100) + "...";
                }

                Text = caption;
            }

            logMessageDetail.LogMessage = m_LogMessage;
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private UILogMessageDetailView logMessageDetail;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UILogMessageView));
            this.logMessageDetail = new UILogMessageDetailView();
            this.SuspendLayout();
            // 
            // logMessageDetail
            // 
            this.logMessageDetail.Dock = DockStyle.Fill;
            this.logMessageDetail.Font = new Font("Segoe UI", 8.25F);
            this.logMessageDetail.Location = new Point(0, 0);
            this.logMessageDetail.LogMessage = null;
            this.logMessageDetail.Name = "logMessageDetail";
            this.logMessageDetail.Session = null;
            this.logMessageDetail.ShowDescriptionPreformatted = false;
            this.logMessageDetail.Size = new Size(939, 874);
            this.logMessageDetail.TabIndex = 2;
            // 
            // UILogMessageView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(939, 874);
            this.Controls.Add(this.logMessageDetail);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "UILogMessageView";
            this.Text = "UILogMessageView";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
