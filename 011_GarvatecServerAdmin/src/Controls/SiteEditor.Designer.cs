namespace Garvatec.Server.Admin.Controls
{
    partial class SiteEditor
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.privateSdsPanel = new System.Windows.Forms.Panel();
            this.lblServerInfo = new System.Windows.Forms.LinkLabel();
            this.label6 = new System.Windows.Forms.Label();
            this.chkUseSSL = new DevExpress.XtraEditors.CheckEdit();
            this.overridePortPanel = new System.Windows.Forms.Panel();
            this.cboServerPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.chkOverridePort = new DevExpress.XtraEditors.CheckEdit();
            this.txtPrivateHostName = new DevExpress.XtraEditors.TextEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.txtPrivateAppPath = new DevExpress.XtraEditors.TextEdit();
            this.label5 = new System.Windows.Forms.Label();
            this.privateSdsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseSSL.Properties)).BeginInit();
            this.overridePortPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboServerPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOverridePort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPrivateHostName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPrivateAppPath.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // privateSdsPanel
            // 
            this.privateSdsPanel.Controls.Add(this.lblServerInfo);
            this.privateSdsPanel.Controls.Add(this.label6);
            this.privateSdsPanel.Controls.Add(this.chkUseSSL);
            this.privateSdsPanel.Controls.Add(this.overridePortPanel);
            this.privateSdsPanel.Controls.Add(this.txtPrivateHostName);
            this.privateSdsPanel.Controls.Add(this.label3);
            this.privateSdsPanel.Controls.Add(this.txtPrivateAppPath);
            this.privateSdsPanel.Controls.Add(this.label5);
            this.privateSdsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.privateSdsPanel.Location = new System.Drawing.Point(0, 0);
            this.privateSdsPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.privateSdsPanel.Name = "privateSdsPanel";
            this.privateSdsPanel.Size = new System.Drawing.Size(389, 129);
            this.privateSdsPanel.TabIndex = 0;
            // 
            // lblServerInfo
            // 
            this.lblServerInfo.ActiveLinkColor = System.Drawing.Color.Blue;
            this.lblServerInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblServerInfo.AutoEllipsis = true;
            this.lblServerInfo.Location = new System.Drawing.Point(64, 109);
            this.lblServerInfo.Name = "lblServerInfo";
            this.lblServerInfo.Size = new System.Drawing.Size(322, 13);
            this.lblServerInfo.TabIndex = 7;
            this.lblServerInfo.TabStop = true;
            this.lblServerInfo.Text = "<Server info>";
            this.lblServerInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblServerInfo_LinkClicked);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 109);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(48, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Preview:";
            // 
            // chkUseSSL
            // 
            this.chkUseSSL.Location = new System.Drawing.Point(65, 52);
            this.chkUseSSL.Name = "chkUseSSL";
            this.chkUseSSL.Properties.Caption = "Connect Via SSL";
            this.chkUseSSL.Size = new System.Drawing.Size(107, 19);
            this.chkUseSSL.TabIndex = 4;
            this.chkUseSSL.ToolTip = "When checked, essential communication with the server will be encrypted with SSL. (Requires the server support SSL)";
            this.chkUseSSL.CheckedChanged += new System.EventHandler(this.chkUseSSL_CheckedChanged);
            // 
            // overridePortPanel
            // 
            this.overridePortPanel.Controls.Add(this.cboServerPort);
            this.overridePortPanel.Controls.Add(this.chkOverridePort);
            this.overridePortPanel.Location = new System.Drawing.Point(67, 77);
            this.overridePortPanel.Name = "overridePortPanel";
            this.overridePortPanel.Size = new System.Drawing.Size(271, 24);
            this.overridePortPanel.TabIndex = 5;
            // 
            // cboServerPort
            // 
            this.cboServerPort.Location = new System.Drawing.Point(162, 3);
            this.cboServerPort.Name = "cboServerPort";
            this.cboServerPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboServerPort.Size = new System.Drawing.Size(64, 20);
            this.cboServerPort.TabIndex = 1;
            this.cboServerPort.EditValueChanged += new System.EventHandler(this.cboServerPort_EditValueChanged);
            // 
            // chkOverridePort
            // 
            this.chkOverridePort.Location = new System.Drawing.Point(-2, 3);
            this.chkOverridePort.Name = "chkOverridePort";
            this.chkOverridePort.Properties.Caption = "Use a Non-standard Port:";
            this.chkOverridePort.Size = new System.Drawing.Size(159, 19);
            this.chkOverridePort.TabIndex = 0;
            this.chkOverridePort.ToolTip = "Optional. Check to specify an alternate TCP/IP port to connect to the server with.";
            this.chkOverridePort.EditValueChanged += new System.EventHandler(this.chkOverridePort_CheckedChanged);
            // 
            // txtPrivateHostName
            // 
            this.txtPrivateHostName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPrivateHostName.Location = new System.Drawing.Point(67, 0);
            this.txtPrivateHostName.Name = "txtPrivateHostName";
            this.txtPrivateHostName.Size = new System.Drawing.Size(319, 20);
            this.txtPrivateHostName.TabIndex = 1;
            this.txtPrivateHostName.ToolTip = "The full DNS name of the server that is running your server";
            this.txtPrivateHostName.EditValueChanged += new System.EventHandler(this.txtPrivateHostName_TextChanged);
            this.txtPrivateHostName.Leave += new System.EventHandler(this.txtPrivateHostName_Leave);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 3);
            this.label3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Server:";
            // 
            // txtPrivateAppPath
            // 
            this.txtPrivateAppPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPrivateAppPath.Location = new System.Drawing.Point(67, 26);
            this.txtPrivateAppPath.Name = "txtPrivateAppPath";
            this.txtPrivateAppPath.Size = new System.Drawing.Size(319, 20);
            this.txtPrivateAppPath.TabIndex = 3;
            this.txtPrivateAppPath.ToolTip = "Optional. The virtual directory on the server to where Loupe Server is installed";
            this.txtPrivateAppPath.EditValueChanged += new System.EventHandler(this.txtPrivateAppPath_TextChanged);
            this.txtPrivateAppPath.Leave += new System.EventHandler(this.txtPrivateAppPath_Leave);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 29);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(54, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "App Path:";
            // 
            // SiteEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.privateSdsPanel);
            this.Name = "SiteEditor";
            this.Size = new System.Drawing.Size(389, 129);
            this.privateSdsPanel.ResumeLayout(false);
            this.privateSdsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseSSL.Properties)).EndInit();
            this.overridePortPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cboServerPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOverridePort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPrivateHostName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPrivateAppPath.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel privateSdsPanel;
        private DevExpress.XtraEditors.CheckEdit chkUseSSL;
        private System.Windows.Forms.Panel overridePortPanel;
        private DevExpress.XtraEditors.ComboBoxEdit cboServerPort;
        private DevExpress.XtraEditors.CheckEdit chkOverridePort;
        private DevExpress.XtraEditors.TextEdit txtPrivateHostName;
        private System.Windows.Forms.Label label3;
        private DevExpress.XtraEditors.TextEdit txtPrivateAppPath;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.LinkLabel lblServerInfo;
        private System.Windows.Forms.Label label6;
    }
}
