namespace Garvatec.Monitor.Windows.UI.Internal
{
    partial class NewFolderDialog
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
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.optNormal = new System.Windows.Forms.RadioButton();
            this.optSearch = new System.Windows.Forms.RadioButton();
            this.txtSearchExpression = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 15);
            this.lblName.Name = "lblName";
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(80, 12);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(260, 20);
            this.txtName.TabIndex = 1;
            this.txtName.TextChanged += new System.EventHandler(this.input_Changed);
            // 
            // optNormal
            // 
            this.optNormal.AutoSize = true;
            this.optNormal.Location = new System.Drawing.Point(15, 44);
            this.optNormal.Name = "optNormal";
            this.optNormal.TabIndex = 2;
            this.optNormal.Text = "A folder to put sessions in";
            this.optNormal.CheckedChanged += new System.EventHandler(this.input_Changed);
            // 
            // optSearch
            // 
            this.optSearch.AutoSize = true;
            this.optSearch.Location = new System.Drawing.Point(15, 67);
            this.optSearch.Name = "optSearch";
            this.optSearch.TabIndex = 3;
            this.optSearch.Text = "A folder of the sessions matching:";
            this.optSearch.CheckedChanged += new System.EventHandler(this.input_Changed);
            // 
            // txtSearchExpression
            // 
            this.txtSearchExpression.Location = new System.Drawing.Point(33, 90);
            this.txtSearchExpression.Name = "txtSearchExpression";
            this.txtSearchExpression.Size = new System.Drawing.Size(307, 20);
            this.txtSearchExpression.TabIndex = 4;
            this.txtSearchExpression.TextChanged += new System.EventHandler(this.input_Changed);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(184, 124);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(265, 124);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            // 
            // NewFolderDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(352, 159);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.optNormal);
            this.Controls.Add(this.optSearch);
            this.Controls.Add(this.txtSearchExpression);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewFolderDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Folder";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.RadioButton optNormal;
        private System.Windows.Forms.RadioButton optSearch;
        private System.Windows.Forms.TextBox txtSearchExpression;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
