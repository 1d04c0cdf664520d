namespace Garvatec.Server.Admin.Wizards
{
    partial class InitialConfigurationWizard
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InitialConfigurationWizard));
            this.wizardControl = new DevExpress.XtraWizard.WizardControl();
            this.welcomeWizardPage1 = new DevExpress.XtraWizard.WelcomeWizardPage();
            this.btnShowInstallationHelp = new Garvatec.Windows.UI.UICommandLink();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.directorySelectionWizardPage = new DevExpress.XtraWizard.WizardPage();
            this.dataPathSelector = new Garvatec.Server.Admin.Controls.DataPathSelector();
            this.completionWizardPage = new DevExpress.XtraWizard.CompletionWizardPage();
            this.hubPasswordPage = new DevExpress.XtraWizard.WizardPage();
            this.connectionPasswordPanel = new System.Windows.Forms.Panel();
            this.txtHubPasswordConfirm = new DevExpress.XtraEditors.TextEdit();
            this.label8 = new System.Windows.Forms.Label();
            this.txtHubPasswordNew = new DevExpress.XtraEditors.TextEdit();
            this.label7 = new System.Windows.Forms.Label();
            this.lblPasswordRequiredInstructions = new System.Windows.Forms.Label();
            this.sqlServerConnectionWizardPage = new DevExpress.XtraWizard.WizardPage();
            this.lblSqlConnectionTestResult = new System.Windows.Forms.Label();
            this.btnRepositorySqlConnectionTest = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.sqlDatabaseConnectionEditor = new Garvatec.Server.Admin.Controls.SqlDatabaseConnectionEditor();
            this.liveSessionsWizardPage = new DevExpress.XtraWizard.WizardPage();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.liveSessionsEditor = new Garvatec.Server.Admin.Controls.LiveSessionsEditor();
            this.mailServerWizardPage = new DevExpress.XtraWizard.WizardPage();
            this.optSkipMailServer = new DevExpress.XtraEditors.CheckEdit();
            this.optConfigureMailServer = new DevExpress.XtraEditors.CheckEdit();
            this.mailServerEditor = new Garvatec.Server.Admin.Controls.MailServerEditor();
            this.storageLimitsWizardPage = new DevExpress.XtraWizard.WizardPage();
            this.btnHelpStorageLimits = new Garvatec.Windows.UI.UICommandLink();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.dataRetentionEditor = new Garvatec.Server.Admin.Controls.DataRetentionEditor();
            this.performChangesPage = new DevExpress.XtraWizard.WizardPage();
            this.statusProgressBar = new DevExpress.XtraEditors.ProgressBarControl();
            this.lblStatusMessage = new DevExpress.XtraEditors.LabelControl();
            this.webSiteWizardPage = new DevExpress.XtraWizard.WizardPage();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.webSiteEditor = new Garvatec.Server.Admin.Controls.SiteEditor();
            this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl)).BeginInit();
            this.wizardControl.SuspendLayout();
            this.welcomeWizardPage1.SuspendLayout();
            this.directorySelectionWizardPage.SuspendLayout();
            this.hubPasswordPage.SuspendLayout();
            this.connectionPasswordPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtHubPasswordConfirm.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHubPasswordNew.Properties)).BeginInit();
            this.sqlServerConnectionWizardPage.SuspendLayout();
            this.liveSessionsWizardPage.SuspendLayout();
            this.mailServerWizardPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.optSkipMailServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optConfigureMailServer.Properties)).BeginInit();
            this.storageLimitsWizardPage.SuspendLayout();
            this.performChangesPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusProgressBar.Properties)).BeginInit();
            this.webSiteWizardPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizardControl
            // 
            this.wizardControl.Controls.Add(this.welcomeWizardPage1);
            this.wizardControl.Controls.Add(this.directorySelectionWizardPage);
            this.wizardControl.Controls.Add(this.completionWizardPage);
            this.wizardControl.Controls.Add(this.hubPasswordPage);
            this.wizardControl.Controls.Add(this.sqlServerConnectionWizardPage);
            this.wizardControl.Controls.Add(this.liveSessionsWizardPage);
            this.wizardControl.Controls.Add(this.mailServerWizardPage);
            this.wizardControl.Controls.Add(this.storageLimitsWizardPage);
            this.wizardControl.Controls.Add(this.performChangesPage);
            this.wizardControl.Controls.Add(this.webSiteWizardPage);
            this.wizardControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardControl.Location = new System.Drawing.Point(0, 0);
            this.wizardControl.Name = "wizardControl";
            this.wizardControl.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.welcomeWizardPage1,
            this.directorySelectionWizardPage,
            this.storageLimitsWizardPage,
            this.sqlServerConnectionWizardPage,
            this.webSiteWizardPage,
            this.hubPasswordPage,
            this.liveSessionsWizardPage,
            this.mailServerWizardPage,
            this.performChangesPage,
            this.completionWizardPage});
            this.wizardControl.Size = new System.Drawing.Size(573, 387);
            this.wizardControl.Text = "Initial Configuration Wizard";
            this.wizardControl.WizardStyle = DevExpress.XtraWizard.WizardStyle.WizardAero;
            this.wizardControl.SelectedPageChanging += new DevExpress.XtraWizard.WizardPageChangingEventHandler(this.wizardControl_SelectedPageChanging);
            // 
            // welcomeWizardPage1
            // 
            this.welcomeWizardPage1.Controls.Add(this.btnShowInstallationHelp);
            this.welcomeWizardPage1.Controls.Add(this.labelControl1);
            this.welcomeWizardPage1.Name = "welcomeWizardPage1";
            this.welcomeWizardPage1.Size = new System.Drawing.Size(513, 225);
            this.welcomeWizardPage1.Text = "Preparing Your Server the First Time";
            // 
            // btnShowInstallationHelp
            // 
            this.btnShowInstallationHelp.BackColor = System.Drawing.Color.Transparent;
            this.btnShowInstallationHelp.Label = "Review Help on Installing && Administering Your Server";
            this.btnShowInstallationHelp.Location = new System.Drawing.Point(3, 177);
            this.btnShowInstallationHelp.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnShowInstallationHelp.Name = "btnShowInstallationHelp";
            this.btnShowInstallationHelp.Size = new System.Drawing.Size(328, 45);
            this.btnShowInstallationHelp.TabIndex = 1;
            this.btnShowInstallationHelp.Click += new System.EventHandler(this.btnShowInstallationHelp_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.UseHeight;
            this.labelControl1.Location = new System.Drawing.Point(0, 3);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(513, 26);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = resources.GetString("labelControl1.Text");
            // 
            // directorySelectionWizardPage
            // 
            this.directorySelectionWizardPage.Controls.Add(this.dataPathSelector);
            this.directorySelectionWizardPage.DescriptionText = "Select the location for server data files";
            this.directorySelectionWizardPage.Name = "directorySelectionWizardPage";
            this.directorySelectionWizardPage.Size = new System.Drawing.Size(513, 225);
            this.directorySelectionWizardPage.Text = "Repository File Storage";
            this.directorySelectionWizardPage.PageValidating += new DevExpress.XtraWizard.WizardPageValidatingEventHandler(this.directorySelectionWizardPage_PageValidating);
            this.directorySelectionWizardPage.PageCommit += new System.EventHandler(this.directorySelectionWizardPage_PageCommit);
            // 
            // dataPathSelector
            // 
            this.dataPathSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataPathSelector.DataPath = null;
            this.dataPathSelector.Location = new System.Drawing.Point(0, 3);
            this.dataPathSelector.Name = "dataPathSelector";
            this.dataPathSelector.Size = new System.Drawing.Size(513, 112);
            this.dataPathSelector.TabIndex = 0;
            // 
            // completionWizardPage
            // 
            this.completionWizardPage.AllowBack = false;
            this.completionWizardPage.AllowCancel = false;
            this.completionWizardPage.Name = "completionWizardPage";
            this.completionWizardPage.Size = new System.Drawing.Size(513, 225);
            // 
            // hubPasswordPage
            // 
            this.hubPasswordPage.Controls.Add(this.connectionPasswordPanel);
            this.hubPasswordPage.Controls.Add(this.lblPasswordRequiredInstructions);
            this.hubPasswordPage.DescriptionText = "The server password is used to establish new relationships between Loupe Desktop an" +
    "d this server";
            this.hubPasswordPage.Name = "hubPasswordPage";
            this.hubPasswordPage.Size = new System.Drawing.Size(513, 225);
            this.hubPasswordPage.Text = "Server Subscription Password";
            this.hubPasswordPage.PageValidating += new DevExpress.XtraWizard.WizardPageValidatingEventHandler(this.hubPasswordPage_PageValidating);
            this.hubPasswordPage.PageCommit += new System.EventHandler(this.hubPasswordPage_PageCommit);
            // 
            // connectionPasswordPanel
            // 
            this.connectionPasswordPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.connectionPasswordPanel.BackColor = System.Drawing.Color.Transparent;
            this.connectionPasswordPanel.Controls.Add(this.txtHubPasswordConfirm);
            this.connectionPasswordPanel.Controls.Add(this.label8);
            this.connectionPasswordPanel.Controls.Add(this.txtHubPasswordNew);
            this.connectionPasswordPanel.Controls.Add(this.label7);
            this.connectionPasswordPanel.Location = new System.Drawing.Point(3, 48);
            this.connectionPasswordPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.connectionPasswordPanel.Name = "connectionPasswordPanel";
            this.connectionPasswordPanel.Size = new System.Drawing.Size(510, 48);
            this.connectionPasswordPanel.TabIndex = 29;
            // 
            // txtHubPasswordConfirm
            // 
            this.txtHubPasswordConfirm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHubPasswordConfirm.Location = new System.Drawing.Point(102, 26);
            this.txtHubPasswordConfirm.Name = "txtHubPasswordConfirm";
            this.txtHubPasswordConfirm.Properties.UseSystemPasswordChar = true;
            this.txtHubPasswordConfirm.Size = new System.Drawing.Size(302, 20);
            this.txtHubPasswordConfirm.TabIndex = 30;
            this.txtHubPasswordConfirm.EditValueChanged += new System.EventHandler(this.txtHubPasswordConfirm_EditValueChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(0, 29);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(97, 13);
            this.label8.TabIndex = 29;
            this.label8.Text = "Confirm Password:";
            // 
            // txtHubPasswordNew
            // 
            this.txtHubPasswordNew.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHubPasswordNew.Location = new System.Drawing.Point(102, 0);
            this.txtHubPasswordNew.Name = "txtHubPasswordNew";
            this.txtHubPasswordNew.Properties.UseSystemPasswordChar = true;
            this.txtHubPasswordNew.Size = new System.Drawing.Size(302, 20);
            this.txtHubPasswordNew.TabIndex = 28;
            this.txtHubPasswordNew.EditValueChanged += new System.EventHandler(this.txtHubPasswordNew_EditValueChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(0, 3);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(81, 13);
            this.label7.TabIndex = 27;
            this.label7.Text = "New Password:";
            // 
            // lblPasswordRequiredInstructions
            // 
            this.lblPasswordRequiredInstructions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPasswordRequiredInstructions.Location = new System.Drawing.Point(0, 3);
            this.lblPasswordRequiredInstructions.Margin = new System.Windows.Forms.Padding(8, 0, 3, 0);
            this.lblPasswordRequiredInstructions.Name = "lblPasswordRequiredInstructions";
            this.lblPasswordRequiredInstructions.Size = new System.Drawing.Size(513, 45);
            this.lblPasswordRequiredInstructions.TabIndex = 28;
            this.lblPasswordRequiredInstructions.Text = "An initial password needs to be set for this Server before any Loupe Desktop can c" +
    "onnect to it.  \r\nBy default, each server is assigned a random password for secur" +
    "ity purposes.";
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
            this.lblSqlConnectionTestResult.Location = new System.Drawing.Point(411, 81);
            this.lblSqlConnectionTestResult.Name = "lblSqlConnectionTestResult";
            this.lblSqlConnectionTestResult.Size = new System.Drawing.Size(99, 84);
            this.lblSqlConnectionTestResult.TabIndex = 8;
            this.lblSqlConnectionTestResult.Text = "<Connection Test Result>";
            this.lblSqlConnectionTestResult.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnRepositorySqlConnectionTest
            // 
            this.btnRepositorySqlConnectionTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRepositorySqlConnectionTest.Location = new System.Drawing.Point(424, 48);
            this.btnRepositorySqlConnectionTest.Name = "btnRepositorySqlConnectionTest";
            this.btnRepositorySqlConnectionTest.Size = new System.Drawing.Size(75, 23);
            this.btnRepositorySqlConnectionTest.TabIndex = 7;
            this.btnRepositorySqlConnectionTest.Text = "Test";
            this.btnRepositorySqlConnectionTest.Click += new System.EventHandler(this.btnRepositorySqlConnectionTest_Click);
            // 
            // labelControl3
            // 
            this.labelControl3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.UseHeight;
            this.labelControl3.Location = new System.Drawing.Point(3, 3);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(507, 26);
            this.labelControl3.TabIndex = 1;
            this.labelControl3.Text = resources.GetString("labelControl3.Text");
            // 
            // sqlDatabaseConnectionEditor
            // 
            this.sqlDatabaseConnectionEditor.Location = new System.Drawing.Point(3, 48);
            this.sqlDatabaseConnectionEditor.Name = "sqlDatabaseConnectionEditor";
            this.sqlDatabaseConnectionEditor.Size = new System.Drawing.Size(408, 170);
            this.sqlDatabaseConnectionEditor.SqlConnectionString = null;
            this.sqlDatabaseConnectionEditor.TabIndex = 0;
            this.sqlDatabaseConnectionEditor.ValidChanged += new System.EventHandler(this.sqlDatabaseConnectionEditor_ValidChanged);
            this.sqlDatabaseConnectionEditor.SqlConnnectionStringChanged += new System.EventHandler(this.sqlDatabaseConnectionEditor_SqlConnnectionStringChanged);
            // 
            // liveSessionsWizardPage
            // 
            this.liveSessionsWizardPage.Controls.Add(this.labelControl5);
            this.liveSessionsWizardPage.Controls.Add(this.liveSessionsEditor);
            this.liveSessionsWizardPage.Name = "liveSessionsWizardPage";
            this.liveSessionsWizardPage.Size = new System.Drawing.Size(513, 225);
            this.liveSessionsWizardPage.Text = "Live Sessions";
            this.liveSessionsWizardPage.PageValidating += new DevExpress.XtraWizard.WizardPageValidatingEventHandler(this.liveSessionsWizardPage_PageValidating);
            this.liveSessionsWizardPage.PageCommit += new System.EventHandler(this.liveSessionsWizardPage_PageCommit);
            // 
            // labelControl5
            // 
            this.labelControl5.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.UseHeight;
            this.labelControl5.Location = new System.Drawing.Point(0, 0);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(512, 26);
            this.labelControl5.TabIndex = 1;
            this.labelControl5.Text = "Normally, Loupe records data locally to a data file which must be sent to the Ser" +
    "ver before it can be used.  With Live Sessions you can see log messages in real t" +
    "ime, even over wide area networks.";
            // 
            // liveSessionsEditor
            // 
            this.liveSessionsEditor.Location = new System.Drawing.Point(0, 43);
            this.liveSessionsEditor.Name = "liveSessionsEditor";
            this.liveSessionsEditor.Size = new System.Drawing.Size(424, 152);
            this.liveSessionsEditor.TabIndex = 0;
            // 
            // mailServerWizardPage
            // 
            this.mailServerWizardPage.Controls.Add(this.optSkipMailServer);
            this.mailServerWizardPage.Controls.Add(this.optConfigureMailServer);
            this.mailServerWizardPage.Controls.Add(this.mailServerEditor);
            this.mailServerWizardPage.Name = "mailServerWizardPage";
            this.mailServerWizardPage.Size = new System.Drawing.Size(513, 225);
            this.mailServerWizardPage.Text = "Mail Server (Optional)";
            this.mailServerWizardPage.PageValidating += new DevExpress.XtraWizard.WizardPageValidatingEventHandler(this.mailServerWizardPage_PageValidating);
            this.mailServerWizardPage.PageCommit += new System.EventHandler(this.mailServerWizardPage_PageCommit);
            // 
            // optSkipMailServer
            // 
            this.optSkipMailServer.Location = new System.Drawing.Point(0, 0);
            this.optSkipMailServer.Name = "optSkipMailServer";
            this.optSkipMailServer.Properties.Caption = "Skip setting a mail server at this time";
            this.optSkipMailServer.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UseRadioImage;
            this.optSkipMailServer.Properties.RadioGroupIndex = 1;
            this.optSkipMailServer.Size = new System.Drawing.Size(370, 19);
            this.optSkipMailServer.TabIndex = 45;
            this.optSkipMailServer.TabStop = false;
            this.optSkipMailServer.CheckedChanged += new System.EventHandler(this.optConfigureMailServer_CheckedChanged);
            // 
            // optConfigureMailServer
            // 
            this.optConfigureMailServer.Location = new System.Drawing.Point(0, 25);
            this.optConfigureMailServer.Name = "optConfigureMailServer";
            this.optConfigureMailServer.Properties.Caption = "Use the following mail server configuration:";
            this.optConfigureMailServer.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UseRadioImage;
            this.optConfigureMailServer.Properties.RadioGroupIndex = 1;
            this.optConfigureMailServer.Size = new System.Drawing.Size(370, 19);
            this.optConfigureMailServer.TabIndex = 46;
            this.optConfigureMailServer.TabStop = false;
            this.optConfigureMailServer.CheckedChanged += new System.EventHandler(this.optConfigureMailServer_CheckedChanged);
            // 
            // mailServerEditor
            // 
            this.mailServerEditor.Location = new System.Drawing.Point(17, 52);
            this.mailServerEditor.MinimumSize = new System.Drawing.Size(337, 182);
            this.mailServerEditor.Name = "mailServerEditor";
            this.mailServerEditor.Size = new System.Drawing.Size(398, 182);
            this.mailServerEditor.TabIndex = 0;
            // 
            // storageLimitsWizardPage
            // 
            this.storageLimitsWizardPage.Controls.Add(this.btnHelpStorageLimits);
            this.storageLimitsWizardPage.Controls.Add(this.labelControl4);
            this.storageLimitsWizardPage.Controls.Add(this.dataRetentionEditor);
            this.storageLimitsWizardPage.Name = "storageLimitsWizardPage";
            this.storageLimitsWizardPage.Size = new System.Drawing.Size(513, 225);
            this.storageLimitsWizardPage.Text = "Storage Limits";
            this.storageLimitsWizardPage.PageCommit += new System.EventHandler(this.storageLimitsWizardPage_PageCommit);
            // 
            // btnHelpStorageLimits
            // 
            this.btnHelpStorageLimits.BackColor = System.Drawing.Color.Transparent;
            this.btnHelpStorageLimits.Label = "Review Help on Server Storage Limits";
            this.btnHelpStorageLimits.Location = new System.Drawing.Point(3, 177);
            this.btnHelpStorageLimits.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnHelpStorageLimits.Name = "btnHelpStorageLimits";
            this.btnHelpStorageLimits.Size = new System.Drawing.Size(245, 45);
            this.btnHelpStorageLimits.TabIndex = 2;
            this.btnHelpStorageLimits.Click += new System.EventHandler(this.btnHelpStorageLimits_Click);
            // 
            // labelControl4
            // 
            this.labelControl4.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.UseHeight;
            this.labelControl4.Location = new System.Drawing.Point(2, 2);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(511, 65);
            this.labelControl4.TabIndex = 1;
            this.labelControl4.Text = resources.GetString("labelControl4.Text");
            // 
            // dataRetentionEditor
            // 
            this.dataRetentionEditor.Location = new System.Drawing.Point(0, 79);
            this.dataRetentionEditor.MaximumSizeMegaBytes = ((long)(0));
            this.dataRetentionEditor.Name = "dataRetentionEditor";
            this.dataRetentionEditor.Size = new System.Drawing.Size(510, 78);
            this.dataRetentionEditor.TabIndex = 0;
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
            this.lblStatusMessage.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.SmartVertical;
            this.lblStatusMessage.Location = new System.Drawing.Point(29, 36);
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.lblStatusMessage.Size = new System.Drawing.Size(459, 34);
            this.lblStatusMessage.TabIndex = 0;
            this.lblStatusMessage.Text = "<Status Message>";
            // 
            // webSiteWizardPage
            // 
            this.webSiteWizardPage.Controls.Add(this.labelControl6);
            this.webSiteWizardPage.Controls.Add(this.webSiteEditor);
            this.webSiteWizardPage.Name = "webSiteWizardPage";
            this.webSiteWizardPage.Size = new System.Drawing.Size(513, 225);
            this.webSiteWizardPage.Text = "Web Site Address";
            this.webSiteWizardPage.PageValidating += new DevExpress.XtraWizard.WizardPageValidatingEventHandler(this.webSiteWizardPage_PageValidating);
            this.webSiteWizardPage.PageCommit += new System.EventHandler(this.webSiteWizardPage_PageCommit);
            // 
            // labelControl6
            // 
            this.labelControl6.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.UseHeight;
            this.labelControl6.Location = new System.Drawing.Point(3, 3);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(507, 39);
            this.labelControl6.TabIndex = 2;
            this.labelControl6.Text = resources.GetString("labelControl6.Text");
            // 
            // webSiteEditor
            // 
            this.webSiteEditor.Configuration = null;
            this.webSiteEditor.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.webSiteEditor.Location = new System.Drawing.Point(3, 48);
            this.webSiteEditor.Name = "webSiteEditor";
            this.webSiteEditor.Size = new System.Drawing.Size(507, 136);
            this.webSiteEditor.TabIndex = 0;
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // InitialConfigurationWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(573, 387);
            this.ControlBox = false;
            this.Controls.Add(this.wizardControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InitialConfigurationWizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Loupe Server - Initial Server Configuration";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InitialConfigurationWizard_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl)).EndInit();
            this.wizardControl.ResumeLayout(false);
            this.welcomeWizardPage1.ResumeLayout(false);
            this.welcomeWizardPage1.PerformLayout();
            this.directorySelectionWizardPage.ResumeLayout(false);
            this.hubPasswordPage.ResumeLayout(false);
            this.connectionPasswordPanel.ResumeLayout(false);
            this.connectionPasswordPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtHubPasswordConfirm.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHubPasswordNew.Properties)).EndInit();
            this.sqlServerConnectionWizardPage.ResumeLayout(false);
            this.liveSessionsWizardPage.ResumeLayout(false);
            this.mailServerWizardPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.optSkipMailServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optConfigureMailServer.Properties)).EndInit();
            this.storageLimitsWizardPage.ResumeLayout(false);
            this.performChangesPage.ResumeLayout(false);
            this.performChangesPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusProgressBar.Properties)).EndInit();
            this.webSiteWizardPage.ResumeLayout(false);
            this.webSiteWizardPage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraWizard.WizardControl wizardControl;
        private DevExpress.XtraWizard.WelcomeWizardPage welcomeWizardPage1;
        private DevExpress.XtraWizard.WizardPage directorySelectionWizardPage;
        private DevExpress.XtraWizard.CompletionWizardPage completionWizardPage;
        private Controls.DataPathSelector dataPathSelector;
        private DevExpress.XtraWizard.WizardPage hubPasswordPage;
        private System.Windows.Forms.Label lblPasswordRequiredInstructions;
        private System.Windows.Forms.Panel connectionPasswordPanel;
        private DevExpress.XtraEditors.TextEdit txtHubPasswordConfirm;
        private System.Windows.Forms.Label label8;
        private DevExpress.XtraEditors.TextEdit txtHubPasswordNew;
        private System.Windows.Forms.Label label7;
        private Garvatec.Windows.UI.UICommandLink btnShowInstallationHelp;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraWizard.WizardPage sqlServerConnectionWizardPage;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private Garvatec.Server.Admin.Controls.SqlDatabaseConnectionEditor sqlDatabaseConnectionEditor;
        private System.Windows.Forms.Label lblSqlConnectionTestResult;
        private DevExpress.XtraEditors.SimpleButton btnRepositorySqlConnectionTest;
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;
        private DevExpress.XtraWizard.WizardPage liveSessionsWizardPage;
        private DevExpress.XtraWizard.WizardPage mailServerWizardPage;
        private DevExpress.XtraWizard.WizardPage storageLimitsWizardPage;
        private Controls.DataRetentionEditor dataRetentionEditor;
        private Garvatec.Windows.UI.UICommandLink btnHelpStorageLimits;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private Controls.LiveSessionsEditor liveSessionsEditor;
        private Controls.MailServerEditor mailServerEditor;
        private DevExpress.XtraEditors.CheckEdit optSkipMailServer;
        private DevExpress.XtraEditors.CheckEdit optConfigureMailServer;
        private DevExpress.XtraWizard.WizardPage performChangesPage;
        private DevExpress.XtraEditors.LabelControl lblStatusMessage;
        private DevExpress.XtraEditors.ProgressBarControl statusProgressBar;
        private DevExpress.XtraWizard.WizardPage webSiteWizardPage;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private Controls.SiteEditor webSiteEditor;

    }
}
