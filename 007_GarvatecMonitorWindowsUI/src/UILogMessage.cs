using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using DevExpress.XtraEditors;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Shows one log message: its caption, severity, time, description, thread and source location.
    /// </summary>
    public partial class UILogMessage : XtraUserControl
    {
        private LogMessage m_LogMessage;
        private bool m_ShowDescriptionPreformatted;
        private bool m_ShowThreadInfo = true;
        private bool m_ShowLocationInfo = true;

        /// <summary>
        /// Create the control, showing no message.
        /// </summary>
        public UILogMessage()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            DisplayMessage();
        }

        /// <summary>
        /// The message shown; null shows none.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LogMessage LogMessage
        {
            get { return m_LogMessage; }
            set
            {
                m_LogMessage = value;
                DisplayMessage();
            }
        }

        /// <summary>
        /// True to show the description in a fixed width font without wrapping lines.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowDescriptionPreformatted
        {
            get { return m_ShowDescriptionPreformatted; }
            set
            {
                m_ShowDescriptionPreformatted = value;
                txtDescription.WordWrap = !value;
                txtDescription.Font = value ? FormTools.FixedWidthFont : FormTools.OSFont;
            }
        }

        /// <summary>
        /// True to show the thread that recorded the message.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowThreadInfo
        {
            get { return m_ShowThreadInfo; }
            set
            {
                m_ShowThreadInfo = value;
                lblThread.Visible = value;
            }
        }

        /// <summary>
        /// True to show where in the source the message was recorded.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowLocationInfo
        {
            get { return m_ShowLocationInfo; }
            set
            {
                m_ShowLocationInfo = value;
                lblLocation.Visible = value;
            }
        }

        private void DisplayMessage()
        {
            if (m_LogMessage == null)
            {
                lblCaption.Text = string.Empty;
                lblSeverity.Text = string.Empty;
                lblThread.Text = string.Empty;
                lblLocation.Text = string.Empty;
                txtDescription.Text = string.Empty;
                return;
            }

            lblCaption.Text = m_LogMessage.Caption;
            lblSeverity.Text = string.Format(CultureInfo.CurrentCulture, "{0} at {1:G}  ({2})", m_LogMessage.Severity, m_LogMessage.Timestamp, m_LogMessage.CategoryName);
            lblThread.Text = (m_LogMessage.ThreadInfo != null) ? "Thread: " + m_LogMessage.ThreadInfo.Description : "Thread: " + m_LogMessage.ThreadId;

            string location = string.Empty;
            if (m_LogMessage.HasMethodInfo)
            {
                location = m_LogMessage.ClassName + "." + m_LogMessage.MethodName;
            }
            if (m_LogMessage.HasSourceLocation)
            {
                location += string.Format(CultureInfo.CurrentCulture, "  ({0}, line {1})", m_LogMessage.FileName, m_LogMessage.LineNumber);
            }
            lblLocation.Text = location.Trim();

            // Message descriptions use bare line feeds; the text box only breaks lines on CR LF.
            string description = m_LogMessage.Description ?? string.Empty;
            txtDescription.Text = description.Replace("\r\n", "\n").Replace("\n", "\r\n");
        }
    }
}
