namespace Garvatec.Monitor.Windows.UI.Internal
{
    partial class RepositoryPropertiesDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RepositoryPropertiesDialog));
            this.generalPropertyPage = new Janus.Windows.UI.Tab.UITabPage();
            this.lblSessions = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblSize = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblLocation = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtCaption = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.sessionDataServicePropertyPage = new Janus.Windows.UI.Tab.UITabPage();
            this.sessionDataServiceFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.sessionDataServiceInfoPanel = new System.Windows.Forms.Panel();
            this.btnFindOutMoreGarvatecSDS = new Garvatec.Windows.UI.UICommandLink();
            this.label7 = new System.Windows.Forms.Label();
            this.currentSubscription = new Garvatec.Core.Windows.UI.UIRepositorySubscription();
            this.configurePanel = new System.Windows.Forms.Panel();
            this.btnConfigure = new Garvatec.Windows.UI.UICommandLink();
            this.toolsPropertyPage = new Janus.Windows.UI.Tab.UITabPage();
            this.toolsFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label8 = new System.Windows.Forms.Label();
            this.btnPerformRepair = new Garvatec.Windows.UI.UICommandLink();
            ((System.ComponentModel.ISupportInitialize)(this.propertySheet)).BeginInit();
            this.propertySheet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dialogBackgroundPanel)).BeginInit();
            this.dialogBackgroundPanel.SuspendLayout();
            this.generalPropertyPage.SuspendLayout();
            this.sessionDataServicePropertyPage.SuspendLayout();
            this.sessionDataServiceFlowPanel.SuspendLayout();
            this.sessionDataServiceInfoPanel.SuspendLayout();
            this.configurePanel.SuspendLayout();
            this.toolsPropertyPage.SuspendLayout();
            this.toolsFlowPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnApply
            // 
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // propertySheet
            // 
            this.propertySheet.BackColor = System.Drawing.Color.Transparent;
            this.propertySheet.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.generalPropertyPage,
            this.toolsPropertyPage,
            this.sessionDataServicePropertyPage});
            this.propertySheet.TabStripFormatStyle.BackColor = System.Drawing.Color.Transparent;
            // 
            // dialogBackgroundPanel
            // 
            this.dialogBackgroundPanel.FormatStyle.BackColor = System.Drawing.Color.White;
            this.dialogBackgroundPanel.FormatStyle.BackColorGradient = System.Drawing.Color.LightSteelBlue;
            this.dialogBackgroundPanel.FormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.ForwardDiagonal;
            this.dialogBackgroundPanel.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
            // 
            // generalPropertyPage
            // 
            this.generalPropertyPage.Controls.Add(this.lblSessions);
            this.generalPropertyPage.Controls.Add(this.label6);
            this.generalPropertyPage.Controls.Add(this.lblSize);
            this.generalPropertyPage.Controls.Add(this.label5);
            this.generalPropertyPage.Controls.Add(this.lblLocation);
            this.generalPropertyPage.Controls.Add(this.txtDescription);
            this.generalPropertyPage.Controls.Add(this.label4);
            this.generalPropertyPage.Controls.Add(this.lblType);
            this.generalPropertyPage.Controls.Add(this.label3);
            this.generalPropertyPage.Controls.Add(this.label2);
            this.generalPropertyPage.Controls.Add(this.txtCaption);
            this.generalPropertyPage.Controls.Add(this.label1);
            this.generalPropertyPage.Location = new System.Drawing.Point(1, 21);
            this.generalPropertyPage.Name = "generalPropertyPage";
            this.generalPropertyPage.PanelFormatStyle.BackColor = System.Drawing.Color.White;
            this.generalPropertyPage.Size = new System.Drawing.Size(313, 371);
            this.generalPropertyPage.TabStop = true;
            this.generalPropertyPage.Text = "General";
            // 
            // lblSessions
            // 
            this.lblSessions.AutoSize = true;
            this.lblSessions.BackColor = System.Drawing.Color.Transparent;
            this.lblSessions.Location = new System.Drawing.Point(60, 254);
            this.lblSessions.Name = "lblSessions";
            this.lblSessions.Size = new System.Drawing.Size(67, 13);
            this.lblSessions.TabIndex = 11;
            this.lblSessions.Text = "<Sessions>";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Location = new System.Drawing.Point(8, 254);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(54, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Sessions:";
            // 
            // lblSize
            // 
            this.lblSize.AutoSize = true;
            this.lblSize.BackColor = System.Drawing.Color.Transparent;
            this.lblSize.Location = new System.Drawing.Point(60, 230);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(72, 13);
            this.lblSize.TabIndex = 9;
            this.lblSize.Text = "<Size In KB>";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(8, 230);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(30, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Size:";
            // 
            // lblLocation
            // 
            this.lblLocation.AutoEllipsis = true;
            this.lblLocation.BackColor = System.Drawing.Color.Transparent;
            this.lblLocation.Location = new System.Drawing.Point(60, 73);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(240, 32);
            this.lblLocation.TabIndex = 7;
            this.lblLocation.Text = "<Location>";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(11, 131);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(289, 85);
            this.txtDescription.TabIndex = 6;
            this.txtDescription.Validated += new System.EventHandler(this.txtDescription_Validated);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(8, 115);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(69, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Description:";
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.BackColor = System.Drawing.Color.Transparent;
            this.lblType.Location = new System.Drawing.Point(60, 47);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(46, 13);
            this.lblType.TabIndex = 4;
            this.lblType.Text = "<Type>";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(8, 73);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(54, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Location:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(8, 47);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Type:";
            // 
            // txtCaption
            // 
            this.txtCaption.Location = new System.Drawing.Point(63, 14);
            this.txtCaption.Name = "txtCaption";
            this.txtCaption.Size = new System.Drawing.Size(237, 22);
            this.txtCaption.TabIndex = 1;
            this.txtCaption.Text = "<Caption>";
            this.txtCaption.Validated += new System.EventHandler(this.txtCaption_Validated);
            this.txtCaption.Validating += new System.ComponentModel.CancelEventHandler(this.txtCaption_Validating);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(8, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            // 
            // sessionDataServicePropertyPage
            // 
            this.sessionDataServicePropertyPage.Controls.Add(this.sessionDataServiceFlowPanel);
            this.sessionDataServicePropertyPage.Location = new System.Drawing.Point(1, 21);
            this.sessionDataServicePropertyPage.Name = "sessionDataServicePropertyPage";
            this.sessionDataServicePropertyPage.PanelFormatStyle.BackColor = System.Drawing.Color.White;
            this.sessionDataServicePropertyPage.Size = new System.Drawing.Size(313, 371);
            this.sessionDataServicePropertyPage.TabStop = true;
            this.sessionDataServicePropertyPage.Text = "Hub Connection";
            this.sessionDataServicePropertyPage.ToolTipText = "Monitor and configure the synchronization between this repository and a Loupe Serv" +
                "er";
            // 
            // sessionDataServiceFlowPanel
            // 
            this.sessionDataServiceFlowPanel.BackColor = System.Drawing.Color.Transparent;
            this.sessionDataServiceFlowPanel.Controls.Add(this.sessionDataServiceInfoPanel);
            this.sessionDataServiceFlowPanel.Controls.Add(this.currentSubscription);
            this.sessionDataServiceFlowPanel.Controls.Add(this.configurePanel);
            this.sessionDataServiceFlowPanel.Location = new System.Drawing.Point(5, 15);
            this.sessionDataServiceFlowPanel.Name = "sessionDataServiceFlowPanel";
            this.sessionDataServiceFlowPanel.Size = new System.Drawing.Size(310, 350);
            this.sessionDataServiceFlowPanel.TabIndex = 3;
            // 
            // sessionDataServiceInfoPanel
            // 
            this.sessionDataServiceInfoPanel.Controls.Add(this.btnFindOutMoreGarvatecSDS);
            this.sessionDataServiceInfoPanel.Controls.Add(this.label7);
            this.sessionDataServiceInfoPanel.Location = new System.Drawing.Point(0, 0);
            this.sessionDataServiceInfoPanel.Margin = new System.Windows.Forms.Padding(0);
            this.sessionDataServiceInfoPanel.Name = "sessionDataServiceInfoPanel";
            this.sessionDataServiceInfoPanel.Size = new System.Drawing.Size(303, 233);
            this.sessionDataServiceInfoPanel.TabIndex = 4;
            // 
            // btnFindOutMoreGarvatecSDS
            // 
            this.btnFindOutMoreGarvatecSDS.BackColor = System.Drawing.Color.Transparent;
            this.btnFindOutMoreGarvatecSDS.Label = "Find out more about the Loupe Service online at www.vendor.example";
            this.btnFindOutMoreGarvatecSDS.Location = new System.Drawing.Point(8, 176);
            this.btnFindOutMoreGarvatecSDS.Name = "btnFindOutMoreGarvatecSDS";
            this.btnFindOutMoreGarvatecSDS.Size = new System.Drawing.Size(289, 50);
            this.btnFindOutMoreGarvatecSDS.TabIndex = 2;
            this.btnFindOutMoreGarvatecSDS.Click += new System.EventHandler(this.btnFindOutMoreGarvatecSDS_Click);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(1, 6);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(300, 170);
            this.label7.TabIndex = 1;
            this.label7.Text = resources.GetString("label7.Text");
            // 
            // currentSubscription
            // 
            this.currentSubscription.BackColor = System.Drawing.Color.Transparent;
            this.currentSubscription.Location = new System.Drawing.Point(0, 233);
            this.currentSubscription.Margin = new System.Windows.Forms.Padding(0);
            this.currentSubscription.Name = "currentSubscription";
            this.currentSubscription.Size = new System.Drawing.Size(303, 73);
            this.currentSubscription.Subscription = null;
            this.currentSubscription.TabIndex = 0;
            // 
            // configurePanel
            // 
            this.configurePanel.Controls.Add(this.btnConfigure);
            this.configurePanel.Location = new System.Drawing.Point(0, 306);
            this.configurePanel.Margin = new System.Windows.Forms.Padding(0);
            this.configurePanel.Name = "configurePanel";
            this.configurePanel.Size = new System.Drawing.Size(300, 53);
            this.configurePanel.TabIndex = 3;
            // 
            // btnConfigure
            // 
            this.btnConfigure.BackColor = System.Drawing.Color.Transparent;
            this.btnConfigure.Label = "Change your Hub Conection";
            this.btnConfigure.Location = new System.Drawing.Point(9, 0);
            this.btnConfigure.Name = "btnConfigure";
            this.btnConfigure.Size = new System.Drawing.Size(288, 50);
            this.btnConfigure.TabIndex = 0;
            this.btnConfigure.Click += new System.EventHandler(this.btnConfigure_Click);
            // 
            // toolsPropertyPage
            // 
            this.toolsPropertyPage.Controls.Add(this.toolsFlowPanel);
            this.toolsPropertyPage.Location = new System.Drawing.Point(1, 21);
            this.toolsPropertyPage.Name = "toolsPropertyPage";
            this.toolsPropertyPage.PanelFormatStyle.BackColor = System.Drawing.Color.White;
            this.toolsPropertyPage.Size = new System.Drawing.Size(313, 371);
            this.toolsPropertyPage.TabStop = true;
            this.toolsPropertyPage.Text = "Tools";
            this.toolsPropertyPage.ToolTipText = "Options for maintaining your repository";
            // 
            // toolsFlowPanel
            // 
            this.toolsFlowPanel.BackColor = System.Drawing.Color.Transparent;
            this.toolsFlowPanel.Controls.Add(this.label8);
            this.toolsFlowPanel.Controls.Add(this.btnPerformRepair);
            this.toolsFlowPanel.Location = new System.Drawing.Point(5, 15);
            this.toolsFlowPanel.Name = "toolsFlowPanel";
            this.toolsFlowPanel.Size = new System.Drawing.Size(304, 346);
            this.toolsFlowPanel.TabIndex = 0;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(290, 26);
            this.label8.TabIndex = 0;
            this.label8.Text = "The repository is automatically maintained but you can manually rebuild the datab" +
                "ase.";
            // 
            // btnPerformRepair
            // 
            this.btnPerformRepair.BackColor = System.Drawing.Color.Transparent;
            this.btnPerformRepair.Label = "Compact and Repair Repository Index";
            this.btnPerformRepair.Location = new System.Drawing.Point(3, 29);
            this.btnPerformRepair.Name = "btnPerformRepair";
            this.btnPerformRepair.Size = new System.Drawing.Size(290, 52);
            this.btnPerformRepair.TabIndex = 1;
            this.btnPerformRepair.Click += new System.EventHandler(this.btnPerformRepair_Click);
            // 
            // RepositoryPropertiesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(341, 450);
            this.Name = "RepositoryPropertiesDialog";
            this.Text = "Repository Properties";
            ((System.ComponentModel.ISupportInitialize)(this.propertySheet)).EndInit();
            this.propertySheet.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dialogBackgroundPanel)).EndInit();
            this.dialogBackgroundPanel.ResumeLayout(false);
            this.generalPropertyPage.ResumeLayout(false);
            this.generalPropertyPage.PerformLayout();
            this.sessionDataServicePropertyPage.ResumeLayout(false);
            this.sessionDataServiceFlowPanel.ResumeLayout(false);
            this.sessionDataServiceInfoPanel.ResumeLayout(false);
            this.configurePanel.ResumeLayout(false);
            this.toolsPropertyPage.ResumeLayout(false);
            this.toolsFlowPanel.ResumeLayout(false);
            this.toolsFlowPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private Janus.Windows.UI.Tab.UITabPage generalPropertyPage;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtCaption;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.Label lblSize;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblSessions;
        private System.Windows.Forms.Label label6;
        private Janus.Windows.UI.Tab.UITabPage sessionDataServicePropertyPage;
        private Garvatec.Core.Windows.UI.UIRepositorySubscription currentSubscription;
        private System.Windows.Forms.FlowLayoutPanel sessionDataServiceFlowPanel;
        private System.Windows.Forms.Panel configurePanel;
        private System.Windows.Forms.Panel sessionDataServiceInfoPanel;
        private Garvatec.Windows.UI.UICommandLink btnFindOutMoreGarvatecSDS;
        private System.Windows.Forms.Label label7;
        private Garvatec.Windows.UI.UICommandLink btnConfigure;
        private Janus.Windows.UI.Tab.UITabPage toolsPropertyPage;
        private System.Windows.Forms.FlowLayoutPanel toolsFlowPanel;
        private System.Windows.Forms.Label label8;
        private Garvatec.Windows.UI.UICommandLink btnPerformRepair;
    }
}
