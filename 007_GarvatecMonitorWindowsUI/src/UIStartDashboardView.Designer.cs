namespace Garvatec.Monitor.Windows.UI
{
    partial class UIStartDashboardView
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
            this.linkPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.linkPackageNew = new System.Windows.Forms.LinkLabel();
            this.linkPackageOpen = new System.Windows.Forms.LinkLabel();
            this.linkAgentConfig = new System.Windows.Forms.LinkLabel();
            this.liveSessionsView = new Garvatec.Monitor.Windows.UI.UISessionsMasterDetail();
            this.linkPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // linkPanel
            // 
            this.linkPanel.Controls.Add(this.linkPackageNew);
            this.linkPanel.Controls.Add(this.linkPackageOpen);
            this.linkPanel.Controls.Add(this.linkAgentConfig);
            this.linkPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkPanel.Location = new System.Drawing.Point(0, 0);
            this.linkPanel.Name = "linkPanel";
            this.linkPanel.Padding = new System.Windows.Forms.Padding(3);
            this.linkPanel.Size = new System.Drawing.Size(675, 28);
            this.linkPanel.TabIndex = 0;
            // 
            // linkPackageNew
            // 
            this.linkPackageNew.AutoSize = true;
            this.linkPackageNew.Name = "linkPackageNew";
            this.linkPackageNew.TabIndex = 0;
            this.linkPackageNew.TabStop = true;
            this.linkPackageNew.Text = "New package";
            this.linkPackageNew.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkPackageNew_LinkClicked);
            // 
            // linkPackageOpen
            // 
            this.linkPackageOpen.AutoSize = true;
            this.linkPackageOpen.Name = "linkPackageOpen";
            this.linkPackageOpen.TabIndex = 1;
            this.linkPackageOpen.TabStop = true;
            this.linkPackageOpen.Text = "Open a package...";
            this.linkPackageOpen.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkPackageOpen_LinkClicked);
            // 
            // linkAgentConfig
            // 
            this.linkAgentConfig.AutoSize = true;
            this.linkAgentConfig.Name = "linkAgentConfig";
            this.linkAgentConfig.TabIndex = 2;
            this.linkAgentConfig.TabStop = true;
            this.linkAgentConfig.Text = "Set up an application to send its sessions...";
            this.linkAgentConfig.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAgentConfig_LinkClicked);
            // 
            // liveSessionsView
            // 
            this.liveSessionsView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.liveSessionsView.EmptySessionListLabel = "No sessions are running now.";
            this.liveSessionsView.Location = new System.Drawing.Point(0, 28);
            this.liveSessionsView.Name = "liveSessionsView";
            this.liveSessionsView.SessionListLabel = "Running Sessions";
            this.liveSessionsView.Size = new System.Drawing.Size(675, 423);
            this.liveSessionsView.TabIndex = 1;
            // 
            // UIStartDashboardView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.liveSessionsView);
            this.Controls.Add(this.linkPanel);
            this.Name = "UIStartDashboardView";
            this.Size = new System.Drawing.Size(675, 451);
            this.linkPanel.ResumeLayout(false);
            this.linkPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel linkPanel;
        private System.Windows.Forms.LinkLabel linkPackageNew;
        private System.Windows.Forms.LinkLabel linkPackageOpen;
        private System.Windows.Forms.LinkLabel linkAgentConfig;
        private Garvatec.Monitor.Windows.UI.UISessionsMasterDetail liveSessionsView;
    }
}
