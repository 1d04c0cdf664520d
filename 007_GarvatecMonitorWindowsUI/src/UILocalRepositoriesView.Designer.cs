namespace Garvatec.Monitor.Windows.UI
{
    partial class UILocalRepositoriesView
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
            this.repositoriesList = new System.Windows.Forms.ListView();
            this.captionColumn = new System.Windows.Forms.ColumnHeader();
            this.pathColumn = new System.Windows.Forms.ColumnHeader();
            this.linkPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.linkAddFolder = new System.Windows.Forms.LinkLabel();
            this.linkAgentConfig = new System.Windows.Forms.LinkLabel();
            this.linkPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // repositoriesList
            // 
            this.repositoriesList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.captionColumn,
            this.pathColumn});
            this.repositoriesList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.repositoriesList.FullRowSelect = true;
            this.repositoriesList.Location = new System.Drawing.Point(0, 24);
            this.repositoriesList.MultiSelect = false;
            this.repositoriesList.Name = "repositoriesList";
            this.repositoriesList.Size = new System.Drawing.Size(675, 427);
            this.repositoriesList.TabIndex = 1;
            this.repositoriesList.View = System.Windows.Forms.View.Details;
            this.repositoriesList.ItemActivate += new System.EventHandler(this.repositoriesList_ItemActivate);
            // 
            // captionColumn
            // 
            this.captionColumn.Text = "Application";
            this.captionColumn.Width = 200;
            // 
            // pathColumn
            // 
            this.pathColumn.Text = "Folder";
            this.pathColumn.Width = 450;
            // 
            // linkPanel
            // 
            this.linkPanel.Controls.Add(this.linkAddFolder);
            this.linkPanel.Controls.Add(this.linkAgentConfig);
            this.linkPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkPanel.Location = new System.Drawing.Point(0, 0);
            this.linkPanel.Name = "linkPanel";
            this.linkPanel.Size = new System.Drawing.Size(675, 24);
            this.linkPanel.TabIndex = 0;
            // 
            // linkAddFolder
            // 
            this.linkAddFolder.AutoSize = true;
            this.linkAddFolder.Name = "linkAddFolder";
            this.linkAddFolder.TabIndex = 0;
            this.linkAddFolder.TabStop = true;
            this.linkAddFolder.Text = "Add a log folder...";
            this.linkAddFolder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAddFolder_LinkClicked);
            // 
            // linkAgentConfig
            // 
            this.linkAgentConfig.AutoSize = true;
            this.linkAgentConfig.Name = "linkAgentConfig";
            this.linkAgentConfig.TabIndex = 1;
            this.linkAgentConfig.TabStop = true;
            this.linkAgentConfig.Text = "Set up an application to send its sessions...";
            this.linkAgentConfig.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAgentConfig_LinkClicked);
            // 
            // UILocalRepositoriesView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.repositoriesList);
            this.Controls.Add(this.linkPanel);
            this.Name = "UILocalRepositoriesView";
            this.Size = new System.Drawing.Size(675, 451);
            this.linkPanel.ResumeLayout(false);
            this.linkPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView repositoriesList;
        private System.Windows.Forms.ColumnHeader captionColumn;
        private System.Windows.Forms.ColumnHeader pathColumn;
        private System.Windows.Forms.FlowLayoutPanel linkPanel;
        private System.Windows.Forms.LinkLabel linkAddFolder;
        private System.Windows.Forms.LinkLabel linkAgentConfig;
    }
}
