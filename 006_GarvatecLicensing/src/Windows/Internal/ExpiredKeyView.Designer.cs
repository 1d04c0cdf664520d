namespace Garvatec.Licensing.Windows.Internal
{
    partial class ExpiredKeyView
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
            this.lblStatusMessage = new System.Windows.Forms.Label();
            this.cmdLinkStartTrial = new Garvatec.Windows.UI.UICommandLink();
            this.cmdLinkGetTrialKey = new Garvatec.Windows.UI.UICommandLink();
            this.cmdLinkBuyNow = new Garvatec.Windows.UI.UICommandLink();
            this.cmdLinkEnterKey = new Garvatec.Windows.UI.UICommandLink();
            this.SuspendLayout();
            // 
            // lblStatusMessage
            // 
            this.lblStatusMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.lblStatusMessage.AutoEllipsis = true;
            this.lblStatusMessage.Location = new System.Drawing.Point(3, 11);
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.lblStatusMessage.Size = new System.Drawing.Size(329, 39);
            this.lblStatusMessage.TabIndex = 0;
            this.lblStatusMessage.Text = "<Message>";
            // 
            // cmdLinkStartTrial
            // 
            this.cmdLinkStartTrial.BackColor = System.Drawing.Color.Transparent;
            this.cmdLinkStartTrial.Label = "Start an Anonymous Trial Now";
            this.cmdLinkStartTrial.Location = new System.Drawing.Point(10, 215);
            this.cmdLinkStartTrial.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.cmdLinkStartTrial.Name = "cmdLinkStartTrial";
            this.cmdLinkStartTrial.Size = new System.Drawing.Size(296, 52);
            this.cmdLinkStartTrial.TabIndex = 4;
            this.cmdLinkStartTrial.Click += new System.EventHandler(this.cmdLinkStartTrial_Click);
            // 
            // cmdLinkGetTrialKey
            // 
            this.cmdLinkGetTrialKey.BackColor = System.Drawing.Color.Transparent;
            this.cmdLinkGetTrialKey.Label = "Extend your Trial - Online at Garvatec Software";
            this.cmdLinkGetTrialKey.Location = new System.Drawing.Point(10, 107);
            this.cmdLinkGetTrialKey.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.cmdLinkGetTrialKey.Name = "cmdLinkGetTrialKey";
            this.cmdLinkGetTrialKey.Size = new System.Drawing.Size(296, 52);
            this.cmdLinkGetTrialKey.TabIndex = 2;
            this.cmdLinkGetTrialKey.Click += new System.EventHandler(this.cmdLinkGetTrialKey_Click);
            // 
            // cmdLinkBuyNow
            // 
            this.cmdLinkBuyNow.BackColor = System.Drawing.Color.Transparent;
            this.cmdLinkBuyNow.Label = "Buy Now - Online at Garvatec Software";
            this.cmdLinkBuyNow.Location = new System.Drawing.Point(10, 53);
            this.cmdLinkBuyNow.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.cmdLinkBuyNow.Name = "cmdLinkBuyNow";
            this.cmdLinkBuyNow.Size = new System.Drawing.Size(296, 52);
            this.cmdLinkBuyNow.TabIndex = 1;
            this.cmdLinkBuyNow.Click += new System.EventHandler(this.cmdLinkBuyNow_Click);
            // 
            // cmdLinkEnterKey
            // 
            this.cmdLinkEnterKey.BackColor = System.Drawing.Color.Transparent;
            this.cmdLinkEnterKey.Label = "Enter your License Key";
            this.cmdLinkEnterKey.Location = new System.Drawing.Point(10, 161);
            this.cmdLinkEnterKey.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.cmdLinkEnterKey.Name = "cmdLinkEnterKey";
            this.cmdLinkEnterKey.Size = new System.Drawing.Size(296, 52);
            this.cmdLinkEnterKey.TabIndex = 3;
            this.cmdLinkEnterKey.Click += new System.EventHandler(this.cmdLinkEnterKey_Click);
            // 
            // ExpiredKeyView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdLinkStartTrial);
            this.Controls.Add(this.cmdLinkGetTrialKey);
            this.Controls.Add(this.cmdLinkBuyNow);
            this.Controls.Add(this.cmdLinkEnterKey);
            this.Controls.Add(this.lblStatusMessage);
            this.Name = "ExpiredKeyView";
            this.Size = new System.Drawing.Size(335, 292);
            this.ResumeLayout(false);

        }

        #endregion

        private Garvatec.Windows.UI.UICommandLink cmdLinkBuyNow;
        private Garvatec.Windows.UI.UICommandLink cmdLinkEnterKey;
        private System.Windows.Forms.Label lblStatusMessage;
        private Garvatec.Windows.UI.UICommandLink cmdLinkGetTrialKey;
        private Garvatec.Windows.UI.UICommandLink cmdLinkStartTrial;
    }
}
