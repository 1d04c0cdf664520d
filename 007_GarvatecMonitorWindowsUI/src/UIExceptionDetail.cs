using System;
using System.ComponentModel;
using System.Text;
using DevExpress.XtraEditors;
using Garvatec.Analyst.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Shows the exception a log message carries, with the exceptions inside it.
    /// </summary>
    public partial class UIExceptionDetail : XtraUserControl
    {
        private IExceptionInfo m_ExceptionInfo;
        private string m_Title;

        /// <summary>
        /// Raised when <see cref="Title"/> changes.
        /// </summary>
        public event EventHandler TitleChanged;

        /// <summary>
        /// Create the control, showing no exception.
        /// </summary>
        public UIExceptionDetail()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            DisplayException();
        }

        /// <summary>
        /// The caption for the tab holding this control: it names the exception, if there is one.
        /// </summary>
        [Browsable(false)]
        public string Title
        {
            get { return m_Title; }
        }

        /// <summary>
        /// The exception shown; null shows that there is none.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IExceptionInfo ExceptionInfo
        {
            get { return m_ExceptionInfo; }
            set
            {
                m_ExceptionInfo = value;
                DisplayException();
            }
        }

        private void DisplayException()
        {
            if (m_ExceptionInfo == null)
            {
                txtException.Text = "No exception was recorded with this message.";
                SetTitle("Exception");
                return;
            }

            StringBuilder text = new StringBuilder();
            IExceptionInfo exception = m_ExceptionInfo;
            while (exception != null)
            {
                // Each inner exception follows its outer one, as the runtime writes them.
                if (text.Length > 0)
                {
                    text.Append("\r\n---- Inner exception ----\r\n");
                }
                text.AppendFormat("{0}: {1}\r\n", exception.TypeName, exception.Message);
                if (string.IsNullOrEmpty(exception.Source) == false)
                {
                    text.AppendFormat("Source: {0}\r\n", exception.Source);
                }
                if (string.IsNullOrEmpty(exception.StackTrace) == false)
                {
                    text.Append(exception.StackTrace.Replace("\r\n", "\n").Replace("\n", "\r\n"));
                    text.Append("\r\n");
                }
                exception = exception.InnerException;
            }

            txtException.Text = text.ToString();
            SetTitle("Exception: " + m_ExceptionInfo.TypeName);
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
