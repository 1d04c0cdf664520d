using System;
using System.Drawing;
using System.Windows.Forms;

namespace Garvatec.Windows.UI.Internal
{
    /// <summary>
    /// The last page a wizard shows: the outcome of its task, with its message and, after an error, the exception.
    /// </summary>
    public class UIWizardResultPage : UserControl
    {
        private readonly Label m_Outcome = new Label { Dock = DockStyle.Top, Height = 28, Font = new Font(FormTools.OSFont, FontStyle.Bold) };
        private readonly TextBox m_Details = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        /// <summary>
        /// Creates the page for a task's result.
        /// </summary>
        public UIWizardResultPage(AsyncTaskResultEventArgs result)
        {
            if (result == null)
            {
                throw new ArgumentNullException("result");
            }

            Result = result;
            Font = FormTools.OSFont;
            m_Outcome.Text = Describe(result.Result);
            m_Details.Text = (result.Exception == null) ? result.Message : result.Message + Environment.NewLine + Environment.NewLine + result.Exception.Message;
            Controls.Add(m_Details);
            Controls.Add(m_Outcome);
        }

        /// <summary>
        /// The result shown.
        /// </summary>
        public AsyncTaskResultEventArgs Result { get; private set; }

        /// <summary>
        /// The heading shown for an outcome.
        /// </summary>
        internal static string Describe(AsyncTaskResult result)
        {
            switch (result)
            {
                case AsyncTaskResult.Success:
                    return "The task completed successfully.";
                case AsyncTaskResult.Info:
                case AsyncTaskResult.NoOperation:
                    return "The task completed.";
                case AsyncTaskResult.Warning:
                    return "The task completed with warnings.";
                case AsyncTaskResult.Cancelled:
                    return "The task was cancelled.";
                case AsyncTaskResult.Retry:
                    return "The task could not complete and should be tried again.";
                default:
                    return "The task failed.";
            }
        }
    }
}
