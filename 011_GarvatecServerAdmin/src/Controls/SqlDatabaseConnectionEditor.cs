/*
 * Edits a SQL Server connection as separate fields and converts between those fields and a
 * connection string. Every field change runs Field_Changed, which enables the login fields to
 * match the authentication choice, recomputes Valid and, unless the fields are being filled from a
 * string, raises SqlConnnectionStringChanged. Valid only checks that fields are filled in;
 * TestConnection asks the server whether the database can be opened or created.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Data;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.Controls
{
    /// <summary>
    /// Edits the connection to the SQL Server database of the repository: server, database and
    /// either Windows or SQL Server authentication.
    /// </summary>
    public class SqlDatabaseConnectionEditor : XtraUserControl
    {
        private bool m_Valid;
        /// <summary>
        /// True only inside the SqlConnectionString setter; Field_Changed reads it to hold back
        /// SqlConnnectionStringChanged.
        /// </summary>
        private bool m_Displaying;

        private TextBox txtServer;
        private TextBox txtDatabase;
        private CheckBox chkIntegratedSecurity;
        private TextBox txtUserName;
        private TextBox txtPassword;

        /// <summary>
        /// Raised when Valid changes.
        /// </summary>
        public event EventHandler ValidChanged;

        /// <summary>
        /// Raised when the user changes the connection.
        /// </summary>
        public event EventHandler SqlConnnectionStringChanged;

        /// <summary>
        /// Creates an empty editor.
        /// </summary>
        public SqlDatabaseConnectionEditor()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            // Brings the login fields' enabled state in line with the unchecked checkbox; m_Valid
            // already starts false, which matches the empty fields.
            DisplayAuthentication();
        }

        /// <summary>
        /// The connection string the fields make up; setting it fills the fields, and null or
        /// empty clears them.
        /// </summary>
        public string SqlConnectionString
        {
            get
            {
                // Server, database and user name are trimmed; the password is passed exactly as
                // typed.
                SqlConnectionStringBuilder builder = SqlServerConnectorConfiguration.PopulateConnectionString(txtServer.Text.Trim(), txtDatabase.Text.Trim(),
                    chkIntegratedSecurity.Checked, txtUserName.Text.Trim(), txtPassword.Text);
                return builder.ConnectionString;
            }
            set
            {
                // A null value becomes an empty string, giving a builder whose keys read as empty
                // and IntegratedSecurity false, so every field is cleared. A malformed string
                // throws from the builder before any field changes.
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(value ?? string.Empty);

                // Filling the fields is not an edit by the user.
                m_Displaying = true;
                try
                {
                    txtServer.Text = builder.DataSource;
                    txtDatabase.Text = builder.InitialCatalog;
                    chkIntegratedSecurity.Checked = builder.IntegratedSecurity;
                    txtUserName.Text = builder.UserID;
                    txtPassword.Text = builder.Password;
                }
                finally
                {
                    m_Displaying = false;
                }

                // Run again after the fields are filled because assigning a field its current
                // value raises no TextChanged, so Field_Changed may not have run at all.
                DisplayAuthentication();
                UpdateValid();
            }
        }

        /// <summary>
        /// True when the fields are complete enough to make a connection from.
        /// </summary>
        public bool Valid
        {
            get { return m_Valid; }
        }

        /// <summary>
        /// Tries the connection; true when the database can be opened or created on the server.
        /// </summary>
        /// <param name="message">Why the connection failed, or a note about the database.</param>
        public bool TestConnection(out string message)
        {
            if (m_Valid == false)
            {
                message = "Enter the server, the database and how to log in.";
                return false;
            }

            using (new WaitCursorManager(this))
            {
                DatabaseStatus status = SqlDatabaseProvider.TestProviderSettings(SqlConnectionString, out message);
                // Any other status returns false; message holds whatever TestProviderSettings
                // wrote.
                return (status == DatabaseStatus.Exists) || (status == DatabaseStatus.New);
            }
        }

        /// <summary>
        /// Raises the ValidChanged event
        /// </summary>
        protected virtual void OnValidChanged()
        {
            EventHandler handler = ValidChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the SqlConnnectionStringChanged event
        /// </summary>
        protected virtual void OnSqlConnnectionStringChanged()
        {
            EventHandler handler = SqlConnnectionStringChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void DisplayAuthentication()
        {
            // Windows authentication logs in as the running account, so no name or password.
            txtUserName.Enabled = !chkIntegratedSecurity.Checked;
            txtPassword.Enabled = !chkIntegratedSecurity.Checked;
        }

        private void UpdateValid()
        {
            // The password is never required, and the user name only without Windows
            // authentication. For example, server db1, database Repo, checkbox cleared and user
            // name made of spaces is invalid because the name trims to empty.
            bool valid = (txtServer.Text.Trim().Length > 0) && (txtDatabase.Text.Trim().Length > 0)
                && (chkIntegratedSecurity.Checked || (txtUserName.Text.Trim().Length > 0));

            // ValidChanged fires only on a real change, so listeners see one event per transition.
            if (valid != m_Valid)
            {
                m_Valid = valid;
                OnValidChanged();
            }
        }

        private void Field_Changed(object sender, EventArgs e)
        {
            DisplayAuthentication();
            UpdateValid();

            if (m_Displaying == false)
            {
                OnSqlConnnectionStringChanged();
            }
        }

        /// <summary>
        /// Lays out labels in a column at x 0 and fields at x 104, with rows 28 pixels apart, and
        /// wires every field and the checkbox to Field_Changed.
        /// </summary>
        private void InitializeComponent()
        {
            Label lblServer = new Label();
            Label lblDatabase = new Label();
            Label lblUserName = new Label();
            Label lblPassword = new Label();
            txtServer = new TextBox();
            txtDatabase = new TextBox();
            chkIntegratedSecurity = new CheckBox();
            txtUserName = new TextBox();
            txtPassword = new TextBox();
            SuspendLayout();

            lblServer.Text = "Server:";
            lblServer.Location = new Point(0, 4);
            lblServer.Size = new Size(100, 20);
            txtServer.Name = "txtServer";
            txtServer.Location = new Point(104, 0);
            txtServer.Size = new Size(240, 20);
            txtServer.TextChanged += Field_Changed;

            lblDatabase.Text = "Database:";
            lblDatabase.Location = new Point(0, 32);
            lblDatabase.Size = new Size(100, 20);
            txtDatabase.Name = "txtDatabase";
            txtDatabase.Location = new Point(104, 28);
            txtDatabase.Size = new Size(240, 20);
            txtDatabase.TextChanged += Field_Changed;

            chkIntegratedSecurity.Name = "chkIntegratedSecurity";
            chkIntegratedSecurity.Text = "Use Windows Authentication";
            chkIntegratedSecurity.Location = new Point(104, 56);
            chkIntegratedSecurity.Size = new Size(240, 20);
            chkIntegratedSecurity.CheckedChanged += Field_Changed;

            lblUserName.Text = "User Name:";
            lblUserName.Location = new Point(0, 88);
            lblUserName.Size = new Size(100, 20);
            txtUserName.Name = "txtUserName";
            txtUserName.Location = new Point(104, 84);
            txtUserName.Size = new Size(240, 20);
            txtUserName.TextChanged += Field_Changed;

            lblPassword.Text = "Password:";
            lblPassword.Location = new Point(0, 116);
            lblPassword.Size = new Size(100, 20);
            txtPassword.Name = "txtPassword";
            txtPassword.UseSystemPasswordChar = true;
            txtPassword.Location = new Point(104, 112);
            txtPassword.Size = new Size(240, 20);
            txtPassword.TextChanged += Field_Changed;

            Controls.Add(lblServer);
            Controls.Add(txtServer);
            Controls.Add(lblDatabase);
            Controls.Add(txtDatabase);
            Controls.Add(chkIntegratedSecurity);
            Controls.Add(lblUserName);
            Controls.Add(txtUserName);
            Controls.Add(lblPassword);
            Controls.Add(txtPassword);
            Name = "SqlDatabaseConnectionEditor";
            Size = new Size(350, 140);
            ResumeLayout(false);
        }
    }
}
