namespace Garvatec.Monitor.Windows.UI
{
    partial class UIProperties
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraGrid.GridControl propertiesGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView propertiesGridView;
        private DevExpress.XtraGrid.Columns.GridColumn propertiesGridNameColumn;
        private DevExpress.XtraGrid.Columns.GridColumn propertiesGridValueColumn;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.propertiesGrid = new DevExpress.XtraGrid.GridControl();
            this.propertiesGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.propertiesGridNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.propertiesGridValueColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.propertiesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertiesGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // propertiesGrid
            // 
            this.propertiesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertiesGrid.Location = new System.Drawing.Point(0, 0);
            this.propertiesGrid.MainView = this.propertiesGridView;
            this.propertiesGrid.Name = "propertiesGrid";
            this.propertiesGrid.Size = new System.Drawing.Size(225, 211);
            this.propertiesGrid.TabIndex = 4;
            this.propertiesGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.propertiesGridView});
            // 
            // propertiesGridView
            // 
            this.propertiesGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.propertiesGridNameColumn,
            this.propertiesGridValueColumn});
            this.propertiesGridView.GridControl = this.propertiesGrid;
            this.propertiesGridView.Name = "propertiesGridView";
            this.propertiesGridView.OptionsBehavior.Editable = false;
            this.propertiesGridView.OptionsBehavior.ReadOnly = true;
            this.propertiesGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.propertiesGridView.OptionsView.ShowGroupPanel = false;
            this.propertiesGridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.True;
            this.propertiesGridView.OptionsView.ShowIndicator = false;
            this.propertiesGridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.True;
            this.propertiesGridView.RowSeparatorHeight = 1;
            // 
            // propertiesGridNameColumn
            // 
            this.propertiesGridNameColumn.Caption = "Name";
            this.propertiesGridNameColumn.FieldName = "Key";
            this.propertiesGridNameColumn.Name = "propertiesGridNameColumn";
            this.propertiesGridNameColumn.Visible = true;
            this.propertiesGridNameColumn.VisibleIndex = 0;
            // 
            // propertiesGridValueColumn
            // 
            this.propertiesGridValueColumn.Caption = "Value";
            this.propertiesGridValueColumn.FieldName = "Value";
            this.propertiesGridValueColumn.Name = "propertiesGridValueColumn";
            this.propertiesGridValueColumn.Visible = true;
            this.propertiesGridValueColumn.VisibleIndex = 1;
            // 
            // UIProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.propertiesGrid);
            this.Name = "UIProperties";
            this.Size = new System.Drawing.Size(225, 211);
            ((System.ComponentModel.ISupportInitialize)(this.propertiesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertiesGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
