namespace Garvatec.Monitor.Windows.UI
{
    partial class UIRepositoryAnalysisView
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
            this.lblSummary = new System.Windows.Forms.Label();
            this.analysisList = new System.Windows.Forms.ListView();
            this.applicationColumn = new System.Windows.Forms.ColumnHeader();
            this.versionColumn = new System.Windows.Forms.ColumnHeader();
            this.sessionsColumn = new System.Windows.Forms.ColumnHeader();
            this.crashedColumn = new System.Windows.Forms.ColumnHeader();
            this.errorsColumn = new System.Windows.Forms.ColumnHeader();
            this.warningsColumn = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lblSummary
            // 
            this.lblSummary.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSummary.Location = new System.Drawing.Point(0, 0);
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.Padding = new System.Windows.Forms.Padding(3);
            this.lblSummary.Size = new System.Drawing.Size(675, 22);
            this.lblSummary.TabIndex = 0;
            // 
            // analysisList
            // 
            this.analysisList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.applicationColumn,
            this.versionColumn,
            this.sessionsColumn,
            this.crashedColumn,
            this.errorsColumn,
            this.warningsColumn});
            this.analysisList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.analysisList.FullRowSelect = true;
            this.analysisList.Location = new System.Drawing.Point(0, 22);
            this.analysisList.Name = "analysisList";
            this.analysisList.Size = new System.Drawing.Size(675, 429);
            this.analysisList.TabIndex = 1;
            this.analysisList.View = System.Windows.Forms.View.Details;
            // 
            // applicationColumn
            // 
            this.applicationColumn.Text = "Application";
            this.applicationColumn.Width = 220;
            // 
            // versionColumn
            // 
            this.versionColumn.Text = "Version";
            this.versionColumn.Width = 100;
            // 
            // sessionsColumn
            // 
            this.sessionsColumn.Text = "Sessions";
            this.sessionsColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // crashedColumn
            // 
            this.crashedColumn.Text = "Crashed";
            this.crashedColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // errorsColumn
            // 
            this.errorsColumn.Text = "Errors";
            this.errorsColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // warningsColumn
            // 
            this.warningsColumn.Text = "Warnings";
            this.warningsColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // UIRepositoryAnalysisView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.analysisList);
            this.Controls.Add(this.lblSummary);
            this.Name = "UIRepositoryAnalysisView";
            this.Size = new System.Drawing.Size(675, 451);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblSummary;
        private System.Windows.Forms.ListView analysisList;
        private System.Windows.Forms.ColumnHeader applicationColumn;
        private System.Windows.Forms.ColumnHeader versionColumn;
        private System.Windows.Forms.ColumnHeader sessionsColumn;
        private System.Windows.Forms.ColumnHeader crashedColumn;
        private System.Windows.Forms.ColumnHeader errorsColumn;
        private System.Windows.Forms.ColumnHeader warningsColumn;
    }
}
