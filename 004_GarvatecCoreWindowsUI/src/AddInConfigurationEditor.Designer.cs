using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using Garvatec.Windows.UI;

namespace Garvatec.Core.Windows.UI
{
	partial class AddInConfigurationEditor : UserControl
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
            this.addInsPanel = new System.Windows.Forms.Panel();
            this.addInsGrid = new DevExpress.XtraGrid.GridControl();
            this.addInsGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.nameGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.enabledColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.captionColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.descriptionColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.txtAddInDescription = new DevExpress.XtraEditors.MemoEdit();
            this.btnDisableAddIn = new DevExpress.XtraEditors.SimpleButton();
            this.btnEnableAddIn = new DevExpress.XtraEditors.SimpleButton();
            this.btnConfigureAddIn = new DevExpress.XtraEditors.SimpleButton();
            this.addInsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.addInsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.addInsGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAddInDescription.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // addInsPanel
            // 
            this.addInsPanel.BackColor = System.Drawing.Color.Transparent;
            this.addInsPanel.Controls.Add(this.addInsGrid);
            this.addInsPanel.Controls.Add(this.txtAddInDescription);
            this.addInsPanel.Controls.Add(this.btnDisableAddIn);
            this.addInsPanel.Controls.Add(this.btnEnableAddIn);
            this.addInsPanel.Controls.Add(this.btnConfigureAddIn);
            this.addInsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.addInsPanel.Location = new System.Drawing.Point(0, 0);
            this.addInsPanel.Margin = new System.Windows.Forms.Padding(0);
            this.addInsPanel.Name = "addInsPanel";
            this.addInsPanel.Size = new System.Drawing.Size(564, 397);
            this.addInsPanel.TabIndex = 1;
            // 
            // addInsGrid
            // 
            this.addInsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.addInsGrid.Location = new System.Drawing.Point(0, 0);
            this.addInsGrid.MainView = this.addInsGridView;
            this.addInsGrid.Margin = new System.Windows.Forms.Padding(0);
            this.addInsGrid.Name = "addInsGrid";
            this.addInsGrid.ShowOnlyPredefinedDetails = true;
            this.addInsGrid.Size = new System.Drawing.Size(564, 212);
            this.addInsGrid.TabIndex = 29;
            this.addInsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.addInsGridView});
            this.addInsGrid.DoubleClick += new System.EventHandler(this.addInsGrid_DoubleClick);
            // 
            // addInsGridView
            // 
            this.addInsGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.nameGridColumn,
            this.enabledColumn,
            this.captionColumn,
            this.descriptionColumn});
            this.addInsGridView.GridControl = this.addInsGrid;
            this.addInsGridView.GroupCount = 1;
            this.addInsGridView.Name = "addInsGridView";
            this.addInsGridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.addInsGridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.addInsGridView.OptionsBehavior.Editable = false;
            this.addInsGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.addInsGridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.addInsGridView.OptionsView.ShowGroupPanel = false;
            this.addInsGridView.OptionsView.ShowIndicator = false;
            this.addInsGridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.enabledColumn, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.addInsGridView.CustomDrawGroupRow += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.addInsGridView_CustomDrawGroupRow);
            this.addInsGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.addInsGridView_FocusedRowChanged);
            // 
            // nameGridColumn
            // 
            this.nameGridColumn.Caption = "Name";
            this.nameGridColumn.FieldName = "Name";
            this.nameGridColumn.Name = "nameGridColumn";
            // 
            // enabledColumn
            // 
            this.enabledColumn.Caption = "Enabled";
            this.enabledColumn.FieldName = "Enabled";
            this.enabledColumn.Name = "enabledColumn";
            this.enabledColumn.Visible = true;
            this.enabledColumn.VisibleIndex = 0;
            // 
            // captionColumn
            // 
            this.captionColumn.Caption = "Add In";
            this.captionColumn.FieldName = "AddInAttribute.Caption";
            this.captionColumn.Name = "captionColumn";
            this.captionColumn.Visible = true;
            this.captionColumn.VisibleIndex = 0;
            // 
            // descriptionColumn
            // 
            this.descriptionColumn.Caption = "Description";
            this.descriptionColumn.FieldName = "AddInAttribute.Description";
            this.descriptionColumn.Name = "descriptionColumn";
            // 
            // txtAddInDescription
            // 
            this.txtAddInDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAddInDescription.Location = new System.Drawing.Point(0, 215);
            this.txtAddInDescription.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this.txtAddInDescription.Name = "txtAddInDescription";
            this.txtAddInDescription.Properties.ReadOnly = true;
            this.txtAddInDescription.Size = new System.Drawing.Size(483, 182);
            this.txtAddInDescription.TabIndex = 28;
            // 
            // btnDisableAddIn
            // 
            this.btnDisableAddIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDisableAddIn.Location = new System.Drawing.Point(489, 373);
            this.btnDisableAddIn.Name = "btnDisableAddIn";
            this.btnDisableAddIn.Size = new System.Drawing.Size(75, 23);
            this.btnDisableAddIn.TabIndex = 27;
            this.btnDisableAddIn.Text = "&Disable";
            this.btnDisableAddIn.Click += new System.EventHandler(this.btnDisableAddin_Click);
            // 
            // btnEnableAddIn
            // 
            this.btnEnableAddIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEnableAddIn.Location = new System.Drawing.Point(489, 344);
            this.btnEnableAddIn.Name = "btnEnableAddIn";
            this.btnEnableAddIn.Size = new System.Drawing.Size(75, 23);
            this.btnEnableAddIn.TabIndex = 26;
            this.btnEnableAddIn.Text = "&Enable";
            this.btnEnableAddIn.Click += new System.EventHandler(this.btnEnableAddin_Click);
            // 
            // btnConfigureAddIn
            // 
            this.btnConfigureAddIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnConfigureAddIn.Location = new System.Drawing.Point(489, 215);
            this.btnConfigureAddIn.Name = "btnConfigureAddIn";
            this.btnConfigureAddIn.Size = new System.Drawing.Size(75, 23);
            this.btnConfigureAddIn.TabIndex = 25;
            this.btnConfigureAddIn.Text = "&Configure";
            this.btnConfigureAddIn.Click += new System.EventHandler(this.btnConfigureAddIn_Click);
            // 
            // AddInConfigurationEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.addInsPanel);
            this.Name = "AddInManager";
            this.Size = new System.Drawing.Size(564, 397);
            this.addInsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.addInsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.addInsGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAddInDescription.Properties)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        private GridColumn nameGridColumn;
        private GridColumn enabledColumn;
        private GridColumn captionColumn;
        private GridColumn descriptionColumn;
        private Panel addInsPanel;
        private DevExpress.XtraEditors.SimpleButton btnConfigureAddIn;
        private DevExpress.XtraEditors.SimpleButton btnDisableAddIn;
        private DevExpress.XtraEditors.SimpleButton btnEnableAddIn;
        private DevExpress.XtraEditors.MemoEdit txtAddInDescription;
        private DevExpress.XtraGrid.GridControl addInsGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView addInsGridView;

	}
}
