// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
    /// <summary>A page of a wizard, holding its controls.</summary>
    public class BaseWizardPage : Panel
    {
        private bool m_AllowBack = true;
        private bool m_AllowCancel = true;
        private bool m_AllowNext = true;

        /// <summary>The wizard the page is on.</summary>
        internal WizardControl Owner { get { return Parent as WizardControl; } }

        /// <summary>Whether the Back button is enabled on the page.</summary>
        public bool AllowBack
        {
            get { return m_AllowBack; }
            set
            {
                m_AllowBack = value;
                Owner?.UpdateButtons();
            }
        }

        /// <summary>Whether the Cancel button is enabled on the page.</summary>
        public bool AllowCancel
        {
            get { return m_AllowCancel; }
            set
            {
                m_AllowCancel = value;
                Owner?.UpdateButtons();
            }
        }

        /// <summary>Whether the Next button is enabled on the page.</summary>
        public bool AllowNext
        {
            get { return m_AllowNext; }
            set
            {
                m_AllowNext = value;
                Owner?.UpdateButtons();
            }
        }

        /// <summary>Raised when the wizard leaves the page forward, after validation.</summary>
        public event System.EventHandler PageCommit;

        /// <summary>Raised before the wizard leaves the page; a handler may keep the wizard on it.</summary>
        public event WizardPageValidatingEventHandler PageValidating;

        /// <summary>Asks the handlers whether the wizard may leave the page.</summary>
        internal bool Validate(Direction direction)
        {
            var args = new WizardPageValidatingEventArgs(direction);
            PageValidating?.Invoke(this, args);
            return args.Valid;
        }

        /// <summary>Tells the handlers the page is committed.</summary>
        internal void Commit()
        {
            PageCommit?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
