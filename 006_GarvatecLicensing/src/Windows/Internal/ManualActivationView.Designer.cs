namespace Garvatec.Licensing.Windows.Internal
{
    partial class ManualActivationView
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
            this.components = new System.ComponentModel.Container();
            this.toolTipGenerator = new System.Windows.Forms.ToolTip(this.components);
            this.lblStatusMessage = new System.Windows.Forms.Label();
            this.cmdLinkImportActivation = new Garvatec.Windows.UI.UICommandLink();
            this.cmdLinkGenerateRequest = new Garvatec.Windows.UI.UICommandLink();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblStatusMessage
            // 
            this.lblStatusMessage.Location = new System.Drawing.Point(3, 38);
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.lblStatusMessage.Size = new System.Drawing.Size(329, 62);
            this.lblStatusMessage.TabIndex = 5;
            this.lblStatusMessage.Text = "1.  Create an Activation Request File for this computer below.\r\n2.  Generate a li" +
                "cense at www.vendorsite.example.\r\n3.  Import the License Activation File us" +
                "ing the option below.";
            // 
            // cmdLinkImportActivation
            // 
            this.cmdLinkImportActivation.BackColor = System.Drawing.Color.Transparent;
            this.cmdLinkImportActivation.Label = "Import a License Activation File for this computer";
            this.cmdLinkImportActivation.Location = new System.Drawing.Point(10, 160);
            this.cmdLinkImportActivation.Name = "cmdLinkImportActivation";
            this.cmdLinkImportActivation.Size = new System.Drawing.Size(296, 52);
            this.cmdLinkImportActivation.TabIndex = 2;
            this.toolTipGenerator.SetToolTip(this.cmdLinkImportActivation, "Load from local drive or removable media");
            this.cmdLinkImportActivation.Click += new System.EventHandler(this.cmdLinkImportActivation_Click);
            // 
            // cmdLinkGenerateRequest
            // 
            this.cmdLinkGenerateRequest.BackColor = System.Drawing.Color.Transparent;
            this.cmdLinkGenerateRequest.Label = "Save an Activation Request File for this computer";
            this.cmdLinkGenerateRequest.Location = new System.Drawing.Point(10, 101);
            this.cmdLinkGenerateRequest.Name = "cmdLinkGenerateRequest";
            this.cmdLinkGenerateRequest.Size = new System.Drawing.Size(296, 52);
            this.cmdLinkGenerateRequest.TabIndex = 0;
            this.toolTipGenerator.SetToolTip(this.cmdLinkGenerateRequest, "Save to local drive or removable media");
            this.cmdLinkGenerateRequest.Click += new System.EventHandler(this.cmdLinkGenerateRequest_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(103)))), ((int)(((byte)(18)))));
            this.label1.Location = new System.Drawing.Point(3, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(210, 20);
            this.label1.TabIndex = 6;
            this.label1.Text = "To Activate your License:";
            // 
            // ManualActivationView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblStatusMessage);
            this.Controls.Add(this.cmdLinkImportActivation);
            this.Controls.Add(this.cmdLinkGenerateRequest);

            this.Name = "ManualActivationView";
            this.Size = new System.Drawing.Size(335, 292);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Garvatec.Windows.UI.UICommandLink cmdLinkGenerateRequest;
        private Garvatec.Windows.UI.UICommandLink cmdLinkImportActivation;
        private System.Windows.Forms.ToolTip toolTipGenerator;
        private System.Windows.Forms.Label lblStatusMessage;
        private System.Windows.Forms.Label label1;
    }
}
