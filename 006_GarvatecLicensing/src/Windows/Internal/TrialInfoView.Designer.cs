namespace Garvatec.Licensing.Windows.Internal
{
    partial class TrialInfoView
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
            this.lblRegisterNow = new System.Windows.Forms.Label();
            this.btnRegisterNow = new Garvatec.Windows.UI.GreenButton();
            this.btnSupportLink = new Garvatec.Windows.UI.GreenButton();
            this.SuspendLayout();
            // 
            // lblStatusMessage
            // 
            this.lblStatusMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatusMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblStatusMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatusMessage.Location = new System.Drawing.Point(15, 90);
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.lblStatusMessage.Size = new System.Drawing.Size(221, 106);
            this.lblStatusMessage.TabIndex = 1;
            this.lblStatusMessage.Text = "<Status Text>";
            this.lblStatusMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblRegisterNow
            // 
            this.lblRegisterNow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRegisterNow.BackColor = System.Drawing.Color.Transparent;
            this.lblRegisterNow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRegisterNow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(103)))), ((int)(((byte)(18)))));
            this.lblRegisterNow.Location = new System.Drawing.Point(14, 196);
            this.lblRegisterNow.Name = "lblRegisterNow";
            this.lblRegisterNow.Size = new System.Drawing.Size(222, 40);
            this.lblRegisterNow.TabIndex = 2;
            this.lblRegisterNow.Text = "Register now for priority customer support.";
            this.lblRegisterNow.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnRegisterNow
            // 
            this.btnRegisterNow.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRegisterNow.Location = new System.Drawing.Point(46, 43);
            this.btnRegisterNow.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.btnRegisterNow.Name = "btnRegisterNow";
            this.btnRegisterNow.Size = new System.Drawing.Size(152, 38);
            this.btnRegisterNow.TabIndex = 4;
            this.btnRegisterNow.Text = "Register Now";
            this.btnRegisterNow.Click += new System.EventHandler(this.btnRegisterNow_Click);
            // 
            // btnSupportLink
            // 
            this.btnSupportLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSupportLink.Location = new System.Drawing.Point(46, 43);
            this.btnSupportLink.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.btnSupportLink.Name = "btnSupportLink";
            this.btnSupportLink.Size = new System.Drawing.Size(152, 38);
            this.btnSupportLink.TabIndex = 5;
            this.btnSupportLink.Text = "Online Support";
            this.btnSupportLink.Click += new System.EventHandler(this.btnSupportLink_Click);
            // 
            // TrialInfoView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Garvatec.Licensing.Graphics.licensing_evaluation_dialog;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.btnRegisterNow);
            this.Controls.Add(this.btnSupportLink);
            this.Controls.Add(this.lblRegisterNow);
            this.Controls.Add(this.lblStatusMessage);
            this.Name = "TrialInfoView";
            this.Size = new System.Drawing.Size(250, 300);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblStatusMessage;
        private System.Windows.Forms.Label lblRegisterNow;
        private Garvatec.Windows.UI.GreenButton btnRegisterNow;
        private Garvatec.Windows.UI.GreenButton btnSupportLink;
    }
}
