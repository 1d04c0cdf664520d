namespace Garvatec.Server.Admin.Controls
{
    partial class UserManager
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserManager));
            this.label27 = new System.Windows.Forms.Label();
            this.userGridPanel = new System.Windows.Forms.Panel();
            this.lblUserStatusMessage = new System.Windows.Forms.Label();
            this.usersGrid = new DevExpress.XtraGrid.GridControl();
            this.usersGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.idGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.userNameGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.emailAddressGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.userCaptionGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.typeGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.lastAccessedGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.deletedGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.isLockedOutGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnClientRepositoriesRefresh = new DevExpress.XtraEditors.SimpleButton();
            this.btnAddUser = new DevExpress.XtraEditors.SimpleButton();
            this.userLicenseKeyPanel = new System.Windows.Forms.Panel();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.btnAddUserKey = new DevExpress.XtraEditors.SimpleButton();
            this.UserManagerConvertedLayout = new DevExpress.XtraLayout.LayoutControl();
            this.userLIcenseExceededPanel = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblUserLicensesExceededMessage = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.userStatusPanel = new System.Windows.Forms.Panel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.userGridControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.userLicenseWarningControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.userStatusPanelControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.userLicensesExceededControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.userGridPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.usersGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.usersGridView)).BeginInit();
            this.userLicenseKeyPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserManagerConvertedLayout)).BeginInit();
            this.UserManagerConvertedLayout.SuspendLayout();
            this.userLIcenseExceededPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.userStatusPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userGridControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userLicenseWarningControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userStatusPanelControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userLicensesExceededControlItem)).BeginInit();
            this.SuspendLayout();
            // 
            // label27
            // 
            this.label27.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label27.Location = new System.Drawing.Point(0, 2);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(342, 28);
            this.label27.TabIndex = 30;
            this.label27.Text = "Each person conecting to the server needs an active user account.  You can also create contacts to receive notifications.";
            // 
            // userGridPanel
            // 
            this.userGridPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.userGridPanel.Controls.Add(this.lblUserStatusMessage);
            this.userGridPanel.Controls.Add(this.usersGrid);
            this.userGridPanel.Controls.Add(this.btnClientRepositoriesRefresh);
            this.userGridPanel.Controls.Add(this.btnAddUser);
            this.userGridPanel.Controls.Add(this.label27);
            this.userGridPanel.Location = new System.Drawing.Point(2, 255);
            this.userGridPanel.Name = "userGridPanel";
            this.userGridPanel.Size = new System.Drawing.Size(509, 233);
            this.userGridPanel.TabIndex = 33;
            // 
            // lblUserStatusMessage
            // 
            this.lblUserStatusMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUserStatusMessage.AutoEllipsis = true;
            this.lblUserStatusMessage.Location = new System.Drawing.Point(3, 213);
            this.lblUserStatusMessage.Name = "lblUserStatusMessage";
            this.lblUserStatusMessage.Size = new System.Drawing.Size(503, 17);
            this.lblUserStatusMessage.TabIndex = 38;
            this.lblUserStatusMessage.Text = "<Message>";
            // 
            // usersGrid
            // 
            this.usersGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.usersGrid.Location = new System.Drawing.Point(3, 36);
            this.usersGrid.MainView = this.usersGridView;
            this.usersGrid.Name = "usersGrid";
            this.usersGrid.Size = new System.Drawing.Size(505, 174);
            this.usersGrid.TabIndex = 0;
            this.usersGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.usersGridView});
            this.usersGrid.DoubleClick += new System.EventHandler(this.usersGrid_DoubleClick);
            // 
            // usersGridView
            // 
            this.usersGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.idGridColumn,
            this.userNameGridColumn,
            this.emailAddressGridColumn,
            this.userCaptionGridColumn,
            this.typeGridColumn,
            this.lastAccessedGridColumn,
            this.deletedGridColumn,
            this.isLockedOutGridColumn});
            this.usersGridView.GridControl = this.usersGrid;
            this.usersGridView.Name = "usersGridView";
            this.usersGridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.usersGridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.usersGridView.OptionsBehavior.Editable = false;
            this.usersGridView.OptionsBehavior.ReadOnly = true;
            this.usersGridView.OptionsView.ShowGroupPanel = false;
            this.usersGridView.OptionsView.ShowIndicator = false;
            this.usersGridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.usersGridView_RowStyle);
            // 
            // idGridColumn
            // 
            this.idGridColumn.Caption = "Id";
            this.idGridColumn.FieldName = "Id";
            this.idGridColumn.Name = "idGridColumn";
            // 
            // userNameGridColumn
            // 
            this.userNameGridColumn.Caption = "User Name";
            this.userNameGridColumn.FieldName = "UserName";
            this.userNameGridColumn.Name = "userNameGridColumn";
            // 
            // emailAddressGridColumn
            // 
            this.emailAddressGridColumn.Caption = "Email Address";
            this.emailAddressGridColumn.FieldName = "EmailAddress";
            this.emailAddressGridColumn.Name = "emailAddressGridColumn";
            this.emailAddressGridColumn.Visible = true;
            this.emailAddressGridColumn.VisibleIndex = 0;
            this.emailAddressGridColumn.Width = 105;
            // 
            // userCaptionGridColumn
            // 
            this.userCaptionGridColumn.Caption = "Display Name";
            this.userCaptionGridColumn.FieldName = "UserCaption";
            this.userCaptionGridColumn.Name = "userCaptionGridColumn";
            this.userCaptionGridColumn.Visible = true;
            this.userCaptionGridColumn.VisibleIndex = 1;
            this.userCaptionGridColumn.Width = 105;
            // 
            // typeGridColumn
            // 
            this.typeGridColumn.Caption = "Type";
            this.typeGridColumn.FieldName = "Type.Caption";
            this.typeGridColumn.Name = "typeGridColumn";
            this.typeGridColumn.Visible = true;
            this.typeGridColumn.VisibleIndex = 2;
            // 
            // lastAccessedGridColumn
            // 
            this.lastAccessedGridColumn.Caption = "Last Accessed";
            this.lastAccessedGridColumn.DisplayFormat.FormatString = "g";
            this.lastAccessedGridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.lastAccessedGridColumn.FieldName = "LastAccessed.Date";
            this.lastAccessedGridColumn.Name = "lastAccessedGridColumn";
            this.lastAccessedGridColumn.Visible = true;
            this.lastAccessedGridColumn.VisibleIndex = 3;
            this.lastAccessedGridColumn.Width = 105;
            // 
            // deletedGridColumn
            // 
            this.deletedGridColumn.Caption = "Deleted";
            this.deletedGridColumn.FieldName = "Deleted";
            this.deletedGridColumn.Name = "deletedGridColumn";
            // 
            // isLockedOutGridColumn
            // 
            this.isLockedOutGridColumn.AppearanceHeader.Options.UseTextOptions = true;
            this.isLockedOutGridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.isLockedOutGridColumn.Caption = "Locked Out";
            this.isLockedOutGridColumn.FieldName = "IsLockedOut";
            this.isLockedOutGridColumn.Name = "isLockedOutGridColumn";
            this.isLockedOutGridColumn.Visible = true;
            this.isLockedOutGridColumn.VisibleIndex = 4;
            this.isLockedOutGridColumn.Width = 55;
            // 
            // btnClientRepositoriesRefresh
            // 
            this.btnClientRepositoriesRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClientRepositoriesRefresh.Location = new System.Drawing.Point(431, 7);
            this.btnClientRepositoriesRefresh.Name = "btnClientRepositoriesRefresh";
            this.btnClientRepositoriesRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnClientRepositoriesRefresh.TabIndex = 37;
            this.btnClientRepositoriesRefresh.Text = "Refresh";
            this.btnClientRepositoriesRefresh.Click += new System.EventHandler(this.btnClientRepositoriesRefresh_Click);
            // 
            // btnAddUser
            // 
            this.btnAddUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddUser.Location = new System.Drawing.Point(350, 7);
            this.btnAddUser.Name = "btnAddUser";
            this.btnAddUser.Size = new System.Drawing.Size(75, 23);
            this.btnAddUser.TabIndex = 36;
            this.btnAddUser.Text = "Add User";
            this.btnAddUser.Click += new System.EventHandler(this.btnAddUser_Click);
            // 
            // userLicenseKeyPanel
            // 
            this.userLicenseKeyPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.userLicenseKeyPanel.BackColor = System.Drawing.Color.Transparent;
            this.userLicenseKeyPanel.Controls.Add(this.pictureBox4);
            this.userLicenseKeyPanel.Controls.Add(this.label9);
            this.userLicenseKeyPanel.Controls.Add(this.label10);
            this.userLicenseKeyPanel.Controls.Add(this.btnAddUserKey);
            this.userLicenseKeyPanel.Location = new System.Drawing.Point(2, 2);
            this.userLicenseKeyPanel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.userLicenseKeyPanel.Name = "userLicenseKeyPanel";
            this.userLicenseKeyPanel.Size = new System.Drawing.Size(509, 79);
            this.userLicenseKeyPanel.TabIndex = 39;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = global::Garvatec.Server.Admin.Properties.Resources.Warning;
            this.pictureBox4.Location = new System.Drawing.Point(4, 23);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(48, 52);
            this.pictureBox4.TabIndex = 37;
            this.pictureBox4.TabStop = false;
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label9.AutoEllipsis = true;
            this.label9.Location = new System.Drawing.Point(58, 23);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(367, 52);
            this.label9.TabIndex = 35;
            this.label9.Text = resources.GetString("label9.Text");
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(0, 0);
            this.label10.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(231, 20);
            this.label10.TabIndex = 34;
            this.label10.Text = "No User License Key Found";
            // 
            // btnAddUserKey
            // 
            this.btnAddUserKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddUserKey.Location = new System.Drawing.Point(431, 23);
            this.btnAddUserKey.Name = "btnAddUserKey";
            this.btnAddUserKey.Size = new System.Drawing.Size(75, 23);
            this.btnAddUserKey.TabIndex = 33;
            this.btnAddUserKey.Text = "Add Key";
            // 
            // UserManagerConvertedLayout
            // 
            this.UserManagerConvertedLayout.Controls.Add(this.userLIcenseExceededPanel);
            this.UserManagerConvertedLayout.Controls.Add(this.userStatusPanel);
            this.UserManagerConvertedLayout.Controls.Add(this.userLicenseKeyPanel);
            this.UserManagerConvertedLayout.Controls.Add(this.userGridPanel);
            this.UserManagerConvertedLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UserManagerConvertedLayout.Location = new System.Drawing.Point(0, 0);
            this.UserManagerConvertedLayout.Name = "UserManagerConvertedLayout";
            this.UserManagerConvertedLayout.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(911, 227, 458, 462);
            this.UserManagerConvertedLayout.Root = this.layoutControlGroup1;
            this.UserManagerConvertedLayout.Size = new System.Drawing.Size(513, 490);
            this.UserManagerConvertedLayout.TabIndex = 40;
            // 
            // userLIcenseExceededPanel
            // 
            this.userLIcenseExceededPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.userLIcenseExceededPanel.BackColor = System.Drawing.Color.Transparent;
            this.userLIcenseExceededPanel.Controls.Add(this.pictureBox1);
            this.userLIcenseExceededPanel.Controls.Add(this.lblUserLicensesExceededMessage);
            this.userLIcenseExceededPanel.Controls.Add(this.label2);
            this.userLIcenseExceededPanel.Location = new System.Drawing.Point(2, 85);
            this.userLIcenseExceededPanel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.userLIcenseExceededPanel.Name = "userLIcenseExceededPanel";
            this.userLIcenseExceededPanel.Size = new System.Drawing.Size(509, 84);
            this.userLIcenseExceededPanel.TabIndex = 41;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Garvatec.Server.Admin.Properties.Resources.Warning;
            this.pictureBox1.Location = new System.Drawing.Point(4, 23);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(48, 52);
            this.pictureBox1.TabIndex = 37;
            this.pictureBox1.TabStop = false;
            // 
            // lblUserLicensesExceededMessage
            // 
            this.lblUserLicensesExceededMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUserLicensesExceededMessage.AutoEllipsis = true;
            this.lblUserLicensesExceededMessage.Location = new System.Drawing.Point(58, 23);
            this.lblUserLicensesExceededMessage.Name = "lblUserLicensesExceededMessage";
            this.lblUserLicensesExceededMessage.Size = new System.Drawing.Size(448, 52);
            this.lblUserLicensesExceededMessage.TabIndex = 35;
            this.lblUserLicensesExceededMessage.Text = "<Generated Message>";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(207, 20);
            this.label2.TabIndex = 34;
            this.label2.Text = "User Licenses Exceeded";
            // 
            // userStatusPanel
            // 
            this.userStatusPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.userStatusPanel.BackColor = System.Drawing.Color.Transparent;
            this.userStatusPanel.Controls.Add(this.pictureBox3);
            this.userStatusPanel.Controls.Add(this.label7);
            this.userStatusPanel.Controls.Add(this.label8);
            this.userStatusPanel.Location = new System.Drawing.Point(2, 173);
            this.userStatusPanel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.userStatusPanel.Name = "userStatusPanel";
            this.userStatusPanel.Size = new System.Drawing.Size(509, 78);
            this.userStatusPanel.TabIndex = 41;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::Garvatec.Server.Admin.Properties.Resources.info;
            this.pictureBox3.Location = new System.Drawing.Point(4, 23);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(48, 52);
            this.pictureBox3.TabIndex = 37;
            this.pictureBox3.TabStop = false;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoEllipsis = true;
            this.label7.Location = new System.Drawing.Point(61, 23);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(445, 52);
            this.label7.TabIndex = 35;
            this.label7.Text = resources.GetString("label7.Text");
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(0, 0);
            this.label8.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(219, 20);
            this.label8.TabIndex = 34;
            this.label8.Text = "No Users for the Web Site";
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "Server Users";
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.userGridControlItem,
            this.userLicenseWarningControlItem,
            this.userStatusPanelControlItem,
            this.userLicensesExceededControlItem});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(513, 490);
            this.layoutControlGroup1.Text = "Server Users";
            // 
            // userGridControlItem
            // 
            this.userGridControlItem.Control = this.userGridPanel;
            this.userGridControlItem.CustomizationFormText = "userGridControlItem";
            this.userGridControlItem.Location = new System.Drawing.Point(0, 253);
            this.userGridControlItem.Name = "userGridControlItem";
            this.userGridControlItem.Size = new System.Drawing.Size(513, 237);
            this.userGridControlItem.Text = "userGridControlItem";
            this.userGridControlItem.TextSize = new System.Drawing.Size(0, 0);
            this.userGridControlItem.TextToControlDistance = 0;
            this.userGridControlItem.TextVisible = false;
            // 
            // userLicenseWarningControlItem
            // 
            this.userLicenseWarningControlItem.Control = this.userLicenseKeyPanel;
            this.userLicenseWarningControlItem.CustomizationFormText = "userLicenseWarningControlItem";
            this.userLicenseWarningControlItem.Location = new System.Drawing.Point(0, 0);
            this.userLicenseWarningControlItem.MaxSize = new System.Drawing.Size(0, 83);
            this.userLicenseWarningControlItem.MinSize = new System.Drawing.Size(104, 83);
            this.userLicenseWarningControlItem.Name = "userLicenseWarningControlItem";
            this.userLicenseWarningControlItem.Size = new System.Drawing.Size(513, 83);
            this.userLicenseWarningControlItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.userLicenseWarningControlItem.Text = "userLicenseWarningControlItem";
            this.userLicenseWarningControlItem.TextLocation = DevExpress.Utils.Locations.Right;
            this.userLicenseWarningControlItem.TextSize = new System.Drawing.Size(0, 0);
            this.userLicenseWarningControlItem.TextToControlDistance = 0;
            this.userLicenseWarningControlItem.TextVisible = false;
            // 
            // userStatusPanelControlItem
            // 
            this.userStatusPanelControlItem.Control = this.userStatusPanel;
            this.userStatusPanelControlItem.CustomizationFormText = "userStatusPanelControlItem";
            this.userStatusPanelControlItem.Location = new System.Drawing.Point(0, 171);
            this.userStatusPanelControlItem.MaxSize = new System.Drawing.Size(0, 82);
            this.userStatusPanelControlItem.MinSize = new System.Drawing.Size(104, 82);
            this.userStatusPanelControlItem.Name = "userStatusPanelControlItem";
            this.userStatusPanelControlItem.Size = new System.Drawing.Size(513, 82);
            this.userStatusPanelControlItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.userStatusPanelControlItem.Text = "userStatusPanelControlItem";
            this.userStatusPanelControlItem.TextSize = new System.Drawing.Size(0, 0);
            this.userStatusPanelControlItem.TextToControlDistance = 0;
            this.userStatusPanelControlItem.TextVisible = false;
            // 
            // userLicensesExceededControlItem
            // 
            this.userLicensesExceededControlItem.Control = this.userLIcenseExceededPanel;
            this.userLicensesExceededControlItem.CustomizationFormText = "userLicensesExceededControlItem";
            this.userLicensesExceededControlItem.Location = new System.Drawing.Point(0, 83);
            this.userLicensesExceededControlItem.MaxSize = new System.Drawing.Size(0, 88);
            this.userLicensesExceededControlItem.MinSize = new System.Drawing.Size(104, 88);
            this.userLicensesExceededControlItem.Name = "userLicensesExceededControlItem";
            this.userLicensesExceededControlItem.Size = new System.Drawing.Size(513, 88);
            this.userLicensesExceededControlItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.userLicensesExceededControlItem.Text = "userLicensesExceededControlItem";
            this.userLicensesExceededControlItem.TextSize = new System.Drawing.Size(0, 0);
            this.userLicensesExceededControlItem.TextToControlDistance = 0;
            this.userLicensesExceededControlItem.TextVisible = false;
            // 
            // UserManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.UserManagerConvertedLayout);
            this.Name = "UserManager";
            this.Size = new System.Drawing.Size(513, 490);
            this.userGridPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.usersGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.usersGridView)).EndInit();
            this.userLicenseKeyPanel.ResumeLayout(false);
            this.userLicenseKeyPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserManagerConvertedLayout)).EndInit();
            this.UserManagerConvertedLayout.ResumeLayout(false);
            this.userLIcenseExceededPanel.ResumeLayout(false);
            this.userLIcenseExceededPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.userStatusPanel.ResumeLayout(false);
            this.userStatusPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userGridControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userLicenseWarningControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userStatusPanelControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userLicensesExceededControlItem)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Panel userGridPanel;
        private DevExpress.XtraEditors.SimpleButton btnAddUser;
        private DevExpress.XtraEditors.SimpleButton btnClientRepositoriesRefresh;
        private DevExpress.XtraGrid.GridControl usersGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView usersGridView;
        private DevExpress.XtraGrid.Columns.GridColumn idGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn userNameGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn typeGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn emailAddressGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn userCaptionGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn lastAccessedGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn deletedGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn isLockedOutGridColumn;
        private System.Windows.Forms.Panel userLicenseKeyPanel;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private DevExpress.XtraEditors.SimpleButton btnAddUserKey;
        private DevExpress.XtraLayout.LayoutControl UserManagerConvertedLayout;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem userGridControlItem;
        private DevExpress.XtraLayout.LayoutControlItem userLicenseWarningControlItem;
        private System.Windows.Forms.Panel userStatusPanel;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private DevExpress.XtraLayout.LayoutControlItem userStatusPanelControlItem;
        private System.Windows.Forms.Panel userLIcenseExceededPanel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblUserLicensesExceededMessage;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraLayout.LayoutControlItem userLicensesExceededControlItem;
        private System.Windows.Forms.Label lblUserStatusMessage;
    }
}
