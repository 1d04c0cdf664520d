using Garvatec.Windows.UI;

namespace Garvatec.Server.Admin.Views
{
    partial class RepositorySubscriptionsView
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

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.subscriptionsPanel = new System.Windows.Forms.Panel();
            this.clientRepositoriesGrid = new DevExpress.XtraGrid.GridControl();
            this.usersGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.clientRepositoryIdColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.hostNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.addedDtColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.lastContactDtColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.statusNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnClientRepositoriesRefresh = new DevExpress.XtraEditors.SimpleButton();
            this.label27 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.repositorySubscriptionPanel = new System.Windows.Forms.Panel();
            this.btnChangeHubSubscription = new DevExpress.XtraEditors.SimpleButton();
            this.currentSubscription = new Garvatec.Core.Windows.UI.UIRepositorySubscription();
            this.label44 = new System.Windows.Forms.Label();
            this.label47 = new System.Windows.Forms.Label();
            this.subscriptionsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clientRepositoriesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.usersGridView)).BeginInit();
            this.repositorySubscriptionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // subscriptionsPanel
            // 
            this.subscriptionsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.subscriptionsPanel.BackColor = System.Drawing.Color.Transparent;
            this.subscriptionsPanel.Controls.Add(this.clientRepositoriesGrid);
            this.subscriptionsPanel.Controls.Add(this.btnClientRepositoriesRefresh);
            this.subscriptionsPanel.Controls.Add(this.label27);
            this.subscriptionsPanel.Controls.Add(this.label28);
            this.subscriptionsPanel.Location = new System.Drawing.Point(3, 3);
            this.subscriptionsPanel.Name = "subscriptionsPanel";
            this.subscriptionsPanel.Size = new System.Drawing.Size(615, 344);
            this.subscriptionsPanel.TabIndex = 2;
            // 
            // clientRepositoriesGrid
            // 
            this.clientRepositoriesGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.clientRepositoriesGrid.Location = new System.Drawing.Point(0, 59);
            this.clientRepositoriesGrid.MainView = this.usersGridView;
            this.clientRepositoriesGrid.Name = "clientRepositoriesGrid";
            this.clientRepositoriesGrid.Size = new System.Drawing.Size(615, 285);
            this.clientRepositoriesGrid.TabIndex = 33;
            this.clientRepositoriesGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.usersGridView});
            // 
            // usersGridView
            // 
            this.usersGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.clientRepositoryIdColumn,
            this.hostNameColumn,
            this.addedDtColumn,
            this.lastContactDtColumn,
            this.statusNameColumn});
            this.usersGridView.GridControl = this.clientRepositoriesGrid;
            this.usersGridView.Name = "usersGridView";
            this.usersGridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.usersGridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.usersGridView.OptionsBehavior.Editable = false;
            this.usersGridView.OptionsBehavior.ReadOnly = true;
            this.usersGridView.OptionsView.ShowGroupPanel = false;
            this.usersGridView.OptionsView.ShowIndicator = false;
            // 
            // clientRepositoryIdColumn
            // 
            this.clientRepositoryIdColumn.Caption = "Id";
            this.clientRepositoryIdColumn.FieldName = "Client_Repository_Id";
            this.clientRepositoryIdColumn.Name = "clientRepositoryIdColumn";
            // 
            // hostNameColumn
            // 
            this.hostNameColumn.Caption = "Hostname";
            this.hostNameColumn.FieldName = "Host_Name";
            this.hostNameColumn.Name = "hostNameColumn";
            this.hostNameColumn.Visible = true;
            this.hostNameColumn.VisibleIndex = 0;
            this.hostNameColumn.Width = 200;
            // 
            // addedDtColumn
            // 
            this.addedDtColumn.Caption = "Added";
            this.addedDtColumn.DisplayFormat.FormatString = "g";
            this.addedDtColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.addedDtColumn.FieldName = "Added_Dt";
            this.addedDtColumn.Name = "addedDtColumn";
            this.addedDtColumn.Visible = true;
            this.addedDtColumn.VisibleIndex = 1;
            this.addedDtColumn.Width = 120;
            // 
            // lastContactDtColumn
            // 
            this.lastContactDtColumn.Caption = "Last Contact";
            this.lastContactDtColumn.DisplayFormat.FormatString = "g";
            this.lastContactDtColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.lastContactDtColumn.FieldName = "Last_Contact_Dt";
            this.lastContactDtColumn.Name = "lastContactDtColumn";
            this.lastContactDtColumn.Visible = true;
            this.lastContactDtColumn.VisibleIndex = 2;
            this.lastContactDtColumn.Width = 120;
            // 
            // statusNameColumn
            // 
            this.statusNameColumn.Caption = "Status";
            this.statusNameColumn.FieldName = "Status_Name";
            this.statusNameColumn.Name = "statusNameColumn";
            this.statusNameColumn.Visible = true;
            this.statusNameColumn.VisibleIndex = 3;
            // 
            // btnClientRepositoriesRefresh
            // 
            this.btnClientRepositoriesRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClientRepositoriesRefresh.Location = new System.Drawing.Point(537, 30);
            this.btnClientRepositoriesRefresh.Name = "btnClientRepositoriesRefresh";
            this.btnClientRepositoriesRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnClientRepositoriesRefresh.TabIndex = 32;
            this.btnClientRepositoriesRefresh.Text = "Refresh";
            this.btnClientRepositoriesRefresh.Click += new System.EventHandler(this.btnClientRepositoriesRefresh_Click);
            // 
            // label27
            // 
            this.label27.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label27.Location = new System.Drawing.Point(0, 23);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(531, 28);
            this.label27.TabIndex = 26;
            this.label27.Text = "To receive data each copy of Loupe Desktop has to subscribe to this server.  \r\nTh" +
                "is subscription is specific to a computer and user.";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.BackColor = System.Drawing.Color.Transparent;
            this.label28.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label28.Location = new System.Drawing.Point(0, 0);
            this.label28.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(172, 20);
            this.label28.TabIndex = 25;
            this.label28.Text = "Subscribed Analysts";
            // 
            // repositorySubscriptionPanel
            // 
            this.repositorySubscriptionPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.repositorySubscriptionPanel.BackColor = System.Drawing.Color.Transparent;
            this.repositorySubscriptionPanel.Controls.Add(this.btnChangeHubSubscription);
            this.repositorySubscriptionPanel.Controls.Add(this.currentSubscription);
            this.repositorySubscriptionPanel.Controls.Add(this.label44);
            this.repositorySubscriptionPanel.Controls.Add(this.label47);
            this.repositorySubscriptionPanel.Location = new System.Drawing.Point(3, 365);
            this.repositorySubscriptionPanel.Name = "repositorySubscriptionPanel";
            this.repositorySubscriptionPanel.Size = new System.Drawing.Size(615, 127);
            this.repositorySubscriptionPanel.TabIndex = 3;
            // 
            // btnChangeHubSubscription
            // 
            this.btnChangeHubSubscription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChangeHubSubscription.Location = new System.Drawing.Point(537, 23);
            this.btnChangeHubSubscription.Name = "btnChangeHubSubscription";
            this.btnChangeHubSubscription.Size = new System.Drawing.Size(75, 23);
            this.btnChangeHubSubscription.TabIndex = 31;
            this.btnChangeHubSubscription.Text = "Change";
            this.btnChangeHubSubscription.Click += new System.EventHandler(this.btnChangeHubSubscription_Click);
            // 
            // currentSubscription
            // 
            this.currentSubscription.Location = new System.Drawing.Point(16, 47);
            this.currentSubscription.Name = "currentSubscription";
            this.currentSubscription.Size = new System.Drawing.Size(563, 73);
            this.currentSubscription.Subscription = null;
            this.currentSubscription.TabIndex = 29;
            // 
            // label44
            // 
            this.label44.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label44.Location = new System.Drawing.Point(1, 23);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(531, 21);
            this.label44.TabIndex = 28;
            this.label44.Text = "This server can subscribe to one upstream server to receive data from it and send" +
                " it to all subscribed desktops";
            // 
            // label47
            // 
            this.label47.AutoSize = true;
            this.label47.BackColor = System.Drawing.Color.Transparent;
            this.label47.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label47.Location = new System.Drawing.Point(1, 0);
            this.label47.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(166, 20);
            this.label47.TabIndex = 27;
            this.label47.Text = "Server Subscription";
            // 
            // RepositorySubscriptionsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.repositorySubscriptionPanel);
            this.Controls.Add(this.subscriptionsPanel);
            this.Name = "RepositorySubscriptionsView";
            this.Size = new System.Drawing.Size(621, 496);
            this.subscriptionsPanel.ResumeLayout(false);
            this.subscriptionsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clientRepositoriesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.usersGridView)).EndInit();
            this.repositorySubscriptionPanel.ResumeLayout(false);
            this.repositorySubscriptionPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel subscriptionsPanel;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Panel repositorySubscriptionPanel;
        private Garvatec.Core.Windows.UI.UIRepositorySubscription currentSubscription;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label47;
        private DevExpress.XtraEditors.SimpleButton btnChangeHubSubscription;
        private DevExpress.XtraEditors.SimpleButton btnClientRepositoriesRefresh;
        private DevExpress.XtraGrid.GridControl clientRepositoriesGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView usersGridView;
        private DevExpress.XtraGrid.Columns.GridColumn clientRepositoryIdColumn;
        private DevExpress.XtraGrid.Columns.GridColumn hostNameColumn;
        private DevExpress.XtraGrid.Columns.GridColumn addedDtColumn;
        private DevExpress.XtraGrid.Columns.GridColumn lastContactDtColumn;
        private DevExpress.XtraGrid.Columns.GridColumn statusNameColumn;
    }
}
