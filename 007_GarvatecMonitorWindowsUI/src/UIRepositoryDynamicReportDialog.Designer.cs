namespace Garvatec.Monitor.Windows.UI
{
    partial class UIRepositoryDynamicReportDialog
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.topPanel = new System.Windows.Forms.Panel();
            this.lblGroupBy = new System.Windows.Forms.Label();
            this.cboGroupBy = new System.Windows.Forms.ComboBox();
            this.reportList = new System.Windows.Forms.ListView();
            this.groupColumn = new System.Windows.Forms.ColumnHeader();
            this.sessionsColumn = new System.Windows.Forms.ColumnHeader();
            this.errorsColumn = new System.Windows.Forms.ColumnHeader();
            this.warningsColumn = new System.Windows.Forms.ColumnHeader();
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.lblGroupBy);
            this.topPanel.Controls.Add(this.cboGroupBy);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(584, 32);
            this.topPanel.TabIndex = 0;
            // 
            // lblGroupBy
            // 
            this.lblGroupBy.AutoSize = true;
            this.lblGroupBy.Location = new System.Drawing.Point(6, 9);
            this.lblGroupBy.Name = "lblGroupBy";
            this.lblGroupBy.TabIndex = 0;
            this.lblGroupBy.Text = "Count sessions by:";
            // 
            // cboGroupBy
            // 
            this.cboGroupBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboGroupBy.Location = new System.Drawing.Point(120, 6);
            this.cboGroupBy.Name = "cboGroupBy";
            this.cboGroupBy.Size = new System.Drawing.Size(180, 21);
            this.cboGroupBy.TabIndex = 1;
            this.cboGroupBy.SelectedIndexChanged += new System.EventHandler(this.cboGroupBy_SelectedIndexChanged);
            // 
            // reportList
            // 
            this.reportList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.groupColumn,
            this.sessionsColumn,
            this.errorsColumn,
            this.warningsColumn});
            this.reportList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportList.FullRowSelect = true;
            this.reportList.Location = new System.Drawing.Point(0, 32);
            this.reportList.Name = "reportList";
            this.reportList.Size = new System.Drawing.Size(584, 329);
            this.reportList.TabIndex = 1;
            this.reportList.View = System.Windows.Forms.View.Details;
            // 
            // groupColumn
            // 
            this.groupColumn.Width = 300;
            // 
            // sessionsColumn
            // 
            this.sessionsColumn.Text = "Sessions";
            this.sessionsColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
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
            // UIRepositoryDynamicReportDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 361);
            this.Controls.Add(this.reportList);
            this.Controls.Add(this.topPanel);
            this.Name = "UIRepositoryDynamicReportDialog";
            this.Text = "Session Report";
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Label lblGroupBy;
        private System.Windows.Forms.ComboBox cboGroupBy;
        private System.Windows.Forms.ListView reportList;
        private System.Windows.Forms.ColumnHeader groupColumn;
        private System.Windows.Forms.ColumnHeader sessionsColumn;
        private System.Windows.Forms.ColumnHeader errorsColumn;
        private System.Windows.Forms.ColumnHeader warningsColumn;
    }
}
