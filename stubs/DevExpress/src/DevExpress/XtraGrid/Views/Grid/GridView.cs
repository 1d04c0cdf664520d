// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// Shows the rows of the grid control's data source in columns, sorted, filtered and grouped. Data rows have
    /// handles 0..RowCount-1 in shown order; group rows have negative handles.
    /// </summary>
    public class GridView : BaseView
    {
        private readonly GridColumnCollection m_Columns;
        private readonly GridColumnSortInfoCollection m_SortInfo;
        private readonly GridOptionsBehavior m_OptionsBehavior = new GridOptionsBehavior();
        private readonly GridOptionsCustomization m_OptionsCustomization = new GridOptionsCustomization();
        private readonly GridOptionsFilter m_OptionsFilter = new GridOptionsFilter();
        private readonly GridOptionsPrint m_OptionsPrint = new GridOptionsPrint();
        private readonly GridOptionsSelection m_OptionsSelection = new GridOptionsSelection();
        private readonly GridOptionsView m_OptionsView = new GridOptionsView();
        private readonly GridViewAppearances m_Appearance = new GridViewAppearances();
        private readonly List<object> m_Source = new List<object>();
        private readonly List<int> m_DataRows = new List<int>();
        private readonly List<int> m_Display = new List<int>();
        private readonly List<GroupRow> m_Groups = new List<GroupRow>();
        private readonly SortedSet<int> m_Selected = new SortedSet<int>();
        private PropertyDescriptorCollection m_Properties = PropertyDescriptorCollection.Empty;
        private IBindingList m_BoundList;
        private int m_FocusedRowHandle = GridControl.InvalidRowHandle;
        private GridColumn m_FocusedColumn;
        private CriteriaOperator m_ActiveFilterCriteria;
        private bool m_ActiveFilterEnabled = true;
        private int m_SelectionLock;
        private bool m_SelectionChangedPending;

        /// <summary>Creates a view with no columns.</summary>
        public GridView()
        {
            m_Columns = new GridColumnCollection(this);
            m_SortInfo = new GridColumnSortInfoCollection(this);
            m_OptionsSelection.Changed += (sender, e) => GridControl?.SyncTable();
            m_OptionsView.Changed += (sender, e) => GridControl?.SyncTable();
        }

        /// <summary>Raised before a data cell is drawn.</summary>
        public event RowCellCustomDrawEventHandler CustomDrawCell;

        /// <summary>Raised when the view has no rows, to draw over its empty area.</summary>
        public event CustomDrawEventHandler CustomDrawEmptyForeground;

        /// <summary>Raised before a group row is drawn.</summary>
        public event RowObjectCustomDrawEventHandler CustomDrawGroupRow;

        /// <summary>Raised to style a data row.</summary>
        public event RowStyleEventHandler RowStyle;

        /// <summary>Raised when the focused column changes.</summary>
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;

        /// <summary>Raised when the focused row changes.</summary>
        public event FocusedRowChangedEventHandler FocusedRowChanged;

        /// <summary>Raised when the selected rows change.</summary>
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>Raised when a mouse button is pressed over the view.</summary>
        public event MouseEventHandler MouseDown;

        /// <summary>Raised when a mouse button is released over the view.</summary>
        public event MouseEventHandler MouseUp;

        /// <summary>Raised when the mouse moves over the view.</summary>
        public event MouseEventHandler MouseMove;

        /// <summary>Raised when a key is released in the view.</summary>
        public event KeyEventHandler KeyUp;

        /// <summary>The columns.</summary>
        public GridColumnCollection Columns { get { return m_Columns; } }

        /// <summary>The columns the rows are sorted and grouped by.</summary>
        public GridColumnSortInfoCollection SortInfo { get { return m_SortInfo; } }

        /// <summary>How many columns group the rows.</summary>
        public int GroupCount
        {
            get { return m_SortInfo.GroupCount; }
            set { m_SortInfo.GroupCount = value; }
        }

        /// <summary>How the view behaves.</summary>
        public GridOptionsBehavior OptionsBehavior { get { return m_OptionsBehavior; } }

        /// <summary>What the user may change.</summary>
        public GridOptionsCustomization OptionsCustomization { get { return m_OptionsCustomization; } }

        /// <summary>How the view is filtered.</summary>
        public GridOptionsFilter OptionsFilter { get { return m_OptionsFilter; } }

        /// <summary>How the view prints.</summary>
        public GridOptionsPrint OptionsPrint { get { return m_OptionsPrint; } }

        /// <summary>How rows are selected.</summary>
        public GridOptionsSelection OptionsSelection { get { return m_OptionsSelection; } }

        /// <summary>What the view shows.</summary>
        public GridOptionsView OptionsView { get { return m_OptionsView; } }

        /// <summary>The appearances of the view's parts.</summary>
        public GridViewAppearances Appearance { get { return m_Appearance; } }

        /// <summary>How the focused cell is outlined.</summary>
        public DrawFocusRectStyle FocusRectStyle { get; set; }

        /// <summary>How the view scrolls.</summary>
        public ScrollStyleFlags ScrollStyle { get; set; }

        /// <summary>The height of the line between rows.</summary>
        public int RowSeparatorHeight { get; set; }

        /// <summary>The filter applied to the rows.</summary>
        public CriteriaOperator ActiveFilterCriteria
        {
            get { return m_ActiveFilterCriteria; }
            set
            {
                m_ActiveFilterCriteria = value;
                RefreshData();
            }
        }

        /// <summary>Whether the filter is applied.</summary>
        public bool ActiveFilterEnabled
        {
            get { return m_ActiveFilterEnabled; }
            set
            {
                m_ActiveFilterEnabled = value;
                RefreshData();
            }
        }

        /// <summary>The number of data rows shown.</summary>
        public override int RowCount { get { return m_DataRows.Count; } }

        /// <summary>The number of rows shown, group rows included.</summary>
        internal int DisplayRowCount { get { return m_Display.Count; } }

        /// <summary>The focused row handle, GridControl.InvalidRowHandle when none.</summary>
        public int FocusedRowHandle
        {
            get { return m_FocusedRowHandle; }
            set
            {
                if (!IsValidRowHandle(value))
                {
                    value = GridControl.InvalidRowHandle;
                }

                SetFocusedRow(value, true);
            }
        }

        /// <summary>The focused column; the first shown column until the user focuses another.</summary>
        public GridColumn FocusedColumn
        {
            get { return m_FocusedColumn ?? VisibleColumns.FirstOrDefault(); }
        }

        /// <summary>The row object of the focused row.</summary>
        public object GetFocusedRow()
        {
            return GetRow(m_FocusedRowHandle);
        }

        /// <summary>The row object of a row handle, null for a group row or an invalid handle.</summary>
        public override object GetRow(int rowHandle)
        {
            if ((rowHandle < 0) || (rowHandle >= m_DataRows.Count))
            {
                return null;
            }

            return m_Source[m_DataRows[rowHandle]];
        }

        /// <summary>The value of a field in a row; for a group row, the group's value when the field groups it.</summary>
        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            if (IsGroupRow(rowHandle))
            {
                var group = m_Groups[-rowHandle - 1];
                return string.Equals(group.Column.FieldName, fieldName, StringComparison.Ordinal) ? group.Value : null;
            }

            var row = GetRow(rowHandle);
            return (row == null) ? null : GetFieldValue(row, fieldName);
        }

        /// <summary>The value of a column in a row.</summary>
        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            return (column == null) ? null : GetRowCellValue(rowHandle, column.FieldName);
        }

        /// <summary>The text shown for a column in a row.</summary>
        internal string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            return column.DisplayFormat.GetDisplayText(GetRowCellValue(rowHandle, column));
        }

        /// <summary>The value a group row stands for.</summary>
        public object GetGroupRowValue(int rowHandle)
        {
            return IsGroupRow(rowHandle) ? m_Groups[-rowHandle - 1].Value : null;
        }

        /// <summary>The row handle of the data source row at an index, InvalidRowHandle when it is not shown.</summary>
        public int GetRowHandle(int dataSourceIndex)
        {
            var handle = m_DataRows.IndexOf(dataSourceIndex);
            return (handle < 0) ? GridControl.InvalidRowHandle : handle;
        }

        /// <summary>The handle of the first row whose field equals a value, InvalidRowHandle when none.</summary>
        public int LocateByValue(string fieldName, object value)
        {
            for (int handle = 0; handle < m_DataRows.Count; handle++)
            {
                if (Equals(GetRowCellValue(handle, fieldName), value))
                {
                    return handle;
                }
            }

            return GridControl.InvalidRowHandle;
        }

        /// <summary>Whether a handle is a group row.</summary>
        internal bool IsGroupRow(int rowHandle)
        {
            return (rowHandle < 0) && (rowHandle != GridControl.InvalidRowHandle) && (-rowHandle - 1 < m_Groups.Count);
        }

        /// <summary>Whether a handle is a data or group row of the view.</summary>
        internal bool IsValidRowHandle(int rowHandle)
        {
            return ((rowHandle >= 0) && (rowHandle < m_DataRows.Count)) || IsGroupRow(rowHandle);
        }

        /// <summary>Focuses the first row.</summary>
        public void MoveFirst()
        {
            if (m_Display.Count > 0)
            {
                FocusedRowHandle = m_Display[0];
            }
        }

        /// <summary>The selected row handles; the focused row when several rows may not be selected.</summary>
        public int[] GetSelectedRows()
        {
            if (!m_OptionsSelection.MultiSelect)
            {
                return IsValidRowHandle(m_FocusedRowHandle) ? new[] { m_FocusedRowHandle } : new int[0];
            }

            return m_Display.Where(handle => m_Selected.Contains(handle)).ToArray();
        }

        /// <summary>Whether a row is selected.</summary>
        internal bool IsRowSelected(int rowHandle)
        {
            return m_OptionsSelection.MultiSelect ? m_Selected.Contains(rowHandle) : (rowHandle == m_FocusedRowHandle);
        }

        /// <summary>Selects a row.</summary>
        public void SelectRow(int rowHandle)
        {
            if (IsValidRowHandle(rowHandle) && m_Selected.Add(rowHandle))
            {
                GridControl?.SyncSelection();
                OnSelectionChanged();
            }
        }

        /// <summary>Unselects every row.</summary>
        public void ClearSelection()
        {
            if (m_Selected.Count > 0)
            {
                m_Selected.Clear();
                GridControl?.SyncSelection();
                OnSelectionChanged();
            }
        }

        /// <summary>Starts a batch of selection changes reported once at the end.</summary>
        public void BeginSelection()
        {
            m_SelectionLock++;
        }

        /// <summary>Ends a batch of selection changes.</summary>
        public void EndSelection()
        {
            if ((m_SelectionLock > 0) && (--m_SelectionLock == 0) && m_SelectionChangedPending)
            {
                m_SelectionChangedPending = false;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }

        /// <summary>Opens every group; groups are always shown opened here.</summary>
        public void ExpandAllGroups()
        {
            GridControl?.SyncTable();
        }

        /// <summary>Shows the hidden columns in a menu from which the user shows them again.</summary>
        public void ShowCustomization()
        {
            var menu = new ContextMenuStrip();
            foreach (var column in m_Columns.Where(column => !column.Visible))
            {
                var target = column;
                menu.Items.Add(column.Caption, null, (sender, e) => target.Visible = true);
            }

            if ((menu.Items.Count > 0) && (GridControl != null))
            {
                menu.Show(GridControl, new Point(0, 0));
            }
        }

        /// <summary>What lies at a point of the grid control.</summary>
        public new GridHitInfo CalcHitInfo(Point pt)
        {
            if (GridControl != null)
            {
                return GridControl.CalcHitInfo(this, pt);
            }

            return new GridHitInfo { HitPoint = pt };
        }

        /// <summary>What lies at a point of the grid control.</summary>
        protected override BaseHitInfo CalcHitInfoCore(Point pt)
        {
            return CalcHitInfo(pt);
        }

        /// <summary>Reloads the rows from the grid control's data source.</summary>
        internal override void RefreshData()
        {
            if (IsDataUpdateLocked)
            {
                return;
            }

            var focusedRow = GetRow(m_FocusedRowHandle);
            var selectedRows = new HashSet<object>(m_Selected.Where(handle => handle >= 0).Select(handle => GetRow(handle)));
            LoadSource();
            BuildRows();

            m_Selected.Clear();
            for (int handle = 0; handle < m_DataRows.Count; handle++)
            {
                if (selectedRows.Contains(GetRow(handle)))
                {
                    m_Selected.Add(handle);
                }
            }

            var newFocus = GridControl.InvalidRowHandle;
            if (focusedRow != null)
            {
                var index = m_Source.IndexOf(focusedRow);
                newFocus = (index < 0) ? GridControl.InvalidRowHandle : GetRowHandle(index);
            }

            if ((newFocus == GridControl.InvalidRowHandle) && (m_DataRows.Count > 0))
            {
                newFocus = m_Display[0];
            }

            GridControl?.SyncTable();
            SetFocusedRow(newFocus, true);
        }

        /// <summary>Writes the columns, sorting and grouping as XML.</summary>
        public override void SaveLayoutToStream(Stream stream)
        {
            var layout = new XElement("Layout",
                new XElement("Columns", m_Columns.Select(column => new XElement("Column",
                    new XAttribute("Name", column.Name ?? string.Empty),
                    new XAttribute("FieldName", column.FieldName),
                    new XAttribute("VisibleIndex", column.VisibleIndex),
                    new XAttribute("Width", column.Width)))),
                new XElement("Sort", new XAttribute("GroupCount", m_SortInfo.GroupCount), m_SortInfo.Select(info => new XElement("By",
                    new XAttribute("FieldName", info.Column.FieldName),
                    new XAttribute("Order", info.SortOrder)))));
            var writer = new StreamWriter(stream);
            writer.Write(layout.ToString());
            writer.Flush();
        }

        /// <summary>Reads columns, sorting and grouping written by SaveLayoutToStream.</summary>
        public override void RestoreLayoutFromStream(Stream stream)
        {
            var layout = XElement.Parse(new StreamReader(stream).ReadToEnd());
            BeginDataUpdate();
            try
            {
                foreach (var element in layout.Element("Columns").Elements("Column"))
                {
                    var column = m_Columns.ColumnByFieldName((string)element.Attribute("FieldName"));
                    if (column != null)
                    {
                        column.VisibleIndex = (int)element.Attribute("VisibleIndex");
                        column.Width = (int)element.Attribute("Width");
                    }
                }

                var sort = layout.Element("Sort");
                var infos = sort.Elements("By")
                    .Select(element => new GridColumnSortInfo(m_Columns.ColumnByFieldName((string)element.Attribute("FieldName")),
                        (ColumnSortOrder)Enum.Parse(typeof(ColumnSortOrder), (string)element.Attribute("Order"))))
                    .Where(info => info.Column != null)
                    .ToArray();
                m_SortInfo.ClearAndAddRange(infos, (int)sort.Attribute("GroupCount"));
            }
            finally
            {
                EndDataUpdate();
            }
        }

        /// <summary>The shown columns in shown order.</summary>
        public IList<GridColumn> VisibleColumns
        {
            get
            {
                return m_Columns.Where(column => column.Visible && (m_OptionsView.ShowGroupedColumns || (column.GroupIndex < 0)))
                    .OrderBy(column => column.VisibleIndex)
                    .ToList();
            }
        }

        /// <summary>The row handles in shown order, group rows included.</summary>
        internal IList<int> DisplayHandles { get { return m_Display; } }

        /// <summary>The level, column and value of a group row.</summary>
        internal void GetGroupInfo(int rowHandle, out int level, out GridColumn column, out object value, out int count)
        {
            var group = m_Groups[-rowHandle - 1];
            level = group.Level;
            column = group.Column;
            value = group.Value;
            count = group.Count;
        }

        /// <summary>Called by the columns when they change.</summary>
        internal void OnColumnsChanged()
        {
            GridControl?.SyncTable();
        }

        /// <summary>Called by the sort list when it changes.</summary>
        internal void OnSortChanged()
        {
            if (GridControl != null)
            {
                RefreshData();
            }
        }

        /// <summary>Moves the focus, telling the grid control and the handlers.</summary>
        internal void SetFocusedRow(int rowHandle, bool syncTable)
        {
            var previous = m_FocusedRowHandle;
            if (previous == rowHandle)
            {
                return;
            }

            m_FocusedRowHandle = rowHandle;
            if (syncTable)
            {
                GridControl?.SyncFocus();
            }

            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(rowHandle));
            if (!m_OptionsSelection.MultiSelect)
            {
                OnSelectionChanged();
            }
        }

        /// <summary>Moves the column focus, telling the handlers.</summary>
        internal void SetFocusedColumn(GridColumn column)
        {
            var previous = m_FocusedColumn;
            if (previous == column)
            {
                return;
            }

            m_FocusedColumn = column;
            FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs());
        }

        /// <summary>Takes the selection the user made in the grid control.</summary>
        internal void SetSelection(IEnumerable<int> rowHandles)
        {
            var handles = new SortedSet<int>(rowHandles);
            if (!handles.SetEquals(m_Selected))
            {
                m_Selected.Clear();
                m_Selected.UnionWith(handles);
                OnSelectionChanged();
            }
        }

        /// <summary>The value of a field of a row object; a dotted name is followed one property at a time.</summary>
        internal object GetFieldValue(object row, string fieldName)
        {
            var property = m_Properties.Find(fieldName, false) ?? TypeDescriptor.GetProperties(row).Find(fieldName, false);
            if ((property == null) && fieldName.Contains("."))
            {
                foreach (string part in fieldName.Split('.'))
                {
                    row = (row == null) ? null : TypeDescriptor.GetProperties(row).Find(part, false)?.GetValue(row);
                }
                return row;
            }
            return property?.GetValue(row);
        }

        /// <summary>Raises the custom-draw and style events for the grid control.</summary>
        internal void RaiseCustomDrawCell(RowCellCustomDrawEventArgs e)
        {
            CustomDrawCell?.Invoke(this, e);
        }

        internal void RaiseCustomDrawEmptyForeground(CustomDrawEventArgs e)
        {
            CustomDrawEmptyForeground?.Invoke(this, e);
        }

        internal void RaiseCustomDrawGroupRow(RowObjectCustomDrawEventArgs e)
        {
            CustomDrawGroupRow?.Invoke(this, e);
        }

        internal void RaiseRowStyle(RowStyleEventArgs e)
        {
            RowStyle?.Invoke(this, e);
        }

        internal bool HasCustomDrawCell { get { return CustomDrawCell != null; } }

        internal bool HasCustomDrawGroupRow { get { return CustomDrawGroupRow != null; } }

        internal bool HasRowStyle { get { return RowStyle != null; } }

        internal void RaiseMouseDown(MouseEventArgs e)
        {
            MouseDown?.Invoke(this, e);
        }

        internal void RaiseMouseUp(MouseEventArgs e)
        {
            MouseUp?.Invoke(this, e);
        }

        internal void RaiseMouseMove(MouseEventArgs e)
        {
            MouseMove?.Invoke(this, e);
        }

        internal void RaiseKeyUp(KeyEventArgs e)
        {
            KeyUp?.Invoke(this, e);
        }

        /// <summary>Loads the data when given to a grid control.</summary>
        protected override void OnGridControlChanged()
        {
            RefreshData();
        }

        /// <summary>Stops listening to the data source.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Listen(null);
            }

            base.Dispose(disposing);
        }

        private void OnSelectionChanged()
        {
            if (m_SelectionLock > 0)
            {
                m_SelectionChangedPending = true;
                return;
            }

            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
        }

        private void LoadSource()
        {
            m_Source.Clear();
            var dataSource = (GridControl == null) ? null : GridControl.DataSource;
            var list = ResolveList(dataSource);
            if (list == null)
            {
                m_Properties = PropertyDescriptorCollection.Empty;
                Listen(null);
                return;
            }

            foreach (var row in list)
            {
                m_Source.Add(row);
            }

            m_Properties = ListBindingHelper.GetListItemProperties(list);
            Listen(list as IBindingList);
            if ((m_Columns.Count == 0) && (m_Properties.Count > 0))
            {
                foreach (PropertyDescriptor property in m_Properties)
                {
                    m_Columns.Add(new GridColumn { FieldName = property.Name, Name = "col" + property.Name, Visible = true });
                }
            }
        }

        private static IList ResolveList(object dataSource)
        {
            if (dataSource == null)
            {
                return null;
            }

            var list = ListBindingHelper.GetList(dataSource) as IList;
            if (list != null)
            {
                return list;
            }

            var enumerable = ListBindingHelper.GetList(dataSource) as IEnumerable;
            return (enumerable == null) ? null : new ArrayList(enumerable.Cast<object>().ToList());
        }

        private void Listen(IBindingList list)
        {
            if (m_BoundList == list)
            {
                return;
            }

            if (m_BoundList != null)
            {
                m_BoundList.ListChanged -= BoundList_ListChanged;
            }

            m_BoundList = list;
            if (m_BoundList != null)
            {
                m_BoundList.ListChanged += BoundList_ListChanged;
            }
        }

        private void BoundList_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Lists may change on worker threads; the view reloads on the grid control's thread.
            var grid = GridControl;
            if ((grid != null) && grid.IsHandleCreated && grid.InvokeRequired)
            {
                grid.BeginInvoke(new MethodInvoker(RefreshData));
                return;
            }

            RefreshData();
        }

        private void BuildRows()
        {
            m_DataRows.Clear();
            m_Display.Clear();
            m_Groups.Clear();

            for (int index = 0; index < m_Source.Count; index++)
            {
                var row = m_Source[index];
                if (m_ActiveFilterEnabled && (m_ActiveFilterCriteria != null) && !m_ActiveFilterCriteria.Fit(field => GetFieldValue(row, field)))
                {
                    continue;
                }

                m_DataRows.Add(index);
            }

            var sorts = m_SortInfo.Where(info => (info.Column != null) && (info.SortOrder != ColumnSortOrder.None)).ToList();
            var groupCount = Math.Min(m_SortInfo.GroupCount, sorts.Count);
            if (sorts.Count > 0)
            {
                // A stable sort keeps the data source order between equal rows.
                var ordered = m_DataRows.Select((sourceIndex, position) => new { sourceIndex, position }).ToList();
                ordered.Sort((left, right) =>
                {
                    for (int level = 0; level < sorts.Count; level++)
                    {
                        var info = sorts[level];
                        var leftValue = SortKey(info.Column, GetFieldValue(m_Source[left.sourceIndex], info.Column.FieldName), level < groupCount);
                        var rightValue = SortKey(info.Column, GetFieldValue(m_Source[right.sourceIndex], info.Column.FieldName), level < groupCount);
                        var result = CompareValues(leftValue, rightValue);
                        if (result != 0)
                        {
                            return (info.SortOrder == ColumnSortOrder.Descending) ? -result : result;
                        }
                    }

                    return left.position.CompareTo(right.position);
                });
                m_DataRows.Clear();
                m_DataRows.AddRange(ordered.Select(item => item.sourceIndex));
            }

            var current = new object[groupCount];
            var open = new GroupRow[groupCount];
            for (int handle = 0; handle < m_DataRows.Count; handle++)
            {
                var row = m_Source[m_DataRows[handle]];
                var changedLevel = -1;
                for (int level = 0; level < groupCount; level++)
                {
                    var value = SortKey(sorts[level].Column, GetFieldValue(row, sorts[level].Column.FieldName), true);
                    if ((handle == 0) || (changedLevel >= 0) || !Equals(current[level], value))
                    {
                        if (changedLevel < 0)
                        {
                            changedLevel = level;
                        }

                        current[level] = value;
                        var group = new GroupRow { Level = level, Column = sorts[level].Column, Value = value };
                        m_Groups.Add(group);
                        open[level] = group;
                        m_Display.Add(-m_Groups.Count);
                    }
                }

                for (int level = 0; level < groupCount; level++)
                {
                    open[level].Count++;
                }

                m_Display.Add(handle);
            }
        }

        private static object SortKey(GridColumn column, object value, bool grouping)
        {
            if (grouping && (value is DateTime))
            {
                var date = (DateTime)value;
                switch (column.GroupInterval)
                {
                    case ColumnGroupInterval.Date:
                    case ColumnGroupInterval.DateRange:
                        return date.Date;
                    case ColumnGroupInterval.DateMonth:
                        return new DateTime(date.Year, date.Month, 1);
                    case ColumnGroupInterval.DateYear:
                        return new DateTime(date.Year, 1, 1);
                }
            }

            return value;
        }

        private static int CompareValues(object left, object right)
        {
            if ((left == null) || (left == DBNull.Value))
            {
                return ((right == null) || (right == DBNull.Value)) ? 0 : -1;
            }

            if ((right == null) || (right == DBNull.Value))
            {
                return 1;
            }

            var comparable = left as IComparable;
            if ((comparable != null) && (left.GetType() == right.GetType()))
            {
                return comparable.CompareTo(right);
            }

            return string.Compare(left.ToString(), right.ToString(), StringComparison.CurrentCulture);
        }

        private sealed class GroupRow
        {
            public int Level;
            public GridColumn Column;
            public object Value;
            public int Count;
        }
    }
}
