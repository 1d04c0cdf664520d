// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// A grid that shows the rows of its data source through its main view; the rows are shown in a WinForms
    /// DataGridView filling the control.
    /// </summary>
    public class GridControl : Control, ISupportInitialize
    {
        /// <summary>The handle of no row.</summary>
        public const int InvalidRowHandle = int.MinValue;

        private readonly List<BaseView> m_ViewCollection = new List<BaseView>();
        private readonly UserLookAndFeel m_LookAndFeel = new UserLookAndFeel();
        private readonly GridEmbeddedNavigator m_EmbeddedNavigator = new GridEmbeddedNavigator();
        private readonly GridTable m_Table;
        private object m_DataSource;
        private BaseView m_MainView;
        private BaseView m_OwnDefaultView;
        private int m_UpdateCount;
        private bool m_Syncing;

        /// <summary>Creates a grid with a grid view as its main view.</summary>
        public GridControl()
        {
            m_Table = new GridTable(this) { Dock = DockStyle.Fill };
            Controls.Add(m_Table);
            m_OwnDefaultView = new GridView();
            MainView = m_OwnDefaultView;
        }

        /// <summary>The data shown: a list, a list source or a data table.</summary>
        public object DataSource
        {
            get { return m_DataSource; }
            set
            {
                m_DataSource = value;
                RefreshDataSource();
            }
        }

        /// <summary>The view shown.</summary>
        public BaseView MainView
        {
            get { return m_MainView; }
            set
            {
                if (m_MainView == value)
                {
                    return;
                }

                m_MainView = value;
                if ((m_OwnDefaultView != null) && (value != m_OwnDefaultView))
                {
                    // The view made by the constructor is dropped once the designer or the caller gives one.
                    m_ViewCollection.Remove(m_OwnDefaultView);
                    m_OwnDefaultView.Dispose();
                    m_OwnDefaultView = null;
                }

                if ((value != null) && !m_ViewCollection.Contains(value))
                {
                    m_ViewCollection.Add(value);
                }

                if (value != null)
                {
                    value.GridControl = this;
                }

                SyncTable();
            }
        }

        /// <summary>The view shown.</summary>
        public BaseView DefaultView { get { return m_MainView; } }

        /// <summary>The views of the grid.</summary>
        public ViewRepositoryCollection ViewCollection { get { return new ViewRepositoryCollection(this, m_ViewCollection); } }

        /// <summary>The skin settings; skins are not drawn by this stand-in.</summary>
        public UserLookAndFeel LookAndFeel { get { return m_LookAndFeel; } }

        /// <summary>The record navigator at the bottom.</summary>
        public GridEmbeddedNavigator EmbeddedNavigator { get { return m_EmbeddedNavigator; } }

        /// <summary>Whether selection and focus are restored after a data reload.</summary>
        public DefaultBoolean AllowRestoreSelectionAndFocusedRow { get; set; }

        /// <summary>Whether only designed detail views are shown.</summary>
        public bool ShowOnlyPredefinedDetails { get; set; }

        /// <summary>Starts a batch of changes.</summary>
        public void BeginUpdate()
        {
            m_UpdateCount++;
            m_MainView?.BeginDataUpdate();
        }

        /// <summary>Ends a batch of changes and shows them.</summary>
        public void EndUpdate()
        {
            if (m_UpdateCount > 0)
            {
                m_UpdateCount--;
                m_MainView?.EndDataUpdate();
            }
        }

        /// <summary>Starts initialization by the designer.</summary>
        public void BeginInit()
        {
            BeginUpdate();
        }

        /// <summary>Ends initialization by the designer.</summary>
        public void EndInit()
        {
            EndUpdate();
        }

        /// <summary>Reloads the data into every view.</summary>
        public void RefreshDataSource()
        {
            foreach (var view in m_ViewCollection.Where(view => view.GridControl == this))
            {
                view.RefreshData();
            }
        }

        /// <summary>The view at a point: the main view, the only one shown.</summary>
        public BaseView GetViewAt(Point pt)
        {
            return m_MainView;
        }

        /// <summary>Writes the shown rows of the main view to an Excel 97 file.</summary>
        public void ExportToXls(string filePath, XlsExportOptions options)
        {
            GridExporter.WriteXls(m_MainView as GridView, filePath);
        }

        /// <summary>Writes the shown rows of the main view to an Excel workbook.</summary>
        public void ExportToXlsx(string filePath, XlsxExportOptions options)
        {
            GridExporter.WriteXlsx(m_MainView as GridView, filePath);
        }

        /// <summary>The hit info of a point for a view; only the main view is shown.</summary>
        internal GridHitInfo CalcHitInfo(GridView view, Point pt)
        {
            var info = new GridHitInfo { HitPoint = pt };
            if (view != m_MainView)
            {
                return info;
            }

            var hit = m_Table.HitTest(pt.X, pt.Y);
            switch (hit.Type)
            {
                case DataGridViewHitTestType.Cell:
                    info.RowHandle = HandleAt(hit.RowIndex);
                    info.Column = ColumnAt(hit.ColumnIndex);
                    info.HitTest = view.IsGroupRow(info.RowHandle) ? GridHitTest.GroupRow : GridHitTest.RowCell;
                    break;
                case DataGridViewHitTestType.RowHeader:
                    info.RowHandle = HandleAt(hit.RowIndex);
                    info.HitTest = GridHitTest.RowIndicator;
                    break;
                case DataGridViewHitTestType.ColumnHeader:
                    info.Column = ColumnAt(hit.ColumnIndex);
                    info.HitTest = GridHitTest.Column;
                    break;
                default:
                    info.HitTest = m_Table.ClientRectangle.Contains(pt) ? GridHitTest.EmptyRow : GridHitTest.None;
                    break;
            }

            return info;
        }

        /// <summary>Shows the main view's columns and rows in the table.</summary>
        internal void SyncTable()
        {
            var view = m_MainView as GridView;
            m_Syncing = true;
            try
            {
                m_Table.Rows.Clear();
                m_Table.Columns.Clear();
                if (view == null)
                {
                    return;
                }

                m_Table.MultiSelect = view.OptionsSelection.MultiSelect;
                m_Table.RowHeadersVisible = view.OptionsView.ShowIndicator;
                foreach (var column in view.VisibleColumns)
                {
                    var tableColumn = new DataGridViewTextBoxColumn
                    {
                        HeaderText = column.OptionsColumn.ShowCaption ? column.Caption : string.Empty,
                        Width = Math.Max(column.Width, 5),
                        ToolTipText = column.ToolTip,
                        SortMode = DataGridViewColumnSortMode.Programmatic,
                        Resizable = column.OptionsColumn.AllowSize ? DataGridViewTriState.True : DataGridViewTriState.False,
                        Tag = column
                    };
                    if (column.SortOrder != DevExpress.Data.ColumnSortOrder.None)
                    {
                        tableColumn.HeaderCell.SortGlyphDirection = (column.SortOrder == DevExpress.Data.ColumnSortOrder.Ascending) ? SortOrder.Ascending : SortOrder.Descending;
                    }

                    m_Table.Columns.Add(tableColumn);
                }

                if (m_Table.Columns.Count > 0)
                {
                    m_Table.RowCount = view.DisplayRowCount;
                }
            }
            finally
            {
                m_Syncing = false;
            }

            SyncFocus();
            SyncSelection();
            m_Table.Invalidate();
        }

        /// <summary>Shows the main view's focused row in the table.</summary>
        internal void SyncFocus()
        {
            var view = m_MainView as GridView;
            if ((view == null) || (m_Table.Columns.Count == 0))
            {
                return;
            }

            var index = view.DisplayHandles.IndexOf(view.FocusedRowHandle);
            m_Syncing = true;
            try
            {
                m_Table.CurrentCell = (index < 0) ? null : m_Table.Rows[index].Cells[0];
                if (!view.OptionsSelection.MultiSelect)
                {
                    m_Table.ClearSelection();
                    if (index >= 0)
                    {
                        m_Table.Rows[index].Selected = true;
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // The table refuses to move its current cell while it is being laid out; it follows on the next sync.
            }
            finally
            {
                m_Syncing = false;
            }
        }

        /// <summary>Shows the main view's selected rows in the table.</summary>
        internal void SyncSelection()
        {
            var view = m_MainView as GridView;
            if ((view == null) || !view.OptionsSelection.MultiSelect || (m_Table.Columns.Count == 0))
            {
                return;
            }

            m_Syncing = true;
            try
            {
                for (int index = 0; index < m_Table.RowCount; index++)
                {
                    var selected = view.IsRowSelected(view.DisplayHandles[index]);
                    if (((m_Table.Rows.GetRowState(index) & DataGridViewElementStates.Selected) != 0) != selected)
                    {
                        m_Table.Rows[index].Selected = selected;
                    }
                }
            }
            finally
            {
                m_Syncing = false;
            }
        }

        /// <summary>The row handle of a table row.</summary>
        internal int HandleAt(int rowIndex)
        {
            var view = m_MainView as GridView;
            if ((view == null) || (rowIndex < 0) || (rowIndex >= view.DisplayHandles.Count))
            {
                return InvalidRowHandle;
            }

            return view.DisplayHandles[rowIndex];
        }

        /// <summary>The grid column of a table column.</summary>
        internal GridColumn ColumnAt(int columnIndex)
        {
            return ((columnIndex < 0) || (columnIndex >= m_Table.Columns.Count)) ? null : (GridColumn)m_Table.Columns[columnIndex].Tag;
        }

        /// <summary>Whether the table is being filled by the grid, so its events are not the user's.</summary>
        internal bool IsSyncing { get { return m_Syncing; } }

        /// <summary>Raises the grid control's own mouse and key events for the table's.</summary>
        internal void ForwardMouseDown(MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        internal void ForwardMouseUp(MouseEventArgs e)
        {
            OnMouseUp(e);
        }

        internal void ForwardMouseMove(MouseEventArgs e)
        {
            OnMouseMove(e);
        }

        internal void ForwardClick(EventArgs e)
        {
            OnClick(e);
        }

        internal void ForwardDoubleClick(EventArgs e)
        {
            OnDoubleClick(e);
        }

        internal void ForwardMouseDoubleClick(MouseEventArgs e)
        {
            OnMouseDoubleClick(e);
        }

        internal void ForwardKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        internal void ForwardKeyUp(KeyEventArgs e)
        {
            OnKeyUp(e);
        }
    }
}
