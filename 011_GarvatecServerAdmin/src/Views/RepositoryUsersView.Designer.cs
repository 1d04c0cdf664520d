namespace Garvatec.Server.Admin.Views
{
    partial class RepositoryUsersView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RepositoryUsersView));
            this.userManager = new Garvatec.Server.Admin.Controls.UserManager();
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.addUserButton = new DevExpress.XtraBars.BarButtonItem();
            this.removeUserButton = new DevExpress.XtraBars.BarButtonItem();
            this.editUserButton = new DevExpress.XtraBars.BarButtonItem();
            this.refreshButton = new DevExpress.XtraBars.BarButtonItem();
            this.enterUserKeyButton = new DevExpress.XtraBars.BarButtonItem();
            this.buyUserKeyNowButton = new DevExpress.XtraBars.BarButtonItem();
            this.userKeyReactivateButton = new DevExpress.XtraBars.BarButtonItem();
            this.usersRibbonPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            this.SuspendLayout();
            // 
            // userManager
            // 
            this.userManager.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.userManager.BackColor = System.Drawing.Color.Transparent;
            this.userManager.Location = new System.Drawing.Point(3, 3);
            this.userManager.Name = "userManager";
            this.userManager.Size = new System.Drawing.Size(548, 484);
            this.userManager.TabIndex = 1;
            // 
            // ribbonControl
            // 
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem,
            this.addUserButton,
            this.removeUserButton,
            this.editUserButton,
            this.refreshButton,
            this.enterUserKeyButton,
            this.buyUserKeyNowButton,
            this.userKeyReactivateButton});
            this.ribbonControl.Location = new System.Drawing.Point(0, 0);
            this.ribbonControl.MaxItemId = 8;
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.usersRibbonPage});
            this.ribbonControl.Size = new System.Drawing.Size(554, 140);
            // 
            // addUserButton
            // 
            this.addUserButton.Caption = "Add";
            this.addUserButton.Id = 1;
            this.addUserButton.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("addUserButton.LargeGlyph")));
            this.addUserButton.Name = "addUserButton";
            this.addUserButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.addUserButton_ItemClick);
            // 
            // removeUserButton
            // 
            this.removeUserButton.Caption = "Remove";
            this.removeUserButton.Enabled = false;
            this.removeUserButton.Glyph = ((System.Drawing.Image)(resources.GetObject("removeUserButton.Glyph")));
            this.removeUserButton.Id = 2;
            this.removeUserButton.Name = "removeUserButton";
            this.removeUserButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.removeUserButton_ItemClick);
            // 
            // editUserButton
            // 
            this.editUserButton.Caption = "Edit";
            this.editUserButton.Glyph = ((System.Drawing.Image)(resources.GetObject("editUserButton.Glyph")));
            this.editUserButton.Id = 3;
            this.editUserButton.Name = "editUserButton";
            this.editUserButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.editUserButton_ItemClick);
            // 
            // refreshButton
            // 
            this.refreshButton.Caption = "Refresh";
            this.refreshButton.Id = 4;
            this.refreshButton.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("refreshButton.LargeGlyph")));
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.refreshButton_ItemClick);
            // 
            // enterUserKeyButton
            // 
            this.enterUserKeyButton.Caption = "Enter Key";
            this.enterUserKeyButton.Description = "Add or change the User License Key";
            this.enterUserKeyButton.Id = 5;
            this.enterUserKeyButton.LargeGlyph = global::Garvatec.Server.Admin.Properties.Resources.keys_32x32;
            this.enterUserKeyButton.Name = "enterUserKeyButton";
            this.enterUserKeyButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.enterUserKeyButton_ItemClick);
            // 
            // buyUserKeyNowButton
            // 
            this.buyUserKeyNowButton.Caption = "Buy Now";
            this.buyUserKeyNowButton.Description = "Add more users to your license key";
            this.buyUserKeyNowButton.Id = 6;
            this.buyUserKeyNowButton.LargeGlyph = global::Garvatec.Server.Admin.Properties.Resources.Buy;
            this.buyUserKeyNowButton.Name = "buyUserKeyNowButton";
            this.buyUserKeyNowButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buyUserKeyNowButton_ItemClick);
            // 
            // userKeyReactivateButton
            // 
            this.userKeyReactivateButton.Caption = "Update Activation";
            this.userKeyReactivateButton.Description = "Contact Loupe to update the key to reflect any recent purchases";
            this.userKeyReactivateButton.Id = 7;
            this.userKeyReactivateButton.LargeGlyph = global::Garvatec.Server.Admin.Properties.Resources.Download;
            this.userKeyReactivateButton.Name = "userKeyReactivateButton";
            this.userKeyReactivateButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.userKeyReactivateButton_ItemClick);
            // 
            // usersRibbonPage
            // 
            this.usersRibbonPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1,
            this.ribbonPageGroup2});
            this.usersRibbonPage.Name = "usersRibbonPage";
            this.usersRibbonPage.Text = "Users";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.addUserButton);
            this.ribbonPageGroup1.ItemLinks.Add(this.removeUserButton, true);
            this.ribbonPageGroup1.ItemLinks.Add(this.editUserButton);
            this.ribbonPageGroup1.ItemLinks.Add(this.refreshButton, true);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "Manage Users";
            // 
            // ribbonPageGroup2
            // 
            this.ribbonPageGroup2.ItemLinks.Add(this.buyUserKeyNowButton);
            this.ribbonPageGroup2.ItemLinks.Add(this.enterUserKeyButton);
            this.ribbonPageGroup2.ItemLinks.Add(this.userKeyReactivateButton);
            this.ribbonPageGroup2.Name = "ribbonPageGroup2";
            this.ribbonPageGroup2.Text = "User Licenses";
            // 
            // RepositoryUsersView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ribbonControl);
            this.Controls.Add(this.userManager);
            this.Name = "RepositoryUsersView";
            this.Size = new System.Drawing.Size(554, 490);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Garvatec.Server.Admin.Controls.UserManager userManager;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        private DevExpress.XtraBars.BarButtonItem addUserButton;
        private DevExpress.XtraBars.BarButtonItem removeUserButton;
        private DevExpress.XtraBars.BarButtonItem editUserButton;
        private DevExpress.XtraBars.BarButtonItem refreshButton;
        private DevExpress.XtraBars.Ribbon.RibbonPage usersRibbonPage;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.BarButtonItem enterUserKeyButton;
        private DevExpress.XtraBars.BarButtonItem buyUserKeyNowButton;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
        private DevExpress.XtraBars.BarButtonItem userKeyReactivateButton;
    }
}
