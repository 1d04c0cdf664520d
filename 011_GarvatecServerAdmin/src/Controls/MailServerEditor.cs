using System;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using Garvatec.Monitor;
using Garvatec.Analyst.Data;

using Log = Garvatec.Monitor.Log;

namespace Garvatec.Server.Admin.Controls
{
	/// <summary>
	/// A small control to be used for entering EmailConfiguration objects.
	/// </summary>
	public partial class MailServerEditor : XtraUserControl
	{
		#region Private Fields

		/// <summary>
		/// Starts false, so the first validation that passes raises IsValidChanged.
		/// </summary>
		private bool m_IsValid;

		#endregion
		#region Constructors

		/// <summary>
		/// Create a new instance of MailServerEditor
		/// </summary>
		public MailServerEditor()
		{
			InitializeComponent();
		}

		#endregion
		#region Public Properties

		/// <summary>
		/// Gets whether or not the configuration is valid and ready to save
		/// </summary>
		public bool IsValid { get { return m_IsValid; } }

		#endregion
		#region Events

		/// <summary>
		/// Public event raised when the IsValid property changes
		/// </summary>
		public event EventHandler IsValidChanged;
		#endregion
		#region Public Methods

		/// <summary>
		/// Load the supplied mail server configuration information into the tab
		/// </summary>
		/// <param name="configuration">The configuration to load</param>
		public void Reload(EmailConfiguration configuration)
		{
			if (configuration != null)
			{
				txtEmailServer.Text = configuration.Server;
				// A stored port of 0 means none was set, so the port box is left empty and the
				// default applies.
				txtEmailPort.Text = (configuration.Port == 0) ? null : configuration.Port.ToString();
				txtEmailUserName.Text = configuration.User;
				txtEmailPassword.Text = configuration.Password;
				txtEmailConfirmPassword.Text = configuration.Password;
				chkEmailUseSsl.Checked = configuration.UseSsl;
				txtEmailFromAddress.Text = configuration.FromAddress;
			}

			// Runs even when the configuration is null, so IsValid and the password boxes' enabled
			// state match whatever the controls already hold.
			ValidateEmailServer();
		}

		/// <summary>
		/// Update the supplied mail server configuration with the values from the tab
		/// </summary>
		/// <param name="configuration">The configuration object to update</param>
		public void Save(EmailConfiguration configuration)
		{
			configuration.Server = txtEmailServer.Text;
			// An empty port is saved as 0, the same value Reload shows as empty. Convert.ToInt32
			// throws on non-numeric text, so save only while IsValid is true.
			configuration.Port = (string.IsNullOrEmpty(txtEmailPort.Text)) ? 0 : Convert.ToInt32(txtEmailPort.Text);
			configuration.UseSsl = chkEmailUseSsl.Checked;
			// The user name is stored only with a password; without one both are cleared, so no
			// login is kept without a password.
			if (!string.IsNullOrEmpty(txtEmailPassword.Text))
			{
				configuration.User = txtEmailUserName.Text;
				configuration.Password = txtEmailPassword.Text;
			}
			else
			{
				configuration.User = null;
				configuration.Password = null;
			}
			configuration.FromAddress = txtEmailFromAddress.Text;
		}

		/// <summary>
		/// Test the configuration against the specified email address
		/// </summary>
		/// <param name="toAddress">Address to send the email to</param>
		/// <remarks>Problems sending the test message are logged and reported to the user.</remarks>
		public void Test(string toAddress)
		{
			try
			{
				MailMessage message = new MailMessage(txtEmailFromAddress.Text, toAddress, "Loupe Notification Test Message", "This is a test message to verify Loupe Server Configuration.");

				SmtpClient client;
				if (!string.IsNullOrEmpty(txtEmailPort.Text))
				{
					int port = Convert.ToInt32(txtEmailPort.Text);
					client = new SmtpClient(txtEmailServer.Text, port);
				}
				else
				{
					client = new SmtpClient(txtEmailServer.Text);
				}

				client.EnableSsl = chkEmailUseSsl.Checked;
				// Without this, an empty password could leave the client sending the current Windows
				// credentials instead of none.
				client.UseDefaultCredentials = false;

				if (!string.IsNullOrEmpty(txtEmailPassword.Text) && !string.IsNullOrEmpty(txtEmailPassword.Text))
				{
					client.Credentials = new NetworkCredential(txtEmailUserName.Text, txtEmailPassword.Text);
				}

				//just do the synchronous mode for this test...
				client.Send(message);
				XtraMessageBox.Show("Test message sent successfully.\r\n\r\nNot all configuration problems will result in an error while sending.\r\nVerify that the message was received to ensure the configuration is correct.", "Test Email", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				Log.WriteMessage(LogMessageSeverity.Warning, LogWriteMode.Queued, 0, ex, null, "Failed to send Test Message", "An end user test message failed to transmit.  This probably indicates an error in the server configuration supplied by the end user.\r\nServer: {0}\r\nError: {1}", new object[] { txtEmailServer.Text, ex.Message });

				// The log keeps the outer message, but the user sees the innermost one, which
				// usually names the actual cause.
				Exception currentException = ex;
				while (currentException.InnerException != null)
				{
					currentException = currentException.InnerException;
				}

				XtraMessageBox.Show("The test message couldn't be sent.\r\n\r\n" + currentException.Message, "Test Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		#endregion
		#region Protected Methods

		/// <summary>
		/// Raises the IsValidChanged event
		/// </summary>
		protected virtual void OnIsValidChanged()
		{
			// Copied to a local so a handler removed on another thread between the null check and
			// the call can't cause a null reference.
			EventHandler handler = IsValidChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		#endregion
		#region Private Methods

		private void ValidateEmailServer()
		{
			bool isValid = true;

			if (string.IsNullOrEmpty(txtEmailServer.Text))
			{
				//no server, not valid
				isValid = false;
			}

			// Disabling the password boxes doesn't clear their text.
			if (string.IsNullOrEmpty(txtEmailUserName.Text))
			{
				//no user name, no password allowed either
				txtEmailPassword.Enabled = false;
				txtEmailConfirmPassword.Enabled = false;
			}
			else
			{
				txtEmailPassword.Enabled = true;

				if (string.IsNullOrEmpty(txtEmailPassword.Text))
				{
					//have a user name, but no password?
					isValid = false;

					txtEmailConfirmPassword.Enabled = false;
				}
				else
				{
					txtEmailConfirmPassword.Enabled = true;
				}

				// Passwords are compared only when a user name is present.
				if (txtEmailPassword.Text != txtEmailConfirmPassword.Text)
				{
					//passwords don't match, not valid
					isValid = false;
				}
			}

			int port;
			// An empty port is valid and means the default. Any other text must parse as an
			// integer.
			if ((!string.IsNullOrEmpty(txtEmailPort.Text)) && (int.TryParse(txtEmailPort.Text, out port) == false))
			{
				isValid = false;
			}

			if (string.IsNullOrEmpty(txtEmailFromAddress.Text))
			{
				//need a from address also
				isValid = false;
			}

			// The event is raised only when validity flips, not on every keystroke.
			if (m_IsValid != isValid)
			{
				m_IsValid = isValid;
				OnIsValidChanged();
			}
		}

		#endregion
		#region Private Event Handlers

		private void txtEmailServer_TextChanged(object sender, EventArgs e)
		{
			ValidateEmailServer();
		}

		private void txtEmailPort_TextChanged(object sender, EventArgs e)
		{
			ValidateEmailServer();
		}

		private void chkEmailUseSsl_CheckedChanged(object sender, EventArgs e)
		{
			ValidateEmailServer();
		}

		private void txtEmailUserName_TextChanged(object sender, EventArgs e)
		{
			ValidateEmailServer();
		}

		private void txtEmailPassword_TextChanged(object sender, EventArgs e)
		{
			ValidateEmailServer();
		}

		private void txtEmailConfirmPassword_TextChanged(object sender, EventArgs e)
		{
			ValidateEmailServer();
		}

		private void txtEmailFromAddress_TextChanged(object sender, EventArgs e)
		{
			ValidateEmailServer();
		}
		#endregion
	}
}
