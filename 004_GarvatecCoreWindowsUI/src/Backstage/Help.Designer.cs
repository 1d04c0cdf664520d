namespace Garvatec.Core.Windows.UI.Backstage
{
    partial class Help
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.link = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.lblTitle.Location = new System.Drawing.Point(12, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(400, 30);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Help";
            // 
            // lblText
            // 
            this.lblText.Location = new System.Drawing.Point(12, 48);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(400, 40);
            this.lblText.TabIndex = 1;
            this.lblText.Text = "The documentation describes how to gather sessions, read their messages and metrics, and connect to a server.";
            // 
            // link
            // 
            this.link.AutoSize = true;
            this.link.Location = new System.Drawing.Point(12, 96);
            this.link.Name = "link";
            this.link.TabIndex = 2;
            this.link.TabStop = true;
            this.link.Tag = "http://www.vendor-site.example/";
            this.link.Text = "Open the documentation";
            this.link.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_LinkClicked);
            // 
            // Help
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.link);
            this.Name = "Help";
            this.Size = new System.Drawing.Size(578, 410);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.LinkLabel link;
    }
}
