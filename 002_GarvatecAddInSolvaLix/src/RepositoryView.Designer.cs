namespace Garvatec.AddIn.SolvaLix {
    partial class RepositoryView {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.btnRefresh = new DevExpress.XtraEditors.SimpleButton();
            this.issuesGridPanel = new System.Windows.Forms.Panel();
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barButtonViewByAssignedTo = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonViewByPriority = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonViewByProject = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonViewBySeverity = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonViewByUpdateDate = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonViewDefault = new DevExpress.XtraBars.BarButtonItem();
            this.btnSelectView = new DevExpress.XtraEditors.DropDownButton();
            this.viewSelectMenu = new DevExpress.XtraBars.PopupMenu();
            this.lblIssues = new System.Windows.Forms.Label();
            this.issuesSummaryView = new Garvatec.AddIn.SolvaLix.SummaryView();
            this.toolTipGenerator = new DevExpress.Utils.ToolTipController();
            this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            this.barButtonViewByDueDate = new DevExpress.XtraBars.BarButtonItem();
            this.issuesGridPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewSelectMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleRight;
            this.btnRefresh.Location = new System.Drawing.Point(701, 0);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(84, 23);
            this.btnRefresh.TabIndex = 1;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // issuesGridPanel
            // 
            this.issuesGridPanel.BackColor = System.Drawing.Color.Transparent;
            this.issuesGridPanel.Controls.Add(this.ribbonControl);
            this.issuesGridPanel.Controls.Add(this.btnSelectView);
            this.issuesGridPanel.Controls.Add(this.lblIssues);
            this.issuesGridPanel.Controls.Add(this.issuesSummaryView);
            this.issuesGridPanel.Controls.Add(this.btnRefresh);
            this.issuesGridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.issuesGridPanel.Location = new System.Drawing.Point(0, 0);
            this.issuesGridPanel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.issuesGridPanel.Name = "issuesGridPanel";
            this.issuesGridPanel.Size = new System.Drawing.Size(785, 234);
            this.issuesGridPanel.TabIndex = 3;
            // 
            // ribbonControl
            // 
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem,
            this.barButtonViewByAssignedTo,
            this.barButtonViewByPriority,
            this.barButtonViewByProject,
            this.barButtonViewBySeverity,
            this.barButtonViewByUpdateDate,
            this.barButtonViewDefault,
            this.barButtonViewByDueDate});
            this.ribbonControl.Location = new System.Drawing.Point(0, 0);
            this.ribbonControl.MaxItemId = 9;
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.Size = new System.Drawing.Size(785, 47);
            this.ribbonControl.Visible = false;
            // 
            // barButtonViewByAssignedTo
            // 
            this.barButtonViewByAssignedTo.Caption = "By Assigned To";
            this.barButtonViewByAssignedTo.Id = 1;
            this.barButtonViewByAssignedTo.Name = "barButtonViewByAssignedTo";
            this.barButtonViewByAssignedTo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonViewByAssignedTo_ItemClick);
            // 
            // barButtonViewByPriority
            // 
            this.barButtonViewByPriority.Caption = "By Priority";
            this.barButtonViewByPriority.Id = 3;
            this.barButtonViewByPriority.Name = "barButtonViewByPriority";
            this.barButtonViewByPriority.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonViewByPriority_ItemClick);
            // 
            // barButtonViewByProject
            // 
            this.barButtonViewByProject.Caption = "By Project";
            this.barButtonViewByProject.Id = 4;
            this.barButtonViewByProject.Name = "barButtonViewByProject";
            this.barButtonViewByProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonViewByProject_ItemClick);
            // 
            // barButtonViewBySeverity
            // 
            this.barButtonViewBySeverity.Caption = "By Severity";
            this.barButtonViewBySeverity.Id = 5;
            this.barButtonViewBySeverity.Name = "barButtonViewBySeverity";
            this.barButtonViewBySeverity.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonViewBySeverity_ItemClick);
            // 
            // barButtonViewByUpdateDate
            // 
            this.barButtonViewByUpdateDate.Caption = "By Last Update Date";
            this.barButtonViewByUpdateDate.Id = 6;
            this.barButtonViewByUpdateDate.Name = "barButtonViewByUpdateDate";
            this.barButtonViewByUpdateDate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonViewByUpdateDate_ItemClick);
            // 
            // barButtonViewDefault
            // 
            this.barButtonViewDefault.Caption = "Default View";
            this.barButtonViewDefault.Id = 7;
            this.barButtonViewDefault.Name = "barButtonViewDefault";
            this.barButtonViewDefault.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonViewDefault_ItemClick);
            // 
            // btnSelectView
            // 
            this.btnSelectView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectView.DropDownControl = this.viewSelectMenu;
            this.btnSelectView.Location = new System.Drawing.Point(548, 0);
            this.btnSelectView.Margin = new System.Windows.Forms.Padding(3, 3, 12, 3);
            this.btnSelectView.Name = "btnSelectView";
            this.btnSelectView.Size = new System.Drawing.Size(138, 23);
            this.btnSelectView.TabIndex = 25;
            this.btnSelectView.Text = "Change View";
            this.btnSelectView.Click += new System.EventHandler(this.btnSelectView_Click);
            // 
            // viewSelectMenu
            // 
            this.viewSelectMenu.ItemLinks.Add(this.barButtonViewDefault);
            this.viewSelectMenu.ItemLinks.Add(this.barButtonViewByProject, true);
            this.viewSelectMenu.ItemLinks.Add(this.barButtonViewByAssignedTo);
            this.viewSelectMenu.ItemLinks.Add(this.barButtonViewByPriority, true);
            this.viewSelectMenu.ItemLinks.Add(this.barButtonViewBySeverity);
            this.viewSelectMenu.ItemLinks.Add(this.barButtonViewByUpdateDate, true);
            this.viewSelectMenu.ItemLinks.Add(this.barButtonViewByDueDate);
            this.viewSelectMenu.Name = "viewSelectMenu";
            this.viewSelectMenu.Ribbon = this.ribbonControl;
            // 
            // lblIssues
            // 
            this.lblIssues.AutoSize = true;
            this.lblIssues.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIssues.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblIssues.Location = new System.Drawing.Point(0, 0);
            this.lblIssues.Name = "lblIssues";
            this.lblIssues.Size = new System.Drawing.Size(196, 20);
            this.lblIssues.TabIndex = 2;
            this.lblIssues.Text = "Issues related to Sessions";
            // 
            // issuesSummaryView
            // 
            this.issuesSummaryView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.issuesSummaryView.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.issuesSummaryView.Appearance.Options.UseFont = true;
            this.issuesSummaryView.BarManager = null;
            this.issuesSummaryView.Location = new System.Drawing.Point(0, 26);
            this.issuesSummaryView.Margin = new System.Windows.Forms.Padding(0);
            this.issuesSummaryView.MinimumSize = new System.Drawing.Size(350, 200);
            this.issuesSummaryView.Name = "issuesSummaryView";
            this.issuesSummaryView.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.issuesSummaryView.ShowAvailableSessionsOnly = false;
            this.issuesSummaryView.Size = new System.Drawing.Size(785, 208);
            this.issuesSummaryView.TabIndex = 0;
            this.issuesSummaryView.TitleChanged += new System.EventHandler(this.issuesSummaryView_TitleChanged);
            this.issuesSummaryView.SelectionChanged += new System.EventHandler(this.issuesSummaryView_SelectionChanged);
            this.issuesSummaryView.SelectView += new System.EventHandler(this.issuesSummaryView_SelectView);
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // barButtonViewByDueDate
            // 
            this.barButtonViewByDueDate.Caption = "By Due Date";
            this.barButtonViewByDueDate.Id = 8;
            this.barButtonViewByDueDate.Name = "barButtonViewByDueDate";
            this.barButtonViewByDueDate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonViewByDueDate_ItemClick);
            // 
            // RepositoryView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.issuesGridPanel);
            this.garvatecHelpProvider.SetHelpKeyword(this, "ThirdParty_Gemini_RepositoryView.html");
            this.garvatecHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Name = "RepositoryView";
            this.garvatecHelpProvider.SetShowHelp(this, true);
            this.Size = new System.Drawing.Size(785, 234);
            this.issuesGridPanel.ResumeLayout(false);
            this.issuesGridPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewSelectMenu)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private DevExpress.XtraEditors.SimpleButton btnRefresh;
        private System.Windows.Forms.Panel issuesGridPanel;
        private System.Windows.Forms.Label lblIssues;
        private SummaryView issuesSummaryView;
        private DevExpress.XtraEditors.DropDownButton btnSelectView;
        private DevExpress.Utils.ToolTipController toolTipGenerator;
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        private DevExpress.XtraBars.BarButtonItem barButtonViewByAssignedTo;
        private DevExpress.XtraBars.BarButtonItem barButtonViewByPriority;
        private DevExpress.XtraBars.BarButtonItem barButtonViewByProject;
        private DevExpress.XtraBars.BarButtonItem barButtonViewBySeverity;
        private DevExpress.XtraBars.BarButtonItem barButtonViewByUpdateDate;
        private DevExpress.XtraBars.BarButtonItem barButtonViewDefault;
        private DevExpress.XtraBars.PopupMenu viewSelectMenu;
        private DevExpress.XtraBars.BarButtonItem barButtonViewByDueDate;
    }
}
