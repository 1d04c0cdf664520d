namespace Garvatec.Monitor.Windows.UI.Backstage
{
    partial class Options
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.repositorySubscription = new Garvatec.Core.Windows.UI.UIRepositorySubscription();
            this.repositorySubscriptionSyncMode = new Garvatec.Core.Windows.UI.RepositorySubscriptionSyncMode();
            this.mainLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.btnServerWizard = new Garvatec.Windows.UI.UICommandLink();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.serverControlGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.repositorySubscriptionSyncModeLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.mainLayoutControl)).BeginInit();
            this.mainLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.serverControlGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositorySubscriptionSyncModeLayoutItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            this.SuspendLayout();
            // 
            // repositorySubscription
            // 
            this.repositorySubscription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.repositorySubscription.Location = new System.Drawing.Point(24, 43);
            this.repositorySubscription.Name = "repositorySubscription";
            this.repositorySubscription.Size = new System.Drawing.Size(328, 69);
            this.repositorySubscription.Subscription = null;
            this.repositorySubscription.TabIndex = 0;
            // 
            // repositorySubscriptionSyncMode
            // 
            this.repositorySubscriptionSyncMode.Location = new System.Drawing.Point(24, 116);
            this.repositorySubscriptionSyncMode.Mode = Garvatec.Server.Client.SessionSynchronizationMode.Upload;
            this.repositorySubscriptionSyncMode.Name = "repositorySubscriptionSyncMode";
            this.repositorySubscriptionSyncMode.Size = new System.Drawing.Size(488, 221);
            this.repositorySubscriptionSyncMode.TabIndex = 1;
            this.repositorySubscriptionSyncMode.ModeChanged += new System.EventHandler(this.repositorySubscriptionSyncMode_ModeChanged);
            // 
            // mainLayoutControl
            // 
            this.mainLayoutControl.Controls.Add(this.btnServerWizard);
            this.mainLayoutControl.Controls.Add(this.repositorySubscriptionSyncMode);
            this.mainLayoutControl.Controls.Add(this.repositorySubscription);
            this.mainLayoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainLayoutControl.Location = new System.Drawing.Point(0, 0);
            this.mainLayoutControl.Name = "mainLayoutControl";
            this.mainLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(632, 281, 250, 350);
            this.mainLayoutControl.Root = this.layoutControlGroup1;
            this.mainLayoutControl.Size = new System.Drawing.Size(546, 510);
            this.mainLayoutControl.TabIndex = 2;
            this.mainLayoutControl.Text = "layoutControl1";
            // 
            // btnServerWizard
            // 
            this.btnServerWizard.BackColor = System.Drawing.Color.Transparent;
            this.btnServerWizard.Label = "Change Connection";
            this.btnServerWizard.Location = new System.Drawing.Point(356, 43);
            this.btnServerWizard.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnServerWizard.Name = "btnServerWizard";
            this.btnServerWizard.ShowHighlight = false;
            this.btnServerWizard.Size = new System.Drawing.Size(156, 69);
            this.btnServerWizard.TabIndex = 5;
            this.btnServerWizard.Click += new System.EventHandler(this.btnChangeConnection_Click);
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "layoutControlGroup1";
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.serverControlGroup,
            this.emptySpaceItem1,
            this.emptySpaceItem2});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Size = new System.Drawing.Size(546, 510);
            this.layoutControlGroup1.Text = "layoutControlGroup1";
            this.layoutControlGroup1.TextVisible = false;
            // 
            // serverControlGroup
            // 
            this.serverControlGroup.AppearanceGroup.BackColor = System.Drawing.Color.Transparent;
            this.serverControlGroup.AppearanceGroup.Options.UseBackColor = true;
            this.serverControlGroup.CustomizationFormText = "Hub Server Connection";
            this.serverControlGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.repositorySubscriptionSyncModeLayoutItem,
            this.layoutControlItem1,
            this.layoutControlItem4});
            this.serverControlGroup.Location = new System.Drawing.Point(0, 0);
            this.serverControlGroup.Name = "serverControlGroup";
            this.serverControlGroup.Size = new System.Drawing.Size(516, 341);
            this.serverControlGroup.Text = "Server Connection";
            // 
            // repositorySubscriptionSyncModeLayoutItem
            // 
            this.repositorySubscriptionSyncModeLayoutItem.Control = this.repositorySubscriptionSyncMode;
            this.repositorySubscriptionSyncModeLayoutItem.CustomizationFormText = "layoutControlItem2";
            this.repositorySubscriptionSyncModeLayoutItem.Location = new System.Drawing.Point(0, 73);
            this.repositorySubscriptionSyncModeLayoutItem.MaxSize = new System.Drawing.Size(600, 225);
            this.repositorySubscriptionSyncModeLayoutItem.MinSize = new System.Drawing.Size(301, 225);
            this.repositorySubscriptionSyncModeLayoutItem.Name = "repositorySubscriptionSyncModeLayoutItem";
            this.repositorySubscriptionSyncModeLayoutItem.Size = new System.Drawing.Size(492, 225);
            this.repositorySubscriptionSyncModeLayoutItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.repositorySubscriptionSyncModeLayoutItem.Text = "repositorySubscriptionSyncModeLayoutItem";
            this.repositorySubscriptionSyncModeLayoutItem.TextSize = new System.Drawing.Size(0, 0);
            this.repositorySubscriptionSyncModeLayoutItem.TextToControlDistance = 0;
            this.repositorySubscriptionSyncModeLayoutItem.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.repositorySubscription;
            this.layoutControlItem1.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.MaxSize = new System.Drawing.Size(447, 73);
            this.layoutControlItem1.MinSize = new System.Drawing.Size(150, 73);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(332, 73);
            this.layoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem1.Text = "layoutControlItem1";
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.btnServerWizard;
            this.layoutControlItem4.CustomizationFormText = "layoutControlItem4";
            this.layoutControlItem4.Location = new System.Drawing.Point(332, 0);
            this.layoutControlItem4.MaxSize = new System.Drawing.Size(160, 0);
            this.layoutControlItem4.MinSize = new System.Drawing.Size(160, 24);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(160, 73);
            this.layoutControlItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem4.Text = "layoutControlItem4";
            this.layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem4.TextToControlDistance = 0;
            this.layoutControlItem4.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.CustomizationFormText = "emptySpaceItem1";
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 341);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(516, 149);
            this.emptySpaceItem1.Text = "emptySpaceItem1";
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.CustomizationFormText = "emptySpaceItem2";
            this.emptySpaceItem2.Location = new System.Drawing.Point(516, 0);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(10, 490);
            this.emptySpaceItem2.Text = "emptySpaceItem2";
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // Options
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayoutControl);
            this.Name = "Options";
            this.Size = new System.Drawing.Size(546, 510);
            ((System.ComponentModel.ISupportInitialize)(this.mainLayoutControl)).EndInit();
            this.mainLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.serverControlGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositorySubscriptionSyncModeLayoutItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Garvatec.Core.Windows.UI.UIRepositorySubscription repositorySubscription;
        private Garvatec.Core.Windows.UI.RepositorySubscriptionSyncMode repositorySubscriptionSyncMode;
        private DevExpress.XtraLayout.LayoutControl mainLayoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlGroup serverControlGroup;
        private DevExpress.XtraLayout.LayoutControlItem repositorySubscriptionSyncModeLayoutItem;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private Garvatec.Windows.UI.UICommandLink btnServerWizard;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
    }
}
