/*
 * Edits the one mailbox that the repository returns from AddOrGetMailbox, which Initialize loads
 * into the fields. Each field's change handler writes its value straight into that Mailbox object
 * and then reruns ValidateMailbox, which enables or disables the Test and Save buttons. Test opens
 * a POP3 connection with the values held on the mailbox, and Save either removes or saves it,
 * depending on which radio option is checked. Until Initialize runs, m_CurrentMailbox is null, so
 * edits only revalidate and neither button action touches the repository.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using static Garvatec.Monitor.Log;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;
using Janus.Windows.UI.CommandBars;
using Net.Mail;

namespace Garvatec.Server.Admin.Views
{
    public partial class RepositoryMailboxMonitoringView : XtraUserControl, IUIView
    {
        #region Fields

        /// <summary>
        /// Set by Initialize; DisplayMailbox and ActionMailboxChange do nothing while it is null.
        /// </summary>
        private CentralRepository m_Repository;
        /// <summary>
        /// The mailbox being edited; the change handlers update it in place, so at Save time it
        /// already holds every edit.
        /// </summary>
        private Mailbox m_CurrentMailbox;

        #endregion

        #region Events

		/// <summary>The View has closed.</summary>
		public event EventHandler ViewClosed;
		/// <summary>The View is closing.</summary>
		public event FormClosingEventHandler ViewClosing;

        #endregion

        #region Constructors

        public RepositoryMailboxMonitoringView()
        {
            InitializeComponent();

            // Runs after InitializeComponent so that the created child controls also receive the
            // font.
            FormTools.ApplyOSFont(this);
        }
        #endregion

        #region Public properties and methods

        public void RefreshData()
        {

        }

        public bool Close(CloseReason closeReason)
        {
            // Returns true for every close reason, so this view never blocks closing.
            return true;
        }

        public UICommandManager CommandManager { get; private set; }

        public void Initialize(CentralRepository repository)
        {
            m_Repository = repository;
            // Must follow the assignment above, because DisplayMailbox reads m_Repository.
            DisplayMailbox();
        }

		/// <summary>
		/// Raises the ViewClosed event.
		/// </summary>
		protected virtual void OnViewClosed()
		{
			// The handler is copied to a local first, so a subscriber removed after the null check
			// cannot cause a null call.
			EventHandler handler = ViewClosed;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the ViewClosing event.
		/// </summary>
		protected virtual void OnViewClosing(FormClosingEventArgs e)
		{
			FormClosingEventHandler handler = ViewClosing;
			if (handler != null)
			{
				handler(this, e);
			}
		}

        /// <exclude />
        protected override void Dispose(bool disposing)
        {
            // Designer containers are disposed only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private properties and methods

        private void ActionMailboxTest()
        {
            // Without a loaded mailbox there is nothing to test, so the click is ignored.
            if (m_CurrentMailbox != null)
            {
                // The button is disabled while the synchronous connection runs; the finally block
                // restores its prior state whether the test succeeds or throws.
                bool originalButtonState = btnMailboxTest.Enabled;
                btnMailboxTest.Enabled = false;

                using (WaitCursorManager waiter = new WaitCursorManager(this))
                {
                    try
                    {
                        // A port of 0 means none was entered, so the test uses the default the label
                        // shows, as the Hub does when it reads the mailbox: 995 over SSL, else 110.
                        // Authenticate then Stat proves both the login and access to the mailbox.
                        // The client is disposed before any result dialog appears, so no
                        // connection stays open while it shows.
                        using (Pop3Client client = new Pop3Client(m_CurrentMailbox.Server, m_CurrentMailbox.Port == 0 ? (m_CurrentMailbox.UseSsl ? 995 : 110) : m_CurrentMailbox.Port, m_CurrentMailbox.UseSsl, m_CurrentMailbox.UserName, m_CurrentMailbox.Password))
                        {
                            client.Authenticate();
                            client.Stat();
                        }
                        
                        XtraMessageBox.Show("Mailbox connection successful.  We were able to connect using the information provided and get a list of messages available.",   
                                                "Configuration Test Result", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    catch (Exception ex)
                    {
                        // Any exception, including one raised while constructing or connecting the
                        // client, is shown as a warning with its message rather than propagating.
                        XtraMessageBox.Show("Unable to validate configuration:\r\n\r\n" + ex.Message, "Configuration Test Result", 
                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    finally
                    {
                        btnMailboxTest.Enabled = originalButtonState;
                    }
                }
            }
        }

        private void ActionMailboxChange()
        {
            // Nothing is sent to the repository here; the mailbox was already filled by the change
            // handlers, and the Save button is only enabled when ValidateMailbox passed.
            if (m_Repository != null)
            {
                using (new WaitCursorManager(this))
                {
                    if (optMailboxMonitoringDisable.Checked)
                    {
                        if (m_CurrentMailbox != null)
                        {
                            // With "Do not monitor" selected, the stored mailbox is removed
                            // instead of saved.
                            m_CurrentMailbox.Remove(SessionSummary.FullyQualifiedUserName);
                        }
                    }
                    else
                    {
                        if (m_CurrentMailbox != null)
                        {
                            m_CurrentMailbox.Save(SessionSummary.FullyQualifiedUserName);
                        }
                    }
                }
            }
        }

        private void DisplayMailbox()
        {
            if (m_Repository != null)
            {
                // IsNew tells an unsaved mailbox apart from a stored one, which decides the radio
                // option shown below.
                m_CurrentMailbox = m_Repository.AddOrGetMailbox();
                
                if (m_CurrentMailbox.IsNew)
                {
                    // For a new mailbox the detail fields keep their current text, and the disable
                    // handler greys the details panel.
                    optMailboxMonitoringDisable.Checked = true;
                }
                else
                {
                    // Checking this option clears the other one in the same radio group, and its
                    // handler enables the details panel.
                    optMailboxMonitoringEnable.Checked = true;
                    // Each assignment raises its TextChanged handler, which writes the same value
                    // back to the mailbox and revalidates.
                    txtMailboxServer.Text = m_CurrentMailbox.Server;
                    // A stored port of 0 is shown as an empty field, so the default-port label
                    // applies to it.
                    txtMailboxPort.Text = m_CurrentMailbox.Port == 0 ? null : m_CurrentMailbox.Port.ToString();
                    txtMailboxUserName.Text = m_CurrentMailbox.UserName;
                    txtMailboxPassword.Text = m_CurrentMailbox.Password;
                    txtMailboxConfirmPassword.Text = m_CurrentMailbox.Password;
                    chkMailboxUseSsl.Checked = m_CurrentMailbox.UseSsl;
                }

                // A final pass keeps the buttons in step with all the fields, even if some
                // assignment raised no change event.
                ValidateMailbox();
            }
        }

        private void ValidateMailbox()
        {
            // Starts true so that, when monitoring is disabled, Save stays available to remove the
            // mailbox while Test is turned off.
            bool itemsOk = true;
            bool connectionOk = false;

            if (optMailboxMonitoringDisable.Checked == false)
            {
                // Do a quick validity check to see if anything is missing and disable the Change button if something essential is wrong
                if(string.IsNullOrEmpty(txtMailboxServer.Text) || string.IsNullOrEmpty(txtMailboxUserName.Text))
                {
                    itemsOk = false;
                }

                // For example, with server and user filled but passwords "a" and "b", both buttons
                // are disabled until the two match.
                if(txtMailboxPassword.Text != txtMailboxConfirmPassword.Text)
                {
                    itemsOk = false;
                }

                int port;
                // An empty port is allowed and means the default; text such as "abc" fails the
                // parse and blocks both buttons.
                if(string.IsNullOrEmpty(txtMailboxPort.Text) == false && int.TryParse(txtMailboxPort.Text, out port) == false)
                {
                    itemsOk = false;
                }

                // When monitoring is enabled, Test is allowed exactly when the fields pass these
                // checks.
                connectionOk = itemsOk;
            }

            btnMailboxTest.Enabled = connectionOk;
            btnMailboxChange.Enabled = itemsOk;

            // Do more constant UI features...
            lblMailboxDefaultPort.Text = chkMailboxUseSsl.Checked ? "(995 by default)" : "(110 by default)";
        }

        private void optMailboxMonitoringDisable_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking also raises this handler, but the enable handler re-enables the panel, so
            // only the checked case acts here.
            if(optMailboxMonitoringDisable.Checked)
            {
                mailboxDetailsPanel.Enabled = false;
            }

            ValidateMailbox();
        }

        private void optMailboxMonitoringEnable_CheckedChanged(object sender, EventArgs e)
        {
            if(optMailboxMonitoringEnable.Checked)
            {
                mailboxDetailsPanel.Enabled = true;
            }

            ValidateMailbox();
        }

        private void btnMailboxTest_Click(object sender, EventArgs e)
        {
            ActionMailboxTest();
        }

        private void txtMailboxServer_TextChanged(object sender, EventArgs e)
        {
            if (m_CurrentMailbox != null)
            {
                m_CurrentMailbox.Server = txtMailboxServer.Text;
            }

            ValidateMailbox();
        }

        private void txtMailboxUserName_TextChanged(object sender, EventArgs e)
        {
            if (m_CurrentMailbox != null)
            {
                m_CurrentMailbox.UserName = txtMailboxUserName.Text;
            }

            ValidateMailbox();
        }

        private void txtMailboxPassword_TextChanged(object sender, EventArgs e)
        {
            if (m_CurrentMailbox != null)
            {
                m_CurrentMailbox.Password = txtMailboxPassword.Text;
            }

            ValidateMailbox();
        }

        private void txtMailboxConfirmPassword_TextChanged(object sender, EventArgs e)
        {
            // The confirmation is never stored on the mailbox; it is only compared with the
            // password in ValidateMailbox.
            ValidateMailbox();
        }

        private void txtMailboxPort_TextChanged(object sender, EventArgs e)
        {
            int port;
            // Text that does not parse leaves the previous Port unchanged. Clearing the field resets
            // it to 0, the default the empty field shows.
            if (m_CurrentMailbox != null && (int.TryParse(txtMailboxPort.Text, out port) || string.IsNullOrEmpty(txtMailboxPort.Text)))
            {
                // TryParse sets port to 0 when it fails, which is how an empty field stores 0
                // here.
                m_CurrentMailbox.Port = port;
            }
            ValidateMailbox();
        }

        private void chkUseSSL_CheckedChanged(object sender, EventArgs e)
        {
            if (m_CurrentMailbox != null)
            {
                m_CurrentMailbox.UseSsl = chkMailboxUseSsl.Checked;
            }

            // Revalidating also switches the default-port label between 995 and 110 to match the
            // SSL box.
            ValidateMailbox();
        }

        private void btnMailboxChange_Click(object sender, EventArgs e)
        {
            ActionMailboxChange();
        }
        #endregion
    }
}
