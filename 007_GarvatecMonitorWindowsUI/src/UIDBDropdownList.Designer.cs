namespace Garvatec.Monitor.Windows.UI
{
    partial class UIDBDropdownList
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
            if (disposing)
            {
                ReleaseManagedResources();

                if (components != null)
                {
                    components.Dispose();
                }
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
            this.lblListLabel = new System.Windows.Forms.Label();
            this.cboDropList = new DevExpress.XtraEditors.LookUpEdit();
            this.lblSingleValue = new System.Windows.Forms.Label();
            this.lblEmptyList = new System.Windows.Forms.Label();
            this.ToolTipGenerator = new System.Windows.Forms.ToolTip();
            ((System.ComponentModel.ISupportInitialize)(this.cboDropList.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblListLabel
            // 
            this.lblListLabel.AutoEllipsis = true;
            this.lblListLabel.Location = new System.Drawing.Point(0, 4);
            this.lblListLabel.Margin = new System.Windows.Forms.Padding(0);
            this.lblListLabel.Name = "lblListLabel";
            this.lblListLabel.Size = new System.Drawing.Size(83, 16);
            this.lblListLabel.TabIndex = 0;
            this.lblListLabel.Text = "<ListLabel>";
            // 
            // cboDropList
            // 
            this.cboDropList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboDropList.Location = new System.Drawing.Point(83, 0);
            this.cboDropList.Margin = new System.Windows.Forms.Padding(0);
            this.cboDropList.Name = "cboDropList";
            this.cboDropList.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.cboDropList.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
            this.cboDropList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboDropList.Properties.ShowFooter = false;
            this.cboDropList.Properties.ShowHeader = false;
            this.cboDropList.Properties.ShowLines = false;
            this.cboDropList.Size = new System.Drawing.Size(253, 20);
            this.cboDropList.TabIndex = 1;
            // 
            // lblSingleValue
            // 
            this.lblSingleValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSingleValue.AutoEllipsis = true;
            this.lblSingleValue.Location = new System.Drawing.Point(94, 4);
            this.lblSingleValue.Name = "lblSingleValue";
            this.lblSingleValue.Size = new System.Drawing.Size(242, 14);
            this.lblSingleValue.TabIndex = 2;
            this.lblSingleValue.Text = "<Single Value Label>";
            this.lblSingleValue.Visible = false;
            // 
            // lblEmptyList
            // 
            this.lblEmptyList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEmptyList.AutoEllipsis = true;
            this.lblEmptyList.Location = new System.Drawing.Point(169, 4);
            this.lblEmptyList.Name = "lblEmptyList";
            this.lblEmptyList.Size = new System.Drawing.Size(167, 19);
            this.lblEmptyList.TabIndex = 3;
            this.lblEmptyList.Text = "<Empty List>";
            this.lblEmptyList.Visible = false;
            // 
            // UIDBDropdownList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblEmptyList);
            this.Controls.Add(this.lblSingleValue);
            this.Controls.Add(this.cboDropList);
            this.Controls.Add(this.lblListLabel);
            this.Name = "UIDBDropdownList";
            this.Size = new System.Drawing.Size(336, 21);
            ((System.ComponentModel.ISupportInitialize)(this.cboDropList.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblListLabel;
        private DevExpress.XtraEditors.LookUpEdit cboDropList;
        private System.Windows.Forms.Label lblSingleValue;
        private System.Windows.Forms.Label lblEmptyList;
        private System.Windows.Forms.ToolTip ToolTipGenerator;
    }
}
