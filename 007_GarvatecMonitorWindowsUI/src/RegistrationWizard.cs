using System;
using System.Reflection;
using System.Windows.Forms;
using Garvatec.Monitor.Windows.UI.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Asks the user to register their name and e-mail address, or to decline for this version.
    /// </summary>
    public partial class RegistrationWizard : Form
    {
        private LocalRepositoryManager m_Manager;

        /// <summary>
        /// Create the dialog.
        /// </summary>
        public RegistrationWizard()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Show the registration kept by the manager given, which also keeps what the user enters.
        /// </summary>
        public void Initialize(LocalRepositoryManager manager)
        {
            if (manager == null)
                throw new ArgumentNullException("manager");

            m_Manager = manager;
            UserRegistration registration = manager.Registration;
            if (registration != null)
            {
                txtFirstName.Text = registration.FirstName;
                txtLastName.Text = registration.LastName;
                txtEmail.Text = registration.EmailAddress;
            }
            ValidateData();
        }

        private void ValidateData()
        {
            string email = txtEmail.Text.Trim();
            btnRegister.Enabled = (txtFirstName.Text.Trim().Length > 0) && (email.IndexOf('@') > 0) && (email.IndexOf('@') < email.Length - 1);
        }

        private void input_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            UserRegistration registration = m_Manager.Registration ?? new UserRegistration();
            registration.FirstName = txtFirstName.Text.Trim();
            registration.LastName = txtLastName.Text.Trim();
            registration.EmailAddress = txtEmail.Text.Trim();
            registration.OptedOut = false;
            m_Manager.Registration = registration;

            DialogResult = DialogResult.OK;
        }

        private void btnDecline_Click(object sender, EventArgs e)
        {
            // Declining holds for this version only: a later version asks again.
            UserRegistration registration = m_Manager.Registration ?? new UserRegistration();
            registration.OptedOut = true;
            registration.OptOutVersion = Assembly.GetExecutingAssembly().GetName().Version;
            m_Manager.Registration = registration;

            DialogResult = DialogResult.Cancel;
        }
    }
}
