/*
 * Lets the user choose between the embedded database and SQL Server, and writes the choice into
 * the connector configuration passed by reference. SelectDatabase loads the radio buttons and the
 * connection editor, then shows the dialog. Every change to the choice or to the editor runs
 * Choice_Changed, which clears the last test message and re-evaluates which controls are usable.
 * OK tests a SQL Server connection before accepting it, so a failing connection keeps the dialog
 * open with the reason shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Server.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.Controls
{
    /// <summary>
    /// Asks where the repository keeps its database: the embedded engine in the data folder, or a
    /// SQL Server database.
    /// </summary>
    public class RepositoryDatabaseSelectDialog : XtraForm
    {
        private RadioButton optEmbedded;
        private RadioButton optSqlServer;
        private SqlDatabaseConnectionEditor sqlDatabaseConnectionEditor;
        private Label lblTestResult;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Creates the dialog; SelectDatabase shows it.
        /// </summary>
        public RepositoryDatabaseSelectDialog()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Shows the dialog with the connection given; on OK the connection is changed to the
        /// choice made.
        /// </summary>
        public DialogResult SelectDatabase(ref SqlServerConnectorConfiguration sqlConnector)
        {
            optSqlServer.Checked = sqlConnector.Enabled;
            optEmbedded.Checked = !sqlConnector.Enabled;
            sqlDatabaseConnectionEditor.SqlConnectionString = sqlConnector.ConnectionString;
            lblTestResult.Text = null;
            // Called directly because assigning values a control already holds raises no change
            // events, so the controls could otherwise keep the state left by an earlier showing.
            DisplayChoice();

            DialogResult result = ShowDialog();
            if (result == DialogResult.OK)
            {
                sqlConnector.Enabled = optSqlServer.Checked;

                // The embedded choice keeps the last connection so switching back needs no retyping.
                if (optSqlServer.Checked)
                {
                    sqlConnector.ConnectionString = sqlDatabaseConnectionEditor.SqlConnectionString;
                }
            }

            return result;
        }

        private void DisplayChoice()
        {
            sqlDatabaseConnectionEditor.Enabled = optSqlServer.Checked;
            // The embedded choice needs nothing more; SQL Server needs the editor's fields
            // complete, while reachability is only checked on OK.
            btnOK.Enabled = optEmbedded.Checked || sqlDatabaseConnectionEditor.Valid;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A SQL Server database is only taken once it can be reached.
            if (optSqlServer.Checked)
            {
                string message;
                if (sqlDatabaseConnectionEditor.TestConnection(out message) == false)
                {
                    lblTestResult.Text = message;
                    return;
                }
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Wired to both radio buttons and to the editor's two events, so a test result never stays
        /// beside a connection that has since been edited.
        /// </summary>
        private void Choice_Changed(object sender, EventArgs e)
        {
            lblTestResult.Text = null;
            DisplayChoice();
        }

        private void InitializeComponent()
        {
            optEmbedded = new RadioButton();
            optSqlServer = new RadioButton();
            sqlDatabaseConnectionEditor = new SqlDatabaseConnectionEditor();
            lblTestResult = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            optEmbedded.Name = "optEmbedded";
            optEmbedded.Text = "Embedded database in the repository folder";
            optEmbedded.Location = new Point(12, 12);
            optEmbedded.Size = new Size(360, 20);
            optEmbedded.CheckedChanged += Choice_Changed;

            optSqlServer.Name = "optSqlServer";
            optSqlServer.Text = "Microsoft SQL Server";
            optSqlServer.Location = new Point(12, 38);
            optSqlServer.Size = new Size(360, 20);
            optSqlServer.CheckedChanged += Choice_Changed;

            sqlDatabaseConnectionEditor.Name = "sqlDatabaseConnectionEditor";
            sqlDatabaseConnectionEditor.Location = new Point(30, 64);
            sqlDatabaseConnectionEditor.Size = new Size(350, 140);
            sqlDatabaseConnectionEditor.ValidChanged += Choice_Changed;
            sqlDatabaseConnectionEditor.SqlConnnectionStringChanged += Choice_Changed;

            lblTestResult.Name = "lblTestResult";
            lblTestResult.Location = new Point(12, 210);
            lblTestResult.Size = new Size(370, 32);

            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            btnOK.Location = new Point(212, 248);
            btnOK.Size = new Size(80, 24);
            btnOK.Click += btnOK_Click;

            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(302, 248);
            btnCancel.Size = new Size(80, 24);

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(394, 284);
            Controls.Add(optEmbedded);
            Controls.Add(optSqlServer);
            Controls.Add(sqlDatabaseConnectionEditor);
            Controls.Add(lblTestResult);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "RepositoryDatabaseSelectDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Select Repository Database";
            ResumeLayout(false);
        }
    }
}
