namespace Garvatec.Server.Admin.Views
{
    partial class StartDashboardView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartDashboardView));
            this.newsRSSFeedPanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.newsRSSFeed = new Garvatec.Windows.UI.UiRssReader();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.userLicenseKeyPanel = new System.Windows.Forms.Panel();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.btnAddUserKey = new DevExpress.XtraEditors.SimpleButton();
            this.userStatusPanel = new System.Windows.Forms.Panel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.webSiteStatusPanel = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.lblWebSiteMessage = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.btnWebSiteTest = new DevExpress.XtraEditors.SimpleButton();
            this.blogRssPanel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.blogRssReader = new Garvatec.Windows.UI.UiRssReader();
            this.serviceStatusPanel = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblServiceStatus = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.btnServiceStart = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControlGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.blogControlGroup = new DevExpress.XtraLayout.LayoutControlItem();
            this.teamServiceLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.newsLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.webSiteStatusLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.usersLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.userLicenseKeyControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.newsRSSFeedPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            this.userLicenseKeyPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.userStatusPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.webSiteStatusPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.blogRssPanel.SuspendLayout();
            this.serviceStatusPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.blogControlGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teamServiceLayoutControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.newsLayoutControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webSiteStatusLayoutItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.usersLayoutControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userLicenseKeyControlItem)).BeginInit();
            this.SuspendLayout();
            // 
            // newsRSSFeedPanel
            // 
            this.newsRSSFeedPanel.BackColor = System.Drawing.Color.Transparent;
            this.newsRSSFeedPanel.Controls.Add(this.label1);
            this.newsRSSFeedPanel.Controls.Add(this.newsRSSFeed);
            this.newsRSSFeedPanel.Location = new System.Drawing.Point(2, 343);
            this.newsRSSFeedPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.newsRSSFeedPanel.MinimumSize = new System.Drawing.Size(0, 150);
            this.newsRSSFeedPanel.Name = "newsRSSFeedPanel";
            this.newsRSSFeedPanel.Size = new System.Drawing.Size(640, 162);
            this.newsRSSFeedPanel.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 20);
            this.label1.TabIndex = 26;
            this.label1.Text = "News";
            // 
            // newsRSSFeed
            // 
            this.newsRSSFeed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.newsRSSFeed.AutoSize = true;
            this.newsRSSFeed.FeedDescriptionColor = System.Drawing.SystemColors.ControlText;
            this.newsRSSFeed.FeedDescriptionFont = new System.Drawing.Font("Segoe UI", 8.25F);
            this.newsRSSFeed.FeedTitleColor = System.Drawing.Color.SteelBlue;
            this.newsRSSFeed.FeedTitleFont = new System.Drawing.Font("Segoe UI", 10F);
            this.newsRSSFeed.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.newsRSSFeed.Location = new System.Drawing.Point(17, 23);
            this.newsRSSFeed.Name = "newsRSSFeed";
            this.newsRSSFeed.Size = new System.Drawing.Size(623, 136);
            this.newsRSSFeed.TabIndex = 2;
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.userLicenseKeyPanel);
            this.layoutControl1.Controls.Add(this.userStatusPanel);
            this.layoutControl1.Controls.Add(this.webSiteStatusPanel);
            this.layoutControl1.Controls.Add(this.blogRssPanel);
            this.layoutControl1.Controls.Add(this.newsRSSFeedPanel);
            this.layoutControl1.Controls.Add(this.serviceStatusPanel);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(966, 311, 250, 350);
            this.layoutControl1.Root = this.layoutControlGroup;
            this.layoutControl1.Size = new System.Drawing.Size(644, 692);
            this.layoutControl1.TabIndex = 34;
            this.layoutControl1.Text = "layoutControl1";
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
            this.userLicenseKeyPanel.Location = new System.Drawing.Point(2, 174);
            this.userLicenseKeyPanel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.userLicenseKeyPanel.Name = "userLicenseKeyPanel";
            this.userLicenseKeyPanel.Size = new System.Drawing.Size(640, 83);
            this.userLicenseKeyPanel.TabIndex = 38;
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
            this.label9.Size = new System.Drawing.Size(498, 52);
            this.label9.TabIndex = 35;
            this.label9.Text = "This web site requires users to log in to view your repository content.\r\n\r\nEntry" +
                " of a license key is required for this functionality.";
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
            this.btnAddUserKey.Location = new System.Drawing.Point(562, 23);
            this.btnAddUserKey.Name = "btnAddUserKey";
            this.btnAddUserKey.Size = new System.Drawing.Size(75, 23);
            this.btnAddUserKey.TabIndex = 33;
            this.btnAddUserKey.Text = "Add Key";
            this.btnAddUserKey.Click += new System.EventHandler(this.btnAddUserKey_Click);
            // 
            // userStatusPanel
            // 
            this.userStatusPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.userStatusPanel.BackColor = System.Drawing.Color.Transparent;
            this.userStatusPanel.Controls.Add(this.pictureBox3);
            this.userStatusPanel.Controls.Add(this.label7);
            this.userStatusPanel.Controls.Add(this.label8);
            this.userStatusPanel.Location = new System.Drawing.Point(2, 261);
            this.userStatusPanel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.userStatusPanel.Name = "userStatusPanel";
            this.userStatusPanel.Size = new System.Drawing.Size(640, 78);
            this.userStatusPanel.TabIndex = 39;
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
            this.label7.Size = new System.Drawing.Size(576, 52);
            this.label7.TabIndex = 35;
            this.label7.Text = "Users of this repository are being managed by Garvatec.\r\n\r\nUser management is o" +
                "nly possible during normal background service operation.";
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
            // webSiteStatusPanel
            // 
            this.webSiteStatusPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.webSiteStatusPanel.BackColor = System.Drawing.Color.Transparent;
            this.webSiteStatusPanel.Controls.Add(this.pictureBox2);
            this.webSiteStatusPanel.Controls.Add(this.lblWebSiteMessage);
            this.webSiteStatusPanel.Controls.Add(this.label4);
            this.webSiteStatusPanel.Controls.Add(this.label6);
            this.webSiteStatusPanel.Controls.Add(this.btnWebSiteTest);
            this.webSiteStatusPanel.Location = new System.Drawing.Point(2, 89);
            this.webSiteStatusPanel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.webSiteStatusPanel.Name = "webSiteStatusPanel";
            this.webSiteStatusPanel.Size = new System.Drawing.Size(640, 81);
            this.webSiteStatusPanel.TabIndex = 38;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::Garvatec.Server.Admin.Properties.Resources.Warning;
            this.pictureBox2.Location = new System.Drawing.Point(4, 23);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(48, 52);
            this.pictureBox2.TabIndex = 37;
            this.pictureBox2.TabStop = false;
            // 
            // lblWebSiteMessage
            // 
            this.lblWebSiteMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblWebSiteMessage.AutoEllipsis = true;
            this.lblWebSiteMessage.Location = new System.Drawing.Point(61, 40);
            this.lblWebSiteMessage.Name = "lblWebSiteMessage";
            this.lblWebSiteMessage.Size = new System.Drawing.Size(495, 34);
            this.lblWebSiteMessage.TabIndex = 36;
            this.lblWebSiteMessage.Text = "<Web Site Message>";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoEllipsis = true;
            this.label4.Location = new System.Drawing.Point(61, 23);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(495, 17);
            this.label4.TabIndex = 35;
            this.label4.Text = "The Loupe Web Site is not available. ";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(0, 0);
            this.label6.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(140, 20);
            this.label6.TabIndex = 34;
            this.label6.Text = "Web Site Status";
            // 
            // btnWebSiteTest
            // 
            this.btnWebSiteTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnWebSiteTest.Enabled = false;
            this.btnWebSiteTest.Location = new System.Drawing.Point(562, 19);
            this.btnWebSiteTest.Name = "btnWebSiteTest";
            this.btnWebSiteTest.Size = new System.Drawing.Size(75, 23);
            this.btnWebSiteTest.TabIndex = 33;
            this.btnWebSiteTest.Text = "Test";
            this.btnWebSiteTest.Click += new System.EventHandler(this.btnWebSiteTest_Click);
            // 
            // blogRssPanel
            // 
            this.blogRssPanel.BackColor = System.Drawing.Color.Transparent;
            this.blogRssPanel.Controls.Add(this.label2);
            this.blogRssPanel.Controls.Add(this.blogRssReader);
            this.blogRssPanel.Location = new System.Drawing.Point(2, 509);
            this.blogRssPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.blogRssPanel.MinimumSize = new System.Drawing.Size(0, 150);
            this.blogRssPanel.Name = "blogRssPanel";
            this.blogRssPanel.Size = new System.Drawing.Size(640, 181);
            this.blogRssPanel.TabIndex = 35;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(197, 20);
            this.label2.TabIndex = 26;
            this.label2.Text = "Garvatec Software Blog";
            // 
            // blogRssReader
            // 
            this.blogRssReader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.blogRssReader.AutoSize = true;
            this.blogRssReader.FeedDescriptionColor = System.Drawing.SystemColors.ControlText;
            this.blogRssReader.FeedDescriptionFont = new System.Drawing.Font("Segoe UI", 8.25F);
            this.blogRssReader.FeedTitleColor = System.Drawing.Color.SteelBlue;
            this.blogRssReader.FeedTitleFont = new System.Drawing.Font("Segoe UI", 10F);
            this.blogRssReader.FeedURL = "http://blog.vendor.example/feed";
            this.blogRssReader.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.blogRssReader.Location = new System.Drawing.Point(17, 23);
            this.blogRssReader.Name = "blogRssReader";
            this.blogRssReader.Size = new System.Drawing.Size(623, 155);
            this.blogRssReader.TabIndex = 2;
            // 
            // serviceStatusPanel
            // 
            this.serviceStatusPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.serviceStatusPanel.BackColor = System.Drawing.Color.Transparent;
            this.serviceStatusPanel.Controls.Add(this.pictureBox1);
            this.serviceStatusPanel.Controls.Add(this.lblServiceStatus);
            this.serviceStatusPanel.Controls.Add(this.label13);
            this.serviceStatusPanel.Controls.Add(this.label5);
            this.serviceStatusPanel.Controls.Add(this.btnServiceStart);
            this.serviceStatusPanel.Location = new System.Drawing.Point(2, 2);
            this.serviceStatusPanel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.serviceStatusPanel.Name = "serviceStatusPanel";
            this.serviceStatusPanel.Size = new System.Drawing.Size(640, 83);
            this.serviceStatusPanel.TabIndex = 36;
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
            // lblServiceStatus
            // 
            this.lblServiceStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblServiceStatus.AutoEllipsis = true;
            this.lblServiceStatus.Location = new System.Drawing.Point(61, 56);
            this.lblServiceStatus.Name = "lblServiceStatus";
            this.lblServiceStatus.Size = new System.Drawing.Size(495, 18);
            this.lblServiceStatus.TabIndex = 36;
            this.lblServiceStatus.Text = "<Current service status>";
            // 
            // label13
            // 
            this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label13.AutoEllipsis = true;
            this.label13.Location = new System.Drawing.Point(58, 23);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(579, 28);
            this.label13.TabIndex = 35;
            this.label13.Text = "Team server functionality requires the Loupe background service to be running.\r\nS" +
                "tart the service to enable uploading of logs and teamwork.";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(227, 20);
            this.label5.TabIndex = 34;
            this.label5.Text = "Background Service Status";
            // 
            // btnServiceStart
            // 
            this.btnServiceStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnServiceStart.Enabled = false;
            this.btnServiceStart.Location = new System.Drawing.Point(562, 54);
            this.btnServiceStart.Name = "btnServiceStart";
            this.btnServiceStart.Size = new System.Drawing.Size(75, 23);
            this.btnServiceStart.TabIndex = 33;
            this.btnServiceStart.Text = "Start";
            this.btnServiceStart.Click += new System.EventHandler(this.btnServiceStart_Click);
            // 
            // layoutControlGroup
            // 
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.layoutControlGroup)).CustomizationFormText = "layoutControlGroup1";
            this.layoutControlGroup.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup.GroupBordersVisible = false;
            this.layoutControlGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.blogControlGroup,
            this.teamServiceLayoutControlItem,
            this.newsLayoutControlItem,
            this.webSiteStatusLayoutItem,
            this.usersLayoutControlItem,
            this.userLicenseKeyControlItem});
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.layoutControlGroup)).Location = new System.Drawing.Point(0, 0);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.layoutControlGroup)).Name = "layoutControlGroup";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.layoutControlGroup)).Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.layoutControlGroup)).Size = new System.Drawing.Size(644, 692);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.layoutControlGroup)).Text = "layoutControlGroup";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.layoutControlGroup)).TextVisible = false;
            // 
            // blogControlGroup
            // 
            this.blogControlGroup.Control = this.blogRssPanel;
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.blogControlGroup)).CustomizationFormText = "layoutControlItem2";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.blogControlGroup)).Location = new System.Drawing.Point(0, 507);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.blogControlGroup)).Name = "blogControlGroup";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.blogControlGroup)).Size = new System.Drawing.Size(644, 185);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.blogControlGroup)).Text = "blogControlGroup";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.blogControlGroup)).TextSize = new System.Drawing.Size(0, 0);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.blogControlGroup)).TextToControlDistance = 0;
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.blogControlGroup)).TextVisible = false;
            // 
            // teamServiceLayoutControlItem
            // 
            this.teamServiceLayoutControlItem.Control = this.serviceStatusPanel;
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.teamServiceLayoutControlItem)).CustomizationFormText = "layoutControlItem3";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.teamServiceLayoutControlItem)).Location = new System.Drawing.Point(0, 0);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.teamServiceLayoutControlItem)).MaxSize = new System.Drawing.Size(0, 87);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.teamServiceLayoutControlItem)).MinSize = new System.Drawing.Size(104, 87);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.teamServiceLayoutControlItem)).Name = "teamServiceLayoutControlItem";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.teamServiceLayoutControlItem)).Size = new System.Drawing.Size(644, 87);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.teamServiceLayoutControlItem)).SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.teamServiceLayoutControlItem)).Text = "teamServiceLayoutControlItem";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.teamServiceLayoutControlItem)).TextSize = new System.Drawing.Size(0, 0);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.teamServiceLayoutControlItem)).TextToControlDistance = 0;
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.teamServiceLayoutControlItem)).TextVisible = false;
            // 
            // newsLayoutControlItem
            // 
            this.newsLayoutControlItem.Control = this.newsRSSFeedPanel;
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.newsLayoutControlItem)).CustomizationFormText = "layoutControlItem1";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.newsLayoutControlItem)).Location = new System.Drawing.Point(0, 341);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.newsLayoutControlItem)).Name = "newsLayoutControlItem";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.newsLayoutControlItem)).Size = new System.Drawing.Size(644, 166);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.newsLayoutControlItem)).Text = "newsLayoutControlItem";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.newsLayoutControlItem)).TextLocation = DevExpress.Utils.Locations.Left;
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.newsLayoutControlItem)).TextSize = new System.Drawing.Size(0, 0);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.newsLayoutControlItem)).TextToControlDistance = 0;
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.newsLayoutControlItem)).TextVisible = false;
            // 
            // webSiteStatusLayoutItem
            // 
            this.webSiteStatusLayoutItem.Control = this.webSiteStatusPanel;
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.webSiteStatusLayoutItem)).CustomizationFormText = "webSiteStatusLayoutItem";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.webSiteStatusLayoutItem)).Location = new System.Drawing.Point(0, 87);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.webSiteStatusLayoutItem)).MaxSize = new System.Drawing.Size(0, 85);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.webSiteStatusLayoutItem)).MinSize = new System.Drawing.Size(104, 85);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.webSiteStatusLayoutItem)).Name = "webSiteStatusLayoutItem";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.webSiteStatusLayoutItem)).Size = new System.Drawing.Size(644, 85);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.webSiteStatusLayoutItem)).SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.webSiteStatusLayoutItem)).Text = "webSiteStatusLayoutItem";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.webSiteStatusLayoutItem)).TextSize = new System.Drawing.Size(0, 0);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.webSiteStatusLayoutItem)).TextToControlDistance = 0;
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.webSiteStatusLayoutItem)).TextVisible = false;
            // 
            // usersLayoutControlItem
            // 
            this.usersLayoutControlItem.Control = this.userStatusPanel;
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.usersLayoutControlItem)).CustomizationFormText = "layoutControlItem3";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.usersLayoutControlItem)).Location = new System.Drawing.Point(0, 259);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.usersLayoutControlItem)).MaxSize = new System.Drawing.Size(0, 82);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.usersLayoutControlItem)).MinSize = new System.Drawing.Size(104, 82);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.usersLayoutControlItem)).Name = "usersLayoutControlItem";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.usersLayoutControlItem)).Size = new System.Drawing.Size(644, 82);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.usersLayoutControlItem)).SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.usersLayoutControlItem)).Text = "usersLayoutControlItem";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.usersLayoutControlItem)).TextSize = new System.Drawing.Size(0, 0);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.usersLayoutControlItem)).TextToControlDistance = 0;
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.usersLayoutControlItem)).TextVisible = false;
            // 
            // userLicenseKeyControlItem
            // 
            this.userLicenseKeyControlItem.Control = this.userLicenseKeyPanel;
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.userLicenseKeyControlItem)).CustomizationFormText = "layoutControlItem1";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.userLicenseKeyControlItem)).Location = new System.Drawing.Point(0, 172);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.userLicenseKeyControlItem)).Name = "userLicenseKeyControlItem";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.userLicenseKeyControlItem)).Size = new System.Drawing.Size(644, 87);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.userLicenseKeyControlItem)).Text = "userLicenseKeyControlItem";
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.userLicenseKeyControlItem)).TextSize = new System.Drawing.Size(0, 0);
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.userLicenseKeyControlItem)).TextToControlDistance = 0;
            ((DevExpress.XtraLayout.BaseLayoutItem)(this.userLicenseKeyControlItem)).TextVisible = false;
            // 
            // StartDashboardView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "StartDashboardView";
            this.Size = new System.Drawing.Size(644, 692);
            this.newsRSSFeedPanel.ResumeLayout(false);
            this.newsRSSFeedPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            this.userLicenseKeyPanel.ResumeLayout(false);
            this.userLicenseKeyPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.userStatusPanel.ResumeLayout(false);
            this.userStatusPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.webSiteStatusPanel.ResumeLayout(false);
            this.webSiteStatusPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.blogRssPanel.ResumeLayout(false);
            this.blogRssPanel.PerformLayout();
            this.serviceStatusPanel.ResumeLayout(false);
            this.serviceStatusPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.blogControlGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teamServiceLayoutControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.newsLayoutControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webSiteStatusLayoutItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.usersLayoutControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userLicenseKeyControlItem)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel newsRSSFeedPanel;
        private System.Windows.Forms.Label label1;
        private Garvatec.Windows.UI.UiRssReader newsRSSFeed;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup;
        private DevExpress.XtraLayout.LayoutControlItem newsLayoutControlItem;
        private System.Windows.Forms.Panel blogRssPanel;
        private System.Windows.Forms.Label label2;
        private Garvatec.Windows.UI.UiRssReader blogRssReader;
        private DevExpress.XtraLayout.LayoutControlItem blogControlGroup;
        private System.Windows.Forms.Panel serviceStatusPanel;
        private System.Windows.Forms.Label lblServiceStatus;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label5;
        private DevExpress.XtraEditors.SimpleButton btnServiceStart;
        private DevExpress.XtraLayout.LayoutControlItem teamServiceLayoutControlItem;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel webSiteStatusPanel;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label lblWebSiteMessage;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private DevExpress.XtraEditors.SimpleButton btnWebSiteTest;
        private DevExpress.XtraLayout.LayoutControlItem webSiteStatusLayoutItem;
        private System.Windows.Forms.Panel userStatusPanel;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private DevExpress.XtraLayout.LayoutControlItem usersLayoutControlItem;
        private System.Windows.Forms.Panel userLicenseKeyPanel;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private DevExpress.XtraEditors.SimpleButton btnAddUserKey;
        private DevExpress.XtraLayout.LayoutControlItem userLicenseKeyControlItem;

    }
}
