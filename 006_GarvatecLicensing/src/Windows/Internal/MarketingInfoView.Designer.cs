namespace Garvatec.Licensing.Windows.Internal
{
    partial class MarketingInfoView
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
            this.lblMarketingMessage = new System.Windows.Forms.Label();
            this.lblAttentionHeader = new System.Windows.Forms.Label();
            this.btnSupportLink = new Garvatec.Windows.UI.GreenButton();
            this.SuspendLayout();
            // 
            // lblMarketingMessage
            // 
            this.lblMarketingMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMarketingMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblMarketingMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMarketingMessage.Location = new System.Drawing.Point(15, 136);
            this.lblMarketingMessage.Name = "lblMarketingMessage";
            this.lblMarketingMessage.Size = new System.Drawing.Size(221, 104);
            this.lblMarketingMessage.TabIndex = 1;
            this.lblMarketingMessage.Text = "<Main Marketing Text>";
            this.lblMarketingMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblAttentionHeader
            // 
            this.lblAttentionHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAttentionHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblAttentionHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAttentionHeader.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(103)))), ((int)(((byte)(18)))));
            this.lblAttentionHeader.Location = new System.Drawing.Point(15, 84);
            this.lblAttentionHeader.Name = "lblAttentionHeader";
            this.lblAttentionHeader.Size = new System.Drawing.Size(221, 52);
            this.lblAttentionHeader.TabIndex = 2;
            this.lblAttentionHeader.Text = "<Attention Header>";
            this.lblAttentionHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnSupportLink
            // 
            this.btnSupportLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSupportLink.Location = new System.Drawing.Point(49, 40);
            this.btnSupportLink.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.btnSupportLink.Name = "btnSupportLink";
            this.btnSupportLink.Size = new System.Drawing.Size(152, 38);
            this.btnSupportLink.TabIndex = 4;
            this.btnSupportLink.Text = "Online Support";
            this.btnSupportLink.Click += new System.EventHandler(this.btnSupportLink_Click);
            // 
            // MarketingInfoView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Garvatec.Licensing.Graphics.licensing_evaluation_dialog;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.btnSupportLink);
            this.Controls.Add(this.lblAttentionHeader);
            this.Controls.Add(this.lblMarketingMessage);
            this.Name = "MarketingInfoView";
            this.Size = new System.Drawing.Size(250, 300);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblMarketingMessage;
        private System.Windows.Forms.Label lblAttentionHeader;
        private Garvatec.Windows.UI.GreenButton btnSupportLink;
    }
}
