/*
 * A self-contained WinForms control that shows live sessions in a read-only DevExpress grid, with
 * no add, delete or edit. Its nine columns bind by field name to properties of the rows the grid
 * is given. Rows are sorted by Product, then Application, and a group count of two turns those
 * first two sort columns into nested group rows, with the group panel hidden.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A user control that provides the grid for viewing live sessions received from external sources.  This one is
    /// dumbed down to exclude the details window so that it can be used anywhere without a resultant dependency chain.
    /// </summary>
    public class SmallLiveSessionsGrid : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Create a new instance.
        /// </summary>
        public SmallLiveSessionsGrid()
        {
            // Builds the grid, its view and columns; the fields stay null until this runs.
            InitializeComponent();
        }

        /// <summary>
        /// When overridden in a derived class, releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The base call also disposes child controls, which includes the grid added to
            // Controls.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.localLiveSessions = new DevExpress.XtraGrid.GridControl();
            this.localLiveSessionsGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.liveSessionsProductColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.liveSessionsApplicationColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.liveSessionsEnvironmentColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.liveSessionsPromotionLevelColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.liveSessionsStartDateTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.liveSessionsMessageCountColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.liveSessionsCriticalCountColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.liveSessionsErrorCountColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.liveSessionsWarningCountColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.localLiveSessions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.localLiveSessionsGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // localLiveSessions
            // 
            this.localLiveSessions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.localLiveSessions.Location = new System.Drawing.Point(0, 0);
            this.localLiveSessions.MainView = this.localLiveSessionsGridView;
            this.localLiveSessions.Name = "localLiveSessions";
            this.localLiveSessions.Size = new System.Drawing.Size(366, 373);
            this.localLiveSessions.TabIndex = 36;
            this.localLiveSessions.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.localLiveSessionsGridView});
            // 
            // localLiveSessionsGridView
            // 
            this.localLiveSessionsGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.liveSessionsProductColumn,
            this.liveSessionsApplicationColumn,
            this.liveSessionsEnvironmentColumn,
            this.liveSessionsPromotionLevelColumn,
            this.liveSessionsStartDateTime,
            this.liveSessionsMessageCountColumn,
            this.liveSessionsCriticalCountColumn,
            this.liveSessionsErrorCountColumn,
            this.liveSessionsWarningCountColumn});
            this.localLiveSessionsGridView.GridControl = this.localLiveSessions;
            this.localLiveSessionsGridView.GroupCount = 2;
            this.localLiveSessionsGridView.Name = "localLiveSessionsGridView";
            this.localLiveSessionsGridView.OptionsBehavior.AllowAddRows = DefaultBoolean.False;
            this.localLiveSessionsGridView.OptionsBehavior.AllowDeleteRows = DefaultBoolean.False;
            this.localLiveSessionsGridView.OptionsBehavior.Editable = false;
            this.localLiveSessionsGridView.OptionsBehavior.ReadOnly = true;
            this.localLiveSessionsGridView.OptionsView.ShowGroupPanel = false;
            this.localLiveSessionsGridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.liveSessionsProductColumn, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.liveSessionsApplicationColumn, DevExpress.Data.ColumnSortOrder.Ascending)});
            // 
            // liveSessionsProductColumn
            // 
            this.liveSessionsProductColumn.Caption = "Product";
            this.liveSessionsProductColumn.FieldName = "Product";
            this.liveSessionsProductColumn.Name = "liveSessionsProductColumn";
            this.liveSessionsProductColumn.Visible = true;
            this.liveSessionsProductColumn.VisibleIndex = 0;
            // 
            // liveSessionsApplicationColumn
            // 
            this.liveSessionsApplicationColumn.Caption = "Application";
            this.liveSessionsApplicationColumn.FieldName = "Application";
            this.liveSessionsApplicationColumn.Name = "liveSessionsApplicationColumn";
            this.liveSessionsApplicationColumn.Visible = true;
            this.liveSessionsApplicationColumn.VisibleIndex = 0;
            // 
            // liveSessionsEnvironmentColumn
            // 
            this.liveSessionsEnvironmentColumn.Caption = "Environment";
            this.liveSessionsEnvironmentColumn.FieldName = "Environment";
            this.liveSessionsEnvironmentColumn.Name = "liveSessionsEnvironmentColumn";
            this.liveSessionsEnvironmentColumn.Visible = true;
            this.liveSessionsEnvironmentColumn.VisibleIndex = 5;
            // 
            // liveSessionsPromotionLevelColumn
            // 
            this.liveSessionsPromotionLevelColumn.Caption = "Promotion Level";
            this.liveSessionsPromotionLevelColumn.FieldName = "PromotionLevel";
            this.liveSessionsPromotionLevelColumn.Name = "liveSessionsPromotionLevelColumn";
            this.liveSessionsPromotionLevelColumn.Visible = true;
            this.liveSessionsPromotionLevelColumn.VisibleIndex = 6;
            // 
            // liveSessionsStartDateTime
            // 
            this.liveSessionsStartDateTime.Caption = "Started";
            this.liveSessionsStartDateTime.DisplayFormat.FormatString = "g";
            this.liveSessionsStartDateTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.liveSessionsStartDateTime.FieldName = "DisplayStartDateTime";
            this.liveSessionsStartDateTime.Name = "liveSessionsStartDateTime";
            this.liveSessionsStartDateTime.Visible = true;
            this.liveSessionsStartDateTime.VisibleIndex = 0;
            // 
            // liveSessionsMessageCountColumn
            // 
            this.liveSessionsMessageCountColumn.Caption = "Messages";
            this.liveSessionsMessageCountColumn.DisplayFormat.FormatString = "N0";
            this.liveSessionsMessageCountColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.liveSessionsMessageCountColumn.FieldName = "MessageCount";
            this.liveSessionsMessageCountColumn.Name = "liveSessionsMessageCountColumn";
            this.liveSessionsMessageCountColumn.Visible = true;
            this.liveSessionsMessageCountColumn.VisibleIndex = 1;
            // 
            // liveSessionsCriticalCountColumn
            // 
            this.liveSessionsCriticalCountColumn.Caption = "Critical";
            this.liveSessionsCriticalCountColumn.DisplayFormat.FormatString = "N0";
            this.liveSessionsCriticalCountColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.liveSessionsCriticalCountColumn.FieldName = "CriticalCount";
            this.liveSessionsCriticalCountColumn.Name = "liveSessionsCriticalCountColumn";
            this.liveSessionsCriticalCountColumn.Visible = true;
            this.liveSessionsCriticalCountColumn.VisibleIndex = 3;
            // 
            // liveSessionsErrorCountColumn
            // 
            this.liveSessionsErrorCountColumn.Caption = "Errors";
            this.liveSessionsErrorCountColumn.DisplayFormat.FormatString = "N0";
            this.liveSessionsErrorCountColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.liveSessionsErrorCountColumn.FieldName = "ErrorCount";
            this.liveSessionsErrorCountColumn.Name = "liveSessionsErrorCountColumn";
            this.liveSessionsErrorCountColumn.Visible = true;
            this.liveSessionsErrorCountColumn.VisibleIndex = 2;
            // 
            // liveSessionsWarningCountColumn
            // 
            this.liveSessionsWarningCountColumn.Caption = "Warnings";
            this.liveSessionsWarningCountColumn.DisplayFormat.FormatString = "N0";
            this.liveSessionsWarningCountColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.liveSessionsWarningCountColumn.FieldName = "WarningCount";
            this.liveSessionsWarningCountColumn.Name = "liveSessionsWarningCountColumn";
            this.liveSessionsWarningCountColumn.Visible = true;
            this.liveSessionsWarningCountColumn.VisibleIndex = 4;
            // 
            // SmallLiveSessionsGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.localLiveSessions);
            this.Name = "SmallLiveSessionsGrid";
            this.Size = new System.Drawing.Size(366, 373);
            ((System.ComponentModel.ISupportInitialize)(this.localLiveSessions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.localLiveSessionsGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components;
        private DevExpress.XtraGrid.GridControl localLiveSessions;
        /// <summary>
        /// Its count columns use the "N0" format: 12345 shows as "12,345" with no decimals, under a
        /// culture such as en-US.
        /// </summary>
        private GridView localLiveSessionsGridView;
        private GridColumn liveSessionsProductColumn;
        private GridColumn liveSessionsApplicationColumn;
        private GridColumn liveSessionsEnvironmentColumn;
        private GridColumn liveSessionsPromotionLevelColumn;
        /// <summary>
        /// Binds to DisplayStartDateTime and formats it with "g", which gives the short date plus
        /// the short time.
        /// </summary>
        private GridColumn liveSessionsStartDateTime;
        private GridColumn liveSessionsMessageCountColumn;
        private GridColumn liveSessionsCriticalCountColumn;
        private GridColumn liveSessionsErrorCountColumn;
        private GridColumn liveSessionsWarningCountColumn;
    }
}
