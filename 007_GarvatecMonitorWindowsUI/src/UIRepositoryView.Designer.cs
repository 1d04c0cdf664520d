namespace Garvatec.Monitor.Windows.UI
{
    partial class UIRepositoryView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.sessionsMasterDetailView = new Garvatec.Monitor.Windows.UI.UISessionsMasterDetail();
            this.linkAgentConfig = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // sessionsMasterDetailView
            // 
            this.sessionsMasterDetailView.AllowDownload = false;
            this.sessionsMasterDetailView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sessionsMasterDetailView.Location = new System.Drawing.Point(0, 22);
            this.sessionsMasterDetailView.Name = "sessionsMasterDetailView";
            this.sessionsMasterDetailView.Size = new System.Drawing.Size(675, 429);
            this.sessionsMasterDetailView.TabIndex = 1;
            // 
            // linkAgentConfig
            // 
            this.linkAgentConfig.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkAgentConfig.Location = new System.Drawing.Point(0, 0);
            this.linkAgentConfig.Name = "linkAgentConfig";
            this.linkAgentConfig.Padding = new System.Windows.Forms.Padding(3);
            this.linkAgentConfig.Size = new System.Drawing.Size(675, 22);
            this.linkAgentConfig.TabIndex = 0;
            this.linkAgentConfig.TabStop = true;
            this.linkAgentConfig.Text = "Set up an application to send its sessions here...";
            this.linkAgentConfig.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAgentConfig_LinkClicked);
            // 
            // UIRepositoryView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sessionsMasterDetailView);
            this.Controls.Add(this.linkAgentConfig);
            this.Name = "UIRepositoryView";
            this.Size = new System.Drawing.Size(675, 451);
            this.ResumeLayout(false);
        }

        #endregion

        private Garvatec.Monitor.Windows.UI.UISessionsMasterDetail sessionsMasterDetailView;
        private System.Windows.Forms.LinkLabel linkAgentConfig;
    }
}
