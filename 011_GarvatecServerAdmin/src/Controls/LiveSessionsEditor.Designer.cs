namespace Garvatec.Server.Admin.Controls
{
    partial class LiveSessionsEditor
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
            this.optLiveStreamEnable = new DevExpress.XtraEditors.CheckEdit();
            this.optLiveStreamDisable = new DevExpress.XtraEditors.CheckEdit();
            this.liveStreamConfigurationPanel = new System.Windows.Forms.Panel();
            this.chkLiveStreamUseSsl = new DevExpress.XtraEditors.CheckEdit();
            this.label41 = new System.Windows.Forms.Label();
            this.lblLiveStreamAgentPort = new System.Windows.Forms.Label();
            this.txtLiveAgentPort = new DevExpress.XtraEditors.TextEdit();
            this.label40 = new System.Windows.Forms.Label();
            this.lblLiveStreamClientPort = new System.Windows.Forms.Label();
            this.txtLiveClientPort = new DevExpress.XtraEditors.TextEdit();
            this.label43 = new System.Windows.Forms.Label();
            this.cboLiveStreamSslCertificate = new DevExpress.XtraEditors.LookUpEdit();
            ((System.ComponentModel.ISupportInitialize)(this.optLiveStreamEnable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optLiveStreamDisable.Properties)).BeginInit();
            this.liveStreamConfigurationPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkLiveStreamUseSsl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLiveAgentPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLiveClientPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboLiveStreamSslCertificate.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // optLiveStreamEnable
            // 
            this.optLiveStreamEnable.Location = new System.Drawing.Point(0, 27);
            this.optLiveStreamEnable.Name = "optLiveStreamEnable";
            this.optLiveStreamEnable.Properties.Caption = "Enable live sessions with the following configuration:";
            this.optLiveStreamEnable.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.optLiveStreamEnable.Properties.RadioGroupIndex = 1;
            this.optLiveStreamEnable.Size = new System.Drawing.Size(370, 19);
            this.optLiveStreamEnable.TabIndex = 44;
            this.optLiveStreamEnable.TabStop = false;
            this.optLiveStreamEnable.CheckedChanged += new System.EventHandler(this.optLiveStreamEnable_CheckedChanged);
            // 
            // optLiveStreamDisable
            // 
            this.optLiveStreamDisable.Location = new System.Drawing.Point(0, 0);
            this.optLiveStreamDisable.Name = "optLiveStreamDisable";
            this.optLiveStreamDisable.Properties.Caption = "Do not enable live sessions";
            this.optLiveStreamDisable.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.optLiveStreamDisable.Properties.RadioGroupIndex = 1;
            this.optLiveStreamDisable.Size = new System.Drawing.Size(370, 19);
            this.optLiveStreamDisable.TabIndex = 43;
            this.optLiveStreamDisable.TabStop = false;
            this.optLiveStreamDisable.CheckedChanged += new System.EventHandler(this.optLiveStreamDisable_CheckedChanged);
            // 
            // liveStreamConfigurationPanel
            // 
            this.liveStreamConfigurationPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.liveStreamConfigurationPanel.Controls.Add(this.chkLiveStreamUseSsl);
            this.liveStreamConfigurationPanel.Controls.Add(this.label41);
            this.liveStreamConfigurationPanel.Controls.Add(this.lblLiveStreamAgentPort);
            this.liveStreamConfigurationPanel.Controls.Add(this.txtLiveAgentPort);
            this.liveStreamConfigurationPanel.Controls.Add(this.label40);
            this.liveStreamConfigurationPanel.Controls.Add(this.lblLiveStreamClientPort);
            this.liveStreamConfigurationPanel.Controls.Add(this.txtLiveClientPort);
            this.liveStreamConfigurationPanel.Controls.Add(this.label43);
            this.liveStreamConfigurationPanel.Controls.Add(this.cboLiveStreamSslCertificate);
            this.liveStreamConfigurationPanel.Location = new System.Drawing.Point(0, 49);
            this.liveStreamConfigurationPanel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.liveStreamConfigurationPanel.Name = "liveStreamConfigurationPanel";
            this.liveStreamConfigurationPanel.Size = new System.Drawing.Size(421, 100);
            this.liveStreamConfigurationPanel.TabIndex = 2;
            // 
            // chkLiveStreamUseSsl
            // 
            this.chkLiveStreamUseSsl.Location = new System.Drawing.Point(97, 55);
            this.chkLiveStreamUseSsl.Name = "chkLiveStreamUseSsl";
            this.chkLiveStreamUseSsl.Properties.Caption = "Use SSL";
            this.chkLiveStreamUseSsl.Size = new System.Drawing.Size(103, 19);
            this.chkLiveStreamUseSsl.TabIndex = 42;
            this.chkLiveStreamUseSsl.CheckedChanged += new System.EventHandler(this.chkLiveStreamUseSsl_CheckedChanged);
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(18, 82);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(61, 13);
            this.label41.TabIndex = 39;
            this.label41.Text = "Certificate:";
            // 
            // lblLiveStreamAgentPort
            // 
            this.lblLiveStreamAgentPort.AutoSize = true;
            this.lblLiveStreamAgentPort.Location = new System.Drawing.Point(192, 6);
            this.lblLiveStreamAgentPort.Name = "lblLiveStreamAgentPort";
            this.lblLiveStreamAgentPort.Size = new System.Drawing.Size(125, 13);
            this.lblLiveStreamAgentPort.TabIndex = 37;
            this.lblLiveStreamAgentPort.Text = "<default port message>";
            // 
            // txtLiveAgentPort
            // 
            this.txtLiveAgentPort.Location = new System.Drawing.Point(99, 3);
            this.txtLiveAgentPort.Name = "txtLiveAgentPort";
            this.txtLiveAgentPort.Properties.Appearance.Options.UseTextOptions = true;
            this.txtLiveAgentPort.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtLiveAgentPort.Size = new System.Drawing.Size(87, 20);
            this.txtLiveAgentPort.TabIndex = 36;
            this.txtLiveAgentPort.EditValueChanged += new System.EventHandler(this.txtLiveAgentPort_TextChanged);
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(18, 6);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(63, 13);
            this.label40.TabIndex = 35;
            this.label40.Text = "Agent Port:";
            // 
            // lblLiveStreamClientPort
            // 
            this.lblLiveStreamClientPort.AutoSize = true;
            this.lblLiveStreamClientPort.Location = new System.Drawing.Point(192, 32);
            this.lblLiveStreamClientPort.Name = "lblLiveStreamClientPort";
            this.lblLiveStreamClientPort.Size = new System.Drawing.Size(125, 13);
            this.lblLiveStreamClientPort.TabIndex = 33;
            this.lblLiveStreamClientPort.Text = "<default port message>";
            // 
            // txtLiveClientPort
            // 
            this.txtLiveClientPort.Location = new System.Drawing.Point(99, 29);
            this.txtLiveClientPort.Name = "txtLiveClientPort";
            this.txtLiveClientPort.Properties.Appearance.Options.UseTextOptions = true;
            this.txtLiveClientPort.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtLiveClientPort.Size = new System.Drawing.Size(87, 20);
            this.txtLiveClientPort.TabIndex = 32;
            this.txtLiveClientPort.EditValueChanged += new System.EventHandler(this.txtLiveClientPort_TextChanged);
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.Location = new System.Drawing.Point(18, 32);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(70, 13);
            this.label43.TabIndex = 31;
            this.label43.Text = "Analyst Port:";
            // 
            // cboLiveStreamSslCertificate
            // 
            this.cboLiveStreamSslCertificate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboLiveStreamSslCertificate.Location = new System.Drawing.Point(99, 78);
            this.cboLiveStreamSslCertificate.Name = "cboLiveStreamSslCertificate";
            this.cboLiveStreamSslCertificate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboLiveStreamSslCertificate.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Friendly Name"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value", "Thumbprint", 20, DevExpress.Utils.FormatType.None, "", false, DevExpress.Utils.HorzAlignment.Default)});
            this.cboLiveStreamSslCertificate.Properties.NullText = "";
            this.cboLiveStreamSslCertificate.Properties.NullValuePrompt = "(Select an SSL Certificate)";
            this.cboLiveStreamSslCertificate.Properties.NullValuePromptShowForEmptyValue = true;
            this.cboLiveStreamSslCertificate.Properties.PopupSizeable = false;
            this.cboLiveStreamSslCertificate.Properties.ShowFooter = false;
            this.cboLiveStreamSslCertificate.Properties.ShowHeader = false;
            this.cboLiveStreamSslCertificate.Properties.ShowLines = false;
            this.cboLiveStreamSslCertificate.Properties.ValueMember = "Value";
            this.cboLiveStreamSslCertificate.Size = new System.Drawing.Size(320, 20);
            this.cboLiveStreamSslCertificate.TabIndex = 40;
            this.cboLiveStreamSslCertificate.EditValueChanged += new System.EventHandler(this.cboLiveStreamSslCertificate_SelectedItemChanged);
            // 
            // LiveSessionsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.liveStreamConfigurationPanel);
            this.Controls.Add(this.optLiveStreamDisable);
            this.Controls.Add(this.optLiveStreamEnable);
            this.Name = "LiveSessionsEditor";
            this.Size = new System.Drawing.Size(421, 150);
            ((System.ComponentModel.ISupportInitialize)(this.optLiveStreamEnable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optLiveStreamDisable.Properties)).EndInit();
            this.liveStreamConfigurationPanel.ResumeLayout(false);
            this.liveStreamConfigurationPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkLiveStreamUseSsl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLiveAgentPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLiveClientPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboLiveStreamSslCertificate.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.CheckEdit optLiveStreamEnable;
        private DevExpress.XtraEditors.CheckEdit optLiveStreamDisable;
        private System.Windows.Forms.Panel liveStreamConfigurationPanel;
        private DevExpress.XtraEditors.CheckEdit chkLiveStreamUseSsl;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label lblLiveStreamAgentPort;
        private DevExpress.XtraEditors.TextEdit txtLiveAgentPort;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label lblLiveStreamClientPort;
        private DevExpress.XtraEditors.TextEdit txtLiveClientPort;
        private System.Windows.Forms.Label label43;
        private DevExpress.XtraEditors.LookUpEdit cboLiveStreamSslCertificate;
    }
}
