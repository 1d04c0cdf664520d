using System;
using System.ComponentModel;
using System.Windows.Forms;
using Garvatec.Server.Client;
using Garvatec.Windows.UI;

namespace Garvatec.Core.Windows.UI
{
    /// <summary>
    /// Lets the user pick how sessions are retrieved from the server.
    /// </summary>
    public partial class RepositorySubscriptionSyncMode : UserControl
    {
        private SessionSynchronizationMode m_Mode = SessionSynchronizationMode.Manual;

        // Set while the buttons are checked from code, so that doing so raises no change.
        private bool m_Displaying;

        /// <summary>
        /// Raised when the user picks another mode, or <see cref="Mode"/> is set to another value.
        /// </summary>
        public event EventHandler ModeChanged;

        /// <summary>
        /// Create the control, showing manual retrieval.
        /// </summary>
        public RepositorySubscriptionSyncMode()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            DisplayMode();
        }

        /// <summary>
        /// The mode shown.
        /// </summary>
        [DefaultValue(SessionSynchronizationMode.Manual)]
        public SessionSynchronizationMode Mode
        {
            get { return m_Mode; }
            set
            {
                if (m_Mode == value)
                    return;

                m_Mode = value;
                DisplayMode();
                OnModeChanged();
            }
        }

        /// <summary>
        /// Raises <see cref="ModeChanged"/>.
        /// </summary>
        protected virtual void OnModeChanged()
        {
            EventHandler handler = ModeChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void DisplayMode()
        {
            m_Displaying = true;
            try
            {
                optManual.Checked = (m_Mode == SessionSynchronizationMode.Manual);
                optSummaryOnly.Checked = (m_Mode == SessionSynchronizationMode.SummaryOnly);
                optAutomatic.Checked = (m_Mode == SessionSynchronizationMode.Automatic);
            }
            finally
            {
                m_Displaying = false;
            }
        }

        private void option_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton option = (RadioButton)sender;
            if (m_Displaying || option.Checked == false)
                return;

            if (option == optAutomatic)
                Mode = SessionSynchronizationMode.Automatic;
            else if (option == optSummaryOnly)
                Mode = SessionSynchronizationMode.SummaryOnly;
            else
                Mode = SessionSynchronizationMode.Manual;
        }
    }
}
