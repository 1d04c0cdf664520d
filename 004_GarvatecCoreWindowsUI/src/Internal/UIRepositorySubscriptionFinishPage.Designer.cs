namespace Garvatec.Core.Windows.UI.Internal
{
    partial class UIRepositorySubscriptionFinishPage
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
            this.lblStaticMessage = new System.Windows.Forms.Label();
            this.lblStatusMessage = new System.Windows.Forms.Label();
            this.subscriptionProgress = new DevExpress.XtraEditors.ProgressBarControl();
            this.SuspendLayout();
            // 
            // lblStaticMessage
            // 
            this.lblStaticMessage.AutoSize = true;
            this.lblStaticMessage.Location = new System.Drawing.Point(3, 0);
            this.lblStaticMessage.Name = "lblStaticMessage";
            this.lblStaticMessage.Size = new System.Drawing.Size(61, 13);
            this.lblStaticMessage.TabIndex = 5;
            this.lblStaticMessage.Text = "Packaging ";
            // 
            // lblStatusMessage
            // 
            this.lblStatusMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatusMessage.AutoEllipsis = true;
            this.lblStatusMessage.Location = new System.Drawing.Point(40, 51);
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.lblStatusMessage.Size = new System.Drawing.Size(235, 17);
            this.lblStatusMessage.TabIndex = 4;
            this.lblStatusMessage.Text = "Progress Status Message";
            // 
            // subscriptionProgress
            // 
            this.subscriptionProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.subscriptionProgress.Location = new System.Drawing.Point(40, 71);
            this.subscriptionProgress.Name = "subscriptionProgress";
            this.subscriptionProgress.Size = new System.Drawing.Size(235, 20);
            this.subscriptionProgress.TabIndex = 3;
            // 
            // UIRepositorySubscriptionFinishPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblStaticMessage);
            this.Controls.Add(this.lblStatusMessage);
            this.Controls.Add(this.subscriptionProgress);
            this.Name = "UIRepositorySubscriptionFinishPage";
            this.Size = new System.Drawing.Size(326, 168);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblStaticMessage;
        private System.Windows.Forms.Label lblStatusMessage;
        private DevExpress.XtraEditors.ProgressBarControl subscriptionProgress;
    }
}
