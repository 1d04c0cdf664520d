namespace Garvatec.Server.Admin.Views
{
    partial class RepositoryMailboxMonitoringView
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RepositoryMailboxMonitoringView));
            this.mailboxMonitoringPanel = new System.Windows.Forms.Panel();
            this.btnMailboxChange = new DevExpress.XtraEditors.SimpleButton();
            this.mailboxConfigurationPanel = new System.Windows.Forms.Panel();
            this.optMailboxMonitoringEnable = new DevExpress.XtraEditors.CheckEdit();
            this.optMailboxMonitoringDisable = new DevExpress.XtraEditors.CheckEdit();
            this.mailboxDetailsPanel = new System.Windows.Forms.Panel();
            this.chkMailboxUseSsl = new DevExpress.XtraEditors.CheckEdit();
            this.btnMailboxTest = new DevExpress.XtraEditors.SimpleButton();
            this.txtMailboxConfirmPassword = new DevExpress.XtraEditors.TextEdit();
            this.label16 = new System.Windows.Forms.Label();
            this.txtMailboxPassword = new DevExpress.XtraEditors.TextEdit();
            this.label15 = new System.Windows.Forms.Label();
            this.txtMailboxUserName = new DevExpress.XtraEditors.TextEdit();
            this.label14 = new System.Windows.Forms.Label();
            this.lblMailboxDefaultPort = new System.Windows.Forms.Label();
            this.txtMailboxPort = new DevExpress.XtraEditors.TextEdit();
            this.label12 = new System.Windows.Forms.Label();
            this.txtMailboxServer = new DevExpress.XtraEditors.TextEdit();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.mailboxMonitoringPanel.SuspendLayout();
            this.mailboxConfigurationPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.optMailboxMonitoringEnable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optMailboxMonitoringDisable.Properties)).BeginInit();
            this.mailboxDetailsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkMailboxUseSsl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailboxConfirmPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailboxPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailboxUserName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailboxPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailboxServer.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // mailboxMonitoringPanel
            // 
            this.mailboxMonitoringPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mailboxMonitoringPanel.BackColor = System.Drawing.Color.Transparent;
            this.mailboxMonitoringPanel.Controls.Add(this.btnMailboxChange);
            this.mailboxMonitoringPanel.Controls.Add(this.mailboxConfigurationPanel);
            this.mailboxMonitoringPanel.Controls.Add(this.label10);
            this.mailboxMonitoringPanel.Controls.Add(this.label9);
            this.mailboxMonitoringPanel.Location = new System.Drawing.Point(3, 3);
            this.mailboxMonitoringPanel.Name = "mailboxMonitoringPanel";
            this.mailboxMonitoringPanel.Size = new System.Drawing.Size(550, 324);
            this.mailboxMonitoringPanel.TabIndex = 1;
            // 
            // btnMailboxChange
            // 
            this.btnMailboxChange.Location = new System.Drawing.Point(114, 276);
            this.btnMailboxChange.Name = "btnMailboxChange";
            this.btnMailboxChange.Size = new System.Drawing.Size(75, 23);
            this.btnMailboxChange.TabIndex = 44;
            this.btnMailboxChange.Text = "Save";
            // 
            // mailboxConfigurationPanel
            // 
            this.mailboxConfigurationPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mailboxConfigurationPanel.Controls.Add(this.optMailboxMonitoringEnable);
            this.mailboxConfigurationPanel.Controls.Add(this.optMailboxMonitoringDisable);
            this.mailboxConfigurationPanel.Controls.Add(this.mailboxDetailsPanel);
            this.mailboxConfigurationPanel.Location = new System.Drawing.Point(0, 68);
            this.mailboxConfigurationPanel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.mailboxConfigurationPanel.Name = "mailboxConfigurationPanel";
            this.mailboxConfigurationPanel.Size = new System.Drawing.Size(550, 209);
            this.mailboxConfigurationPanel.TabIndex = 1;
            // 
            // optMailboxMonitoringEnable
            // 
            this.optMailboxMonitoringEnable.Location = new System.Drawing.Point(13, 28);
            this.optMailboxMonitoringEnable.Name = "optMailboxMonitoringEnable";
            this.optMailboxMonitoringEnable.Properties.Caption = "Monitor this mailbox:";
            this.optMailboxMonitoringEnable.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.optMailboxMonitoringEnable.Properties.RadioGroupIndex = 1;
            this.optMailboxMonitoringEnable.Size = new System.Drawing.Size(269, 19);
            this.optMailboxMonitoringEnable.TabIndex = 4;
            this.optMailboxMonitoringEnable.TabStop = false;
            // 
            // optMailboxMonitoringDisable
            // 
            this.optMailboxMonitoringDisable.Location = new System.Drawing.Point(13, 3);
            this.optMailboxMonitoringDisable.Name = "optMailboxMonitoringDisable";
            this.optMailboxMonitoringDisable.Properties.Caption = "Do not monitor any mailbox";
            this.optMailboxMonitoringDisable.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.optMailboxMonitoringDisable.Properties.RadioGroupIndex = 1;
            this.optMailboxMonitoringDisable.Size = new System.Drawing.Size(269, 19);
            this.optMailboxMonitoringDisable.TabIndex = 3;
            this.optMailboxMonitoringDisable.TabStop = false;
            // 
            // mailboxDetailsPanel
            // 
            this.mailboxDetailsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mailboxDetailsPanel.Controls.Add(this.chkMailboxUseSsl);
            this.mailboxDetailsPanel.Controls.Add(this.btnMailboxTest);
            this.mailboxDetailsPanel.Controls.Add(this.txtMailboxConfirmPassword);
            this.mailboxDetailsPanel.Controls.Add(this.label16);
            this.mailboxDetailsPanel.Controls.Add(this.txtMailboxPassword);
            this.mailboxDetailsPanel.Controls.Add(this.label15);
            this.mailboxDetailsPanel.Controls.Add(this.txtMailboxUserName);
            this.mailboxDetailsPanel.Controls.Add(this.label14);
            this.mailboxDetailsPanel.Controls.Add(this.lblMailboxDefaultPort);
            this.mailboxDetailsPanel.Controls.Add(this.txtMailboxPort);
            this.mailboxDetailsPanel.Controls.Add(this.label12);
            this.mailboxDetailsPanel.Controls.Add(this.txtMailboxServer);
            this.mailboxDetailsPanel.Controls.Add(this.label11);
            this.mailboxDetailsPanel.Location = new System.Drawing.Point(15, 49);
            this.mailboxDetailsPanel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.mailboxDetailsPanel.Name = "mailboxDetailsPanel";
            this.mailboxDetailsPanel.Size = new System.Drawing.Size(535, 157);
            this.mailboxDetailsPanel.TabIndex = 2;
            // 
            // chkMailboxUseSsl
            // 
            this.chkMailboxUseSsl.Location = new System.Drawing.Point(97, 54);
            this.chkMailboxUseSsl.Name = "chkMailboxUseSsl";
            this.chkMailboxUseSsl.Properties.Caption = "Use SSL";
            this.chkMailboxUseSsl.Size = new System.Drawing.Size(75, 19);
            this.chkMailboxUseSsl.TabIndex = 44;
            // 
            // btnMailboxTest
            // 
            this.btnMailboxTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMailboxTest.Location = new System.Drawing.Point(457, 3);
            this.btnMailboxTest.Name = "btnMailboxTest";
            this.btnMailboxTest.Size = new System.Drawing.Size(75, 23);
            this.btnMailboxTest.TabIndex = 43;
            this.btnMailboxTest.Text = "Test";
            // 
            // txtMailboxConfirmPassword
            // 
            this.txtMailboxConfirmPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMailboxConfirmPassword.Location = new System.Drawing.Point(99, 129);
            this.txtMailboxConfirmPassword.Name = "txtMailboxConfirmPassword";
            this.txtMailboxConfirmPassword.Properties.UseSystemPasswordChar = true;
            this.txtMailboxConfirmPassword.Size = new System.Drawing.Size(345, 20);
            this.txtMailboxConfirmPassword.TabIndex = 40;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(14, 132);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(73, 13);
            this.label16.TabIndex = 39;
            this.label16.Text = "Confirm Pass:";
            // 
            // txtMailboxPassword
            // 
            this.txtMailboxPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMailboxPassword.Location = new System.Drawing.Point(99, 104);
            this.txtMailboxPassword.Name = "txtMailboxPassword";
            this.txtMailboxPassword.Properties.UseSystemPasswordChar = true;
            this.txtMailboxPassword.Size = new System.Drawing.Size(345, 20);
            this.txtMailboxPassword.TabIndex = 38;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(14, 107);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(57, 13);
            this.label15.TabIndex = 37;
            this.label15.Text = "Password:";
            // 
            // txtMailboxUserName
            // 
            this.txtMailboxUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMailboxUserName.Location = new System.Drawing.Point(99, 78);
            this.txtMailboxUserName.Name = "txtMailboxUserName";
            this.txtMailboxUserName.Size = new System.Drawing.Size(345, 20);
            this.txtMailboxUserName.TabIndex = 36;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(14, 81);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(63, 13);
            this.label14.TabIndex = 35;
            this.label14.Text = "User Name:";
            // 
            // lblMailboxDefaultPort
            // 
            this.lblMailboxDefaultPort.AutoSize = true;
            this.lblMailboxDefaultPort.Location = new System.Drawing.Point(160, 32);
            this.lblMailboxDefaultPort.Name = "lblMailboxDefaultPort";
            this.lblMailboxDefaultPort.Size = new System.Drawing.Size(80, 13);
            this.lblMailboxDefaultPort.TabIndex = 33;
            this.lblMailboxDefaultPort.Text = "(110 is default)";
            // 
            // txtMailboxPort
            // 
            this.txtMailboxPort.Location = new System.Drawing.Point(99, 29);
            this.txtMailboxPort.Name = "txtMailboxPort";
            this.txtMailboxPort.Size = new System.Drawing.Size(55, 20);
            this.txtMailboxPort.TabIndex = 32;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(14, 32);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(31, 13);
            this.label12.TabIndex = 31;
            this.label12.Text = "Port:";
            // 
            // txtMailboxServer
            // 
            this.txtMailboxServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMailboxServer.Location = new System.Drawing.Point(99, 3);
            this.txtMailboxServer.Name = "txtMailboxServer";
            this.txtMailboxServer.Size = new System.Drawing.Size(345, 20);
            this.txtMailboxServer.TabIndex = 30;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(14, 6);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(43, 13);
            this.label11.TabIndex = 29;
            this.label11.Text = "Server:";
            // 
            // label10
            // 
            this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label10.Location = new System.Drawing.Point(0, 23);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(547, 39);
            this.label10.TabIndex = 27;
            this.label10.Text = resources.GetString("label10.Text");
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label9.Location = new System.Drawing.Point(0, 0);
            this.label9.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(245, 20);
            this.label9.TabIndex = 26;
            this.label9.Text = "Receiving Sessions Via Email";
            this.optMailboxMonitoringEnable.CheckedChanged += new System.EventHandler(this.optMailboxMonitoringEnable_CheckedChanged);
            this.optMailboxMonitoringDisable.CheckedChanged += new System.EventHandler(this.optMailboxMonitoringDisable_CheckedChanged);
            this.txtMailboxServer.TextChanged += new System.EventHandler(this.txtMailboxServer_TextChanged);
            this.txtMailboxPort.TextChanged += new System.EventHandler(this.txtMailboxPort_TextChanged);
            this.txtMailboxUserName.TextChanged += new System.EventHandler(this.txtMailboxUserName_TextChanged);
            this.txtMailboxPassword.TextChanged += new System.EventHandler(this.txtMailboxPassword_TextChanged);
            this.txtMailboxConfirmPassword.TextChanged += new System.EventHandler(this.txtMailboxConfirmPassword_TextChanged);
            this.chkMailboxUseSsl.CheckedChanged += new System.EventHandler(this.chkUseSSL_CheckedChanged);
            this.btnMailboxTest.Click += new System.EventHandler(this.btnMailboxTest_Click);
            this.btnMailboxChange.Click += new System.EventHandler(this.btnMailboxChange_Click);
            // 
            // RepositoryMailboxMonitoringView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mailboxMonitoringPanel);
            this.Name = "RepositoryMailboxMonitoringView";
            this.Size = new System.Drawing.Size(556, 330);
            this.mailboxMonitoringPanel.ResumeLayout(false);
            this.mailboxMonitoringPanel.PerformLayout();
            this.mailboxConfigurationPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.optMailboxMonitoringEnable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optMailboxMonitoringDisable.Properties)).EndInit();
            this.mailboxDetailsPanel.ResumeLayout(false);
            this.mailboxDetailsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkMailboxUseSsl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailboxConfirmPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailboxPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailboxUserName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailboxPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailboxServer.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel mailboxMonitoringPanel;
        private System.Windows.Forms.Panel mailboxConfigurationPanel;
        private System.Windows.Forms.Panel mailboxDetailsPanel;
        private DevExpress.XtraEditors.TextEdit txtMailboxConfirmPassword;
        private System.Windows.Forms.Label label16;
        private DevExpress.XtraEditors.TextEdit txtMailboxPassword;
        private System.Windows.Forms.Label label15;
        private DevExpress.XtraEditors.TextEdit txtMailboxUserName;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label lblMailboxDefaultPort;
        private DevExpress.XtraEditors.TextEdit txtMailboxPort;
        private System.Windows.Forms.Label label12;
        private DevExpress.XtraEditors.TextEdit txtMailboxServer;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private DevExpress.XtraEditors.SimpleButton btnMailboxChange;
        private DevExpress.XtraEditors.SimpleButton btnMailboxTest;
        private DevExpress.XtraEditors.CheckEdit optMailboxMonitoringEnable;
        private DevExpress.XtraEditors.CheckEdit optMailboxMonitoringDisable;
        private DevExpress.XtraEditors.CheckEdit chkMailboxUseSsl;
    }
}
