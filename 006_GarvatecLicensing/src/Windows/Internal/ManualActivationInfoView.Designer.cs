namespace Garvatec.Licensing.Windows.Internal
{
    partial class ManualActivationInfoView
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
            this.SuspendLayout();
            // 
            // lblStatusMessage
            // 
            this.lblStatusMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.lblStatusMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblStatusMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.lblStatusMessage.Location = new System.Drawing.Point(16, 63);
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.lblStatusMessage.Size = new System.Drawing.Size(225, 125);
            this.lblStatusMessage.TabIndex = 0;
            this.lblStatusMessage.Text = "<Status Text>";
            this.lblStatusMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ManualActivationInfoView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Garvatec.Licensing.Windows.Internal.Graphics.licensing_manual_dialog;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.lblStatusMessage);
            this.Name = "ManualActivationInfoView";
            this.Size = new System.Drawing.Size(250, 300);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblStatusMessage;
    }
}
