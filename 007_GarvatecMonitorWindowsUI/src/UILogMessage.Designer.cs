namespace Garvatec.Monitor.Windows.UI
{
    partial class UILogMessage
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
            this.lblCaption = new System.Windows.Forms.Label();
            this.lblSeverity = new System.Windows.Forms.Label();
            this.lblThread = new System.Windows.Forms.Label();
            this.lblLocation = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.AutoEllipsis = true;
            this.lblCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCaption.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblCaption.Location = new System.Drawing.Point(0, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(400, 22);
            this.lblCaption.TabIndex = 0;
            // 
            // lblSeverity
            // 
            this.lblSeverity.AutoEllipsis = true;
            this.lblSeverity.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSeverity.Location = new System.Drawing.Point(0, 22);
            this.lblSeverity.Name = "lblSeverity";
            this.lblSeverity.Size = new System.Drawing.Size(400, 18);
            this.lblSeverity.TabIndex = 1;
            // 
            // lblThread
            // 
            this.lblThread.AutoEllipsis = true;
            this.lblThread.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblThread.Location = new System.Drawing.Point(0, 40);
            this.lblThread.Name = "lblThread";
            this.lblThread.Size = new System.Drawing.Size(400, 18);
            this.lblThread.TabIndex = 2;
            // 
            // lblLocation
            // 
            this.lblLocation.AutoEllipsis = true;
            this.lblLocation.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblLocation.Location = new System.Drawing.Point(0, 58);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(400, 18);
            this.lblLocation.TabIndex = 3;
            // 
            // txtDescription
            // 
            this.txtDescription.BackColor = System.Drawing.SystemColors.Window;
            this.txtDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtDescription.Location = new System.Drawing.Point(0, 76);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ReadOnly = true;
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtDescription.Size = new System.Drawing.Size(400, 224);
            this.txtDescription.TabIndex = 4;
            // 
            // UILogMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblLocation);
            this.Controls.Add(this.lblThread);
            this.Controls.Add(this.lblSeverity);
            this.Controls.Add(this.lblCaption);
            this.Name = "UILogMessage";
            this.Size = new System.Drawing.Size(400, 300);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.Label lblSeverity;
        private System.Windows.Forms.Label lblThread;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.TextBox txtDescription;
    }
}
