namespace Garvatec.Server.Admin.Wizards
{
    partial class SqlMigrationWizard
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"> true if managed resources should be disposed; otherwise, false. </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlMigrationWizard));
            this.wizardControl = new DevExpress.XtraWizard.WizardControl();
            this.welcomeWizardPage = new DevExpress.XtraWizard.WelcomeWizardPage();
            this.btnHelpUsingSQLServer = new Garvatec.Windows.UI.UICommandLink();
            this.lblMigrationDescription = new DevExpress.XtraEditors.LabelControl();
            this.completionWizardPage = new DevExpress.XtraWizard.CompletionWizardPage();
            this.sqlServerConnectionWizardPage = new DevExpress.XtraWizard.WizardPage();
            this.lblSqlConnectionTestResult = new System.Windows.Forms.Label();
            this.btnRepositorySqlConnectionTest = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.sqlDatabaseConnectionEditor = new Garvatec.Server.Admin.Controls.SqlDatabaseConnectionEditor();
            this.performChangesPage = new DevExpress.XtraWizard.WizardPage();
            this.statusProgressBar = new DevExpress.XtraEditors.ProgressBarControl();
            this.lblStatusMessage = new DevExpress.XtraEditors.LabelControl();
            this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl)).BeginInit();
            this.wizardControl.SuspendLayout();
            this.welcomeWizardPage.SuspendLayout();
            this.sqlServerConnectionWizardPage.SuspendLayout();
            this.performChangesPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusProgressBar.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // wizardControl
            // 
            this.wizardControl.Controls.Add(this.welcomeWizardPage);
            this.wizardControl.Controls.Add(this.completionWizardPage);
            this.wizardControl.Controls.Add(this.sqlServerConnectionWizardPage);
            this.wizardControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardControl.Location = new System.Drawing.Point(0, 0);
            this.wizardControl.Name = "wizardControl";
            this.wizardControl.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.welcomeWizardPage,
            this.sqlServerConnectionWizardPage,
            this.performChangesPage,
            this.completionWizardPage});
            this.wizardControl.Size = new System.Drawing.Size(573, 387);
            this.wizardControl.Text = "Index Database Upgrade Wizard";
            this.wizardControl.WizardStyle = DevExpress.XtraWizard.WizardStyle.WizardAero;
            this.wizardControl.SelectedPageChanged += new DevExpress.XtraWizard.WizardPageChangedEventHandler(this.wizardControl_SelectedPageChanged);
            this.wizardControl.SelectedPageChanging += new DevExpress.XtraWizard.WizardPageChangingEventHandler(this.wizardControl_SelectedPageChanging);
            // 
            // welcomeWizardPage
            // 
            this.welcomeWizardPage.Controls.Add(this.btnHelpUsingSQLServer);
            this.welcomeWizardPage.Controls.Add(this.lblMigrationDescription);
            this.welcomeWizardPage.Name = "welcomeWizardPage";
            this.welcomeWizardPage.Size = new System.Drawing.Size(513, 225);
            this.welcomeWizardPage.Text = "Conversion from VistaDB to SQL Server Required";
            // 
            // btnHelpUsingSQLServer
            // 
            this.btnHelpUsingSQLServer.BackColor = System.Drawing.Color.Transparent;
            this.btnHelpUsingSQLServer.Label = "Review Help on Using SQL Server";
            this.btnHelpUsingSQLServer.Location = new System.Drawing.Point(144, 181);
            this.btnHelpUsingSQLServer.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnHelpUsingSQLServer.Name = "btnHelpUsingSQLServer";
            this.btnHelpUsingSQLServer.Size = new System.Drawing.Size(214, 41);
            this.btnHelpUsingSQLServer.TabIndex = 6;
            this.btnHelpUsingSQLServer.Click += new System.EventHandler(this.btnHelpUsingSQLServer_Click);
            // 
            // lblMigrationDescription
            // 
            this.lblMigrationDescription.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblMigrationDescription.Location = new System.Drawing.Point(0, 3);
            this.lblMigrationDescription.Name = "lblMigrationDescription";
            this.lblMigrationDescription.Size = new System.Drawing.Size(513, 130);
            this.lblMigrationDescription.TabIndex = 0;
            this.lblMigrationDescription.Text = resources.GetString("lblMigrationDescription.Text");
            // 
            // completionWizardPage
            // 
            this.completionWizardPage.AllowBack = false;
            this.completionWizardPage.AllowCancel = false;
            this.completionWizardPage.Name = "completionWizardPage";
            this.completionWizardPage.Size = new System.Drawing.Size(513, 225);
            // 
            // sqlServerConnectionWizardPage
            // 
            this.sqlServerConnectionWizardPage.Controls.Add(this.lblSqlConnectionTestResult);
            this.sqlServerConnectionWizardPage.Controls.Add(this.btnRepositorySqlConnectionTest);
            this.sqlServerConnectionWizardPage.Controls.Add(this.labelControl3);
            this.sqlServerConnectionWizardPage.Controls.Add(this.sqlDatabaseConnectionEditor);
            this.sqlServerConnectionWizardPage.DescriptionText = "Provide the connection information to a SQL Server database";
            this.sqlServerConnectionWizardPage.Name = "sqlServerConnectionWizardPage";
            this.sqlServerConnectionWizardPage.Size = new System.Drawing.Size(513, 225);
            this.sqlServerConnectionWizardPage.Text = "SQL Server Connection";
            this.sqlServerConnectionWizardPage.PageValidating += new DevExpress.XtraWizard.WizardPageValidatingEventHandler(this.sqlServerConnectionWizardPage_PageValidating);
            this.sqlServerConnectionWizardPage.PageCommit += new System.EventHandler(this.sqlServerConnectionWizardPage_PageCommit);
            // 
            // lblSqlConnectionTestResult
            // 
            this.lblSqlConnectionTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSqlConnectionTestResult.Location = new System.Drawing.Point(411, 85);
            this.lblSqlConnectionTestResult.Name = "lblSqlConnectionTestResult";
            this.lblSqlConnectionTestResult.Size = new System.Drawing.Size(99, 35);
            this.lblSqlConnectionTestResult.TabIndex = 8;
            this.lblSqlConnectionTestResult.Text = "<Connection Test Result>";
            this.lblSqlConnectionTestResult.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnRepositorySqlConnectionTest
            // 
            this.btnRepositorySqlConnectionTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRepositorySqlConnectionTest.Location = new System.Drawing.Point(417, 52);
            this.btnRepositorySqlConnectionTest.Name = "btnRepositorySqlConnectionTest";
            this.btnRepositorySqlConnectionTest.Size = new System.Drawing.Size(75, 23);
            this.btnRepositorySqlConnectionTest.TabIndex = 7;
            this.btnRepositorySqlConnectionTest.Text = "Test";
            this.btnRepositorySqlConnectionTest.Click += new System.EventHandler(this.btnRepositorySqlConnectionTest_Click);
            // 
            // labelControl3
            // 
            this.labelControl3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl3.Location = new System.Drawing.Point(3, 3);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(507, 26);
            this.labelControl3.TabIndex = 1;
            this.labelControl3.Text = "Please specify the SQL Server database to use for the Hub.  \r\nThe server will aut" +
    "omatically configure the database so the user provided must have dbo access.";
            // 
            // sqlDatabaseConnectionEditor
            // 
            this.sqlDatabaseConnectionEditor.Location = new System.Drawing.Point(3, 52);
            this.sqlDatabaseConnectionEditor.Name = "sqlDatabaseConnectionEditor";
            this.sqlDatabaseConnectionEditor.Size = new System.Drawing.Size(408, 170);
            this.sqlDatabaseConnectionEditor.SqlConnectionString = null;
            this.sqlDatabaseConnectionEditor.TabIndex = 0;
            this.sqlDatabaseConnectionEditor.ValidChanged += new System.EventHandler(this.sqlDatabaseConnectionEditor_ValidChanged);
            this.sqlDatabaseConnectionEditor.SqlConnnectionStringChanged += new System.EventHandler(this.sqlDatabaseConnectionEditor_SqlConnnectionStringChanged);
            // 
            // performChangesPage
            // 
            this.performChangesPage.AllowBack = false;
            this.performChangesPage.AllowCancel = false;
            this.performChangesPage.Controls.Add(this.statusProgressBar);
            this.performChangesPage.Controls.Add(this.lblStatusMessage);
            this.performChangesPage.Name = "performChangesPage";
            this.performChangesPage.Size = new System.Drawing.Size(513, 225);
            this.performChangesPage.Text = "Completing Server Configuration";
            // 
            // statusProgressBar
            // 
            this.statusProgressBar.Location = new System.Drawing.Point(29, 80);
            this.statusProgressBar.Name = "statusProgressBar";
            this.statusProgressBar.ShowProgressInTaskBar = true;
            this.statusProgressBar.Size = new System.Drawing.Size(459, 22);
            this.statusProgressBar.TabIndex = 1;
            // 
            // lblStatusMessage
            // 
            this.lblStatusMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatusMessage.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lblStatusMessage.Location = new System.Drawing.Point(29, 36);
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.lblStatusMessage.Size = new System.Drawing.Size(459, 34);
            this.lblStatusMessage.TabIndex = 0;
            this.lblStatusMessage.Text = "<Status Message>";
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // SqlMigrationWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(573, 387);
            this.ControlBox = false;
            this.wizardControl.Controls.Add(this.performChangesPage);
            this.Controls.Add(this.wizardControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SqlMigrationWizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Loupe Server - Upgrade Index to SQL Server";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InitialConfigurationWizard_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl)).EndInit();
            this.wizardControl.ResumeLayout(false);
            this.welcomeWizardPage.ResumeLayout(false);
            this.sqlServerConnectionWizardPage.ResumeLayout(false);
            this.performChangesPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusProgressBar.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraWizard.WizardControl wizardControl;
        private DevExpress.XtraWizard.WelcomeWizardPage welcomeWizardPage;
        private DevExpress.XtraWizard.CompletionWizardPage completionWizardPage;
        private DevExpress.XtraEditors.LabelControl lblMigrationDescription;
        private DevExpress.XtraWizard.WizardPage sqlServerConnectionWizardPage;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private Controls.SqlDatabaseConnectionEditor sqlDatabaseConnectionEditor;
        private System.Windows.Forms.Label lblSqlConnectionTestResult;
        private DevExpress.XtraEditors.SimpleButton btnRepositorySqlConnectionTest;
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;
        private Windows.UI.UICommandLink btnHelpUsingSQLServer;
        private DevExpress.XtraWizard.WizardPage performChangesPage;
        private DevExpress.XtraEditors.ProgressBarControl statusProgressBar;
        private DevExpress.XtraEditors.LabelControl lblStatusMessage;
    }
}
