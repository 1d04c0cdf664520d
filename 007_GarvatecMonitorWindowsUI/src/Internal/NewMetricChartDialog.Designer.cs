namespace Garvatec.Monitor.Windows.UI.Internal
{
    partial class NewMetricChartDialog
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
            this.definitionEditor = new Garvatec.Monitor.Windows.UI.Internal.UIMetricAnalysisDefinition();
            this.buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.groupPanel = new System.Windows.Forms.Panel();
            this.lblGroupArgument = new System.Windows.Forms.Label();
            this.cboGroupArgument = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            this.groupPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // definitionEditor
            // 
            this.definitionEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.definitionEditor.Location = new System.Drawing.Point(0, 0);
            this.definitionEditor.Name = "definitionEditor";
            this.definitionEditor.Size = new System.Drawing.Size(560, 360);
            this.definitionEditor.TabIndex = 0;
            this.definitionEditor.SeriesOpened += new System.EventHandler<Garvatec.Monitor.Windows.UI.Internal.MetricAnalysisSeriesDefinitionEventArgs>(this.definitionEditor_SeriesOpened);
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.btnCancel);
            this.buttonPanel.Controls.Add(this.btnOK);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.buttonPanel.Location = new System.Drawing.Point(0, 360);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(560, 34);
            this.buttonPanel.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            // 
            // ribbonControl
            // 
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.Visible = false;
            // 
            // groupPanel
            // 
            this.groupPanel.Controls.Add(this.lblGroupArgument);
            this.groupPanel.Controls.Add(this.cboGroupArgument);
            this.groupPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupPanel.Name = "groupPanel";
            this.groupPanel.Size = new System.Drawing.Size(560, 30);
            this.groupPanel.TabIndex = 2;
            // 
            // lblGroupArgument
            // 
            this.lblGroupArgument.AutoSize = true;
            this.lblGroupArgument.Location = new System.Drawing.Point(3, 9);
            this.lblGroupArgument.Name = "lblGroupArgument";
            this.lblGroupArgument.Text = "Group by:";
            // 
            // cboGroupArgument
            // 
            this.cboGroupArgument.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboGroupArgument.Location = new System.Drawing.Point(66, 5);
            this.cboGroupArgument.Name = "cboGroupArgument";
            this.cboGroupArgument.Size = new System.Drawing.Size(250, 21);
            this.cboGroupArgument.TabIndex = 0;
            this.cboGroupArgument.SelectionChangeCommitted += new System.EventHandler(this.cboGroupArgument_SelectionChangeCommitted);
            // 
            // NewMetricChartDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(560, 424);
            this.Controls.Add(this.definitionEditor);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.groupPanel);
            this.Controls.Add(this.ribbonControl);
            this.MinimizeBox = false;
            this.Name = "NewMetricChartDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            this.groupPanel.ResumeLayout(false);
            this.groupPanel.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private Garvatec.Monitor.Windows.UI.Internal.UIMetricAnalysisDefinition definitionEditor;
        private System.Windows.Forms.FlowLayoutPanel buttonPanel;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        private System.Windows.Forms.Panel groupPanel;
        private System.Windows.Forms.Label lblGroupArgument;
        private System.Windows.Forms.ComboBox cboGroupArgument;
    }
}
