using Garvatec.Monitor.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    partial class UILiveSessionDetails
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
                ReleaseManagedResources();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UILiveSessionDetails));
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtCommandLine = new System.Windows.Forms.TextBox();
            this.lblCommandLine = new System.Windows.Forms.Label();
            this.lblProductName = new System.Windows.Forms.Label();
            this.txtProductName = new System.Windows.Forms.TextBox();
            this.txtTimeZone = new System.Windows.Forms.TextBox();
            this.lblTimeZone = new System.Windows.Forms.Label();
            this.txtDuration = new System.Windows.Forms.TextBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.txtStartTime = new System.Windows.Forms.TextBox();
            this.lblDuration = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblStartTime = new System.Windows.Forms.Label();
            this.txtVersion = new System.Windows.Forms.TextBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtTerminalServer = new System.Windows.Forms.TextBox();
            this.lblApplication = new System.Windows.Forms.Label();
            this.txtApplication = new System.Windows.Forms.TextBox();
            this.lblTerminalServer = new System.Windows.Forms.Label();
            this.lblUserInteractive = new System.Windows.Forms.Label();
            this.txtUserInteractive = new System.Windows.Forms.TextBox();
            this.txtProcessorArchitecture = new System.Windows.Forms.TextBox();
            this.txtComputer = new System.Windows.Forms.TextBox();
            this.txtRuntimeArchitecture = new System.Windows.Forms.TextBox();
            this.lblProcessorArchitecture = new System.Windows.Forms.Label();
            this.txtRuntimeVersion = new System.Windows.Forms.TextBox();
            this.lblRuntimeVersion = new System.Windows.Forms.Label();
            this.lblRuntimeArchitecture = new System.Windows.Forms.Label();
            this.lblOSVersion = new System.Windows.Forms.Label();
            this.txtCurrentUICulture = new System.Windows.Forms.TextBox();
            this.txtOSVersion = new System.Windows.Forms.TextBox();
            this.lblCurrentUICulture = new System.Windows.Forms.Label();
            this.lblProcessors = new System.Windows.Forms.Label();
            this.txtCurrentCulture = new System.Windows.Forms.TextBox();
            this.txtProcessors = new System.Windows.Forms.TextBox();
            this.lblCurrentCulture = new System.Windows.Forms.Label();
            this.lblMemory = new System.Windows.Forms.Label();
            this.txtOSCulture = new System.Windows.Forms.TextBox();
            this.lblComputer = new System.Windows.Forms.Label();
            this.lblOSCulture = new System.Windows.Forms.Label();
            this.txtMemory = new System.Windows.Forms.TextBox();
            this.lblScreenSize = new System.Windows.Forms.Label();
            this.txtScreenSize = new System.Windows.Forms.TextBox();
            this.lblAllMessages = new System.Windows.Forms.Label();
            this.txtAllMessages = new System.Windows.Forms.TextBox();
            this.lblWarningMessages = new System.Windows.Forms.Label();
            this.txtWarningMessages = new System.Windows.Forms.TextBox();
            this.lblErrorMessages = new System.Windows.Forms.Label();
            this.txtErrorMessages = new System.Windows.Forms.TextBox();
            this.lblCriticalMessages = new System.Windows.Forms.Label();
            this.txtCriticalMessages = new System.Windows.Forms.TextBox();
            this.btnOpen = new DevExpress.XtraEditors.SimpleButton();
            this.toolTipGenerator = new Janus.Windows.Common.JanusSuperTip(this.components);
            this.metricsPanel = new System.Windows.Forms.Panel();
            this.warningIcon = new System.Windows.Forms.PictureBox();
            this.errorIcon = new System.Windows.Forms.PictureBox();
            this.criticalIcon = new System.Windows.Forms.PictureBox();
            this.detailsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.propertiesGrid = new UIProperties();
            this.firstDetailsPanel = new System.Windows.Forms.Panel();
            this.secondDetailsPanel = new System.Windows.Forms.Panel();
            this.noSessionDetailsPanel = new System.Windows.Forms.Panel();
            this.lblSessionNotFoundDescription = new System.Windows.Forms.Label();
            this.lblSessionNotFound = new System.Windows.Forms.Label();
            this.viewTabs = new Janus.Windows.UI.Tab.UITab();
            this.smallIconImages = new System.Windows.Forms.ImageList(this.components);
            this.sessionDetailsTabPage = new Janus.Windows.UI.Tab.UITabPage();
            this.liveViewTab = new Janus.Windows.UI.Tab.UITabPage();
            this.lblEndTime = new System.Windows.Forms.Label();
            this.txtEndTime = new System.Windows.Forms.TextBox();
            this.statusIcon = new System.Windows.Forms.PictureBox();
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.metricsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.warningIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.criticalIcon)).BeginInit();
            this.detailsTableLayoutPanel.SuspendLayout();
            this.firstDetailsPanel.SuspendLayout();
            this.secondDetailsPanel.SuspendLayout();
            this.noSessionDetailsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.viewTabs)).BeginInit();
            this.viewTabs.SuspendLayout();
            this.sessionDetailsTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescription.BackColor = System.Drawing.SystemColors.Control;
            this.txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDescription.Location = new System.Drawing.Point(71, 51);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ReadOnly = true;
            this.txtDescription.Size = new System.Drawing.Size(173, 13);
            this.txtDescription.TabIndex = 49;
            this.txtDescription.Text = "<Description>";
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(3, 51);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(63, 13);
            this.lblDescription.TabIndex = 48;
            this.lblDescription.Text = "Description:";
            // 
            // txtCommandLine
            // 
            this.txtCommandLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCommandLine.BackColor = System.Drawing.SystemColors.Control;
            this.txtCommandLine.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCommandLine.Location = new System.Drawing.Point(71, 67);
            this.txtCommandLine.Name = "txtCommandLine";
            this.txtCommandLine.ReadOnly = true;
            this.txtCommandLine.Size = new System.Drawing.Size(173, 13);
            this.txtCommandLine.TabIndex = 47;
            this.txtCommandLine.Text = "<Command Line>";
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
            this.lblProductName.Size = new System.Drawing.Size(47, 13);
            this.lblProductName.TabIndex = 1;
            this.lblProductName.Text = "Product:";
            // 
            // txtProductName
            // 
            this.txtProductName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProductName.BackColor = System.Drawing.SystemColors.Control;
            this.txtProductName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtProductName.Location = new System.Drawing.Point(71, 3);
            this.txtProductName.Name = "txtProductName";
            this.txtProductName.ReadOnly = true;
            this.txtProductName.Size = new System.Drawing.Size(173, 13);
            this.txtProductName.TabIndex = 0;
            this.txtProductName.Text = "<Product Name>";
            // 
            // txtTimeZone
            // 
            this.txtTimeZone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTimeZone.BackColor = System.Drawing.SystemColors.Control;
            this.txtTimeZone.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtTimeZone.Location = new System.Drawing.Point(71, 195);
            this.txtTimeZone.Name = "txtTimeZone";
            this.txtTimeZone.ReadOnly = true;
            this.txtTimeZone.Size = new System.Drawing.Size(173, 13);
            this.txtTimeZone.TabIndex = 10;
            this.txtTimeZone.Text = "<TimeZone>";
            // 
            // lblTimeZone
            // 
            this.lblTimeZone.AutoSize = true;
            this.lblTimeZone.Location = new System.Drawing.Point(3, 195);
            this.lblTimeZone.Name = "lblTimeZone";
            this.lblTimeZone.Size = new System.Drawing.Size(61, 13);
            this.lblTimeZone.TabIndex = 42;
            this.lblTimeZone.Text = "Time Zone:";
            // 
            // txtDuration
            // 
            this.txtDuration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDuration.BackColor = System.Drawing.SystemColors.Control;
            this.txtDuration.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDuration.Location = new System.Drawing.Point(71, 179);
            this.txtDuration.Name = "txtDuration";
            this.txtDuration.ReadOnly = true;
            this.txtDuration.Size = new System.Drawing.Size(173, 13);
            this.txtDuration.TabIndex = 9;
            this.txtDuration.Text = "<Duration>";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(3, 35);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(45, 13);
            this.lblVersion.TabIndex = 32;
            this.lblVersion.Text = "Version:";
            // 
            // txtStartTime
            // 
            this.txtStartTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStartTime.BackColor = System.Drawing.SystemColors.Control;
            this.txtStartTime.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtStartTime.Location = new System.Drawing.Point(71, 147);
            this.txtStartTime.Name = "txtStartTime";
            this.txtStartTime.ReadOnly = true;
            this.txtStartTime.Size = new System.Drawing.Size(173, 13);
            this.txtStartTime.TabIndex = 7;
            this.txtStartTime.Text = "<Start Date & Time>";
            // 
            // lblDuration
            // 
            this.lblDuration.AutoSize = true;
            this.lblDuration.Location = new System.Drawing.Point(3, 179);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.Size = new System.Drawing.Size(50, 13);
            this.lblDuration.TabIndex = 29;
            this.lblDuration.Text = "Duration:";
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(3, 83);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(32, 13);
            this.lblUserName.TabIndex = 34;
            this.lblUserName.Text = "User:";
            // 
            // lblStartTime
            // 
            this.lblStartTime.AutoSize = true;
            this.lblStartTime.Location = new System.Drawing.Point(3, 147);
            this.lblStartTime.Name = "lblStartTime";
            this.lblStartTime.Size = new System.Drawing.Size(32, 13);
            this.lblStartTime.TabIndex = 27;
            this.lblStartTime.Text = "Start:";
            // 
            // txtVersion
            // 
            this.txtVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVersion.BackColor = System.Drawing.SystemColors.Control;
            this.txtVersion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtVersion.Location = new System.Drawing.Point(71, 35);
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.ReadOnly = true;
            this.txtVersion.Size = new System.Drawing.Size(173, 13);
            this.txtVersion.TabIndex = 2;
            this.txtVersion.Text = "<Version>";
            // 
            // txtUserName
            // 
            this.txtUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUserName.BackColor = System.Drawing.SystemColors.Control;
            this.txtUserName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtUserName.Location = new System.Drawing.Point(71, 83);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.ReadOnly = true;
            this.txtUserName.Size = new System.Drawing.Size(174, 13);
            this.txtUserName.TabIndex = 5;
            this.txtUserName.Text = "<User Name>";
            // 
            // txtTerminalServer
            // 
            this.txtTerminalServer.BackColor = System.Drawing.SystemColors.Control;
            this.txtTerminalServer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtTerminalServer.Location = new System.Drawing.Point(71, 115);
            this.txtTerminalServer.Name = "txtTerminalServer";
            this.txtTerminalServer.ReadOnly = true;
            this.txtTerminalServer.Size = new System.Drawing.Size(96, 13);
            this.txtTerminalServer.TabIndex = 7;
            this.txtTerminalServer.Text = "<TerminalServer>";
            // 
            // lblApplication
            // 
            this.lblApplication.AutoSize = true;
            this.lblApplication.Location = new System.Drawing.Point(3, 19);
            this.lblApplication.Name = "lblApplication";
            this.lblApplication.Size = new System.Drawing.Size(62, 13);
            this.lblApplication.TabIndex = 31;
            this.lblApplication.Text = "Application:";
            // 
            // txtApplication
            // 
            this.txtApplication.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtApplication.BackColor = System.Drawing.SystemColors.Control;
            this.txtApplication.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtApplication.Location = new System.Drawing.Point(71, 19);
            this.txtApplication.Name = "txtApplication";
            this.txtApplication.ReadOnly = true;
            this.txtApplication.Size = new System.Drawing.Size(173, 13);
            this.txtApplication.TabIndex = 1;
            this.txtApplication.Text = "<Application Name>";
            // 
            // lblTerminalServer
            // 
            this.lblTerminalServer.AutoSize = true;
            this.lblTerminalServer.Location = new System.Drawing.Point(3, 115);
            this.lblTerminalServer.Name = "lblTerminalServer";
            this.lblTerminalServer.Size = new System.Drawing.Size(47, 13);
            this.lblTerminalServer.TabIndex = 45;
            this.lblTerminalServer.Text = "Remote:";
            // 
            // lblUserInteractive
            // 
            this.lblUserInteractive.AutoSize = true;
            this.lblUserInteractive.Location = new System.Drawing.Point(3, 99);
            this.lblUserInteractive.Name = "lblUserInteractive";
            this.lblUserInteractive.Size = new System.Drawing.Size(60, 13);
            this.lblUserInteractive.TabIndex = 43;
            this.lblUserInteractive.Text = "Interactive:";
            // 
            // txtUserInteractive
            // 
            this.txtUserInteractive.BackColor = System.Drawing.SystemColors.Control;
            this.txtUserInteractive.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtUserInteractive.Location = new System.Drawing.Point(71, 99);
            this.txtUserInteractive.Name = "txtUserInteractive";
            this.txtUserInteractive.ReadOnly = true;
            this.txtUserInteractive.Size = new System.Drawing.Size(96, 13);
            this.txtUserInteractive.TabIndex = 6;
            this.txtUserInteractive.Text = "<UserInteractive>";
            // 
            // txtProcessorArchitecture
            // 
            this.txtProcessorArchitecture.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProcessorArchitecture.BackColor = System.Drawing.SystemColors.Control;
            this.txtProcessorArchitecture.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtProcessorArchitecture.Location = new System.Drawing.Point(101, 99);
            this.txtProcessorArchitecture.Name = "txtProcessorArchitecture";
            this.txtProcessorArchitecture.ReadOnly = true;
            this.txtProcessorArchitecture.Size = new System.Drawing.Size(118, 13);
            this.txtProcessorArchitecture.TabIndex = 3;
            this.txtProcessorArchitecture.Text = "<Processor Architecture>";
            // 
            // txtComputer
            // 
            this.txtComputer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtComputer.BackColor = System.Drawing.SystemColors.Control;
            this.txtComputer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtComputer.Location = new System.Drawing.Point(72, 3);
            this.txtComputer.Name = "txtComputer";
            this.txtComputer.ReadOnly = true;
            this.txtComputer.Size = new System.Drawing.Size(147, 13);
            this.txtComputer.TabIndex = 0;
            this.txtComputer.Text = "<Computer Caption>";
            // 
            // txtRuntimeArchitecture
            // 
            this.txtRuntimeArchitecture.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRuntimeArchitecture.BackColor = System.Drawing.SystemColors.Control;
            this.txtRuntimeArchitecture.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtRuntimeArchitecture.Location = new System.Drawing.Point(101, 115);
            this.txtRuntimeArchitecture.Name = "txtRuntimeArchitecture";
            this.txtRuntimeArchitecture.ReadOnly = true;
            this.txtRuntimeArchitecture.Size = new System.Drawing.Size(117, 13);
            this.txtRuntimeArchitecture.TabIndex = 4;
            this.txtRuntimeArchitecture.Text = "<Runtime Architecture>";
            // 
            // lblProcessorArchitecture
            // 
            this.lblProcessorArchitecture.AutoSize = true;
            this.lblProcessorArchitecture.Location = new System.Drawing.Point(3, 99);
            this.lblProcessorArchitecture.Name = "lblProcessorArchitecture";
            this.lblProcessorArchitecture.Size = new System.Drawing.Size(85, 13);
            this.lblProcessorArchitecture.TabIndex = 57;
            this.lblProcessorArchitecture.Text = "OS Architecture:";
            // 
            // txtRuntimeVersion
            // 
            this.txtRuntimeVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRuntimeVersion.BackColor = System.Drawing.SystemColors.Control;
            this.txtRuntimeVersion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtRuntimeVersion.Location = new System.Drawing.Point(101, 131);
            this.txtRuntimeVersion.Name = "txtRuntimeVersion";
            this.txtRuntimeVersion.ReadOnly = true;
            this.txtRuntimeVersion.Size = new System.Drawing.Size(117, 13);
            this.txtRuntimeVersion.TabIndex = 3;
            this.txtRuntimeVersion.Text = "<RuntimeVersion>";
            // 
            // lblRuntimeVersion
            // 
            this.lblRuntimeVersion.AutoSize = true;
            this.lblRuntimeVersion.Location = new System.Drawing.Point(3, 131);
            this.lblRuntimeVersion.Name = "lblRuntimeVersion";
            this.lblRuntimeVersion.Size = new System.Drawing.Size(73, 13);
            this.lblRuntimeVersion.TabIndex = 53;
            this.lblRuntimeVersion.Text = ".NET Version:";
            // 
            // lblRuntimeArchitecture
            // 
            this.lblRuntimeArchitecture.AutoSize = true;
            this.lblRuntimeArchitecture.Location = new System.Drawing.Point(3, 115);
            this.lblRuntimeArchitecture.Name = "lblRuntimeArchitecture";
            this.lblRuntimeArchitecture.Size = new System.Drawing.Size(89, 13);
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
            this.txtCurrentUICulture.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCurrentUICulture.BackColor = System.Drawing.SystemColors.Control;
            this.txtCurrentUICulture.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCurrentUICulture.Location = new System.Drawing.Point(71, 195);
            this.txtCurrentUICulture.Name = "txtCurrentUICulture";
            this.txtCurrentUICulture.ReadOnly = true;
            this.txtCurrentUICulture.Size = new System.Drawing.Size(147, 13);
            this.txtCurrentUICulture.TabIndex = 10;
            this.txtCurrentUICulture.Text = "<UICulture>";
            // 
            // txtOSVersion
            // 
            this.txtOSVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOSVersion.BackColor = System.Drawing.SystemColors.Control;
            this.txtOSVersion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtOSVersion.Location = new System.Drawing.Point(72, 19);
            this.txtOSVersion.Name = "txtOSVersion";
            this.txtOSVersion.ReadOnly = true;
            this.txtOSVersion.Size = new System.Drawing.Size(147, 13);
            this.txtOSVersion.TabIndex = 1;
            this.txtOSVersion.Text = "<Operating System>";
            // 
            // lblCurrentUICulture
            // 
            this.lblCurrentUICulture.AutoSize = true;
            this.lblCurrentUICulture.Location = new System.Drawing.Point(3, 195);
            this.lblCurrentUICulture.Name = "lblCurrentUICulture";
            this.lblCurrentUICulture.Size = new System.Drawing.Size(57, 13);
            this.lblCurrentUICulture.TabIndex = 51;
            this.lblCurrentUICulture.Text = "UI Culture:";
            // 
            // lblProcessors
            // 
            this.lblProcessors.AutoSize = true;
            this.lblProcessors.Location = new System.Drawing.Point(3, 51);
            this.lblProcessors.Name = "lblProcessors";
            this.lblProcessors.Size = new System.Drawing.Size(62, 13);
            this.lblProcessors.TabIndex = 37;
            this.lblProcessors.Text = "Processors:";
            // 
            // txtCurrentCulture
            // 
            this.txtCurrentCulture.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCurrentCulture.BackColor = System.Drawing.SystemColors.Control;
            this.txtCurrentCulture.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCurrentCulture.Location = new System.Drawing.Point(71, 179);
            this.txtCurrentCulture.Name = "txtCurrentCulture";
            this.txtCurrentCulture.ReadOnly = true;
            this.txtCurrentCulture.Size = new System.Drawing.Size(147, 13);
            this.txtCurrentCulture.TabIndex = 9;
            this.txtCurrentCulture.Text = "<Culture>";
            // 
            // txtProcessors
            // 
            this.txtProcessors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProcessors.BackColor = System.Drawing.SystemColors.Control;
            this.txtProcessors.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtProcessors.Location = new System.Drawing.Point(71, 51);
            this.txtProcessors.Name = "txtProcessors";
            this.txtProcessors.ReadOnly = true;
            this.txtProcessors.Size = new System.Drawing.Size(147, 13);
            this.txtProcessors.TabIndex = 2;
            this.txtProcessors.Text = "<Processors>";
            // 
            // lblCurrentCulture
            // 
            this.lblCurrentCulture.AutoSize = true;
            this.lblCurrentCulture.Location = new System.Drawing.Point(3, 179);
            this.lblCurrentCulture.Name = "lblCurrentCulture";
            this.lblCurrentCulture.Size = new System.Drawing.Size(43, 13);
            this.lblCurrentCulture.TabIndex = 49;
            this.lblCurrentCulture.Text = "Culture:";
            // 
            // lblMemory
            // 
            this.lblMemory.AutoSize = true;
            this.lblMemory.Location = new System.Drawing.Point(3, 35);
            this.lblMemory.Name = "lblMemory";
            this.lblMemory.Size = new System.Drawing.Size(47, 13);
            this.lblMemory.TabIndex = 39;
            this.lblMemory.Text = "Memory:";
            // 
            // txtOSCulture
            // 
            this.txtOSCulture.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOSCulture.BackColor = System.Drawing.SystemColors.Control;
            this.txtOSCulture.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtOSCulture.Location = new System.Drawing.Point(72, 163);
            this.txtOSCulture.Name = "txtOSCulture";
            this.txtOSCulture.ReadOnly = true;
            this.txtOSCulture.Size = new System.Drawing.Size(147, 13);
            this.txtOSCulture.TabIndex = 8;
            this.txtOSCulture.Text = "<OSCulture>";
            // 
            // lblComputer
            // 
            this.lblComputer.AutoSize = true;
            this.lblComputer.Location = new System.Drawing.Point(3, 3);
            this.lblComputer.Name = "lblComputer";
            this.lblComputer.Size = new System.Drawing.Size(55, 13);
            this.lblComputer.TabIndex = 33;
            this.lblComputer.Text = "Computer:";
            // 
            // lblOSCulture
            // 
            this.lblOSCulture.AutoSize = true;
            this.lblOSCulture.Location = new System.Drawing.Point(3, 163);
            this.lblOSCulture.Name = "lblOSCulture";
            this.lblOSCulture.Size = new System.Drawing.Size(61, 13);
            this.lblOSCulture.TabIndex = 47;
            this.lblOSCulture.Text = "OS Culture:";
            // 
            // txtMemory
            // 
            this.txtMemory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMemory.BackColor = System.Drawing.SystemColors.Control;
            this.txtMemory.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMemory.Location = new System.Drawing.Point(72, 35);
            this.txtMemory.Name = "txtMemory";
            this.txtMemory.ReadOnly = true;
            this.txtMemory.Size = new System.Drawing.Size(147, 13);
            this.txtMemory.TabIndex = 4;
            this.txtMemory.Text = "<Memory>";
            // 
            // lblScreenSize
            // 
            this.lblScreenSize.AutoSize = true;
            this.lblScreenSize.Location = new System.Drawing.Point(3, 67);
            this.lblScreenSize.Name = "lblScreenSize";
            this.lblScreenSize.Size = new System.Drawing.Size(67, 13);
            this.lblScreenSize.TabIndex = 41;
            this.lblScreenSize.Text = "Screen Size:";
            // 
            // txtScreenSize
            // 
            this.txtScreenSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtScreenSize.BackColor = System.Drawing.SystemColors.Control;
            this.txtScreenSize.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtScreenSize.Location = new System.Drawing.Point(71, 67);
            this.txtScreenSize.Name = "txtScreenSize";
            this.txtScreenSize.ReadOnly = true;
            this.txtScreenSize.Size = new System.Drawing.Size(147, 13);
            this.txtScreenSize.TabIndex = 5;
            this.txtScreenSize.Text = "<Screen Size>";
            // 
            // lblAllMessages
            // 
            this.lblAllMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAllMessages.AutoSize = true;
            this.lblAllMessages.Location = new System.Drawing.Point(20, 79);
            this.lblAllMessages.Name = "lblAllMessages";
            this.lblAllMessages.Size = new System.Drawing.Size(58, 13);
            this.lblAllMessages.TabIndex = 50;
            this.lblAllMessages.Text = "Messages:";
            // 
            // txtAllMessages
            // 
            this.txtAllMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAllMessages.BackColor = System.Drawing.SystemColors.Control;
            this.txtAllMessages.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAllMessages.Location = new System.Drawing.Point(78, 79);
            this.txtAllMessages.Name = "txtAllMessages";
            this.txtAllMessages.ReadOnly = true;
            this.txtAllMessages.Size = new System.Drawing.Size(105, 13);
            this.txtAllMessages.TabIndex = 6;
            this.txtAllMessages.Text = "<All Messages>";
            this.txtAllMessages.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblWarningMessages
            // 
            this.lblWarningMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblWarningMessages.AutoSize = true;
            this.lblWarningMessages.Location = new System.Drawing.Point(20, 60);
            this.lblWarningMessages.Name = "lblWarningMessages";
            this.lblWarningMessages.Size = new System.Drawing.Size(50, 13);
            this.lblWarningMessages.TabIndex = 46;
            this.lblWarningMessages.Text = "Warning:";
            // 
            // txtWarningMessages
            // 
            this.txtWarningMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWarningMessages.BackColor = System.Drawing.SystemColors.Control;
            this.txtWarningMessages.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtWarningMessages.Location = new System.Drawing.Point(78, 60);
            this.txtWarningMessages.Name = "txtWarningMessages";
            this.txtWarningMessages.ReadOnly = true;
            this.txtWarningMessages.Size = new System.Drawing.Size(105, 13);
            this.txtWarningMessages.TabIndex = 5;
            this.txtWarningMessages.Text = "<Warning Messages>";
            this.txtWarningMessages.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblErrorMessages
            // 
            this.lblErrorMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblErrorMessages.AutoSize = true;
            this.lblErrorMessages.Location = new System.Drawing.Point(20, 41);
            this.lblErrorMessages.Name = "lblErrorMessages";
            this.lblErrorMessages.Size = new System.Drawing.Size(32, 13);
            this.lblErrorMessages.TabIndex = 44;
            this.lblErrorMessages.Text = "Error:";
            // 
            // txtErrorMessages
            // 
            this.txtErrorMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtErrorMessages.BackColor = System.Drawing.SystemColors.Control;
            this.txtErrorMessages.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtErrorMessages.Location = new System.Drawing.Point(78, 41);
            this.txtErrorMessages.Name = "txtErrorMessages";
            this.txtErrorMessages.ReadOnly = true;
            this.txtErrorMessages.Size = new System.Drawing.Size(105, 13);
            this.txtErrorMessages.TabIndex = 4;
            this.txtErrorMessages.Text = "<Error Messages>";
            this.txtErrorMessages.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblCriticalMessages
            // 
            this.lblCriticalMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCriticalMessages.AutoSize = true;
            this.lblCriticalMessages.Location = new System.Drawing.Point(20, 22);
            this.lblCriticalMessages.Name = "lblCriticalMessages";
            this.lblCriticalMessages.Size = new System.Drawing.Size(41, 13);
            this.lblCriticalMessages.TabIndex = 42;
            this.lblCriticalMessages.Text = "Critical:";
            // 
            // txtCriticalMessages
            // 
            this.txtCriticalMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCriticalMessages.BackColor = System.Drawing.SystemColors.Control;
            this.txtCriticalMessages.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCriticalMessages.Location = new System.Drawing.Point(78, 22);
            this.txtCriticalMessages.Name = "txtCriticalMessages";
            this.txtCriticalMessages.ReadOnly = true;
            this.txtCriticalMessages.Size = new System.Drawing.Size(105, 13);
            this.txtCriticalMessages.TabIndex = 3;
            this.txtCriticalMessages.Text = "<Critical Messages>";
            this.txtCriticalMessages.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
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
            // toolTipGenerator
            // 
            this.toolTipGenerator.AutoPopDelay = 5500;
            this.toolTipGenerator.ImageList = null;
            this.toolTipGenerator.InitialDelay = 200;
            // 
            // metricsPanel
            // 
            this.metricsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.metricsPanel.BackColor = System.Drawing.Color.Transparent;
            this.metricsPanel.Controls.Add(this.statusIcon);
            this.metricsPanel.Controls.Add(this.txtStatus);
            this.metricsPanel.Controls.Add(this.lblStatus);
            this.metricsPanel.Controls.Add(this.warningIcon);
            this.metricsPanel.Controls.Add(this.errorIcon);
            this.metricsPanel.Controls.Add(this.criticalIcon);
            this.metricsPanel.Controls.Add(this.lblAllMessages);
            this.metricsPanel.Controls.Add(this.btnOpen);
            this.metricsPanel.Controls.Add(this.txtAllMessages);
            this.metricsPanel.Controls.Add(this.txtCriticalMessages);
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
            // warningIcon
            // 
            this.warningIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.warningIcon.Location = new System.Drawing.Point(3, 60);
            this.warningIcon.Name = "warningIcon";
            this.warningIcon.Size = new System.Drawing.Size(16, 16);
            this.warningIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.warningIcon.TabIndex = 59;
            this.warningIcon.TabStop = false;
            // 
            // errorIcon
            // 
            this.errorIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.errorIcon.Location = new System.Drawing.Point(3, 41);
            this.errorIcon.Name = "errorIcon";
            this.errorIcon.Size = new System.Drawing.Size(16, 16);
            this.errorIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.errorIcon.TabIndex = 58;
            this.errorIcon.TabStop = false;
            // 
            // criticalIcon
            // 
            this.criticalIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.criticalIcon.Location = new System.Drawing.Point(3, 22);
            this.criticalIcon.Name = "criticalIcon";
            this.criticalIcon.Size = new System.Drawing.Size(16, 16);
            this.criticalIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.criticalIcon.TabIndex = 57;
            this.criticalIcon.TabStop = false;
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
            this.detailsTableLayoutPanel.Size = new System.Drawing.Size(743, 609);
            this.detailsTableLayoutPanel.TabIndex = 4;
            // 
            // propertiesGrid
            // 
            this.propertiesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertiesGrid.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.propertiesGrid.Location = new System.Drawing.Point(497, 3);
            this.propertiesGrid.Name = "propertiesGrid";
            this.propertiesGrid.Properties = null;
            this.propertiesGrid.Size = new System.Drawing.Size(243, 298);
            this.propertiesGrid.TabIndex = 0;
            // 
            // firstDetailsPanel
            // 
            this.firstDetailsPanel.Controls.Add(this.lblEndTime);
            this.firstDetailsPanel.Controls.Add(this.txtEndTime);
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
            this.firstDetailsPanel.Controls.Add(this.txtUserName);
            this.firstDetailsPanel.Controls.Add(this.txtVersion);
            this.firstDetailsPanel.Controls.Add(this.txtTimeZone);
            this.firstDetailsPanel.Controls.Add(this.lblStartTime);
            this.firstDetailsPanel.Controls.Add(this.lblTimeZone);
            this.firstDetailsPanel.Controls.Add(this.lblUserName);
            this.firstDetailsPanel.Controls.Add(this.txtDuration);
            this.firstDetailsPanel.Controls.Add(this.lblDuration);
            this.firstDetailsPanel.Controls.Add(this.lblVersion);
            this.firstDetailsPanel.Controls.Add(this.txtStartTime);
            this.firstDetailsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.firstDetailsPanel.Location = new System.Drawing.Point(0, 0);
            this.firstDetailsPanel.Margin = new System.Windows.Forms.Padding(0);
            this.firstDetailsPanel.Name = "firstDetailsPanel";
            this.firstDetailsPanel.Size = new System.Drawing.Size(247, 304);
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
            this.secondDetailsPanel.Location = new System.Drawing.Point(247, 0);
            this.secondDetailsPanel.Margin = new System.Windows.Forms.Padding(0);
            this.secondDetailsPanel.Name = "secondDetailsPanel";
            this.secondDetailsPanel.Size = new System.Drawing.Size(247, 304);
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
            this.noSessionDetailsPanel.Size = new System.Drawing.Size(743, 305);
            this.noSessionDetailsPanel.TabIndex = 7;
            // 
            // lblSessionNotFoundDescription
            // 
            this.lblSessionNotFoundDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSessionNotFoundDescription.Location = new System.Drawing.Point(3, 82);
            this.lblSessionNotFoundDescription.Name = "lblSessionNotFoundDescription";
            this.lblSessionNotFoundDescription.Size = new System.Drawing.Size(737, 47);
            this.lblSessionNotFoundDescription.TabIndex = 1;
            this.lblSessionNotFoundDescription.Text = "The session has probably ended while you were looking at it.";
            this.lblSessionNotFoundDescription.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblSessionNotFound
            // 
            this.lblSessionNotFound.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblSessionNotFound.AutoSize = true;
            this.lblSessionNotFound.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblSessionNotFound.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblSessionNotFound.Location = new System.Drawing.Point(252, 44);
            this.lblSessionNotFound.Name = "lblSessionNotFound";
            this.lblSessionNotFound.Size = new System.Drawing.Size(238, 20);
            this.lblSessionNotFound.TabIndex = 0;
            this.lblSessionNotFound.Text = "No Session Details Available";
            // 
            // viewTabs
            // 
            this.viewTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.viewTabs.BackColor = System.Drawing.Color.Transparent;
            this.viewTabs.ImageList = this.smallIconImages;
            this.viewTabs.Location = new System.Drawing.Point(0, 0);
            this.viewTabs.Name = "viewTabs";
            this.viewTabs.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.DarkGray;
            this.viewTabs.ShowFocusRectangle = false;
            this.viewTabs.Size = new System.Drawing.Size(745, 638);
            this.viewTabs.TabIndex = 5;
            this.viewTabs.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.sessionDetailsTabPage,
            this.liveViewTab});
            this.viewTabs.TabsStateStyles.FormatStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.viewTabs.TabsStateStyles.FormatStyle.ForeColor = System.Drawing.Color.SteelBlue;
            this.viewTabs.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.Office2007;
            this.viewTabs.SelectedTabChanged += new Janus.Windows.UI.Tab.TabEventHandler(this.viewTabs_SelectedTabChanged);
            // 
            // smallIconImages
            // 
            this.smallIconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIconImages.ImageStream")));
            this.smallIconImages.TransparentColor = System.Drawing.Color.Magenta;
            this.smallIconImages.Images.SetKeyName(0, "critical");
            this.smallIconImages.Images.SetKeyName(1, "error");
            this.smallIconImages.Images.SetKeyName(2, "warning");
            this.smallIconImages.Images.SetKeyName(3, "information");
            // 
            // sessionDetailsTabPage
            // 
            this.sessionDetailsTabPage.Controls.Add(this.detailsTableLayoutPanel);
            this.sessionDetailsTabPage.Key = "sessionSummary";
            this.sessionDetailsTabPage.Location = new System.Drawing.Point(1, 28);
            this.sessionDetailsTabPage.Name = "sessionDetailsTabPage";
            this.sessionDetailsTabPage.Size = new System.Drawing.Size(743, 609);
            this.sessionDetailsTabPage.TabStop = true;
            this.sessionDetailsTabPage.Text = "Session Details";
            // 
            // liveViewTab
            // 
            this.liveViewTab.Key = "liveView";
            this.liveViewTab.Location = new System.Drawing.Point(1, 28);
            this.liveViewTab.Name = "liveViewTab";
            this.liveViewTab.Size = new System.Drawing.Size(743, 609);
            this.liveViewTab.TabStop = true;
            this.liveViewTab.Text = "Live View";
            this.liveViewTab.ToolTipText = "Log messages for the session, retrieved in real time";
            // 
            // lblEndTime
            // 
            this.lblEndTime.AutoSize = true;
            this.lblEndTime.Location = new System.Drawing.Point(3, 163);
            this.lblEndTime.Name = "lblEndTime";
            this.lblEndTime.Size = new System.Drawing.Size(29, 13);
            this.lblEndTime.TabIndex = 51;
            this.lblEndTime.Text = "End:";
            // 
            // txtEndTime
            // 
            this.txtEndTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtEndTime.BackColor = System.Drawing.SystemColors.Control;
            this.txtEndTime.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtEndTime.Location = new System.Drawing.Point(71, 163);
            this.txtEndTime.Name = "txtEndTime";
            this.txtEndTime.ReadOnly = true;
            this.txtEndTime.Size = new System.Drawing.Size(173, 13);
            this.txtEndTime.TabIndex = 50;
            this.txtEndTime.Text = "<End Date & Time>";
            // 
            // statusIcon
            // 
            this.statusIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.statusIcon.Location = new System.Drawing.Point(3, 3);
            this.statusIcon.Name = "statusIcon";
            this.statusIcon.Size = new System.Drawing.Size(16, 16);
            this.statusIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.statusIcon.TabIndex = 62;
            this.statusIcon.TabStop = false;
            // 
            // txtStatus
            // 
            this.txtStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStatus.BackColor = System.Drawing.SystemColors.Control;
            this.txtStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtStatus.Location = new System.Drawing.Point(117, 3);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.ReadOnly = true;
            this.txtStatus.Size = new System.Drawing.Size(66, 13);
            this.txtStatus.TabIndex = 60;
            this.txtStatus.Text = "<Status>";
            this.txtStatus.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(20, 3);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(40, 13);
            this.lblStatus.TabIndex = 61;
            this.lblStatus.Text = "Status:";
            // 
            // UILiveSessionDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.viewTabs);
            this.Controls.Add(this.metricsPanel);
            this.MinimumSize = new System.Drawing.Size(620, 212);
            this.Name = "UILiveSessionDetails";
            this.Size = new System.Drawing.Size(934, 643);
            this.metricsPanel.ResumeLayout(false);
            this.metricsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.warningIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.criticalIcon)).EndInit();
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
            ((System.ComponentModel.ISupportInitialize)(this.statusIcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox txtTimeZone;
        private System.Windows.Forms.Label lblTimeZone;
        private System.Windows.Forms.TextBox txtDuration;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.TextBox txtStartTime;
        private System.Windows.Forms.Label lblDuration;
        private System.Windows.Forms.Label lblComputer;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblStartTime;
        private System.Windows.Forms.TextBox txtVersion;
        private System.Windows.Forms.TextBox txtComputer;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lblApplication;
        private System.Windows.Forms.TextBox txtApplication;
        private UIProperties propertiesGrid;
        private Janus.Windows.Common.JanusSuperTip toolTipGenerator;
        private DevExpress.XtraEditors.SimpleButton btnOpen;
        private System.Windows.Forms.Label lblAllMessages;
        private System.Windows.Forms.TextBox txtAllMessages;
        private System.Windows.Forms.Label lblWarningMessages;
        private System.Windows.Forms.TextBox txtWarningMessages;
        private System.Windows.Forms.Label lblErrorMessages;
        private System.Windows.Forms.TextBox txtErrorMessages;
        private System.Windows.Forms.Label lblCriticalMessages;
        private System.Windows.Forms.TextBox txtCriticalMessages;
        private System.Windows.Forms.Label lblProcessors;
        private System.Windows.Forms.TextBox txtOSVersion;
        private System.Windows.Forms.Label lblOSVersion;
        private System.Windows.Forms.TextBox txtProcessors;
        private System.Windows.Forms.Label lblUserInteractive;
        private System.Windows.Forms.TextBox txtScreenSize;
        private System.Windows.Forms.Label lblScreenSize;
        private System.Windows.Forms.TextBox txtMemory;
        private System.Windows.Forms.Label lblMemory;
        private System.Windows.Forms.TextBox txtCurrentUICulture;
        private System.Windows.Forms.Label lblCurrentUICulture;
        private System.Windows.Forms.TextBox txtCurrentCulture;
        private System.Windows.Forms.Label lblCurrentCulture;
        private System.Windows.Forms.TextBox txtOSCulture;
        private System.Windows.Forms.Label lblOSCulture;
        private System.Windows.Forms.TextBox txtTerminalServer;
        private System.Windows.Forms.Label lblTerminalServer;
        private System.Windows.Forms.TextBox txtUserInteractive;
        private System.Windows.Forms.Label lblProductName;
        private System.Windows.Forms.TextBox txtProductName;
        private System.Windows.Forms.TextBox txtRuntimeArchitecture;
        private System.Windows.Forms.Label lblRuntimeArchitecture;
        private System.Windows.Forms.TextBox txtRuntimeVersion;
        private System.Windows.Forms.Label lblRuntimeVersion;
        private System.Windows.Forms.TextBox txtProcessorArchitecture;
        private System.Windows.Forms.Label lblProcessorArchitecture;
        private System.Windows.Forms.Panel metricsPanel;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox txtCommandLine;
        private System.Windows.Forms.Label lblCommandLine;
        private System.Windows.Forms.TableLayoutPanel detailsTableLayoutPanel;
        private System.Windows.Forms.Panel firstDetailsPanel;
        private System.Windows.Forms.Panel secondDetailsPanel;
        private System.Windows.Forms.Panel noSessionDetailsPanel;
        private System.Windows.Forms.Label lblSessionNotFound;
        private System.Windows.Forms.Label lblSessionNotFoundDescription;
        private Janus.Windows.UI.Tab.UITab viewTabs;
        private Janus.Windows.UI.Tab.UITabPage sessionDetailsTabPage;
        private System.Windows.Forms.ImageList smallIconImages;
        private System.Windows.Forms.PictureBox warningIcon;
        private System.Windows.Forms.PictureBox errorIcon;
        private System.Windows.Forms.PictureBox criticalIcon;
        private Janus.Windows.UI.Tab.UITabPage liveViewTab;
        private System.Windows.Forms.Label lblEndTime;
        private System.Windows.Forms.TextBox txtEndTime;
        private System.Windows.Forms.PictureBox statusIcon;
        private System.Windows.Forms.TextBox txtStatus;
        private System.Windows.Forms.Label lblStatus;
    }
}
