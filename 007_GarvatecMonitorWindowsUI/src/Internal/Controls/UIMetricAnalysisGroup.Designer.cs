namespace Garvatec.Monitor.Windows.UI.Internal.Controls
{
    partial class UIMetricAnalysisGroup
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
            this.detailsList = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // detailsList
            // 
            this.detailsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.detailsList.FullRowSelect = true;
            this.detailsList.Location = new System.Drawing.Point(0, 0);
            this.detailsList.Name = "detailsList";
            this.detailsList.Size = new System.Drawing.Size(400, 300);
            this.detailsList.TabIndex = 0;
            this.detailsList.View = System.Windows.Forms.View.Details;
            // 
            // UIMetricAnalysisGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.detailsList);
            this.Name = "UIMetricAnalysisGroup";
            this.Size = new System.Drawing.Size(400, 300);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView detailsList;
    }
}
