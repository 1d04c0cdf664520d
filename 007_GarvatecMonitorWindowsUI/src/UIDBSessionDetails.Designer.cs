namespace Garvatec.Monitor.Windows.UI
{
    partial class UIDBSessionDetails
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIDBSessionDetails));
            this.txtDescription = new DevExpress.XtraEditors.TextEdit();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtCommandLine = new DevExpress.XtraEditors.TextEdit();
            this.lblCommandLine = new System.Windows.Forms.Label();
            this.lblProductName = new System.Windows.Forms.Label();
            this.txtProductName = new DevExpress.XtraEditors.TextEdit();
            this.txtAddedDt = new DevExpress.XtraEditors.TextEdit();
            this.lblAddedDt = new System.Windows.Forms.Label();
            this.txtTimeZone = new DevExpress.XtraEditors.TextEdit();
            this.lblTimeZone = new System.Windows.Forms.Label();
            this.txtDuration = new DevExpress.XtraEditors.TextEdit();
            this.txtEndTime = new DevExpress.XtraEditors.TextEdit();
            this.lblVersion = new System.Windows.Forms.Label();
            this.txtStartTime = new DevExpress.XtraEditors.TextEdit();
            this.lblDuration = new System.Windows.Forms.Label();
            this.lblEndTime = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblStartTime = new System.Windows.Forms.Label();
            this.txtVersion = new DevExpress.XtraEditors.TextEdit();
            this.txtUserName = new DevExpress.XtraEditors.TextEdit();
            this.txtTerminalServer = new DevExpress.XtraEditors.TextEdit();
            this.lblApplication = new System.Windows.Forms.Label();
            this.txtApplication = new DevExpress.XtraEditors.TextEdit();
            this.lblTerminalServer = new System.Windows.Forms.Label();
            this.lblUserInteractive = new System.Windows.Forms.Label();
            this.txtUserInteractive = new DevExpress.XtraEditors.TextEdit();
            this.txtProcessorArchitecture = new DevExpress.XtraEditors.TextEdit();
            this.txtComputer = new DevExpress.XtraEditors.TextEdit();
            this.txtRuntimeArchitecture = new DevExpress.XtraEditors.TextEdit();
            this.lblProcessorArchitecture = new System.Windows.Forms.Label();
            this.txtRuntimeVersion = new DevExpress.XtraEditors.TextEdit();
            this.lblRuntimeVersion = new System.Windows.Forms.Label();
            this.lblRuntimeArchitecture = new System.Windows.Forms.Label();
            this.lblOSVersion = new System.Windows.Forms.Label();
            this.txtCurrentUICulture = new DevExpress.XtraEditors.TextEdit();
            this.txtOSVersion = new DevExpress.XtraEditors.TextEdit();
            this.lblCurrentUICulture = new System.Windows.Forms.Label();
            this.lblProcessors = new System.Windows.Forms.Label();
            this.txtCurrentCulture = new DevExpress.XtraEditors.TextEdit();
            this.txtProcessors = new DevExpress.XtraEditors.TextEdit();
            this.lblCurrentCulture = new System.Windows.Forms.Label();
            this.lblMemory = new System.Windows.Forms.Label();
            this.txtOSCulture = new DevExpress.XtraEditors.TextEdit();
            this.lblComputer = new System.Windows.Forms.Label();
            this.lblOSCulture = new System.Windows.Forms.Label();
            this.txtMemory = new DevExpress.XtraEditors.TextEdit();
            this.lblScreenSize = new System.Windows.Forms.Label();
            this.txtScreenSize = new DevExpress.XtraEditors.TextEdit();
            this.lblAllMessages = new System.Windows.Forms.Label();
            this.txtAllMessages = new DevExpress.XtraEditors.TextEdit();
            this.txtStatus = new DevExpress.XtraEditors.TextEdit();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblWarningMessages = new System.Windows.Forms.Label();
            this.txtWarningMessages = new DevExpress.XtraEditors.TextEdit();
            this.lblErrorMessages = new System.Windows.Forms.Label();
            this.txtErrorMessages = new DevExpress.XtraEditors.TextEdit();
            this.lblCriticalMessages = new System.Windows.Forms.Label();
            this.txtCriticalMessages = new DevExpress.XtraEditors.TextEdit();
            this.btnRemove = new DevExpress.XtraEditors.SimpleButton();
            this.btnOpen = new DevExpress.XtraEditors.SimpleButton();
            this.metricsPanel = new System.Windows.Forms.Panel();
            this.lblNoSessionData = new System.Windows.Forms.Label();
            this.warningIcon = new System.Windows.Forms.PictureBox();
            this.errorIcon = new System.Windows.Forms.PictureBox();
            this.criticalIcon = new System.Windows.Forms.PictureBox();
            this.statusIcon = new System.Windows.Forms.PictureBox();
            this.detailsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.propertiesGrid = new UIProperties();
            this.firstDetailsPanel = new System.Windows.Forms.Panel();
            this.secondDetailsPanel = new System.Windows.Forms.Panel();
            this.noSessionDetailsPanel = new System.Windows.Forms.Panel();
            this.lblSessionNotFoundDescription = new System.Windows.Forms.Label();
            this.lblSessionNotFound = new System.Windows.Forms.Label();
            this.viewTabs = new DevExpress.XtraTab.XtraTabControl();
            this.smallIconImages = new System.Windows.Forms.ImageList(this.components);
            this.sessionDetailsTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.errorsByClassTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.errorsByClassAnalysisView = new UIDBSessionAnalysis();
            this.errorsByCategoryTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.errorsByCategoryAnalysisView = new UIDBSessionAnalysis();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCommandLine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProductName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAddedDt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTimeZone.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDuration.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEndTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStartTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVersion.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUserName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTerminalServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtApplication.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUserInteractive.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProcessorArchitecture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComputer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRuntimeArchitecture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRuntimeVersion.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrentUICulture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOSVersion.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrentCulture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProcessors.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOSCulture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMemory.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtScreenSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAllMessages.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWarningMessages.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtErrorMessages.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCriticalMessages.Properties)).BeginInit();
            this.metricsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.warningIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.criticalIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusIcon)).BeginInit();
            this.detailsTableLayoutPanel.SuspendLayout();
            this.firstDetailsPanel.SuspendLayout();
            this.secondDetailsPanel.SuspendLayout();
            this.noSessionDetailsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.viewTabs)).BeginInit();
            this.viewTabs.SuspendLayout();
            this.sessionDetailsTabPage.SuspendLayout();
            this.errorsByClassTabPage.SuspendLayout();
            this.errorsByCategoryTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescription.EditValue = "<Description>";
            this.txtDescription.Location = new System.Drawing.Point(71, 48);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtDescription.Properties.Appearance.Options.UseBackColor = true;
            this.txtDescription.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtDescription.Properties.ReadOnly = true;
            this.txtDescription.Properties.UseParentBackground = true;
            this.txtDescription.Size = new System.Drawing.Size(172, 18);
            this.txtDescription.TabIndex = 49;
            this.txtDescription.ToolTipController = this.toolTipController;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(3, 51);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(64, 13);
            this.lblDescription.TabIndex = 48;
            this.lblDescription.Text = "Description:";
            // 
            // txtCommandLine
            // 
            this.txtCommandLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCommandLine.EditValue = "<Command Line>";
            this.txtCommandLine.Location = new System.Drawing.Point(71, 64);
            this.txtCommandLine.Name = "txtCommandLine";
            this.txtCommandLine.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtCommandLine.Properties.Appearance.Options.UseBackColor = true;
            this.txtCommandLine.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtCommandLine.Properties.ReadOnly = true;
            this.txtCommandLine.Properties.UseParentBackground = true;
            this.txtCommandLine.Size = new System.Drawing.Size(172, 18);
            this.txtCommandLine.TabIndex = 47;
            this.txtCommandLine.ToolTipController = this.toolTipController;
            // 
            // lblCommandLine
            // 
            this.lblCommandLine.AutoSize = true;
            this.lblCommandLine.Location = new System.Drawing.Point(3, 67);
            this.lblCommandLine.Name = "lblCommandLine";
            this.lblCommandLine.Size = new System.Drawing.Size(54, 13);
            this.lblCommandLine.TabIndex = 46;
            this.lblCommandLine.Text = "Cmd Line:";
            // 
            // lblProductName
            // 
            this.lblProductName.AutoSize = true;
            this.lblProductName.Location = new System.Drawing.Point(3, 3);
            this.lblProductName.Name = "lblProductName";
            this.lblProductName.Size = new System.Drawing.Size(48, 13);
            this.lblProductName.TabIndex = 1;
            this.lblProductName.Text = "Product:";
            // 
            // txtProductName
            // 
            this.txtProductName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProductName.EditValue = "<Product Name>";
            this.txtProductName.Location = new System.Drawing.Point(71, 0);
            this.txtProductName.Name = "txtProductName";
            this.txtProductName.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtProductName.Properties.Appearance.Options.UseBackColor = true;
            this.txtProductName.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtProductName.Properties.ReadOnly = true;
            this.txtProductName.Properties.UseParentBackground = true;
            this.txtProductName.Size = new System.Drawing.Size(172, 18);
            this.txtProductName.TabIndex = 0;
            this.txtProductName.ToolTipController = this.toolTipController;
            // 
            // txtAddedDt
            // 
            this.txtAddedDt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAddedDt.EditValue = "<Added Date & Time>";
            this.txtAddedDt.Location = new System.Drawing.Point(71, 128);
            this.txtAddedDt.Name = "txtAddedDt";
            this.txtAddedDt.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtAddedDt.Properties.Appearance.Options.UseBackColor = true;
            this.txtAddedDt.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtAddedDt.Properties.ReadOnly = true;
            this.txtAddedDt.Properties.UseParentBackground = true;
            this.txtAddedDt.Size = new System.Drawing.Size(172, 18);
            this.txtAddedDt.TabIndex = 6;
            this.txtAddedDt.ToolTipController = this.toolTipController;
            // 
            // lblAddedDt
            // 
            this.lblAddedDt.AutoSize = true;
            this.lblAddedDt.Location = new System.Drawing.Point(3, 131);
            this.lblAddedDt.Name = "lblAddedDt";
            this.lblAddedDt.Size = new System.Drawing.Size(42, 13);
            this.lblAddedDt.TabIndex = 44;
            this.lblAddedDt.Text = "Added:";
            // 
            // txtTimeZone
            // 
            this.txtTimeZone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTimeZone.EditValue = "<TimeZone>";
            this.txtTimeZone.Location = new System.Drawing.Point(71, 192);
            this.txtTimeZone.Name = "txtTimeZone";
            this.txtTimeZone.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtTimeZone.Properties.Appearance.Options.UseBackColor = true;
            this.txtTimeZone.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtTimeZone.Properties.ReadOnly = true;
            this.txtTimeZone.Properties.UseParentBackground = true;
            this.txtTimeZone.Size = new System.Drawing.Size(172, 18);
            this.txtTimeZone.TabIndex = 10;
            this.txtTimeZone.ToolTipController = this.toolTipController;
            // 
            // lblTimeZone
            // 
            this.lblTimeZone.AutoSize = true;
            this.lblTimeZone.Location = new System.Drawing.Point(3, 195);
            this.lblTimeZone.Name = "lblTimeZone";
            this.lblTimeZone.Size = new System.Drawing.Size(60, 13);
            this.lblTimeZone.TabIndex = 42;
            this.lblTimeZone.Text = "Time Zone:";
            // 
            // txtDuration
            // 
            this.txtDuration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDuration.EditValue = "<Duration>";
            this.txtDuration.Location = new System.Drawing.Point(71, 176);
            this.txtDuration.Name = "txtDuration";
            this.txtDuration.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtDuration.Properties.Appearance.Options.UseBackColor = true;
            this.txtDuration.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtDuration.Properties.ReadOnly = true;
            this.txtDuration.Properties.UseParentBackground = true;
            this.txtDuration.Size = new System.Drawing.Size(172, 18);
            this.txtDuration.TabIndex = 9;
            this.txtDuration.ToolTipController = this.toolTipController;
            // 
            // txtEndTime
            // 
            this.txtEndTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtEndTime.EditValue = "<End Date & Time>";
            this.txtEndTime.Location = new System.Drawing.Point(71, 160);
            this.txtEndTime.Name = "txtEndTime";
            this.txtEndTime.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtEndTime.Properties.Appearance.Options.UseBackColor = true;
            this.txtEndTime.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtEndTime.Properties.ReadOnly = true;
            this.txtEndTime.Properties.UseParentBackground = true;
            this.txtEndTime.Size = new System.Drawing.Size(172, 18);
            this.txtEndTime.TabIndex = 8;
            this.txtEndTime.ToolTipController = this.toolTipController;
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(3, 35);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(46, 13);
            this.lblVersion.TabIndex = 32;
            this.lblVersion.Text = "Version:";
            // 
            // txtStartTime
            // 
            this.txtStartTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStartTime.EditValue = "<Start Date & Time>";
            this.txtStartTime.Location = new System.Drawing.Point(71, 144);
            this.txtStartTime.Name = "txtStartTime";
            this.txtStartTime.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtStartTime.Properties.Appearance.Options.UseBackColor = true;
            this.txtStartTime.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtStartTime.Properties.ReadOnly = true;
            this.txtStartTime.Properties.UseParentBackground = true;
            this.txtStartTime.Size = new System.Drawing.Size(172, 18);
            this.txtStartTime.TabIndex = 7;
            this.txtStartTime.ToolTipController = this.toolTipController;
            // 
            // lblDuration
            // 
            this.lblDuration.AutoSize = true;
            this.lblDuration.Location = new System.Drawing.Point(3, 179);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.Size = new System.Drawing.Size(52, 13);
            this.lblDuration.TabIndex = 29;
            this.lblDuration.Text = "Duration:";
            // 
            // lblEndTime
            // 
            this.lblEndTime.AutoSize = true;
            this.lblEndTime.Location = new System.Drawing.Point(3, 163);
            this.lblEndTime.Name = "lblEndTime";
            this.lblEndTime.Size = new System.Drawing.Size(29, 13);
            this.lblEndTime.TabIndex = 28;
            this.lblEndTime.Text = "End:";
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(3, 83);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(33, 13);
            this.lblUserName.TabIndex = 34;
            this.lblUserName.Text = "User:";
            // 
            // lblStartTime
            // 
            this.lblStartTime.AutoSize = true;
            this.lblStartTime.Location = new System.Drawing.Point(3, 147);
            this.lblStartTime.Name = "lblStartTime";
            this.lblStartTime.Size = new System.Drawing.Size(35, 13);
            this.lblStartTime.TabIndex = 27;
            this.lblStartTime.Text = "Start:";
            // 
            // txtVersion
            // 
            this.txtVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVersion.EditValue = "<Version>";
            this.txtVersion.Location = new System.Drawing.Point(71, 32);
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtVersion.Properties.Appearance.Options.UseBackColor = true;
            this.txtVersion.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtVersion.Properties.ReadOnly = true;
            this.txtVersion.Properties.UseParentBackground = true;
            this.txtVersion.Size = new System.Drawing.Size(172, 18);
            this.txtVersion.TabIndex = 2;
            this.txtVersion.ToolTipController = this.toolTipController;
            // 
            // txtUserName
            // 
            this.txtUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUserName.EditValue = "<User Name>";
            this.txtUserName.Location = new System.Drawing.Point(71, 80);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtUserName.Properties.Appearance.Options.UseBackColor = true;
            this.txtUserName.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtUserName.Properties.ReadOnly = true;
            this.txtUserName.Properties.UseParentBackground = true;
            this.txtUserName.Size = new System.Drawing.Size(173, 18);
            this.txtUserName.TabIndex = 5;
            this.txtUserName.ToolTipController = this.toolTipController;
            // 
            // txtTerminalServer
            // 
            this.txtTerminalServer.EditValue = "<TerminalServer>";
            this.txtTerminalServer.Location = new System.Drawing.Point(71, 112);
            this.txtTerminalServer.Name = "txtTerminalServer";
            this.txtTerminalServer.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtTerminalServer.Properties.Appearance.Options.UseBackColor = true;
            this.txtTerminalServer.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtTerminalServer.Properties.ReadOnly = true;
            this.txtTerminalServer.Properties.UseParentBackground = true;
            this.txtTerminalServer.Size = new System.Drawing.Size(96, 18);
            this.txtTerminalServer.TabIndex = 7;
            this.txtTerminalServer.ToolTipController = this.toolTipController;
            // 
            // lblApplication
            // 
            this.lblApplication.AutoSize = true;
            this.lblApplication.Location = new System.Drawing.Point(3, 19);
            this.lblApplication.Name = "lblApplication";
            this.lblApplication.Size = new System.Drawing.Size(63, 13);
            this.lblApplication.TabIndex = 31;
            this.lblApplication.Text = "Application:";
            // 
            // txtApplication
            // 
            this.txtApplication.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtApplication.EditValue = "<Application Name>";
            this.txtApplication.Location = new System.Drawing.Point(71, 16);
            this.txtApplication.Name = "txtApplication";
            this.txtApplication.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtApplication.Properties.Appearance.Options.UseBackColor = true;
            this.txtApplication.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtApplication.Properties.ReadOnly = true;
            this.txtApplication.Properties.UseParentBackground = true;
            this.txtApplication.Size = new System.Drawing.Size(172, 18);
            this.txtApplication.TabIndex = 1;
            this.txtApplication.ToolTipController = this.toolTipController;
            // 
            // lblTerminalServer
            // 
            this.lblTerminalServer.AutoSize = true;
            this.lblTerminalServer.Location = new System.Drawing.Point(3, 115);
            this.lblTerminalServer.Name = "lblTerminalServer";
            this.lblTerminalServer.Size = new System.Drawing.Size(48, 13);
            this.lblTerminalServer.TabIndex = 45;
            this.lblTerminalServer.Text = "Remote:";
            // 
            // lblUserInteractive
            // 
            this.lblUserInteractive.AutoSize = true;
            this.lblUserInteractive.Location = new System.Drawing.Point(3, 99);
            this.lblUserInteractive.Name = "lblUserInteractive";
            this.lblUserInteractive.Size = new System.Drawing.Size(64, 13);
            this.lblUserInteractive.TabIndex = 43;
            this.lblUserInteractive.Text = "Interactive:";
            // 
            // txtUserInteractive
            // 
            this.txtUserInteractive.EditValue = "<UserInteractive>";
            this.txtUserInteractive.Location = new System.Drawing.Point(71, 96);
            this.txtUserInteractive.Name = "txtUserInteractive";
            this.txtUserInteractive.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtUserInteractive.Properties.Appearance.Options.UseBackColor = true;
            this.txtUserInteractive.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtUserInteractive.Properties.ReadOnly = true;
            this.txtUserInteractive.Properties.UseParentBackground = true;
            this.txtUserInteractive.Size = new System.Drawing.Size(96, 18);
            this.txtUserInteractive.TabIndex = 6;
            this.txtUserInteractive.ToolTipController = this.toolTipController;
            // 
            // txtProcessorArchitecture
            // 
            this.txtProcessorArchitecture.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProcessorArchitecture.EditValue = "<Processor Architecture>";
            this.txtProcessorArchitecture.Location = new System.Drawing.Point(101, 96);
            this.txtProcessorArchitecture.Name = "txtProcessorArchitecture";
            this.txtProcessorArchitecture.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtProcessorArchitecture.Properties.Appearance.Options.UseBackColor = true;
            this.txtProcessorArchitecture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtProcessorArchitecture.Properties.ReadOnly = true;
            this.txtProcessorArchitecture.Properties.UseParentBackground = true;
            this.txtProcessorArchitecture.Size = new System.Drawing.Size(117, 18);
            this.txtProcessorArchitecture.TabIndex = 3;
            this.txtProcessorArchitecture.ToolTipController = this.toolTipController;
            // 
            // txtComputer
            // 
            this.txtComputer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtComputer.EditValue = "<Computer Caption>";
            this.txtComputer.Location = new System.Drawing.Point(72, 0);
            this.txtComputer.Name = "txtComputer";
            this.txtComputer.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtComputer.Properties.Appearance.Options.UseBackColor = true;
            this.txtComputer.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtComputer.Properties.ReadOnly = true;
            this.txtComputer.Properties.UseParentBackground = true;
            this.txtComputer.Size = new System.Drawing.Size(146, 18);
            this.txtComputer.TabIndex = 0;
            this.txtComputer.ToolTipController = this.toolTipController;
            // 
            // txtRuntimeArchitecture
            // 
            this.txtRuntimeArchitecture.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRuntimeArchitecture.EditValue = "<Runtime Architecture>";
            this.txtRuntimeArchitecture.Location = new System.Drawing.Point(101, 112);
            this.txtRuntimeArchitecture.Name = "txtRuntimeArchitecture";
            this.txtRuntimeArchitecture.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtRuntimeArchitecture.Properties.Appearance.Options.UseBackColor = true;
            this.txtRuntimeArchitecture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtRuntimeArchitecture.Properties.ReadOnly = true;
            this.txtRuntimeArchitecture.Properties.UseParentBackground = true;
            this.txtRuntimeArchitecture.Size = new System.Drawing.Size(116, 18);
            this.txtRuntimeArchitecture.TabIndex = 4;
            this.txtRuntimeArchitecture.ToolTipController = this.toolTipController;
            // 
            // lblProcessorArchitecture
            // 
            this.lblProcessorArchitecture.AutoSize = true;
            this.lblProcessorArchitecture.Location = new System.Drawing.Point(3, 99);
            this.lblProcessorArchitecture.Name = "lblProcessorArchitecture";
            this.lblProcessorArchitecture.Size = new System.Drawing.Size(87, 13);
            this.lblProcessorArchitecture.TabIndex = 57;
            this.lblProcessorArchitecture.Text = "OS Architecture:";
            // 
            // txtRuntimeVersion
            // 
            this.txtRuntimeVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRuntimeVersion.EditValue = "<RuntimeVersion>";
            this.txtRuntimeVersion.Location = new System.Drawing.Point(101, 128);
            this.txtRuntimeVersion.Name = "txtRuntimeVersion";
            this.txtRuntimeVersion.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtRuntimeVersion.Properties.Appearance.Options.UseBackColor = true;
            this.txtRuntimeVersion.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtRuntimeVersion.Properties.ReadOnly = true;
            this.txtRuntimeVersion.Properties.UseParentBackground = true;
            this.txtRuntimeVersion.Size = new System.Drawing.Size(116, 18);
            this.txtRuntimeVersion.TabIndex = 3;
            this.txtRuntimeVersion.ToolTipController = this.toolTipController;
            // 
            // lblRuntimeVersion
            // 
            this.lblRuntimeVersion.AutoSize = true;
            this.lblRuntimeVersion.Location = new System.Drawing.Point(3, 131);
            this.lblRuntimeVersion.Name = "lblRuntimeVersion";
            this.lblRuntimeVersion.Size = new System.Drawing.Size(72, 13);
            this.lblRuntimeVersion.TabIndex = 53;
            this.lblRuntimeVersion.Text = ".NET Version:";
            // 
            // lblRuntimeArchitecture
            // 
            this.lblRuntimeArchitecture.AutoSize = true;
            this.lblRuntimeArchitecture.Location = new System.Drawing.Point(3, 115);
            this.lblRuntimeArchitecture.Name = "lblRuntimeArchitecture";
            this.lblRuntimeArchitecture.Size = new System.Drawing.Size(92, 13);
            this.lblRuntimeArchitecture.TabIndex = 55;
            this.lblRuntimeArchitecture.Text = "App Architecture:";
            // 
            // lblOSVersion
            // 
            this.lblOSVersion.AutoSize = true;
            this.lblOSVersion.Location = new System.Drawing.Point(3, 19);
            this.lblOSVersion.Name = "lblOSVersion";
            this.lblOSVersion.Size = new System.Drawing.Size(25, 13);
            this.lblOSVersion.TabIndex = 0;
            this.lblOSVersion.Text = "OS:";
            // 
            // txtCurrentUICulture
            // 
            this.txtCurrentUICulture.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCurrentUICulture.EditValue = "<UICulture>";
            this.txtCurrentUICulture.Location = new System.Drawing.Point(72, 192);
            this.txtCurrentUICulture.Name = "txtCurrentUICulture";
            this.txtCurrentUICulture.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtCurrentUICulture.Properties.Appearance.Options.UseBackColor = true;
            this.txtCurrentUICulture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtCurrentUICulture.Properties.ReadOnly = true;
            this.txtCurrentUICulture.Properties.UseParentBackground = true;
            this.txtCurrentUICulture.Size = new System.Drawing.Size(145, 18);
            this.txtCurrentUICulture.TabIndex = 10;
            this.txtCurrentUICulture.ToolTipController = this.toolTipController;
            // 
            // txtOSVersion
            // 
            this.txtOSVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOSVersion.EditValue = "<Operating System>";
            this.txtOSVersion.Location = new System.Drawing.Point(72, 16);
            this.txtOSVersion.Name = "txtOSVersion";
            this.txtOSVersion.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtOSVersion.Properties.Appearance.Options.UseBackColor = true;
            this.txtOSVersion.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtOSVersion.Properties.ReadOnly = true;
            this.txtOSVersion.Properties.UseParentBackground = true;
            this.txtOSVersion.Size = new System.Drawing.Size(146, 18);
            this.txtOSVersion.TabIndex = 1;
            this.txtOSVersion.ToolTipController = this.toolTipController;
            // 
            // lblCurrentUICulture
            // 
            this.lblCurrentUICulture.AutoSize = true;
            this.lblCurrentUICulture.Location = new System.Drawing.Point(3, 195);
            this.lblCurrentUICulture.Name = "lblCurrentUICulture";
            this.lblCurrentUICulture.Size = new System.Drawing.Size(60, 13);
            this.lblCurrentUICulture.TabIndex = 51;
            this.lblCurrentUICulture.Text = "UI Culture:";
            // 
            // lblProcessors
            // 
            this.lblProcessors.AutoSize = true;
            this.lblProcessors.Location = new System.Drawing.Point(3, 51);
            this.lblProcessors.Name = "lblProcessors";
            this.lblProcessors.Size = new System.Drawing.Size(63, 13);
            this.lblProcessors.TabIndex = 37;
            this.lblProcessors.Text = "Processors:";
            // 
            // txtCurrentCulture
            // 
            this.txtCurrentCulture.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCurrentCulture.EditValue = "<Culture>";
            this.txtCurrentCulture.Location = new System.Drawing.Point(72, 176);
            this.txtCurrentCulture.Name = "txtCurrentCulture";
            this.txtCurrentCulture.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtCurrentCulture.Properties.Appearance.Options.UseBackColor = true;
            this.txtCurrentCulture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtCurrentCulture.Properties.ReadOnly = true;
            this.txtCurrentCulture.Properties.UseParentBackground = true;
            this.txtCurrentCulture.Size = new System.Drawing.Size(145, 18);
            this.txtCurrentCulture.TabIndex = 9;
            this.txtCurrentCulture.ToolTipController = this.toolTipController;
            // 
            // txtProcessors
            // 
            this.txtProcessors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProcessors.EditValue = "<Processors>";
            this.txtProcessors.Location = new System.Drawing.Point(72, 48);
            this.txtProcessors.Name = "txtProcessors";
            this.txtProcessors.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtProcessors.Properties.Appearance.Options.UseBackColor = true;
            this.txtProcessors.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtProcessors.Properties.ReadOnly = true;
            this.txtProcessors.Properties.UseParentBackground = true;
            this.txtProcessors.Size = new System.Drawing.Size(145, 18);
            this.txtProcessors.TabIndex = 2;
            this.txtProcessors.ToolTipController = this.toolTipController;
            // 
            // lblCurrentCulture
            // 
            this.lblCurrentCulture.AutoSize = true;
            this.lblCurrentCulture.Location = new System.Drawing.Point(3, 179);
            this.lblCurrentCulture.Name = "lblCurrentCulture";
            this.lblCurrentCulture.Size = new System.Drawing.Size(46, 13);
            this.lblCurrentCulture.TabIndex = 49;
            this.lblCurrentCulture.Text = "Culture:";
            // 
            // lblMemory
            // 
            this.lblMemory.AutoSize = true;
            this.lblMemory.Location = new System.Drawing.Point(3, 35);
            this.lblMemory.Name = "lblMemory";
            this.lblMemory.Size = new System.Drawing.Size(49, 13);
            this.lblMemory.TabIndex = 39;
            this.lblMemory.Text = "Memory:";
            // 
            // txtOSCulture
            // 
            this.txtOSCulture.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOSCulture.EditValue = "<OSCulture>";
            this.txtOSCulture.Location = new System.Drawing.Point(72, 160);
            this.txtOSCulture.Name = "txtOSCulture";
            this.txtOSCulture.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtOSCulture.Properties.Appearance.Options.UseBackColor = true;
            this.txtOSCulture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtOSCulture.Properties.ReadOnly = true;
            this.txtOSCulture.Properties.UseParentBackground = true;
            this.txtOSCulture.Size = new System.Drawing.Size(146, 18);
            this.txtOSCulture.TabIndex = 8;
            this.txtOSCulture.ToolTipController = this.toolTipController;
            // 
            // lblComputer
            // 
            this.lblComputer.AutoSize = true;
            this.lblComputer.Location = new System.Drawing.Point(3, 3);
            this.lblComputer.Name = "lblComputer";
            this.lblComputer.Size = new System.Drawing.Size(58, 13);
            this.lblComputer.TabIndex = 33;
            this.lblComputer.Text = "Computer:";
            // 
            // lblOSCulture
            // 
            this.lblOSCulture.AutoSize = true;
            this.lblOSCulture.Location = new System.Drawing.Point(3, 163);
            this.lblOSCulture.Name = "lblOSCulture";
            this.lblOSCulture.Size = new System.Drawing.Size(63, 13);
            this.lblOSCulture.TabIndex = 47;
            this.lblOSCulture.Text = "OS Culture:";
            // 
            // txtMemory
            // 
            this.txtMemory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMemory.EditValue = "<Memory>";
            this.txtMemory.Location = new System.Drawing.Point(72, 32);
            this.txtMemory.Name = "txtMemory";
            this.txtMemory.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtMemory.Properties.Appearance.Options.UseBackColor = true;
            this.txtMemory.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtMemory.Properties.ReadOnly = true;
            this.txtMemory.Properties.UseParentBackground = true;
            this.txtMemory.Size = new System.Drawing.Size(146, 18);
            this.txtMemory.TabIndex = 4;
            this.txtMemory.ToolTipController = this.toolTipController;
            // 
            // lblScreenSize
            // 
            this.lblScreenSize.AutoSize = true;
            this.lblScreenSize.Location = new System.Drawing.Point(3, 67);
            this.lblScreenSize.Name = "lblScreenSize";
            this.lblScreenSize.Size = new System.Drawing.Size(66, 13);
            this.lblScreenSize.TabIndex = 41;
            this.lblScreenSize.Text = "Screen Size:";
            // 
            // txtScreenSize
            // 
            this.txtScreenSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtScreenSize.EditValue = "<Screen Size>";
            this.txtScreenSize.Location = new System.Drawing.Point(72, 64);
            this.txtScreenSize.Name = "txtScreenSize";
            this.txtScreenSize.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtScreenSize.Properties.Appearance.Options.UseBackColor = true;
            this.txtScreenSize.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtScreenSize.Properties.ReadOnly = true;
            this.txtScreenSize.Properties.UseParentBackground = true;
            this.txtScreenSize.Size = new System.Drawing.Size(145, 18);
            this.txtScreenSize.TabIndex = 5;
            this.txtScreenSize.ToolTipController = this.toolTipController;
            // 
            // lblAllMessages
            // 
            this.lblAllMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAllMessages.AutoSize = true;
            this.lblAllMessages.Location = new System.Drawing.Point(21, 79);
            this.lblAllMessages.Name = "lblAllMessages";
            this.lblAllMessages.Size = new System.Drawing.Size(58, 13);
            this.lblAllMessages.TabIndex = 50;
            this.lblAllMessages.Text = "Messages:";
            // 
            // txtAllMessages
            // 
            this.txtAllMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAllMessages.EditValue = "<All Messages>";
            this.txtAllMessages.Location = new System.Drawing.Point(79, 77);
            this.txtAllMessages.Name = "txtAllMessages";
            this.txtAllMessages.Properties.Appearance.Options.UseTextOptions = true;
            this.txtAllMessages.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtAllMessages.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtAllMessages.Properties.ReadOnly = true;
            this.txtAllMessages.Properties.UseParentBackground = true;
            this.txtAllMessages.Size = new System.Drawing.Size(105, 18);
            this.txtAllMessages.TabIndex = 6;
            // 
            // txtStatus
            // 
            this.txtStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStatus.EditValue = "<Status>";
            this.txtStatus.Location = new System.Drawing.Point(118, 1);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.txtStatus.Properties.Appearance.Options.UseBackColor = true;
            this.txtStatus.Properties.Appearance.Options.UseTextOptions = true;
            this.txtStatus.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtStatus.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtStatus.Properties.ReadOnly = true;
            this.txtStatus.Properties.UseParentBackground = true;
            this.txtStatus.Size = new System.Drawing.Size(66, 18);
            this.txtStatus.TabIndex = 2;
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(21, 3);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(42, 13);
            this.lblStatus.TabIndex = 46;
            this.lblStatus.Text = "Status:";
            // 
            // lblWarningMessages
            // 
            this.lblWarningMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblWarningMessages.AutoSize = true;
            this.lblWarningMessages.Location = new System.Drawing.Point(21, 60);
            this.lblWarningMessages.Name = "lblWarningMessages";
            this.lblWarningMessages.Size = new System.Drawing.Size(51, 13);
            this.lblWarningMessages.TabIndex = 46;
            this.lblWarningMessages.Text = "Warning:";
            // 
            // txtWarningMessages
            // 
            this.txtWarningMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWarningMessages.EditValue = "<Warning Messages>";
            this.txtWarningMessages.Location = new System.Drawing.Point(79, 58);
            this.txtWarningMessages.Name = "txtWarningMessages";
            this.txtWarningMessages.Properties.Appearance.Options.UseTextOptions = true;
            this.txtWarningMessages.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtWarningMessages.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtWarningMessages.Properties.ReadOnly = true;
            this.txtWarningMessages.Properties.UseParentBackground = true;
            this.txtWarningMessages.Size = new System.Drawing.Size(105, 18);
            this.txtWarningMessages.TabIndex = 5;
            // 
            // lblErrorMessages
            // 
            this.lblErrorMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblErrorMessages.AutoSize = true;
            this.lblErrorMessages.Location = new System.Drawing.Point(21, 41);
            this.lblErrorMessages.Name = "lblErrorMessages";
            this.lblErrorMessages.Size = new System.Drawing.Size(35, 13);
            this.lblErrorMessages.TabIndex = 44;
            this.lblErrorMessages.Text = "Error:";
            // 
            // txtErrorMessages
            // 
            this.txtErrorMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtErrorMessages.EditValue = "<Error Messages>";
            this.txtErrorMessages.Location = new System.Drawing.Point(79, 39);
            this.txtErrorMessages.Name = "txtErrorMessages";
            this.txtErrorMessages.Properties.Appearance.Options.UseTextOptions = true;
            this.txtErrorMessages.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtErrorMessages.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtErrorMessages.Properties.ReadOnly = true;
            this.txtErrorMessages.Properties.UseParentBackground = true;
            this.txtErrorMessages.Size = new System.Drawing.Size(105, 18);
            this.txtErrorMessages.TabIndex = 4;
            // 
            // lblCriticalMessages
            // 
            this.lblCriticalMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCriticalMessages.AutoSize = true;
            this.lblCriticalMessages.Location = new System.Drawing.Point(21, 22);
            this.lblCriticalMessages.Name = "lblCriticalMessages";
            this.lblCriticalMessages.Size = new System.Drawing.Size(43, 13);
            this.lblCriticalMessages.TabIndex = 42;
            this.lblCriticalMessages.Text = "Critical:";
            // 
            // txtCriticalMessages
            // 
            this.txtCriticalMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCriticalMessages.EditValue = "<Critical Messages>";
            this.txtCriticalMessages.Location = new System.Drawing.Point(79, 21);
            this.txtCriticalMessages.Name = "txtCriticalMessages";
            this.txtCriticalMessages.Properties.Appearance.Options.UseTextOptions = true;
            this.txtCriticalMessages.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtCriticalMessages.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtCriticalMessages.Properties.ReadOnly = true;
            this.txtCriticalMessages.Properties.UseParentBackground = true;
            this.txtCriticalMessages.Size = new System.Drawing.Size(105, 18);
            this.txtCriticalMessages.TabIndex = 3;
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemove.Location = new System.Drawing.Point(21, 584);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(69, 26);
            this.btnRemove.TabIndex = 1;
            this.btnRemove.Text = "&Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpen.Location = new System.Drawing.Point(118, 584);
            this.btnOpen.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(69, 26);
            this.btnOpen.TabIndex = 0;
            this.btnOpen.Text = "&Open";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // metricsPanel
            // 
            this.metricsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.metricsPanel.BackColor = System.Drawing.Color.Transparent;
            this.metricsPanel.Controls.Add(this.lblNoSessionData);
            this.metricsPanel.Controls.Add(this.warningIcon);
            this.metricsPanel.Controls.Add(this.errorIcon);
            this.metricsPanel.Controls.Add(this.criticalIcon);
            this.metricsPanel.Controls.Add(this.statusIcon);
            this.metricsPanel.Controls.Add(this.lblAllMessages);
            this.metricsPanel.Controls.Add(this.btnOpen);
            this.metricsPanel.Controls.Add(this.txtAllMessages);
            this.metricsPanel.Controls.Add(this.btnRemove);
            this.metricsPanel.Controls.Add(this.txtStatus);
            this.metricsPanel.Controls.Add(this.txtCriticalMessages);
            this.metricsPanel.Controls.Add(this.lblStatus);
            this.metricsPanel.Controls.Add(this.lblCriticalMessages);
            this.metricsPanel.Controls.Add(this.lblWarningMessages);
            this.metricsPanel.Controls.Add(this.txtErrorMessages);
            this.metricsPanel.Controls.Add(this.txtWarningMessages);
            this.metricsPanel.Controls.Add(this.lblErrorMessages);
            this.metricsPanel.Location = new System.Drawing.Point(747, 28);
            this.metricsPanel.Margin = new System.Windows.Forms.Padding(0);
            this.metricsPanel.Name = "metricsPanel";
            this.metricsPanel.Size = new System.Drawing.Size(187, 614);
            this.metricsPanel.TabIndex = 3;
            // 
            // lblNoSessionData
            // 
            this.lblNoSessionData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNoSessionData.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblNoSessionData.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblNoSessionData.Location = new System.Drawing.Point(24, 110);
            this.lblNoSessionData.Name = "lblNoSessionData";
            this.lblNoSessionData.Size = new System.Drawing.Size(160, 50);
            this.lblNoSessionData.TabIndex = 60;
            this.lblNoSessionData.Text = "No Session Data Available";
            this.lblNoSessionData.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // warningIcon
            // 
            this.warningIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.warningIcon.Location = new System.Drawing.Point(4, 60);
            this.warningIcon.Name = "warningIcon";
            this.warningIcon.Size = new System.Drawing.Size(16, 16);
            this.warningIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.warningIcon.TabIndex = 59;
            this.warningIcon.TabStop = false;
            // 
            // errorIcon
            // 
            this.errorIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.errorIcon.Location = new System.Drawing.Point(4, 41);
            this.errorIcon.Name = "errorIcon";
            this.errorIcon.Size = new System.Drawing.Size(16, 16);
            this.errorIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.errorIcon.TabIndex = 58;
            this.errorIcon.TabStop = false;
            // 
            // criticalIcon
            // 
            this.criticalIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.criticalIcon.Location = new System.Drawing.Point(4, 22);
            this.criticalIcon.Name = "criticalIcon";
            this.criticalIcon.Size = new System.Drawing.Size(16, 16);
            this.criticalIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.criticalIcon.TabIndex = 57;
            this.criticalIcon.TabStop = false;
            // 
            // statusIcon
            // 
            this.statusIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.statusIcon.Location = new System.Drawing.Point(4, 3);
            this.statusIcon.Name = "statusIcon";
            this.statusIcon.Size = new System.Drawing.Size(16, 16);
            this.statusIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.statusIcon.TabIndex = 56;
            this.statusIcon.TabStop = false;
            // 
            // detailsTableLayoutPanel
            // 
            this.detailsTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.detailsTableLayoutPanel.ColumnCount = 3;
            this.detailsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.detailsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.detailsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.detailsTableLayoutPanel.Controls.Add(this.propertiesGrid, 2, 0);
            this.detailsTableLayoutPanel.Controls.Add(this.firstDetailsPanel, 0, 0);
            this.detailsTableLayoutPanel.Controls.Add(this.secondDetailsPanel, 1, 0);
            this.detailsTableLayoutPanel.Controls.Add(this.noSessionDetailsPanel, 0, 1);
            this.detailsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.detailsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.detailsTableLayoutPanel.Name = "detailsTableLayoutPanel";
            this.detailsTableLayoutPanel.RowCount = 2;
            this.detailsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.detailsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.detailsTableLayoutPanel.Size = new System.Drawing.Size(739, 608);
            this.detailsTableLayoutPanel.TabIndex = 4;
            // 
            // propertiesGrid
            // 
            this.propertiesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertiesGrid.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.propertiesGrid.Location = new System.Drawing.Point(495, 3);
            this.propertiesGrid.Name = "propertiesGrid";
            this.propertiesGrid.Properties = null;
            this.propertiesGrid.Size = new System.Drawing.Size(241, 298);
            this.propertiesGrid.TabIndex = 0;
            // 
            // firstDetailsPanel
            // 
            this.firstDetailsPanel.Controls.Add(this.txtDescription);
            this.firstDetailsPanel.Controls.Add(this.txtApplication);
            this.firstDetailsPanel.Controls.Add(this.lblDescription);
            this.firstDetailsPanel.Controls.Add(this.txtUserInteractive);
            this.firstDetailsPanel.Controls.Add(this.txtCommandLine);
            this.firstDetailsPanel.Controls.Add(this.lblUserInteractive);
            this.firstDetailsPanel.Controls.Add(this.lblCommandLine);
            this.firstDetailsPanel.Controls.Add(this.lblTerminalServer);
            this.firstDetailsPanel.Controls.Add(this.lblProductName);
            this.firstDetailsPanel.Controls.Add(this.lblApplication);
            this.firstDetailsPanel.Controls.Add(this.txtProductName);
            this.firstDetailsPanel.Controls.Add(this.txtTerminalServer);
            this.firstDetailsPanel.Controls.Add(this.txtAddedDt);
            this.firstDetailsPanel.Controls.Add(this.txtUserName);
            this.firstDetailsPanel.Controls.Add(this.lblAddedDt);
            this.firstDetailsPanel.Controls.Add(this.txtVersion);
            this.firstDetailsPanel.Controls.Add(this.txtTimeZone);
            this.firstDetailsPanel.Controls.Add(this.lblStartTime);
            this.firstDetailsPanel.Controls.Add(this.lblTimeZone);
            this.firstDetailsPanel.Controls.Add(this.lblUserName);
            this.firstDetailsPanel.Controls.Add(this.txtDuration);
            this.firstDetailsPanel.Controls.Add(this.lblEndTime);
            this.firstDetailsPanel.Controls.Add(this.txtEndTime);
            this.firstDetailsPanel.Controls.Add(this.lblDuration);
            this.firstDetailsPanel.Controls.Add(this.lblVersion);
            this.firstDetailsPanel.Controls.Add(this.txtStartTime);
            this.firstDetailsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.firstDetailsPanel.Location = new System.Drawing.Point(0, 0);
            this.firstDetailsPanel.Margin = new System.Windows.Forms.Padding(0);
            this.firstDetailsPanel.Name = "firstDetailsPanel";
            this.firstDetailsPanel.Size = new System.Drawing.Size(246, 304);
            this.firstDetailsPanel.TabIndex = 4;
            // 
            // secondDetailsPanel
            // 
            this.secondDetailsPanel.Controls.Add(this.txtProcessorArchitecture);
            this.secondDetailsPanel.Controls.Add(this.txtComputer);
            this.secondDetailsPanel.Controls.Add(this.txtScreenSize);
            this.secondDetailsPanel.Controls.Add(this.txtRuntimeArchitecture);
            this.secondDetailsPanel.Controls.Add(this.lblScreenSize);
            this.secondDetailsPanel.Controls.Add(this.lblProcessorArchitecture);
            this.secondDetailsPanel.Controls.Add(this.txtMemory);
            this.secondDetailsPanel.Controls.Add(this.txtRuntimeVersion);
            this.secondDetailsPanel.Controls.Add(this.lblOSCulture);
            this.secondDetailsPanel.Controls.Add(this.lblRuntimeVersion);
            this.secondDetailsPanel.Controls.Add(this.lblComputer);
            this.secondDetailsPanel.Controls.Add(this.lblRuntimeArchitecture);
            this.secondDetailsPanel.Controls.Add(this.txtOSCulture);
            this.secondDetailsPanel.Controls.Add(this.lblOSVersion);
            this.secondDetailsPanel.Controls.Add(this.lblMemory);
            this.secondDetailsPanel.Controls.Add(this.txtCurrentUICulture);
            this.secondDetailsPanel.Controls.Add(this.lblCurrentCulture);
            this.secondDetailsPanel.Controls.Add(this.txtOSVersion);
            this.secondDetailsPanel.Controls.Add(this.txtProcessors);
            this.secondDetailsPanel.Controls.Add(this.lblCurrentUICulture);
            this.secondDetailsPanel.Controls.Add(this.txtCurrentCulture);
            this.secondDetailsPanel.Controls.Add(this.lblProcessors);
            this.secondDetailsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.secondDetailsPanel.Location = new System.Drawing.Point(246, 0);
            this.secondDetailsPanel.Margin = new System.Windows.Forms.Padding(0);
            this.secondDetailsPanel.Name = "secondDetailsPanel";
            this.secondDetailsPanel.Size = new System.Drawing.Size(246, 304);
            this.secondDetailsPanel.TabIndex = 5;
            // 
            // noSessionDetailsPanel
            // 
            this.detailsTableLayoutPanel.SetColumnSpan(this.noSessionDetailsPanel, 3);
            this.noSessionDetailsPanel.Controls.Add(this.lblSessionNotFoundDescription);
            this.noSessionDetailsPanel.Controls.Add(this.lblSessionNotFound);
            this.noSessionDetailsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.noSessionDetailsPanel.Location = new System.Drawing.Point(0, 304);
            this.noSessionDetailsPanel.Margin = new System.Windows.Forms.Padding(0);
            this.noSessionDetailsPanel.Name = "noSessionDetailsPanel";
            this.noSessionDetailsPanel.Size = new System.Drawing.Size(739, 304);
            this.noSessionDetailsPanel.TabIndex = 7;
            // 
            // lblSessionNotFoundDescription
            // 
            this.lblSessionNotFoundDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSessionNotFoundDescription.Location = new System.Drawing.Point(3, 82);
            this.lblSessionNotFoundDescription.Name = "lblSessionNotFoundDescription";
            this.lblSessionNotFoundDescription.Size = new System.Drawing.Size(733, 47);
            this.lblSessionNotFoundDescription.TabIndex = 1;
            this.lblSessionNotFoundDescription.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblSessionNotFound
            // 
            this.lblSessionNotFound.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblSessionNotFound.AutoSize = true;
            this.lblSessionNotFound.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblSessionNotFound.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblSessionNotFound.Location = new System.Drawing.Point(257, 44);
            this.lblSessionNotFound.Name = "lblSessionNotFound";
            this.lblSessionNotFound.Size = new System.Drawing.Size(238, 20);
            this.lblSessionNotFound.TabIndex = 0;
            this.lblSessionNotFound.Text = "No Session Details Available";
            // 
            // viewTabs
            // 
            this.viewTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.viewTabs.AppearancePage.Header.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.viewTabs.AppearancePage.Header.ForeColor = System.Drawing.Color.SteelBlue;
            this.viewTabs.AppearancePage.Header.Options.UseFont = true;
            this.viewTabs.AppearancePage.Header.Options.UseForeColor = true;
            this.viewTabs.Images = this.smallIconImages;
            this.viewTabs.Location = new System.Drawing.Point(0, 0);
            this.viewTabs.Name = "viewTabs";
            this.viewTabs.SelectedTabPage = this.sessionDetailsTabPage;
            this.viewTabs.Size = new System.Drawing.Size(745, 643);
            this.viewTabs.TabIndex = 5;
            this.viewTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.sessionDetailsTabPage,
            this.errorsByClassTabPage,
            this.errorsByCategoryTabPage});
            this.viewTabs.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.viewTabs_SelectedPageChanged);
            this.viewTabs.BackColorChanged += new System.EventHandler(this.viewTabs_BackColorChanged);
            // 
            // smallIconImages
            // 
            this.smallIconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIconImages.ImageStream")));
            this.smallIconImages.TransparentColor = System.Drawing.Color.Transparent;
            this.smallIconImages.Images.SetKeyName(0, "critical");
            this.smallIconImages.Images.SetKeyName(1, "error");
            this.smallIconImages.Images.SetKeyName(2, "warning");
            this.smallIconImages.Images.SetKeyName(3, "Information");
            // 
            // sessionDetailsTabPage
            // 
            this.sessionDetailsTabPage.Controls.Add(this.detailsTableLayoutPanel);
            this.sessionDetailsTabPage.Name = "sessionDetailsTabPage";
            this.sessionDetailsTabPage.Size = new System.Drawing.Size(739, 608);
            this.sessionDetailsTabPage.TabStop = true;
            this.sessionDetailsTabPage.Text = "Session Details";
            // 
            // errorsByClassTabPage
            // 
            this.errorsByClassTabPage.Controls.Add(this.errorsByClassAnalysisView);
            this.errorsByClassTabPage.Name = "errorsByClassTabPage";
            this.errorsByClassTabPage.Size = new System.Drawing.Size(739, 608);
            this.errorsByClassTabPage.TabStop = true;
            this.errorsByClassTabPage.Text = "Errors by Class";
            // 
            // errorsByClassAnalysisView
            // 
            this.errorsByClassAnalysisView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.errorsByClassAnalysisView.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.errorsByClassAnalysisView.Location = new System.Drawing.Point(0, 0);
            this.errorsByClassAnalysisView.Name = "errorsByClassAnalysisView";
            this.errorsByClassAnalysisView.Size = new System.Drawing.Size(739, 608);
            this.errorsByClassAnalysisView.TabIndex = 7;
            this.errorsByClassAnalysisView.SessionOpen += new System.EventHandler(this.sessionAnalysisView_SessionOpen);
            // 
            // errorsByCategoryTabPage
            // 
            this.errorsByCategoryTabPage.Controls.Add(this.errorsByCategoryAnalysisView);
            this.errorsByCategoryTabPage.Name = "errorsByCategoryTabPage";
            this.errorsByCategoryTabPage.Size = new System.Drawing.Size(739, 608);
            this.errorsByCategoryTabPage.TabStop = true;
            this.errorsByCategoryTabPage.Text = "Errors by Category";
            // 
            // errorsByCategoryAnalysisView
            // 
            this.errorsByCategoryAnalysisView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.errorsByCategoryAnalysisView.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.errorsByCategoryAnalysisView.Location = new System.Drawing.Point(0, 0);
            this.errorsByCategoryAnalysisView.Name = "errorsByCategoryAnalysisView";
            this.errorsByCategoryAnalysisView.Size = new System.Drawing.Size(739, 608);
            this.errorsByCategoryAnalysisView.TabIndex = 7;
            this.errorsByCategoryAnalysisView.View = SessionDetailsView.AnalysisByCategory;
            this.errorsByCategoryAnalysisView.SessionOpen += new System.EventHandler(this.sessionAnalysisView_SessionOpen);
            // 
            // UIDBSessionDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.viewTabs);
            this.Controls.Add(this.metricsPanel);
            this.MinimumSize = new System.Drawing.Size(620, 220);
            this.Name = "UIDBSessionDetails";
            this.Size = new System.Drawing.Size(934, 643);
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCommandLine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProductName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAddedDt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTimeZone.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDuration.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEndTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStartTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVersion.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUserName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTerminalServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtApplication.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUserInteractive.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProcessorArchitecture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComputer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRuntimeArchitecture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRuntimeVersion.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrentUICulture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOSVersion.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrentCulture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProcessors.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOSCulture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMemory.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtScreenSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAllMessages.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWarningMessages.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtErrorMessages.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCriticalMessages.Properties)).EndInit();
            this.metricsPanel.ResumeLayout(false);
            this.metricsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.warningIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.criticalIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusIcon)).EndInit();
            this.detailsTableLayoutPanel.ResumeLayout(false);
            this.firstDetailsPanel.ResumeLayout(false);
            this.firstDetailsPanel.PerformLayout();
            this.secondDetailsPanel.ResumeLayout(false);
            this.secondDetailsPanel.PerformLayout();
            this.noSessionDetailsPanel.ResumeLayout(false);
            this.noSessionDetailsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.viewTabs)).EndInit();
            this.viewTabs.ResumeLayout(false);
            this.sessionDetailsTabPage.ResumeLayout(false);
            this.errorsByClassTabPage.ResumeLayout(false);
            this.errorsByCategoryTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.TextEdit txtTimeZone;
        private System.Windows.Forms.Label lblTimeZone;
        private DevExpress.XtraEditors.TextEdit txtDuration;
        private DevExpress.XtraEditors.TextEdit txtEndTime;
        private System.Windows.Forms.Label lblVersion;
        private DevExpress.XtraEditors.TextEdit txtStartTime;
        private System.Windows.Forms.Label lblDuration;
        private System.Windows.Forms.Label lblComputer;
        private System.Windows.Forms.Label lblEndTime;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblStartTime;
        private DevExpress.XtraEditors.TextEdit txtVersion;
        private DevExpress.XtraEditors.TextEdit txtComputer;
        private DevExpress.XtraEditors.TextEdit txtUserName;
        private System.Windows.Forms.Label lblApplication;
        private DevExpress.XtraEditors.TextEdit txtApplication;
        private UIProperties propertiesGrid;
        private DevExpress.XtraEditors.TextEdit txtStatus;
        private System.Windows.Forms.Label lblStatus;
        private DevExpress.XtraEditors.TextEdit txtAddedDt;
        private System.Windows.Forms.Label lblAddedDt;
        private DevExpress.XtraEditors.SimpleButton btnRemove;
        private DevExpress.XtraEditors.SimpleButton btnOpen;
        private System.Windows.Forms.Label lblAllMessages;
        private DevExpress.XtraEditors.TextEdit txtAllMessages;
        private System.Windows.Forms.Label lblWarningMessages;
        private DevExpress.XtraEditors.TextEdit txtWarningMessages;
        private System.Windows.Forms.Label lblErrorMessages;
        private DevExpress.XtraEditors.TextEdit txtErrorMessages;
        private System.Windows.Forms.Label lblCriticalMessages;
        private DevExpress.XtraEditors.TextEdit txtCriticalMessages;
        private System.Windows.Forms.Label lblProcessors;
        private DevExpress.XtraEditors.TextEdit txtOSVersion;
        private System.Windows.Forms.Label lblOSVersion;
        private DevExpress.XtraEditors.TextEdit txtProcessors;
        private System.Windows.Forms.Label lblUserInteractive;
        private DevExpress.XtraEditors.TextEdit txtScreenSize;
        private System.Windows.Forms.Label lblScreenSize;
        private DevExpress.XtraEditors.TextEdit txtMemory;
        private System.Windows.Forms.Label lblMemory;
        private DevExpress.XtraEditors.TextEdit txtCurrentUICulture;
        private System.Windows.Forms.Label lblCurrentUICulture;
        private DevExpress.XtraEditors.TextEdit txtCurrentCulture;
        private System.Windows.Forms.Label lblCurrentCulture;
        private DevExpress.XtraEditors.TextEdit txtOSCulture;
        private System.Windows.Forms.Label lblOSCulture;
        private DevExpress.XtraEditors.TextEdit txtTerminalServer;
        private System.Windows.Forms.Label lblTerminalServer;
        private DevExpress.XtraEditors.TextEdit txtUserInteractive;
        private System.Windows.Forms.Label lblProductName;
        private DevExpress.XtraEditors.TextEdit txtProductName;
        private DevExpress.XtraEditors.TextEdit txtRuntimeArchitecture;
        private System.Windows.Forms.Label lblRuntimeArchitecture;
        private DevExpress.XtraEditors.TextEdit txtRuntimeVersion;
        private System.Windows.Forms.Label lblRuntimeVersion;
        private DevExpress.XtraEditors.TextEdit txtProcessorArchitecture;
        private System.Windows.Forms.Label lblProcessorArchitecture;
        private System.Windows.Forms.Panel metricsPanel;
        private DevExpress.XtraEditors.TextEdit txtDescription;
        private System.Windows.Forms.Label lblDescription;
        private DevExpress.XtraEditors.TextEdit txtCommandLine;
        private System.Windows.Forms.Label lblCommandLine;
        private System.Windows.Forms.TableLayoutPanel detailsTableLayoutPanel;
        private System.Windows.Forms.Panel firstDetailsPanel;
        private System.Windows.Forms.Panel secondDetailsPanel;
        private System.Windows.Forms.Panel noSessionDetailsPanel;
        private System.Windows.Forms.Label lblSessionNotFound;
        private System.Windows.Forms.Label lblSessionNotFoundDescription;
        private UIDBSessionAnalysis errorsByClassAnalysisView;
        private UIDBSessionAnalysis errorsByCategoryAnalysisView;
        private DevExpress.XtraTab.XtraTabControl viewTabs;
        private DevExpress.XtraTab.XtraTabPage sessionDetailsTabPage;
        private DevExpress.XtraTab.XtraTabPage errorsByClassTabPage;
        private DevExpress.XtraTab.XtraTabPage errorsByCategoryTabPage;
        private System.Windows.Forms.ImageList smallIconImages;
        private System.Windows.Forms.PictureBox warningIcon;
        private System.Windows.Forms.PictureBox errorIcon;
        private System.Windows.Forms.PictureBox criticalIcon;
        private System.Windows.Forms.PictureBox statusIcon;
        private System.Windows.Forms.Label lblNoSessionData;
        private DevExpress.Utils.ToolTipController toolTipController;
    }
}
