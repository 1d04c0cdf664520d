namespace Garvatec.Core.Windows.UI
{
    partial class RepositorySubscriptionSyncMode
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
            this.optAutomatic = new System.Windows.Forms.RadioButton();
            this.optSummaryOnly = new System.Windows.Forms.RadioButton();
            this.optManual = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // optAutomatic
            // 
            this.optAutomatic.AutoSize = true;
            this.optAutomatic.Location = new System.Drawing.Point(3, 3);
            this.optAutomatic.Name = "optAutomatic";
            this.optAutomatic.Size = new System.Drawing.Size(260, 17);
            this.optAutomatic.TabIndex = 0;
            this.optAutomatic.Text = "Retrieve all new sessions automatically";
            this.optAutomatic.CheckedChanged += new System.EventHandler(this.option_CheckedChanged);
            // 
            // optSummaryOnly
            // 
            this.optSummaryOnly.AutoSize = true;
            this.optSummaryOnly.Location = new System.Drawing.Point(3, 26);
            this.optSummaryOnly.Name = "optSummaryOnly";
            this.optSummaryOnly.Size = new System.Drawing.Size(260, 17);
            this.optSummaryOnly.TabIndex = 1;
            this.optSummaryOnly.Text = "Retrieve session summaries only";
            this.optSummaryOnly.CheckedChanged += new System.EventHandler(this.option_CheckedChanged);
            // 
            // optManual
            // 
            this.optManual.AutoSize = true;
            this.optManual.Location = new System.Drawing.Point(3, 49);
            this.optManual.Name = "optManual";
            this.optManual.Size = new System.Drawing.Size(260, 17);
            this.optManual.TabIndex = 2;
            this.optManual.Text = "Retrieve sessions only when I ask";
            this.optManual.CheckedChanged += new System.EventHandler(this.option_CheckedChanged);
            // 
            // RepositorySubscriptionSyncMode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.optAutomatic);
            this.Controls.Add(this.optSummaryOnly);
            this.Controls.Add(this.optManual);
            this.Name = "RepositorySubscriptionSyncMode";
            this.Size = new System.Drawing.Size(270, 70);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.RadioButton optAutomatic;
        private System.Windows.Forms.RadioButton optSummaryOnly;
        private System.Windows.Forms.RadioButton optManual;
    }
}
