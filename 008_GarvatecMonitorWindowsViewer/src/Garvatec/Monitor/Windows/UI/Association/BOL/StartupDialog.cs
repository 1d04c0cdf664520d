using System;
using System.Drawing;
using System.Windows.Forms;

namespace Garvatec.Monitor.Windows.UI.Association.BOL
{
    /// <summary>
    /// The splash window shown while the program starts, with the step in progress.
    /// </summary>
    /// <remarks>It runs its own message loop on a thread of its own, while the steps it shows run on
    /// the program's main thread.</remarks>
    public class StartupDialog : Form
    {
        private readonly Label m_Title;
        private readonly Label m_Status;
        private readonly ProgressBar m_Progress;
        private ProgressMonitorStack m_ProgressMonitor;

        /// <summary>
        /// Creates the dialog.
        /// </summary>
        public StartupDialog()
        {
            m_Title = new Label();
            m_Status = new Label();
            m_Progress = new ProgressBar();

            SuspendLayout();
            m_Title.Font = new Font(Font.FontFamily, 14F, FontStyle.Bold);
            m_Title.Location = new Point(16, 16);
            m_Title.Size = new Size(368, 32);
            m_Title.Text = "Garvatec Desktop";
            m_Status.Location = new Point(16, 60);
            m_Status.Size = new Size(368, 20);
            m_Progress.Location = new Point(16, 88);
            m_Progress.Size = new Size(368, 16);

            ClientSize = new Size(400, 124);
            Controls.Add(m_Title);
            Controls.Add(m_Status);
            Controls.Add(m_Progress);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Garvatec Desktop";
            ResumeLayout(false);
        }

        /// <summary>
        /// The progress of the startup the dialog shows.
        /// </summary>
        public ProgressMonitorStack ProgressMonitor
        {
            get { return m_ProgressMonitor; }
            set
            {
                if (m_ProgressMonitor != null)
                {
                    m_ProgressMonitor.Updated -= ProgressMonitor_Updated;
                }

                m_ProgressMonitor = value;

                if (m_ProgressMonitor != null)
                {
                    m_Title.Text = m_ProgressMonitor.Title;
                    m_Status.Text = m_ProgressMonitor.StatusMessage;
                    m_ProgressMonitor.Updated += ProgressMonitor_Updated;
                }
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ProgressMonitor = null;
            }

            base.Dispose(disposing);
        }

        private void ProgressMonitor_Updated(object sender, ProgressMonitorStackEventArgs e)
        {
            // Updates come from the main thread; the labels belong to this dialog's thread.
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }

            BeginInvoke((MethodInvoker)(() => ShowProgress(e)));
        }

        private void ShowProgress(ProgressMonitorStackEventArgs e)
        {
            m_Status.Text = e.StatusMessage;
            m_Progress.Maximum = Math.Max(e.MaximumSteps, 1);
            m_Progress.Value = Math.Min(Math.Max(e.CompletedSteps, 0), m_Progress.Maximum);
        }
    }
}
