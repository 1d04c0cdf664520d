namespace Garvatec.Server.Admin.Controls
{
    partial class GettingStartedTaskPanel
    {
        #region Component Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GettingStartedTaskPanel));
            this.instructionsBackgroundPanel = new System.Windows.Forms.Panel();
            this.documentationFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnGarvatecHelp = new Garvatec.Windows.UI.UICommandLink();
            this.btnGarvatecHubHelp = new Garvatec.Windows.UI.UICommandLink();
            this.btnHelpHubSubscription = new Garvatec.Windows.UI.UICommandLink();
            this.garvatecLogoPanel = new Garvatec.Windows.UI.GarvatecLogo();
            this.buyNowPanel = new Garvatec.Licensing.Windows.BuyNow();
            this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            this.instructionsBackgroundPanel.SuspendLayout();
            this.documentationFlowPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // instructionsBackgroundPanel
            // 
            this.instructionsBackgroundPanel.BackColor = System.Drawing.Color.White;
            this.instructionsBackgroundPanel.Controls.Add(this.documentationFlowPanel);
            this.instructionsBackgroundPanel.Controls.Add(this.garvatecLogoPanel);
            this.instructionsBackgroundPanel.Controls.Add(this.buyNowPanel);
            this.instructionsBackgroundPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.instructionsBackgroundPanel.Location = new System.Drawing.Point(0, 0);
            this.instructionsBackgroundPanel.Name = "instructionsBackgroundPanel";
            this.instructionsBackgroundPanel.Size = new System.Drawing.Size(200, 540);
            this.instructionsBackgroundPanel.TabIndex = 35;
            // 
            // documentationFlowPanel
            // 
            this.documentationFlowPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.documentationFlowPanel.BackColor = System.Drawing.Color.Transparent;
            this.documentationFlowPanel.Controls.Add(this.label3);
            this.documentationFlowPanel.Controls.Add(this.label2);
            this.documentationFlowPanel.Controls.Add(this.btnGarvatecHelp);
            this.documentationFlowPanel.Controls.Add(this.btnGarvatecHubHelp);
            this.documentationFlowPanel.Controls.Add(this.btnHelpHubSubscription);
            this.documentationFlowPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.documentationFlowPanel.Location = new System.Drawing.Point(5, 0);
            this.documentationFlowPanel.Name = "documentationFlowPanel";
            this.documentationFlowPanel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.documentationFlowPanel.Size = new System.Drawing.Size(195, 357);
            this.documentationFlowPanel.TabIndex = 8;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.SteelBlue;
            this.label3.Location = new System.Drawing.Point(0, 3);
            this.label3.Margin = new System.Windows.Forms.Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(134, 20);
            this.label3.TabIndex = 19;
            this.label3.Text = "Getting Started";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(3, 23);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.label2.Size = new System.Drawing.Size(186, 32);
            this.label2.TabIndex = 1;
            this.label2.Text = "Collect data from your software with Loupe";
            // 
            // btnGarvatecHelp
            // 
            this.btnGarvatecHelp.BackColor = System.Drawing.Color.Transparent;
            this.btnGarvatecHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGarvatecHelp.Label = "Learn more about Loupe";
            this.btnGarvatecHelp.Location = new System.Drawing.Point(3, 55);
            this.btnGarvatecHelp.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btnGarvatecHelp.Name = "btnGarvatecHelp";
            this.btnGarvatecHelp.Size = new System.Drawing.Size(189, 52);
            this.btnGarvatecHelp.TabIndex = 26;
            this.btnGarvatecHelp.Click += new System.EventHandler(this.btnGarvatecHelp_Click);
            // 
            // btnGarvatecHubHelp
            // 
            this.btnGarvatecHubHelp.BackColor = System.Drawing.Color.Transparent;
            this.btnGarvatecHubHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGarvatecHubHelp.Label = "Learn more about the Loupe Server";
            this.btnGarvatecHubHelp.Location = new System.Drawing.Point(3, 107);
            this.btnGarvatecHubHelp.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btnGarvatecHubHelp.Name = "btnGarvatecHubHelp";
            this.btnGarvatecHubHelp.Size = new System.Drawing.Size(189, 52);
            this.btnGarvatecHubHelp.TabIndex = 28;
            this.btnGarvatecHubHelp.Click += new System.EventHandler(this.btnGarvatecHubHelp_Click);
            // 
            // btnHelpHubSubscription
            // 
            this.btnHelpHubSubscription.BackColor = System.Drawing.Color.Transparent;
            this.btnHelpHubSubscription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnHelpHubSubscription.Label = "Learn more about connecting to this Server";
            this.btnHelpHubSubscription.Location = new System.Drawing.Point(3, 159);
            this.btnHelpHubSubscription.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btnHelpHubSubscription.Name = "btnHelpHubSubscription";
            this.btnHelpHubSubscription.Size = new System.Drawing.Size(189, 52);
            this.btnHelpHubSubscription.TabIndex = 27;
            this.btnHelpHubSubscription.Click += new System.EventHandler(this.btnHelpHubSubscription_Click);
            // 
            // garvatecLogoPanel
            // 
            this.garvatecLogoPanel.BackColor = System.Drawing.Color.White;
            this.garvatecLogoPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.garvatecLogoPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.garvatecLogoPanel.Location = new System.Drawing.Point(0, 510);
            this.garvatecLogoPanel.Margin = new System.Windows.Forms.Padding(0);
            this.garvatecLogoPanel.MinimumSize = new System.Drawing.Size(138, 21);
            this.garvatecLogoPanel.Name = "garvatecLogoPanel";
            this.garvatecLogoPanel.Size = new System.Drawing.Size(200, 30);
            this.garvatecLogoPanel.TabIndex = 7;
            // 
            // buyNowPanel
            // 
            this.buyNowPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buyNowPanel.BackColor = System.Drawing.Color.White;
            this.buyNowPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buyNowPanel.BackgroundImage")));
            this.buyNowPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buyNowPanel.Location = new System.Drawing.Point(12, 360);
            this.buyNowPanel.Margin = new System.Windows.Forms.Padding(0);
            this.buyNowPanel.Name = "buyNowPanel";
            this.buyNowPanel.Size = new System.Drawing.Size(176, 150);
            this.buyNowPanel.TabIndex = 6;
            this.buyNowPanel.Visible = false;
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // GettingStartedTaskPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.instructionsBackgroundPanel);
            this.Name = "GettingStartedTaskPanel";
            this.Size = new System.Drawing.Size(200, 540);
            this.instructionsBackgroundPanel.ResumeLayout(false);
            this.documentationFlowPanel.ResumeLayout(false);
            this.documentationFlowPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel instructionsBackgroundPanel;
        private System.Windows.Forms.FlowLayoutPanel documentationFlowPanel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private Garvatec.Windows.UI.UICommandLink btnGarvatecHelp;
        private Garvatec.Windows.UI.UICommandLink btnGarvatecHubHelp;
        private Garvatec.Windows.UI.UICommandLink btnHelpHubSubscription;
        private Garvatec.Windows.UI.GarvatecLogo garvatecLogoPanel;
        private Garvatec.Licensing.Windows.BuyNow buyNowPanel;
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;
    }
}
