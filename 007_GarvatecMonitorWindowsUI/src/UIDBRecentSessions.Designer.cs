namespace Garvatec.Monitor.Windows.UI
{
    partial class UIDBRecentSessions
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIDBRecentSessions));
            this.smallIconImages = new System.Windows.Forms.ImageList(this.components);
            this.sessionsList = new DevExpress.XtraEditors.ListBoxControl();
            ((System.ComponentModel.ISupportInitialize)(this.sessionsList)).BeginInit();
            this.SuspendLayout();
            // 
            // smallIconImages
            // 
            this.smallIconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIconImages.ImageStream")));
            this.smallIconImages.TransparentColor = System.Drawing.Color.Magenta;
            this.smallIconImages.Images.SetKeyName(0, "crash");
            this.smallIconImages.Images.SetKeyName(1, "dead");
            this.smallIconImages.Images.SetKeyName(2, "critical");
            this.smallIconImages.Images.SetKeyName(3, "error");
            this.smallIconImages.Images.SetKeyName(4, "warning");
            this.smallIconImages.Images.SetKeyName(5, "information");
            // 
            // sessionsList
            // 
            this.sessionsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sessionsList.HotTrackItems = true;
            this.sessionsList.Location = new System.Drawing.Point(0, 0);
            this.sessionsList.Name = "sessionsList";
            this.sessionsList.Size = new System.Drawing.Size(576, 149);
            this.sessionsList.TabIndex = 0;
            this.sessionsList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.sessionsList_MouseDoubleClick);
            // 
            // UIDBRecentSessions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sessionsList);
            this.Name = "UIDBRecentSessions";
            this.Size = new System.Drawing.Size(576, 149);
            ((System.ComponentModel.ISupportInitialize)(this.sessionsList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ImageList smallIconImages;
        private DevExpress.XtraEditors.ListBoxControl sessionsList;
    }
}
