namespace Garvatec.Monitor.Windows.UI.Backstage
{
    partial class ManageAddIns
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
            this.addInConfigurationEditor = new Garvatec.Core.Windows.UI.AddInConfigurationEditor();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new System.Windows.Forms.Padding(6, 6, 0, 0);
            this.lblTitle.Size = new System.Drawing.Size(634, 36);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Add-Ins";
            // 
            // addInConfigurationEditor
            // 
            this.addInConfigurationEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.addInConfigurationEditor.Location = new System.Drawing.Point(0, 36);
            this.addInConfigurationEditor.Name = "addInConfigurationEditor";
            this.addInConfigurationEditor.Size = new System.Drawing.Size(634, 377);
            this.addInConfigurationEditor.TabIndex = 1;
            // 
            // ManageAddIns
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.addInConfigurationEditor);
            this.Controls.Add(this.lblTitle);
            this.Name = "ManageAddIns";
            this.Size = new System.Drawing.Size(634, 413);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private Garvatec.Core.Windows.UI.AddInConfigurationEditor addInConfigurationEditor;
    }
}
