namespace Garvatec.Core.Windows.UI.Internal
{
    partial class UIRepositorySubscriptionOperationPage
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
            this.optChangeConnection = new DevExpress.XtraEditors.CheckEdit();
            this.optDisconnect = new DevExpress.XtraEditors.CheckEdit();
            this.optPreserveConnection = new DevExpress.XtraEditors.CheckEdit();
            this.currentConnectionInfo = new UIRepositorySubscription();
            ((System.ComponentModel.ISupportInitialize)(this.optChangeConnection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optDisconnect.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optPreserveConnection.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // optChangeConnection
            // 
            this.optChangeConnection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.optChangeConnection.Location = new System.Drawing.Point(30, 125);
            this.optChangeConnection.Name = "optChangeConnection";
            this.optChangeConnection.Properties.Caption = "Change or replace this connection";
            this.optChangeConnection.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.optChangeConnection.Properties.RadioGroupIndex = 1;
            this.optChangeConnection.Size = new System.Drawing.Size(318, 19);
            this.optChangeConnection.TabIndex = 2;
            this.optChangeConnection.TabStop = false;
            this.optChangeConnection.CheckedChanged += new System.EventHandler(this.optChangeConnection_CheckedChanged);
            // 
            // optDisconnect
            // 
            this.optDisconnect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.optDisconnect.Location = new System.Drawing.Point(30, 165);
            this.optDisconnect.Name = "optDisconnect";
            this.optDisconnect.Properties.Caption = "Remove this connection (Existing data will be preserved)";
            this.optDisconnect.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.optDisconnect.Properties.RadioGroupIndex = 1;
            this.optDisconnect.Size = new System.Drawing.Size(318, 19);
            this.optDisconnect.TabIndex = 3;
            this.optDisconnect.TabStop = false;
            this.optDisconnect.CheckedChanged += new System.EventHandler(this.optDisconnect_CheckedChanged);
            // 
            // optPreserveConnection
            // 
            this.optPreserveConnection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.optPreserveConnection.Location = new System.Drawing.Point(30, 82);
            this.optPreserveConnection.Name = "optPreserveConnection";
            this.optPreserveConnection.Properties.Caption = "Keep this connection just as it is";
            this.optPreserveConnection.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.optPreserveConnection.Properties.RadioGroupIndex = 1;
            this.optPreserveConnection.Size = new System.Drawing.Size(318, 19);
            this.optPreserveConnection.TabIndex = 1;
            this.optPreserveConnection.TabStop = false;
            this.optPreserveConnection.CheckedChanged += new System.EventHandler(this.optPreserveConnection_CheckedChanged);
            // 
            // currentConnectionInfo
            // 
            this.currentConnectionInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.currentConnectionInfo.Location = new System.Drawing.Point(3, 3);
            this.currentConnectionInfo.Name = "currentConnectionInfo";
            this.currentConnectionInfo.Size = new System.Drawing.Size(345, 73);
            this.currentConnectionInfo.Subscription = null;
            this.currentConnectionInfo.TabIndex = 4;
            // 
            // UIRepositorySubscriptionOperationPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.currentConnectionInfo);
            this.Controls.Add(this.optPreserveConnection);
            this.Controls.Add(this.optDisconnect);
            this.Controls.Add(this.optChangeConnection);
            this.Name = "UIRepositorySubscriptionOperationPage";
            this.Size = new System.Drawing.Size(351, 287);
            ((System.ComponentModel.ISupportInitialize)(this.optChangeConnection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optDisconnect.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optPreserveConnection.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.CheckEdit optChangeConnection;
        private DevExpress.XtraEditors.CheckEdit optDisconnect;
        private DevExpress.XtraEditors.CheckEdit optPreserveConnection;
        private UIRepositorySubscription currentConnectionInfo;
    }
}
