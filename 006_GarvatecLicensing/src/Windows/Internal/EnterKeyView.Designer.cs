namespace Garvatec.Licensing.Windows.Internal
{
    partial class EnterKeyView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterKeyView));
            this.label1 = new System.Windows.Forms.Label();
            this.txtFeatureKey = new System.Windows.Forms.TextBox();
            this.pictKeyValidation = new System.Windows.Forms.PictureBox();
            this.keyValidationImageList = new System.Windows.Forms.ImageList(this.components);
            this.cmdLinkActivateNow = new Garvatec.Windows.UI.UICommandLink();
            this.cmdLinkActivateLater = new Garvatec.Windows.UI.UICommandLink();
            this.toolTipGenerator = new System.Windows.Forms.ToolTip(this.components);
            this.lblStatusMessage = new System.Windows.Forms.Label();
            this.cmdLinkExtendTrial = new Garvatec.Windows.UI.UICommandLink();
            ((System.ComponentModel.ISupportInitialize)(this.pictKeyValidation)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(182, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Enter your 25-character License Key:";
            // 
            // txtFeatureKey
            // 
            this.txtFeatureKey.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtFeatureKey.Location = new System.Drawing.Point(10, 27);
            this.txtFeatureKey.Name = "txtFeatureKey";
            this.txtFeatureKey.Size = new System.Drawing.Size(251, 20);
            this.txtFeatureKey.TabIndex = 1;
            this.txtFeatureKey.Text = "MMMMM-MMMMM-MMMMM-MMMMM-MMMMM";
            this.toolTipGenerator.SetToolTip(this.txtFeatureKey, "Enter your key, with or without dashes.");
            this.txtFeatureKey.TextChanged += new System.EventHandler(this.txtFeatureKey_TextChanged);
            // 
            // pictKeyValidation
            // 
            this.pictKeyValidation.Location = new System.Drawing.Point(278, 22);
            this.pictKeyValidation.Name = "pictKeyValidation";
            this.pictKeyValidation.Size = new System.Drawing.Size(32, 32);
            this.pictKeyValidation.TabIndex = 2;
            this.pictKeyValidation.TabStop = false;
            // 
            // keyValidationImageList
            // 
            this.keyValidationImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("keyValidationImageList.ImageStream")));
            this.keyValidationImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.keyValidationImageList.Images.SetKeyName(0, "blocked");
            this.keyValidationImageList.Images.SetKeyName(1, "error");
            this.keyValidationImageList.Images.SetKeyName(2, "information");
            this.keyValidationImageList.Images.SetKeyName(3, "ok");
            this.keyValidationImageList.Images.SetKeyName(4, "warning");
            // 
            // cmdLinkActivateNow
            // 
            this.cmdLinkActivateNow.BackColor = System.Drawing.Color.Transparent;
            this.cmdLinkActivateNow.Label = "Activate Now (automatic or manual)";
            this.cmdLinkActivateNow.Location = new System.Drawing.Point(10, 101);
            this.cmdLinkActivateNow.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.cmdLinkActivateNow.Name = "cmdLinkActivateNow";
            this.cmdLinkActivateNow.Size = new System.Drawing.Size(296, 52);
            this.cmdLinkActivateNow.TabIndex = 3;
            this.cmdLinkActivateNow.Click += new System.EventHandler(this.cmdLinkActivateNow_Click);
            // 
            // cmdLinkActivateLater
            // 
            this.cmdLinkActivateLater.BackColor = System.Drawing.Color.Transparent;
            this.cmdLinkActivateLater.Label = "Launch Now and Activate Later (within %1 days)";
            this.cmdLinkActivateLater.Location = new System.Drawing.Point(10, 155);
            this.cmdLinkActivateLater.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.cmdLinkActivateLater.Name = "cmdLinkActivateLater";
            this.cmdLinkActivateLater.Size = new System.Drawing.Size(296, 52);
            this.cmdLinkActivateLater.TabIndex = 4;
            this.cmdLinkActivateLater.Click += new System.EventHandler(this.cmdLinkActivateLater_Click);
            // 
            // lblStatusMessage
            // 
            this.lblStatusMessage.Location = new System.Drawing.Point(10, 58);
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.lblStatusMessage.Size = new System.Drawing.Size(298, 38);
            this.lblStatusMessage.TabIndex = 6;
            this.lblStatusMessage.Text = "This is a time limited key that must be activated to be valid.";
            // 
            // cmdLinkExtendTrial
            // 
            this.cmdLinkExtendTrial.BackColor = System.Drawing.Color.Transparent;
            this.cmdLinkExtendTrial.Label = "Extend your Trial - Online at Garvatec Software";
            this.cmdLinkExtendTrial.Location = new System.Drawing.Point(10, 209);
            this.cmdLinkExtendTrial.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.cmdLinkExtendTrial.Name = "cmdLinkExtendTrial";
            this.cmdLinkExtendTrial.Size = new System.Drawing.Size(296, 52);
            this.cmdLinkExtendTrial.TabIndex = 5;
            this.cmdLinkExtendTrial.Click += new System.EventHandler(this.cmdLinkExtendTrial_Click);
            // 
            // EnterKeyView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdLinkExtendTrial);
            this.Controls.Add(this.lblStatusMessage);
            this.Controls.Add(this.cmdLinkActivateLater);
            this.Controls.Add(this.cmdLinkActivateNow);
            this.Controls.Add(this.pictKeyValidation);
            this.Controls.Add(this.txtFeatureKey);
            this.Controls.Add(this.label1);
            this.Name = "EnterKeyView";
            this.Size = new System.Drawing.Size(335, 292);
            ((System.ComponentModel.ISupportInitialize)(this.pictKeyValidation)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtFeatureKey;
        private System.Windows.Forms.PictureBox pictKeyValidation;
        private System.Windows.Forms.ImageList keyValidationImageList;
        private Garvatec.Windows.UI.UICommandLink cmdLinkActivateNow;
        private Garvatec.Windows.UI.UICommandLink cmdLinkActivateLater;
        private System.Windows.Forms.ToolTip toolTipGenerator;
        private System.Windows.Forms.Label lblStatusMessage;
        private Garvatec.Windows.UI.UICommandLink cmdLinkExtendTrial;
    }
}
