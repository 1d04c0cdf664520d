namespace Garvatec.Server.Admin.Controls
{
	partial class MailServerEditor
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
			this.panel3 = new System.Windows.Forms.Panel();
			this.chkEmailUseSsl = new DevExpress.XtraEditors.CheckEdit();
			this.label38 = new System.Windows.Forms.Label();
			this.txtEmailFromAddress = new DevExpress.XtraEditors.TextEdit();
			this.label33 = new System.Windows.Forms.Label();
			this.txtEmailConfirmPassword = new DevExpress.XtraEditors.TextEdit();
			this.label30 = new System.Windows.Forms.Label();
			this.txtEmailPassword = new DevExpress.XtraEditors.TextEdit();
			this.label31 = new System.Windows.Forms.Label();
			this.txtEmailUserName = new DevExpress.XtraEditors.TextEdit();
			this.label32 = new System.Windows.Forms.Label();
			this.lblEmailDefaultPort = new System.Windows.Forms.Label();
			this.txtEmailPort = new DevExpress.XtraEditors.TextEdit();
			this.label34 = new System.Windows.Forms.Label();
			this.txtEmailServer = new DevExpress.XtraEditors.TextEdit();
			this.label35 = new System.Windows.Forms.Label();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkEmailUseSsl.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailFromAddress.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailConfirmPassword.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailPassword.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailUserName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailPort.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailServer.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.chkEmailUseSsl);
			this.panel3.Controls.Add(this.label38);
			this.panel3.Controls.Add(this.txtEmailFromAddress);
			this.panel3.Controls.Add(this.label33);
			this.panel3.Controls.Add(this.txtEmailConfirmPassword);
			this.panel3.Controls.Add(this.label30);
			this.panel3.Controls.Add(this.txtEmailPassword);
			this.panel3.Controls.Add(this.label31);
			this.panel3.Controls.Add(this.txtEmailUserName);
			this.panel3.Controls.Add(this.label32);
			this.panel3.Controls.Add(this.lblEmailDefaultPort);
			this.panel3.Controls.Add(this.txtEmailPort);
			this.panel3.Controls.Add(this.label34);
			this.panel3.Controls.Add(this.txtEmailServer);
			this.panel3.Controls.Add(this.label35);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Margin = new System.Windows.Forms.Padding(0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(337, 173);
			this.panel3.TabIndex = 1;
			// 
			// chkEmailUseSsl
			// 
			this.chkEmailUseSsl.Location = new System.Drawing.Point(83, 52);
			this.chkEmailUseSsl.Name = "chkEmailUseSsl";
			this.chkEmailUseSsl.Properties.Caption = "Use SSL";
			this.chkEmailUseSsl.Size = new System.Drawing.Size(161, 19);
			this.chkEmailUseSsl.TabIndex = 5;
			this.chkEmailUseSsl.CheckedChanged += new System.EventHandler(this.chkEmailUseSsl_CheckedChanged);
			// 
			// label38
			// 
			this.label38.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label38.AutoSize = true;
			this.label38.Location = new System.Drawing.Point(279, 78);
			this.label38.Name = "label38";
			this.label38.Size = new System.Drawing.Size(55, 13);
			this.label38.TabIndex = 8;
			this.label38.Text = "(Optional)";
			// 
			// txtEmailFromAddress
			// 
			this.txtEmailFromAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtEmailFromAddress.Location = new System.Drawing.Point(85, 152);
			this.txtEmailFromAddress.Name = "txtEmailFromAddress";
			this.txtEmailFromAddress.Size = new System.Drawing.Size(186, 20);
			this.txtEmailFromAddress.TabIndex = 14;
			this.txtEmailFromAddress.EditValueChanged += new System.EventHandler(this.txtEmailFromAddress_TextChanged);
			// 
			// label33
			// 
			this.label33.AutoSize = true;
			this.label33.Location = new System.Drawing.Point(0, 155);
			this.label33.Name = "label33";
			this.label33.Size = new System.Drawing.Size(77, 13);
			this.label33.TabIndex = 13;
			this.label33.Text = "From Address:";
			// 
			// txtEmailConfirmPassword
			// 
			this.txtEmailConfirmPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtEmailConfirmPassword.Location = new System.Drawing.Point(85, 126);
			this.txtEmailConfirmPassword.Name = "txtEmailConfirmPassword";
			this.txtEmailConfirmPassword.Properties.UseSystemPasswordChar = true;
			this.txtEmailConfirmPassword.Size = new System.Drawing.Size(186, 20);
			this.txtEmailConfirmPassword.TabIndex = 12;
			this.txtEmailConfirmPassword.EditValueChanged += new System.EventHandler(this.txtEmailConfirmPassword_TextChanged);
			// 
			// label30
			// 
			this.label30.AutoSize = true;
			this.label30.Location = new System.Drawing.Point(0, 129);
			this.label30.Name = "label30";
			this.label30.Size = new System.Drawing.Size(73, 13);
			this.label30.TabIndex = 11;
			this.label30.Text = "Confirm Pass:";
			// 
			// txtEmailPassword
			// 
			this.txtEmailPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtEmailPassword.Location = new System.Drawing.Point(85, 101);
			this.txtEmailPassword.Name = "txtEmailPassword";
			this.txtEmailPassword.Properties.UseSystemPasswordChar = true;
			this.txtEmailPassword.Size = new System.Drawing.Size(186, 20);
			this.txtEmailPassword.TabIndex = 10;
			this.txtEmailPassword.EditValueChanged += new System.EventHandler(this.txtEmailPassword_TextChanged);
			// 
			// label31
			// 
			this.label31.AutoSize = true;
			this.label31.Location = new System.Drawing.Point(0, 104);
			this.label31.Name = "label31";
			this.label31.Size = new System.Drawing.Size(57, 13);
			this.label31.TabIndex = 9;
			this.label31.Text = "Password:";
			// 
			// txtEmailUserName
			// 
			this.txtEmailUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtEmailUserName.Location = new System.Drawing.Point(85, 75);
			this.txtEmailUserName.Name = "txtEmailUserName";
			this.txtEmailUserName.Size = new System.Drawing.Size(186, 20);
			this.txtEmailUserName.TabIndex = 7;
			this.txtEmailUserName.EditValueChanged += new System.EventHandler(this.txtEmailUserName_TextChanged);
			// 
			// label32
			// 
			this.label32.AutoSize = true;
			this.label32.Location = new System.Drawing.Point(0, 78);
			this.label32.Name = "label32";
			this.label32.Size = new System.Drawing.Size(63, 13);
			this.label32.TabIndex = 6;
			this.label32.Text = "User Name:";
			// 
			// lblEmailDefaultPort
			// 
			this.lblEmailDefaultPort.AutoSize = true;
			this.lblEmailDefaultPort.Location = new System.Drawing.Point(178, 29);
			this.lblEmailDefaultPort.Name = "lblEmailDefaultPort";
			this.lblEmailDefaultPort.Size = new System.Drawing.Size(74, 13);
			this.lblEmailDefaultPort.TabIndex = 4;
			this.lblEmailDefaultPort.Text = "(25 is default)";
			// 
			// txtEmailPort
			// 
			this.txtEmailPort.Location = new System.Drawing.Point(85, 26);
			this.txtEmailPort.Name = "txtEmailPort";
			this.txtEmailPort.Properties.Appearance.Options.UseTextOptions = true;
			this.txtEmailPort.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.txtEmailPort.Size = new System.Drawing.Size(87, 20);
			this.txtEmailPort.TabIndex = 3;
			this.txtEmailPort.EditValueChanged += new System.EventHandler(this.txtEmailPort_TextChanged);
			// 
			// label34
			// 
			this.label34.AutoSize = true;
			this.label34.Location = new System.Drawing.Point(0, 29);
			this.label34.Name = "label34";
			this.label34.Size = new System.Drawing.Size(31, 13);
			this.label34.TabIndex = 2;
			this.label34.Text = "Port:";
			// 
			// txtEmailServer
			// 
			this.txtEmailServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtEmailServer.Location = new System.Drawing.Point(85, 0);
			this.txtEmailServer.Name = "txtEmailServer";
			this.txtEmailServer.Size = new System.Drawing.Size(186, 20);
			this.txtEmailServer.TabIndex = 1;
			this.txtEmailServer.EditValueChanged += new System.EventHandler(this.txtEmailServer_TextChanged);
			// 
			// label35
			// 
			this.label35.AutoSize = true;
			this.label35.Location = new System.Drawing.Point(0, 3);
			this.label35.Name = "label35";
			this.label35.Size = new System.Drawing.Size(43, 13);
			this.label35.TabIndex = 0;
			this.label35.Text = "Server:";
			// 
			// MailServerEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel3);
			this.MinimumSize = new System.Drawing.Size(337, 173);
			this.Name = "MailServerEditor";
			this.Size = new System.Drawing.Size(337, 173);
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkEmailUseSsl.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailFromAddress.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailConfirmPassword.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailPassword.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailUserName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailPort.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailServer.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Panel panel3;
		private DevExpress.XtraEditors.CheckEdit chkEmailUseSsl;
		private System.Windows.Forms.Label label38;
		private DevExpress.XtraEditors.TextEdit txtEmailFromAddress;
		private System.Windows.Forms.Label label33;
		private DevExpress.XtraEditors.TextEdit txtEmailConfirmPassword;
		private System.Windows.Forms.Label label30;
		private DevExpress.XtraEditors.TextEdit txtEmailPassword;
		private System.Windows.Forms.Label label31;
		private DevExpress.XtraEditors.TextEdit txtEmailUserName;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.Label lblEmailDefaultPort;
		private DevExpress.XtraEditors.TextEdit txtEmailPort;
		private System.Windows.Forms.Label label34;
		private DevExpress.XtraEditors.TextEdit txtEmailServer;
		private System.Windows.Forms.Label label35;
	}
}
