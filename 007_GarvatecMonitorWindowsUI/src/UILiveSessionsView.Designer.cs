namespace Garvatec.Monitor.Windows.UI
{
    partial class UILiveSessionsView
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
            if (disposing)
            {
                ReleaseManagedResources();

                if (components != null)
                {
                    components.Dispose();
                }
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
            this.sessionsMasterDetailView = new UISessionsMasterDetail();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // sessionsMasterDetailView
            // 
            this.sessionsMasterDetailView.AllowDownload = false;
            this.sessionsMasterDetailView.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.sessionsMasterDetailView.Appearance.Options.UseFont = true;
            this.sessionsMasterDetailView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sessionsMasterDetailView.Location = new System.Drawing.Point(0, 3);
            this.sessionsMasterDetailView.Name = "sessionsMasterDetailView";
            this.sessionsMasterDetailView.Size = new System.Drawing.Size(971, 706);
            this.sessionsMasterDetailView.TabIndex = 1;
            // 
            // refreshTimer
            // 
            this.refreshTimer.Interval = 5000;
            this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
            // 
            // UILiveSessionsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sessionsMasterDetailView);
            this.Name = "UILiveSessionsView";
            this.Padding = new System.Windows.Forms.Padding(0, 3, 3, 0);
            this.Size = new System.Drawing.Size(974, 709);
            this.ResumeLayout(false);

        }

        #endregion

        private UISessionsMasterDetail sessionsMasterDetailView;
        private System.Windows.Forms.Timer refreshTimer;
    }
}
