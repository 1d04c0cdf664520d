using System;
using System.Windows.Forms;
using Garvatec.Windows.UI;
using DevExpress.XtraEditors;

namespace Garvatec.Server.Admin
{
    /// <summary>
    /// A simple disposable class that prevents the user from closing an app via the base form. While it is active
    /// any attempt to close the form displays a message and the close is canceled. Dispose it to allow
    /// the form to be closed again.
    /// </summary>
    public class PreventApplicationExit : IDisposable
    {
        /// <summary>
        /// Shown on every blocked close attempt.
        /// </summary>
        private readonly string m_Message;
        private readonly Form m_BaseForm;

        /// <summary>
        /// Create a new instance
        /// </summary>
        /// <param name="form">The active form</param>
        /// <param name="message"></param>
        public PreventApplicationExit(Form form, string message)
        {
            m_BaseForm = form;
            m_Message = message;

            // A null form is allowed: nothing is hooked, and Dispose then has nothing to unhook.
            if (m_BaseForm != null)
            {
                m_BaseForm.FormClosing += BaseFormOnFormClosing;
            }
        }

        /// <summary>
        /// Create a new instance
        /// </summary>
        /// <param name="container">Window container, should be the IUIContainer defining the application.</param>
        /// <param name="message"></param>
        public PreventApplicationExit(IUIContainer container, string message)
        {
            m_Message = message;
            m_BaseForm = container as Form;
            // Unlike the Form overload, this one rejects a container that isn't itself a Form, so
            // a guard is always hooked.
            if (m_BaseForm == null)
            {
                throw new ArgumentException("The provided container isn't the root form of the application");
            }

            m_BaseForm.FormClosing += BaseFormOnFormClosing;
        }

        /// <summary>
        /// Runs for every close attempt while hooked; each attempt shows the message and cancels
        /// the close.
        /// </summary>
        private void BaseFormOnFormClosing(object sender, FormClosingEventArgs formClosingEventArgs)
        {
            XtraMessageBox.Show(m_Message, "Unsafe to Exit", MessageBoxButtons.OK);
            formClosingEventArgs.Cancel = true;
        }

        public void Dispose()
        {
            if (m_BaseForm != null)
            {
                // Unhooking is what lets the form close again; until Dispose runs, every close is
                // refused.
                m_BaseForm.FormClosing -= BaseFormOnFormClosing;
            }

            GC.SuppressFinalize(this);
        }
    }
}
