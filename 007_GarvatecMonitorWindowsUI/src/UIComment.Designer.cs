namespace Garvatec.Monitor.Windows.UI
{
    partial class UIComment
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Garvatec.Monitor.Windows.UI.UIComment));
            this.summaryFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.lblDateTimeAndUser = new System.Windows.Forms.Label();
            this.lblCaption = new System.Windows.Forms.Label();
            this.rtbDescription = new System.Windows.Forms.RichTextBox();
            this.mainLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.summaryFlowPanel.SuspendLayout();
            this.mainLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // summaryFlowPanel
            // 
            this.summaryFlowPanel.AutoSize = true;
            this.summaryFlowPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.summaryFlowPanel.BackColor = System.Drawing.SystemColors.Control;
            this.summaryFlowPanel.Controls.Add(this.lblDateTimeAndUser);
            this.summaryFlowPanel.Controls.Add(this.lblCaption);
            this.summaryFlowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.summaryFlowPanel.Location = new System.Drawing.Point(0, 0);
            this.summaryFlowPanel.Margin = new System.Windows.Forms.Padding(0);
            this.summaryFlowPanel.MinimumSize = new System.Drawing.Size(100, 20);
            this.summaryFlowPanel.Name = "summaryFlowPanel";
            this.summaryFlowPanel.Size = new System.Drawing.Size(378, 20);
            this.summaryFlowPanel.TabIndex = 2;
            // 
            // lblDateTimeAndUser
            // 
            this.lblDateTimeAndUser.AutoSize = true;
            this.lblDateTimeAndUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDateTimeAndUser.Location = new System.Drawing.Point(0, 0);
            this.lblDateTimeAndUser.Margin = new System.Windows.Forms.Padding(0);
            this.lblDateTimeAndUser.Name = "lblDateTimeAndUser";
            this.lblDateTimeAndUser.Size = new System.Drawing.Size(167, 13);
            this.lblDateTimeAndUser.TabIndex = 0;
            this.lblDateTimeAndUser.Text = "<Date & Time> <User Name>:";
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.Location = new System.Drawing.Point(170, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(55, 13);
            this.lblCaption.TabIndex = 1;
            this.lblCaption.Text = "<Caption>";
            // 
            // rtbDescription
            // 
            this.rtbDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbDescription.Location = new System.Drawing.Point(3, 23);
            this.rtbDescription.Name = "rtbDescription";
            this.rtbDescription.ReadOnly = true;
            this.rtbDescription.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.rtbDescription.Size = new System.Drawing.Size(372, 141);
            this.rtbDescription.TabIndex = 3;
            this.rtbDescription.Text = resources.GetString("rtbDescription.Text");
            this.rtbDescription.ContentsResized += new System.Windows.Forms.ContentsResizedEventHandler(this.rtbDescription_ContentsResized);
            // 
            // mainLayoutPanel
            // 
            this.mainLayoutPanel.AutoSize = true;
            this.mainLayoutPanel.ColumnCount = 1;
            this.mainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainLayoutPanel.Controls.Add(this.rtbDescription, 0, 1);
            this.mainLayoutPanel.Controls.Add(this.summaryFlowPanel, 0, 0);
            this.mainLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mainLayoutPanel.Name = "mainLayoutPanel";
            this.mainLayoutPanel.RowCount = 2;
            this.mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainLayoutPanel.Size = new System.Drawing.Size(378, 167);
            this.mainLayoutPanel.TabIndex = 4;
            // 
            // UIComment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.mainLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(200, 20);
            this.Name = "UIComment";
            this.Size = new System.Drawing.Size(378, 167);
            this.summaryFlowPanel.ResumeLayout(false);
            this.summaryFlowPanel.PerformLayout();
            this.mainLayoutPanel.ResumeLayout(false);
            this.mainLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel summaryFlowPanel;
        private System.Windows.Forms.Label lblDateTimeAndUser;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.RichTextBox rtbDescription;
        private System.Windows.Forms.TableLayoutPanel mainLayoutPanel;
    }
}
