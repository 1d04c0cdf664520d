namespace Garvatec.AddIn.Search.Internal
{
    partial class SearchCriteriaEditor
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtSearchCondition = new Janus.Windows.GridEX.EditControls.EditBox();
            this.rangeEndEditor = new Janus.Windows.CalendarCombo.CalendarCombo();
            this.rangeStartEditor = new Janus.Windows.CalendarCombo.CalendarCombo();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblSearchInstructions = new System.Windows.Forms.Label();
            this.cboDataField = new Janus.Windows.EditControls.UIComboBox();
            this.cboMaxResults = new Janus.Windows.EditControls.UIComboBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.cboMaxResults);
            this.panel1.Controls.Add(this.cboDataField);
            this.panel1.Controls.Add(this.txtSearchCondition);
            this.panel1.Controls.Add(this.rangeEndEditor);
            this.panel1.Controls.Add(this.rangeStartEditor);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.lblSearchInstructions);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.MinimumSize = new System.Drawing.Size(0, 50);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(641, 50);
            this.panel1.TabIndex = 1;
            // 
            // txtSearchCondition
            // 
            this.txtSearchCondition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSearchCondition.Location = new System.Drawing.Point(71, 2);
            this.txtSearchCondition.Name = "txtSearchCondition";
            this.txtSearchCondition.Size = new System.Drawing.Size(394, 20);
            this.txtSearchCondition.TabIndex = 1;
            this.txtSearchCondition.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            this.txtSearchCondition.TextChanged += new System.EventHandler(this.txtSearchCondition_TextChanged);
            this.txtSearchCondition.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSearchCondition_KeyPress);
            // 
            // rangeEndEditor
            // 
            this.rangeEndEditor.DateFormat = Janus.Windows.CalendarCombo.DateFormat.ShortDateShortTime;
            this.rangeEndEditor.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2010;
            this.rangeEndEditor.EditStyle = Janus.Windows.CalendarCombo.EditStyle.Spinner;
            this.rangeEndEditor.Location = new System.Drawing.Point(284, 29);
            this.rangeEndEditor.MaskedValidation = Janus.Windows.CalendarCombo.MaskedValidation.Microsoft;
            this.rangeEndEditor.Name = "rangeEndEditor";
            this.rangeEndEditor.Nullable = true;
            this.rangeEndEditor.NullButtonText = "Any Time";
            this.rangeEndEditor.ShowCheckBox = true;
            this.rangeEndEditor.ShowNullButton = true;
            this.rangeEndEditor.Size = new System.Drawing.Size(181, 20);
            this.rangeEndEditor.TabIndex = 7;
            this.rangeEndEditor.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2010;
            this.rangeEndEditor.ValueChanged += new System.EventHandler(this.rangeEndEditor_ValueChanged);
            // 
            // rangeStartEditor
            // 
            this.rangeStartEditor.DateFormat = Janus.Windows.CalendarCombo.DateFormat.ShortDateShortTime;
            this.rangeStartEditor.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2010;
            this.rangeStartEditor.EditStyle = Janus.Windows.CalendarCombo.EditStyle.Spinner;
            this.rangeStartEditor.Location = new System.Drawing.Point(71, 29);
            this.rangeStartEditor.MaskedValidation = Janus.Windows.CalendarCombo.MaskedValidation.Microsoft;
            this.rangeStartEditor.Name = "rangeStartEditor";
            this.rangeStartEditor.Nullable = true;
            this.rangeStartEditor.NullButtonText = "Any Time";
            this.rangeStartEditor.ShowCheckBox = true;
            this.rangeStartEditor.ShowNullButton = true;
            this.rangeStartEditor.Size = new System.Drawing.Size(181, 20);
            this.rangeStartEditor.TabIndex = 5;
            this.rangeStartEditor.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2010;
            this.rangeStartEditor.ValueChanged += new System.EventHandler(this.rangeStartEditor_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(255, 32);
            this.label3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(25, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "and";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 32);
            this.label1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Between:";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(471, 5);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(44, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "In Field:";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(471, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Limit To:";
            // 
            // lblSearchInstructions
            // 
            this.lblSearchInstructions.AutoSize = true;
            this.lblSearchInstructions.Location = new System.Drawing.Point(3, 5);
            this.lblSearchInstructions.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblSearchInstructions.Name = "lblSearchInstructions";
            this.lblSearchInstructions.Size = new System.Drawing.Size(62, 13);
            this.lblSearchInstructions.TabIndex = 0;
            this.lblSearchInstructions.Text = "Search For:";
            // 
            // cboDataField
            // 
            this.cboDataField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboDataField.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboDataField.Location = new System.Drawing.Point(524, 2);
            this.cboDataField.Name = "cboDataField";
            this.cboDataField.Size = new System.Drawing.Size(114, 20);
            this.cboDataField.TabIndex = 10;
            this.cboDataField.Text = "uiComboBox1";
            this.cboDataField.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            // 
            // cboMaxResults
            // 
            this.cboMaxResults.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaxResults.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboMaxResults.Location = new System.Drawing.Point(524, 29);
            this.cboMaxResults.Name = "cboMaxResults";
            this.cboMaxResults.Size = new System.Drawing.Size(114, 20);
            this.cboMaxResults.TabIndex = 11;
            this.cboMaxResults.Text = "uiComboBox1";
            this.cboMaxResults.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            // 
            // SearchCriteriaEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(641, 50);
            this.Name = "SearchCriteriaEditor";
            this.Size = new System.Drawing.Size(641, 50);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblSearchInstructions;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private Janus.Windows.CalendarCombo.CalendarCombo rangeEndEditor;
        private Janus.Windows.CalendarCombo.CalendarCombo rangeStartEditor;
        private Janus.Windows.GridEX.EditControls.EditBox txtSearchCondition;
        private Janus.Windows.EditControls.UIComboBox cboDataField;
        private Janus.Windows.EditControls.UIComboBox cboMaxResults;
    }
}
