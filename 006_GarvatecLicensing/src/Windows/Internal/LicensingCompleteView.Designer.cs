namespace Garvatec.Licensing.Windows.Internal
{
    partial class LicensingCompleteView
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
            this.licenseSummaryView = new Garvatec.Licensing.Windows.Internal.LicenseSummary();
            this.lblStatusMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // licenseSummaryView
            // 
            this.licenseSummaryView.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.licenseSummaryView.License = null;
            this.licenseSummaryView.Location = new System.Drawing.Point(0, 73);
            this.licenseSummaryView.Margin = new System.Windows.Forms.Padding(0);
            this.licenseSummaryView.Name = "licenseSummaryView";
            this.licenseSummaryView.Size = new System.Drawing.Size(317, 100);
            this.licenseSummaryView.TabIndex = 0;
            // 
            // lblStatusMessage
            // 
            this.lblStatusMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.lblStatusMessage.AutoEllipsis = true;
            this.lblStatusMessage.Location = new System.Drawing.Point(3, 11);
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.lblStatusMessage.Size = new System.Drawing.Size(329, 39);
            this.lblStatusMessage.TabIndex = 8;
            this.lblStatusMessage.Text = "<Message>";
            // 
            // LicensingCompleteView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblStatusMessage);
            this.Controls.Add(this.licenseSummaryView);
            this.Name = "LicensingCompleteView";
            this.Size = new System.Drawing.Size(335, 292);
            this.ResumeLayout(false);

        }

        #endregion

        private LicenseSummary licenseSummaryView;
        private System.Windows.Forms.Label lblStatusMessage;
    }
}
