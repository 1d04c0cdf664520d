namespace Garvatec.Monitor.Windows.UI
{
    partial class LiveLogViewer
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolbarPanel = new System.Windows.Forms.Panel();
            this.btnRun = new System.Windows.Forms.Button();
            this.lblSession = new System.Windows.Forms.Label();
            this.lblCounts = new System.Windows.Forms.Label();
            this.lblUpdated = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.toolbarPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolbarPanel
            // 
            this.toolbarPanel.Controls.Add(this.btnRun);
            this.toolbarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbarPanel.Location = new System.Drawing.Point(0, 0);
            this.toolbarPanel.Name = "toolbarPanel";
            this.toolbarPanel.Size = new System.Drawing.Size(400, 30);
            this.toolbarPanel.TabIndex = 0;
            // 
            // btnRun
            // 
            this.btnRun.Location = new System.Drawing.Point(3, 3);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(75, 23);
            this.btnRun.TabIndex = 0;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // lblSession
            // 
            this.lblSession.AutoEllipsis = true;
            this.lblSession.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSession.Location = new System.Drawing.Point(0, 30);
            this.lblSession.Name = "lblSession";
            this.lblSession.Size = new System.Drawing.Size(400, 20);
            this.lblSession.TabIndex = 1;
            // 
            // lblCounts
            // 
            this.lblCounts.AutoEllipsis = true;
            this.lblCounts.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCounts.Location = new System.Drawing.Point(0, 50);
            this.lblCounts.Name = "lblCounts";
            this.lblCounts.Size = new System.Drawing.Size(400, 20);
            this.lblCounts.TabIndex = 2;
            // 
            // lblUpdated
            // 
            this.lblUpdated.AutoEllipsis = true;
            this.lblUpdated.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblUpdated.Location = new System.Drawing.Point(0, 70);
            this.lblUpdated.Name = "lblUpdated";
            this.lblUpdated.Size = new System.Drawing.Size(400, 20);
            this.lblUpdated.TabIndex = 3;
            // 
            // LiveLogViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblUpdated);
            this.Controls.Add(this.lblCounts);
            this.Controls.Add(this.lblSession);
            this.Controls.Add(this.toolbarPanel);
            this.Name = "LiveLogViewer";
            this.Size = new System.Drawing.Size(400, 300);
            this.toolbarPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel toolbarPanel;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.Label lblSession;
        private System.Windows.Forms.Label lblCounts;
        private System.Windows.Forms.Label lblUpdated;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
