using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Garvatec.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Core.Windows.UI.Internal
{
    /// <summary>
    /// UI Page that prompts for the operation to perform
    /// </summary>
    internal partial class UIRepositorySubscriptionOperationPage : UserControl, Garvatec.Windows.UI.IUIWizardInputPage
    {
        public event EventHandler IsValidChanged;

        #region Public methods and properties
        /// <summary>
        /// Create a repository subscription operation page
        /// </summary>
        public UIRepositorySubscriptionOperationPage()
        {
            InitializeComponent();

            Garvatec.Windows.UI.FormTools.ApplyOSFont(this);
        }
        #endregion

        #region IUIWizardInputPage implementation

        /// <summary>
        /// Set the data for the wizard page.  Expected to be an out-of-band data type specific
        /// to the type of wizard and context.  Data may be re-initialized anytime the user
        /// navigates away from the page and back.
        /// </summary>
        /// <remarks>Note any existing data the wizard page would expect to see should be
        /// initialized from that data.</remarks>
        /// <param name="requestData"></param>
        public void Initialize(object requestData)
        {
            // An "as" cast, so a request of another type leaves m_Request null and OnEnter fails
            // on first use.
            m_Request = requestData as RepositorySubscriptionRequest;
        }

        /// <summary>
        /// Page title to display on this page.
        /// </summary>
        public string Title
        {
            get { return "What would you like to do?"; }
        }

        /// <summary>
        /// Page instructions to display on this page
        /// </summary>
        public string Instructions
        {
            get { return "Loupe Desktop can subscribe to one server at a time to retrieve session data."; }
        }

        /// <summary>
        /// Called when this page is shown because the user navigated forward
        /// </summary>
        public void OnEnter()
        {
            // The current subscription is fetched again on each entry so the summary reflects
            // stored state after the user goes back and forth.
            currentConnectionInfo.Subscription = m_Request.SubscriptionEngine.GetSubscription();

            switch (m_Request.Operation)
            {
                case RepositorySyncConnectionOperation.None:
                    optPreserveConnection.Checked = true;
                    break;
                case RepositorySyncConnectionOperation.Change:
                    optChangeConnection.Checked = true;
                    break;
                case RepositorySyncConnectionOperation.Disconnect:
                    optDisconnect.Checked = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Setting Checked above may already have raised CheckedChanged; calling this again
            // covers the case where the value did not change and no event fired.
            ValidateData();
        }

        /// <summary>
        /// Is this page waiting for user input to be submitted before navigating to another page?
        /// </summary>
        /// <remarks>This is the page indicating it wants control.  If multiple pages indicate they want
        /// control that's fine, the user gets control until they're done with all of them.</remarks>
        public bool IsValid
        {
            get { return m_NextEnabled; }
        }

        /// <summary>
        /// Store inputs from this page in the wizard.
        /// </summary>
        /// <remarks>Called when the user requests the next page.  The Store method
        /// is responsible for packaging anything that the caller needs from this page
        /// into the shared output type.  Upon return of Store that page will be destroyed
        /// and the next page will be created.  Since anything that can be cancelled by the
        /// user before Finish is called should be stored in the data type, this method is
        /// used to store any in-process changes to the data type from this page when the
        /// user goes back and forth between pages.</remarks>
        /// <param name="cancel">Set to True if the user should not be allowed to continue
        /// from this page.  This does not indicate an error, the user should remain on the
        /// page until they make a valid choice or cancel out of the wizard completely.
        /// For errors, throw an exception.</param>
        public void Store(ref bool cancel)
        {
            //find out what they did and save that
            if (optPreserveConnection.Checked)
            {
                m_Request.Operation = RepositorySyncConnectionOperation.None;
            }
            else if (optChangeConnection.Checked) 
            {
                m_Request.Operation = RepositorySyncConnectionOperation.Change;
            }
            else if (optDisconnect.Checked)
            {
                m_Request.Operation = RepositorySyncConnectionOperation.Disconnect;
            }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// IsValidChanged event dispatcher
        /// </summary>
        protected void OnIsValidChanged()
        {
            if (IsValidChanged != null)
            {
                IsValidChanged(this, new EventArgs());
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Next is enabled only for Change or Disconnect. Keeping the connection, or having no
        /// choice at all, leaves Next disabled.
        /// </summary>
        private void ValidateData()
        {
            //we're valid only when we're not preserving (because there's nothing to do) and something other than that is checked

            //assume all is well...
            bool valid = true;

            //blank values are invalid
            if (optPreserveConnection.Checked == false && optChangeConnection.Checked == false && optDisconnect.Checked == false)
            {
                valid = false;
            }
            else
            {
                if (optPreserveConnection.Checked)
                {
                    valid = false;
                }
            }

            SetNextEnabled(valid);
        }

        /// <summary>
        /// IsValidChanged is raised only on a real change, so setting the same value twice gives no
        /// extra event.
        /// </summary>
        private void SetNextEnabled(bool enabled)
        {
            if (enabled == m_NextEnabled)
                return; //no change

            m_NextEnabled = enabled;
            OnIsValidChanged();
        }

        #endregion

        #region Private members

        private RepositorySubscriptionRequest m_Request;

        private bool m_NextEnabled;

        #endregion

        private void optPreserveConnection_CheckedChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void optChangeConnection_CheckedChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void optDisconnect_CheckedChanged(object sender, EventArgs e)
        {
            ValidateData();
        }
    }
}
