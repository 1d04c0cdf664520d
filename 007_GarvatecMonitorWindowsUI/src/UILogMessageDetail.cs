using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using Garvatec.Windows.UI;
using Janus.Windows.GridEX;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Shows the details (XML) a log message carries.
    /// </summary>
    public partial class UILogMessageDetail : XtraUserControl
    {
        private LogMessage m_LogMessage;
        private string m_Title;

        /// <summary>
        /// Raised when <see cref="Title"/> changes.
        /// </summary>
        public event EventHandler TitleChanged;

        /// <summary>
        /// Create the control, showing no message.
        /// </summary>
        public UILogMessageDetail()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            txtDetails.Font = FormTools.FixedWidthFont;
            DisplayDetails();
        }

        /// <summary>
        /// The caption for the tab holding this control.
        /// </summary>
        [Browsable(false)]
        public string Title
        {
            get { return m_Title; }
        }

        /// <summary>
        /// The visual style of the grids of the view.
        /// </summary>
        [DefaultValue(VisualStyle.Standard)]
        public VisualStyle VisualStyle { get; set; }

        /// <summary>
        /// The message whose details are shown; null shows none.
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
                DisplayDetails();
            }
        }

        private void DisplayDetails()
        {
            if (m_LogMessage == null || m_LogMessage.HasDetails == false)
            {
                txtDetails.Text = string.Empty;
                SetTitle("Details");
                return;
            }

            txtDetails.Text = m_LogMessage.Details.Replace("\r\n", "\n").Replace("\n", "\r\n");
            SetTitle("Details (XML)");
        }

        private void SetTitle(string title)
        {
            if (string.Equals(m_Title, title, StringComparison.Ordinal))
                return;

            m_Title = title;
            EventHandler handler = TitleChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
