namespace Garvatec.Licensing.Windows.Internal
{
    partial class ManualImportView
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
            this.label1 = new System.Windows.Forms.Label();
            this.lblStatusMessage = new System.Windows.Forms.Label();
            this.cmdLinkImportActivation = new Garvatec.Windows.UI.UICommandLink();
            this.lblManualActivationLink = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(285, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Upload the Activation Request File to generate a license at";
            // 
            // lblStatusMessage
            // 
            this.lblStatusMessage.Location = new System.Drawing.Point(10, 55);
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.lblStatusMessage.Size = new System.Drawing.Size(298, 43);
            this.lblStatusMessage.TabIndex = 1;
            this.lblStatusMessage.Text = "Then import the License Activation File to complete activation";
            // 
            // cmdLinkImportActivation
            // 
            this.cmdLinkImportActivation.BackColor = System.Drawing.Color.Transparent;
            this.cmdLinkImportActivation.Label = "Import a License Activation File";
            this.cmdLinkImportActivation.Location = new System.Drawing.Point(10, 101);
            this.cmdLinkImportActivation.Name = "cmdLinkImportActivation";
            this.cmdLinkImportActivation.Size = new System.Drawing.Size(296, 52);
            this.cmdLinkImportActivation.TabIndex = 2;
            this.cmdLinkImportActivation.Click += new System.EventHandler(this.cmdLinkImportActivation_Click);
            // 
            // lblManualActivationLink
            // 
            this.lblManualActivationLink.AutoSize = true;
            this.lblManualActivationLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblManualActivationLink.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblManualActivationLink.Location = new System.Drawing.Point(10, 30);
            this.lblManualActivationLink.Name = "lblManualActivationLink";
            this.lblManualActivationLink.Size = new System.Drawing.Size(274, 13);
            this.lblManualActivationLink.TabIndex = 3;
            this.lblManualActivationLink.Text = "www.vendor.example/Support/Activate-Now.aspx";
            this.lblManualActivationLink.Click += new System.EventHandler(this.lblManualActivationLink_Click);
            // 
            // ManualImportView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblManualActivationLink);
            this.Controls.Add(this.cmdLinkImportActivation);
            this.Controls.Add(this.lblStatusMessage);
            this.Controls.Add(this.label1);
            this.Name = "ManualImportView";
            this.Size = new System.Drawing.Size(335, 292);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblStatusMessage;
        private Garvatec.Windows.UI.UICommandLink cmdLinkImportActivation;
        private System.Windows.Forms.Label lblManualActivationLink;
    }
}
