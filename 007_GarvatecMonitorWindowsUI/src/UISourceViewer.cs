using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using DevExpress.XtraEditors;
using Garvatec.Windows.UI;
using Janus.Windows.GridEX;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Shows the source file a log message was recorded in, around the line that recorded it, when the
    /// file can be found on this computer.
    /// </summary>
    public partial class UISourceViewer : XtraUserControl
    {
        // How many lines are shown before and after the line of the message.
        private const int ContextLines = 20;

        private LogMessage m_LogMessage;
        private string m_Title;

        /// <summary>
        /// Raised when <see cref="Title"/> changes.
        /// </summary>
        public event EventHandler TitleChanged;

        /// <summary>
        /// Create the control, showing no message.
        /// </summary>
        public UISourceViewer()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            txtSource.Font = FormTools.FixedWidthFont;
            DisplaySource();
        }

        /// <summary>
        /// The caption for the tab holding this control: the name of the source file, if known.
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
        /// The message whose source is shown; null shows none.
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
                DisplaySource();
            }
        }

        private void DisplaySource()
        {
            if (m_LogMessage == null || m_LogMessage.HasSourceLocation == false)
            {
                txtSource.Text = "No source location was recorded with this message.";
                SetTitle("Source Code");
                return;
            }

            SetTitle("Source Code: " + Path.GetFileName(m_LogMessage.FileName));

            if (File.Exists(m_LogMessage.FileName) == false)
            {
                txtSource.Text = string.Format(CultureInfo.CurrentCulture, "The source file {0} is not available on this computer (line {1}).", m_LogMessage.FileName, m_LogMessage.LineNumber);
                return;
            }

            try
            {
                string[] lines = File.ReadAllLines(m_LogMessage.FileName);
                int first = Math.Max(1, m_LogMessage.LineNumber - ContextLines);
                int last = Math.Min(lines.Length, m_LogMessage.LineNumber + ContextLines);
                StringBuilder text = new StringBuilder();
                for (int lineNumber = first; lineNumber <= last; lineNumber++)
                {
                    // The line of the message is marked so it stands out in plain text.
                    text.AppendFormat(CultureInfo.InvariantCulture, "{0}{1,5}: {2}\r\n", (lineNumber == m_LogMessage.LineNumber) ? ">" : " ", lineNumber, lines[lineNumber - 1]);
                }
                txtSource.Text = text.ToString();
            }
            catch (IOException ex)
            {
                txtSource.Text = "Unable to read the source file: " + ex.Message;
            }
            catch (UnauthorizedAccessException ex)
            {
                txtSource.Text = "Unable to read the source file: " + ex.Message;
            }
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
