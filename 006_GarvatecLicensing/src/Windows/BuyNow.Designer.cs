namespace Garvatec.Licensing.Windows
{
    partial class BuyNow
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
            this.contentFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.lblStatusMessage = new System.Windows.Forms.Label();
            this.btnBuyNow = new Garvatec.Windows.UI.GreenButton();
            this.lblPromoMessage = new System.Windows.Forms.Label();
            this.contentFlowPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentFlowPanel
            // 
            this.contentFlowPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.contentFlowPanel.BackColor = System.Drawing.Color.Transparent;
            this.contentFlowPanel.Controls.Add(this.lblStatusMessage);
            this.contentFlowPanel.Controls.Add(this.btnBuyNow);
            this.contentFlowPanel.Controls.Add(this.lblPromoMessage);
            this.contentFlowPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.contentFlowPanel.Location = new System.Drawing.Point(5, 4);
            this.contentFlowPanel.Name = "contentFlowPanel";
            this.contentFlowPanel.Size = new System.Drawing.Size(200, 138);
            this.contentFlowPanel.TabIndex = 0;
            this.contentFlowPanel.WrapContents = false;
            this.contentFlowPanel.SizeChanged += new System.EventHandler(this.contentFlowPanel_SizeChanged);
            // 
            // lblStatusMessage
            // 
            this.lblStatusMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatusMessage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(103)))), ((int)(((byte)(18)))));
            this.lblStatusMessage.Location = new System.Drawing.Point(3, 0);
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.lblStatusMessage.Size = new System.Drawing.Size(197, 43);
            this.lblStatusMessage.TabIndex = 0;
            this.lblStatusMessage.Text = "Only <N> days left in your evaluation";
            this.lblStatusMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblStatusMessage.Click += new System.EventHandler(this.lblStatusMessage_Click);
            this.lblStatusMessage.DoubleClick += new System.EventHandler(this.lblStatusMessage_DoubleClick);
            // 
            // btnBuyNow
            // 
            this.btnBuyNow.BackColor = System.Drawing.Color.White;
            this.btnBuyNow.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBuyNow.ForeColor = System.Drawing.Color.White;
            this.btnBuyNow.Location = new System.Drawing.Point(4, 48);
            this.btnBuyNow.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnBuyNow.Name = "btnBuyNow";
            this.btnBuyNow.Size = new System.Drawing.Size(124, 32);
            this.btnBuyNow.TabIndex = 2;
            this.btnBuyNow.Text = "Buy Now";
            this.btnBuyNow.Click += new System.EventHandler(this.btnBuyNow_Click);
            // 
            // lblPromoMessage
            // 
            this.lblPromoMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPromoMessage.AutoSize = true;
            this.lblPromoMessage.Location = new System.Drawing.Point(3, 85);
            this.lblPromoMessage.Name = "lblPromoMessage";
            this.lblPromoMessage.Size = new System.Drawing.Size(197, 39);
            this.lblPromoMessage.TabIndex = 1;
            this.lblPromoMessage.Text = "Your purchase of a Garvatec license includes a full year of Upgrades and Priority Support";
            this.lblPromoMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BuyNow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = Graphics.panel_gradient;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.contentFlowPanel);
            this.DoubleBuffered = true;
            this.Name = "BuyNow";
            this.Size = new System.Drawing.Size(208, 145);
            this.contentFlowPanel.ResumeLayout(false);
            this.contentFlowPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel contentFlowPanel;
        private System.Windows.Forms.Label lblStatusMessage;
        private System.Windows.Forms.Label lblPromoMessage;
        private Garvatec.Windows.UI.GreenButton btnBuyNow;
    }
}
