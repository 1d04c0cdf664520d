namespace Garvatec.Licensing.Windows.Internal
{
    partial class ActivationView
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
            this.activationProgressBar = new System.Windows.Forms.ProgressBar();
            this.cmdLinkActivateNow = new Garvatec.Windows.UI.UICommandLink();
            this.cmdLinkEnterKey = new Garvatec.Windows.UI.UICommandLink();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.cmdLinkActivateManually = new Garvatec.Windows.UI.UICommandLink();
            this.cmdLinkActivateLater = new Garvatec.Windows.UI.UICommandLink();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblStatusMessage
            // 
            this.lblStatusMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatusMessage.AutoEllipsis = true;
            this.lblStatusMessage.Location = new System.Drawing.Point(3, 11);
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.lblStatusMessage.Size = new System.Drawing.Size(329, 49);
            this.lblStatusMessage.TabIndex = 0;
            this.lblStatusMessage.Text = "<Status Message>";
            // 
            // activationProgressBar
            // 
            this.activationProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.activationProgressBar.Location = new System.Drawing.Point(3, 63);
            this.activationProgressBar.MarqueeAnimationSpeed = 50;
            this.activationProgressBar.Name = "activationProgressBar";
            this.activationProgressBar.Size = new System.Drawing.Size(329, 23);
            this.activationProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.activationProgressBar.TabIndex = 1;
            // 
            // cmdLinkActivateNow
            // 
            this.cmdLinkActivateNow.BackColor = System.Drawing.Color.Transparent;
            this.cmdLinkActivateNow.Label = "Activate Now (with an Internet connection)";
            this.cmdLinkActivateNow.Location = new System.Drawing.Point(3, 3);
            this.cmdLinkActivateNow.Name = "cmdLinkActivateNow";
            this.cmdLinkActivateNow.Size = new System.Drawing.Size(296, 52);
            this.cmdLinkActivateNow.TabIndex = 3;
            this.cmdLinkActivateNow.Click += new System.EventHandler(this.cmdLinkActivateNow_Click);
            // 
            // cmdLinkEnterKey
            // 
            this.cmdLinkEnterKey.BackColor = System.Drawing.Color.Transparent;
            this.cmdLinkEnterKey.Label = "Enter a new License Key";
            this.cmdLinkEnterKey.Location = new System.Drawing.Point(3, 177);
            this.cmdLinkEnterKey.Name = "cmdLinkEnterKey";
            this.cmdLinkEnterKey.Size = new System.Drawing.Size(296, 52);
            this.cmdLinkEnterKey.TabIndex = 6;
            this.cmdLinkEnterKey.Click += new System.EventHandler(this.cmdLinkEnterKey_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.cmdLinkActivateNow);
            this.flowLayoutPanel1.Controls.Add(this.cmdLinkActivateManually);
            this.flowLayoutPanel1.Controls.Add(this.cmdLinkActivateLater);
            this.flowLayoutPanel1.Controls.Add(this.cmdLinkEnterKey);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(7, 98);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(322, 252);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // cmdLinkActivateManually
            // 
            this.cmdLinkActivateManually.BackColor = System.Drawing.Color.Transparent;
            this.cmdLinkActivateManually.Label = "Perform Offline Activation";
            this.cmdLinkActivateManually.Location = new System.Drawing.Point(3, 61);
            this.cmdLinkActivateManually.Name = "cmdLinkActivateManually";
            this.cmdLinkActivateManually.Size = new System.Drawing.Size(296, 52);
            this.cmdLinkActivateManually.TabIndex = 4;
            this.cmdLinkActivateManually.Click += new System.EventHandler(this.cmdLinkActivateManually_Click);
            // 
            // cmdLinkActivateLater
            // 
            this.cmdLinkActivateLater.BackColor = System.Drawing.Color.Transparent;
            this.cmdLinkActivateLater.Label = "Launch Now and Activate Later (within %1 days)";
            this.cmdLinkActivateLater.Location = new System.Drawing.Point(3, 119);
            this.cmdLinkActivateLater.Name = "cmdLinkActivateLater";
            this.cmdLinkActivateLater.Size = new System.Drawing.Size(296, 52);
            this.cmdLinkActivateLater.TabIndex = 5;
            this.cmdLinkActivateLater.Click += new System.EventHandler(this.cmdLinkActivateLater_Click);
            // 
            // ActivationView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.activationProgressBar);
            this.Controls.Add(this.lblStatusMessage);
            this.Name = "ActivationView";
            this.Size = new System.Drawing.Size(335, 356);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblStatusMessage;
        private System.Windows.Forms.ProgressBar activationProgressBar;
        private Garvatec.Windows.UI.UICommandLink cmdLinkActivateNow;
        private Garvatec.Windows.UI.UICommandLink cmdLinkEnterKey;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private Garvatec.Windows.UI.UICommandLink cmdLinkActivateManually;
        private Garvatec.Windows.UI.UICommandLink cmdLinkActivateLater;
    }
}
