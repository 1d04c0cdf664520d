// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX): the grid control. It shows the records of its
// data source, filtered, sorted and grouped as its root table says, in a WinForms list view in details mode.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX
{
    /// <summary>A grid showing the records of a data source.</summary>
    public class GridEX : Control, ISupportInitialize
    {
        private GridEXLayout m_DesignTimeLayout;
        private readonly ListView m_List;
        private readonly List<GridEXRow> m_Rows = new List<GridEXRow>();
        private readonly List<GridEXRow> m_Records = new List<GridEXRow>();
        private readonly HashSet<string> m_CollapsedGroups = new HashSet<string>();
        private readonly HashSet<object> m_ExpandedRecords = new HashSet<object>();
        private readonly GridEXSelectedItemCollection m_SelectedItems;
        private readonly GridEXFormatStyle m_RowFormatStyle = new GridEXFormatStyle();
        private readonly GridEXFormatStyle m_FocusCellFormatStyle = new GridEXFormatStyle();
        private readonly GridEXFormatStyle m_SelectedFormatStyle = new GridEXFormatStyle();
        private readonly GridEXFormatStyle m_SelectedInactiveFormatStyle = new GridEXFormatStyle();
        private readonly GridEXFormatStyleCollection m_FormatStyles = new GridEXFormatStyleCollection();
        private readonly GridEXLayoutCollection m_Layouts = new GridEXLayoutCollection();
        private readonly GridEXBuiltInTextCollection m_BuiltInTexts = new GridEXBuiltInTextCollection();
        private readonly VisualStyleManager m_VisualStyleManager = new VisualStyleManager();
        private GridEXTable m_RootTable;
        private object m_DataSource;
        private string m_DataMember;
        private IBindingList m_BoundList;
        private int m_Position = -1;
        private int m_InitCount;
        private bool m_BindingSuspended;
        private bool m_RetrieveStructure;
        private bool m_Rebuilding;
        private bool m_Syncing;
        private bool m_ColumnAutoResize;
        private SelectionMode m_SelectionMode;
        private GridEXColumn[] m_VisibleColumns = new GridEXColumn[0];
        private bool m_SizePending;
        private const int ColumnButtonWidth = 18;

        /// <summary>Creates an empty grid.</summary>
        public GridEX()
        {
            m_SelectedItems = new GridEXSelectedItemCollection(this);
            // The saved layout marked current is the one the grid starts with.
            m_Layouts.Added += layout =>
            {
                if (layout.IsCurrentLayout)
                {
                    LoadLayout(layout.LayoutString);
                }
            };
            m_List = new ListView
            {
                Dock = DockStyle.Fill,
                View = System.Windows.Forms.View.Details,
                FullRowSelect = true,
                HideSelection = false,
                MultiSelect = false,
                VirtualMode = true,
                OwnerDraw = true
            };
            // The list draws itself, except for the cells given an image, which the grid draws.
            m_List.DrawColumnHeader += (sender, e) => e.DrawDefault = true;
            m_List.DrawItem += (sender, e) => e.DrawDefault = false;
            m_List.DrawSubItem += List_DrawSubItem;
            m_List.RetrieveVirtualItem += List_RetrieveVirtualItem;
            m_List.SelectedIndexChanged += List_SelectedIndexChanged;
            m_List.MouseDown += (sender, e) => OnMouseDown(e);
            m_List.MouseUp += List_MouseUp;
            m_List.KeyDown += List_KeyDown;
            m_List.KeyUp += (sender, e) => OnKeyUp(e);
            m_List.DoubleClick += List_DoubleClick;
            m_List.ItemDrag += List_ItemDrag;
            Controls.Add(m_List);
            RootTable = new GridEXTable();
            GroupByBoxVisible = true;
            AutomaticSort = true;
        }

        #region Events

        /// <summary>Raised when the selection or the current row changes.</summary>
        public event EventHandler SelectionChanged;

        /// <summary>Raised when the current cell changes.</summary>
        public event EventHandler CurrentCellChanged;

        /// <summary>Raised when the root table is replaced.</summary>
        public event EventHandler RootTableChanged;

        /// <summary>Raised when a column is shown or hidden.</summary>
        public event ColumnActionEventHandler ColumnVisibleChanged;

        /// <summary>Raised when a row is double-clicked.</summary>
        public event RowActionEventHandler RowDoubleClick;

        /// <summary>Raised when a row is loaded from the data source.</summary>
        public event RowLoadEventHandler LoadingRow;

        /// <summary>Raised before a row is shown, to change its cells' texts.</summary>
        public event RowLoadEventHandler FormattingRow;

        /// <summary>Raised when a cell has been updated.</summary>
        public event ColumnActionEventHandler CellUpdated;

        /// <summary>Raised when a cell's value changes.</summary>
        public event ColumnActionEventHandler CellValueChanged;

        /// <summary>Raised when a column button is clicked.</summary>
        public event ColumnActionEventHandler ColumnButtonClick;

        /// <summary>Raised when a link cell is clicked.</summary>
        public event ColumnActionEventHandler LinkClicked;

        /// <summary>Raised when a drop-down closes.</summary>
        public event DropDownHideEventHandler DropDownHide;

        /// <summary>Raised when the grid meets an error.</summary>
        public event ErrorEventHandler Error;

        /// <summary>Raised to ask for the child list of a row.</summary>
        public event GetChildListEventHandler GetChildList;

        /// <summary>Raised to ask for the object of a new row.</summary>
        public event GetNewRowEventHandler GetNewRow;

        /// <summary>Raised when rows are dragged.</summary>
        public event RowDragEventHandler RowDrag;

        /// <summary>Raised before a record is deleted.</summary>
        public event RowActionCancelEventHandler DeletingRecord;

        #endregion

        #region Data

        /// <summary>Gets or sets the data source whose records the grid shows.</summary>
        [DefaultValue(null)]
        public object DataSource
        {
            get { return m_DataSource; }
            set { SetDataBinding(value, m_DataMember); }
        }

        /// <summary>Gets or sets the list of the data source shown.</summary>
        [DefaultValue(null)]
        public string DataMember
        {
            get { return m_DataMember; }
            set { SetDataBinding(m_DataSource, value); }
        }

        /// <summary>Gets whether the grid is bound to a data source.</summary>
        public BoundMode BoundMode
        {
            get { return (m_DataSource == null) ? BoundMode.Unbound : BoundMode.Bound; }
        }

        /// <summary>Binds the grid to a data source and a list in it.</summary>
        public void SetDataBinding(object dataSource, string dataMember)
        {
            if (m_BoundList != null)
            {
                m_BoundList.ListChanged -= BoundList_ListChanged;
            }

            m_DataSource = dataSource;
            m_DataMember = dataMember;
            m_BoundList = GetList() as IBindingList;
            if (m_BoundList != null)
            {
                m_BoundList.ListChanged += BoundList_ListChanged;
            }
            m_Position = -1;
            m_SelectedItems.Reset(new int[0]);
            // A root table without columns takes them from the data source when it is bound, not when the code
            // sets or clears a table of its own later.
            m_RetrieveStructure = true;
            Rebuild();
        }

        /// <summary>Reads the data source again.</summary>
        public void Refetch()
        {
            Rebuild();
        }

        /// <summary>Stops following changes of the data source.</summary>
        public void SuspendBinding()
        {
            m_BindingSuspended = true;
        }

        /// <summary>Follows changes of the data source again, and reads it.</summary>
        public void ResumeBinding()
        {
            m_BindingSuspended = false;
            Rebuild();
        }

        /// <summary>Writes pending edits to the data source (cells write through, so there are none).</summary>
        public bool UpdateData()
        {
            return true;
        }

        /// <summary>Removes every column, group and sort key.</summary>
        public void ClearStructure()
        {
            RootTable.Groups.Clear();
            RootTable.SortKeys.Clear();
            RootTable.Columns.Clear();
            RootTable.FilterCondition = null;
        }

        #endregion

        #region Structure and appearance

        /// <summary>Gets or sets the table of the top-level records.</summary>
        public GridEXTable RootTable
        {
            get { return m_RootTable; }
            set
            {
                if (ReferenceEquals(m_RootTable, value))
                {
                    return;
                }
                if (m_RootTable != null)
                {
                    m_RootTable.GridEX = null;
                }
                m_RootTable = value ?? new GridEXTable();
                m_RootTable.GridEX = this;
                Rebuild();
                EventHandler handler = RootTableChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the layout built in the designer; setting it loads its layout string into the root table.
        /// </summary>
        public GridEXLayout DesignTimeLayout
        {
            get { return m_DesignTimeLayout; }
            set
            {
                m_DesignTimeLayout = value;
                if (value != null)
                {
                    LoadLayout(value.LayoutString);
                }
            }
        }

        /// <summary>
        /// Adds to the root table the columns a layout string names (GridEXLayoutData/RootTable/Columns, each with
        /// Key, DataMember and Caption, and where given ColumnType, EditType, HasValueList, Visible and a ButtonStyle
        /// other than NoButton), its format conditions (RootTable/FormatConditions, each with Key,
        /// ColumnKey, ConditionOperator, Value1 and FormatStyle/FontBold) and its named styles (FormatStyles, each with
        /// Key and where given BackColor, BackColorGradient and BackgroundGradientMode).
        /// </summary>
        private void LoadLayout(string layoutString)
        {
            if (string.IsNullOrEmpty(layoutString))
            {
                return;
            }
            XElement layout = XElement.Parse(layoutString);
            foreach (XElement definition in layout.Elements("FormatStyles").Elements())
            {
                m_FormatStyles.Add(new GridEXFormatStyle((string)definition.Element("Key") ?? (string)definition.Attribute("ID"))
                {
                    BackColor = LayoutColor(definition.Element("BackColor")),
                    BackColorGradient = LayoutColor(definition.Element("BackColorGradient")),
                    BackgroundGradientMode = (BackgroundGradientMode)Enum.Parse(typeof(BackgroundGradientMode), (string)definition.Element("BackgroundGradientMode") ?? "None")
                });
            }
            XElement table = layout.Element("RootTable");
            if (table == null)
            {
                return;
            }
            foreach (XElement definition in table.Elements("Columns").Elements())
            {
                string key = (string)definition.Element("Key") ?? (string)definition.Attribute("ID");
                if (string.IsNullOrEmpty(key) || (RootTable.Columns[key] != null))
                {
                    continue;
                }
                string buttonStyle = (string)definition.Element("ButtonStyle");
                RootTable.Columns.Add(new GridEXColumn(key)
                {
                    DataMember = (string)definition.Element("DataMember") ?? key,
                    Caption = (string)definition.Element("Caption") ?? key,
                    ColumnType = (ColumnType)Enum.Parse(typeof(ColumnType), (string)definition.Element("ColumnType") ?? "Text"),
                    EditType = (EditType)Enum.Parse(typeof(EditType), (string)definition.Element("EditType") ?? "NoEdit"),
                    HasValueList = (string)definition.Element("HasValueList") == "True",
                    HasButton = (buttonStyle != null) && (buttonStyle != "NoButton"),
                    Visible = (string)definition.Element("Visible") != "False"
                });
            }
            // A format condition names its column by key; a column the binding creates later is read the same way.
            foreach (XElement definition in table.Elements("FormatConditions").Elements())
            {
                string key = (string)definition.Element("Key") ?? (string)definition.Attribute("ID");
                if (RootTable.FormatConditions[key] != null)
                {
                    continue;
                }
                string columnKey = (string)definition.Element("ColumnKey");
                GridEXColumn column = RootTable.Columns[columnKey] ?? new GridEXColumn(columnKey);
                var conditionOperator = (ConditionOperator)Enum.Parse(typeof(ConditionOperator), (string)definition.Element("ConditionOperator"));
                var condition = new GridEXFormatCondition(column, conditionOperator, (string)definition.Element("Value1")) { Key = key };
                if ((string)definition.Element("FormatStyle")?.Element("FontBold") == "True")
                {
                    condition.FormatStyle.FontBold = InheritableBoolean.True;
                }
                RootTable.FormatConditions.Add(condition);
            }
        }

        /// <summary>Reads a colour of a layout (a name, #RRGGBB or "R, G, B"); none is the empty colour.</summary>
        private static Color LayoutColor(XElement value)
        {
            return (value == null) ? Color.Empty : (Color)new ColorConverter().ConvertFromInvariantString(value.Value);
        }

        /// <summary>Gets the saved layouts.</summary>
        public GridEXLayoutCollection Layouts
        {
            get { return m_Layouts; }
        }

        /// <summary>Gets the named styles.</summary>
        public GridEXFormatStyleCollection FormatStyles
        {
            get { return m_FormatStyles; }
        }

        /// <summary>Gets the texts the grid shows by itself.</summary>
        public GridEXBuiltInTextCollection BuiltInTexts
        {
            get { return m_BuiltInTexts; }
        }

        /// <summary>Gets the style of the rows.</summary>
        public GridEXFormatStyle RowFormatStyle
        {
            get { return m_RowFormatStyle; }
        }

        /// <summary>Gets the style of the focused cell.</summary>
        public GridEXFormatStyle FocusCellFormatStyle
        {
            get { return m_FocusCellFormatStyle; }
        }

        /// <summary>Gets the style of selected rows.</summary>
        public GridEXFormatStyle SelectedFormatStyle
        {
            get { return m_SelectedFormatStyle; }
        }

        /// <summary>Gets the style of selected rows while the grid has no focus.</summary>
        public GridEXFormatStyle SelectedInactiveFormatStyle
        {
            get { return m_SelectedInactiveFormatStyle; }
        }

        /// <summary>Gets the manager sharing the visual style.</summary>
        public VisualStyleManager VisualStyleManager
        {
            get { return m_VisualStyleManager; }
        }

        /// <summary>Gets or sets the visual style.</summary>
        public VisualStyle VisualStyle { get; set; }

        /// <summary>Gets or sets the colour scheme.</summary>
        public Office2007ColorScheme Office2007ColorScheme { get; set; }

        /// <summary>Gets or sets the areas drawn with the system theme.</summary>
        public ThemedArea ThemedAreas { get; set; }

        /// <summary>Gets or sets how records are shown.</summary>
        public View View { get; set; }

        /// <summary>Gets or sets the border style.</summary>
        public BorderStyle BorderStyle { get; set; }

        /// <summary>Gets or sets when cell tool tips show.</summary>
        public CellToolTip CellToolTip { get; set; }

        /// <summary>Gets or sets which grid lines show.</summary>
        public GridLines GridLines
        {
            get { return m_List.GridLines ? GridLines.Both : GridLines.None; }
            set { m_List.GridLines = (value != GridLines.None); }
        }

        /// <summary>Gets or sets which scroll bars show.</summary>
        public ScrollBars ScrollBars
        {
            get { return m_List.Scrollable ? ScrollBars.Automatic : ScrollBars.None; }
            set { m_List.Scrollable = (value != ScrollBars.None); }
        }

        /// <summary>Gets or sets the images cells and groups use.</summary>
        public ImageList ImageList
        {
            get { return m_List.SmallImageList; }
            set { m_List.SmallImageList = value; }
        }

        /// <summary>Gets or sets whether the group-by box shows.</summary>
        public bool GroupByBoxVisible { get; set; }

        /// <summary>Where the totals of each group show; this stand-in keeps the setting only.</summary>
        public GroupTotals GroupTotals { get; set; }

        /// <summary>Gets or sets whether grouped columns are hidden.</summary>
        public InheritableBoolean HideColumnsWhenGrouped { get; set; }

        /// <summary>Gets or sets how the selection shows without focus.</summary>
        public HideSelection HideSelection { get; set; }

        /// <summary>Gets or sets whether child tables show.</summary>
        public bool Hierarchical { get; set; }

        /// <summary>Gets or sets whether the record navigator shows.</summary>
        public bool RecordNavigator { get; set; }

        /// <summary>Gets or sets whether row headers show.</summary>
        public InheritableBoolean RowHeaders { get; set; }

        /// <summary>Gets or sets whether column set headers show.</summary>
        public InheritableBoolean ColumnSetHeaders { get; set; }

        /// <summary>Gets or sets whether a total row shows.</summary>
        public InheritableBoolean TotalRow { get; set; }

        /// <summary>Gets or sets whether records may be added.</summary>
        public InheritableBoolean AllowAddNew { get; set; }

        /// <summary>Gets or sets whether cells may be edited.</summary>
        public InheritableBoolean AllowEdit { get; set; }

        /// <summary>Gets or sets whether records may be deleted.</summary>
        public InheritableBoolean AllowDelete { get; set; }

        /// <summary>Gets or sets whether columns may be dragged.</summary>
        public bool AllowColumnDrag { get; set; }

        /// <summary>Gets or sets whether a header click sorts.</summary>
        public bool AutomaticSort { get; set; }

        /// <summary>Gets or sets where the empty-grid text is aligned.</summary>
        public ContentAlignment EmptyGridInfoAlignment { get; set; }

        /// <summary>Gets or sets what the Enter key does.</summary>
        public EnterKeyBehavior EnterKeyBehavior { get; set; }

        /// <summary>Gets or sets how columns size themselves.</summary>
        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }

        /// <summary>Gets or sets whether columns fill the grid's width.</summary>
        public bool ColumnAutoResize
        {
            get { return m_ColumnAutoResize; }
            set
            {
                m_ColumnAutoResize = value;
                if (value)
                {
                    FillWidth();
                }
            }
        }

        /// <summary>Gets or sets whether one or many rows can be selected.</summary>
        public SelectionMode SelectionMode
        {
            get { return m_SelectionMode; }
            set
            {
                m_SelectionMode = value;
                m_List.MultiSelect = (value != SelectionMode.SingleSelection);
            }
        }

        /// <summary>Sizes every visible column to its widest cell, measured as formatted for showing.</summary>
        public void AutoSizeColumns()
        {
            RowLoadEventHandler formatting = FormattingRow;
            if (formatting != null)
            {
                foreach (GridEXRow row in m_Records)
                {
                    formatting(this, new RowLoadEventArgs(row));
                }
            }
            foreach (GridEXColumn column in VisibleColumns())
            {
                AutoSizeColumn(column);
            }
        }

        #endregion

        #region Rows

        /// <summary>Gets the number of rows shown (records and group rows).</summary>
        public int RowCount
        {
            get { return m_Rows.Count; }
        }

        /// <summary>Gets the number of records that pass the filter.</summary>
        public int RecordCount
        {
            get { return m_Records.Count; }
        }

        /// <summary>Gets or sets the position of the current row (-1 for none).</summary>
        public int Row
        {
            get { return m_Position; }
            set { MoveTo(value); }
        }

        /// <summary>Gets the current row.</summary>
        public GridEXRow CurrentRow
        {
            get { return GetRow(); }
        }

        /// <summary>Gets the selected rows.</summary>
        public GridEXSelectedItemCollection SelectedItems
        {
            get { return m_SelectedItems; }
        }

        /// <summary>Gets the current row, or null.</summary>
        public GridEXRow GetRow()
        {
            return GetRow(m_Position);
        }

        /// <summary>Gets the row at a position, or null.</summary>
        public GridEXRow GetRow(int position)
        {
            return ((position >= 0) && (position < m_Rows.Count)) ? m_Rows[position] : null;
        }

        /// <summary>Gets the record showing an object of the data source, or null.</summary>
        public GridEXRow GetRow(object dataRow)
        {
            return m_Records.FirstOrDefault(row => Equals(row.DataRow, dataRow));
        }

        /// <summary>Gets the rows shown.</summary>
        public GridEXRow[] GetRows()
        {
            return m_Rows.ToArray();
        }

        /// <summary>Gets every record that passes the filter, in display order.</summary>
        public GridEXRow[] GetDataRows()
        {
            return m_Records.ToArray();
        }

        /// <summary>Makes the first row current.</summary>
        public void MoveFirst()
        {
            MoveTo(0);
        }

        /// <summary>Makes the last row current.</summary>
        public void MoveLast()
        {
            MoveTo(m_Rows.Count - 1);
        }

        /// <summary>Makes the next row current.</summary>
        public void MoveNext()
        {
            MoveTo(Math.Min(m_Position + 1, m_Rows.Count - 1));
        }

        /// <summary>Makes the previous row current.</summary>
        public void MovePrevious()
        {
            MoveTo(Math.Max(m_Position - 1, 0));
        }

        /// <summary>Scrolls the current row into view.</summary>
        public void EnsureVisible()
        {
            EnsureVisible(m_Position);
        }

        /// <summary>Scrolls a row into view.</summary>
        public void EnsureVisible(int position)
        {
            if ((position >= 0) && (position < m_List.VirtualListSize))
            {
                m_List.EnsureVisible(position);
            }
        }

        /// <summary>
        /// Finds the next record, from a start position in a direction (1 forward, -1 backward), that passes a
        /// condition, and makes it current. A negative start position searches the whole grid.
        /// </summary>
        public bool Find(GridEXFilterCondition condition, int startRow, int direction)
        {
            if ((condition == null) || (m_Rows.Count == 0))
            {
                return false;
            }

            int step = (direction < 0) ? -1 : 1;
            int position;
            if (startRow < 0)
            {
                position = (step > 0) ? 0 : m_Rows.Count - 1;
            }
            else
            {
                position = (direction == 0) ? startRow : startRow + step;
            }

            for (; (position >= 0) && (position < m_Rows.Count); position += step)
            {
                GridEXRow row = m_Rows[position];
                if ((row.RowType == RowType.Record) && condition.EvaluateRow(row))
                {
                    MoveTo(position);
                    EnsureVisible(position);
                    return true;
                }
            }
            return false;
        }

        /// <summary>Finds the next record whose cell of a column passes an operator and value.</summary>
        public bool Find(GridEXColumn column, ConditionOperator conditionOperator, object value, int startRow, int direction)
        {
            return Find(new GridEXFilterCondition(column, conditionOperator, value), startRow, direction);
        }

        /// <summary>Shows the records under every group row.</summary>
        public void ExpandGroups()
        {
            m_CollapsedGroups.Clear();
            Rebuild();
        }

        /// <summary>Hides the records under every group row.</summary>
        public void CollapseGroups()
        {
            foreach (GridEXRow row in AllGroupRows())
            {
                m_CollapsedGroups.Add(GroupPath(row));
            }
            Rebuild();
        }

        /// <summary>Shows the child records of every record of a hierarchical grid.</summary>
        public void ExpandRecords()
        {
            foreach (GridEXRow record in m_Records)
            {
                if (record.DataRow != null)
                {
                    m_ExpandedRecords.Add(record.DataRow);
                }
            }
            Rebuild();
        }

        /// <summary>Hides the child records of every record.</summary>
        public void CollapseRecords()
        {
            m_ExpandedRecords.Clear();
            Rebuild();
        }

        /// <summary>Gets the selected rows as lines of tab-separated cell texts, headed by the column captions.</summary>
        public string GetClipString()
        {
            GridEXColumn[] columns = VisibleColumns().ToArray();
            var text = new StringBuilder();
            text.Append(string.Join("\t", columns.Select(column => column.Caption))).Append("\r\n");
            IEnumerable<GridEXRow> rows = (m_SelectedItems.Count > 0)
                ? m_SelectedItems.Positions.OrderBy(position => position).Select(GetRow)
                : m_Records;
            foreach (GridEXRow row in rows.Where(row => (row != null) && (row.RowType == RowType.Record)))
            {
                text.Append(string.Join("\t", columns.Select(column => row.Cells[column].Text))).Append("\r\n");
            }
            return text.ToString();
        }

        /// <summary>Gets the position of the row at a point of the grid, or -1.</summary>
        public int RowPositionFromPoint(int x, int y)
        {
            ListViewItem item = m_List.GetItemAt(x, y);
            return (item == null) ? -1 : item.Index;
        }

        /// <summary>Gets the column at a point of the grid, or null.</summary>
        public GridEXColumn ColumnFromPoint(int x, int y)
        {
            int left = 0;
            GridEXColumn[] columns = VisibleColumns().ToArray();
            for (int index = 0; (index < columns.Length) && (index < m_List.Columns.Count); index++)
            {
                left += m_List.Columns[index].Width;
                if (x < left)
                {
                    return columns[index];
                }
            }
            return null;
        }

        #endregion

        #region ISupportInitialize

        /// <inheritdoc />
        public void BeginInit()
        {
            m_InitCount++;
        }

        /// <inheritdoc />
        public void EndInit()
        {
            if (m_InitCount > 0)
            {
                m_InitCount--;
            }
            if (m_InitCount == 0)
            {
                Rebuild();
            }
        }

        #endregion

        #region Raising events

        /// <summary>Raises <see cref="ColumnVisibleChanged"/>.</summary>
        protected virtual void OnColumnVisibleChanged(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler handler = ColumnVisibleChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>Raises <see cref="SelectionChanged"/>.</summary>
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            EventHandler handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
            handler = CurrentCellChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>Raises <see cref="RowDoubleClick"/>.</summary>
        protected virtual void OnRowDoubleClick(RowActionEventArgs e)
        {
            RowActionEventHandler handler = RowDoubleClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>Raises <see cref="Error"/>, showing the message unless a handler declines.</summary>
        protected virtual void OnError(ErrorEventArgs e)
        {
            ErrorEventHandler handler = Error;
            if (handler != null)
            {
                handler(this, e);
            }
            if (e.DisplayErrorMessage)
            {
                MessageBox.Show(this, e.ErrorMessage, Text);
            }
        }

        /// <inheritdoc />
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (m_ColumnAutoResize)
            {
                FillWidth();
            }
        }

        #endregion

        #region Internal notifications

        internal IEnumerable<GridEXColumn> VisibleColumns()
        {
            return RootTable.Columns.Cast<GridEXColumn>().Where(column => column.Visible);
        }

        internal void TableChanged(GridEXTable table)
        {
            if (!m_Rebuilding)
            {
                Rebuild();
            }
        }

        internal void ColumnVisibilityChanged(GridEXColumn column)
        {
            Rebuild();
            OnColumnVisibleChanged(new ColumnActionEventArgs(column));
        }

        internal void AutoSizeColumn(GridEXColumn column)
        {
            int width = TextRenderer.MeasureText(column.Caption ?? string.Empty, Font).Width;
            foreach (GridEXRow row in m_Records)
            {
                GridEXCell cell = row.Cells[column];
                int image = (string.IsNullOrEmpty(cell.ImageKey) || (ImageList == null)) ? 0 : ImageList.ImageSize.Width + 4;
                width = Math.Max(width, image + TextRenderer.MeasureText(cell.Text, Font).Width);
            }
            column.Width = width + 12;
            RefreshList();
        }

        internal void RowExpansionChanged(GridEXRow row)
        {
            if (row.RowType == RowType.GroupRow)
            {
                string path = GroupPath(row);
                if (row.Expanded)
                {
                    m_CollapsedGroups.Remove(path);
                }
                else
                {
                    m_CollapsedGroups.Add(path);
                }
            }
            else if (row.DataRow != null)
            {
                if (row.Expanded)
                {
                    m_ExpandedRecords.Add(row.DataRow);
                }
                else
                {
                    m_ExpandedRecords.Remove(row.DataRow);
                }
            }
            if (!m_Rebuilding)
            {
                Rebuild();
            }
        }

        internal void SetGroupLevelExpanded(int level, bool expanded)
        {
            foreach (GridEXRow row in AllGroupRows().Where(row => row.Group.Index == level))
            {
                if (expanded)
                {
                    m_CollapsedGroups.Remove(GroupPath(row));
                }
                else
                {
                    m_CollapsedGroups.Add(GroupPath(row));
                }
            }
            Rebuild();
        }

        internal void SelectionUpdated()
        {
            if (m_SelectedItems.Count > 0)
            {
                m_Position = m_SelectedItems.Positions.Last();
            }
            SyncListSelection();
            OnSelectionChanged(EventArgs.Empty);
        }

        #endregion

        #region Building the rows

        private IList GetList()
        {
            if (m_DataSource == null)
            {
                return null;
            }
            object list = ListBindingHelper.GetList(m_DataSource, m_DataMember);
            var asList = list as IList;
            if (asList != null)
            {
                return asList;
            }
            var enumerable = list as IEnumerable;
            return (enumerable == null) ? null : enumerable.Cast<object>().ToList();
        }

        private void Rebuild()
        {
            if ((m_InitCount > 0) || m_BindingSuspended || m_Rebuilding)
            {
                return;
            }

            m_Rebuilding = true;
            try
            {
                object currentData = (GetRow() == null) ? null : GetRow().DataRow;
                List<object> selectedData = m_SelectedItems.Positions.Select(GetRow)
                    .Where(row => (row != null) && (row.RowType == RowType.Record)).Select(row => row.DataRow).ToList();

                IList list = GetList();
                if ((m_DataSource != null) && m_RetrieveStructure)
                {
                    EnsureColumns(RootTable, list ?? m_DataSource);
                    m_RetrieveStructure = (RootTable.Columns.Count == 0);
                }
                BuildRecords(list);
                BuildRows();

                // Rows are found again by their objects, so the current row and the selection survive a re-read.
                m_Position = -1;
                var positions = new List<int>();
                foreach (GridEXRow row in m_Rows)
                {
                    if ((row.RowType == RowType.Record) && (currentData != null) && Equals(row.DataRow, currentData))
                    {
                        m_Position = row.Position;
                    }
                    if ((row.RowType == RowType.Record) && selectedData.Contains(row.DataRow))
                    {
                        positions.Add(row.Position);
                    }
                }
                m_SelectedItems.Reset(positions);
            }
            finally
            {
                m_Rebuilding = false;
            }

            RefreshList();
        }

        private static void EnsureColumns(GridEXTable table, object list)
        {
            if (table.Columns.Count > 0)
            {
                return;
            }

            PropertyDescriptorCollection properties = ListBindingHelper.GetListItemProperties(list);
            foreach (PropertyDescriptor property in properties)
            {
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                table.Columns.Add(new GridEXColumn(property.Name)
                {
                    Caption = property.DisplayName,
                    DataTypeCode = Type.GetTypeCode(type),
                    ColumnType = (type == typeof(bool)) ? ColumnType.CheckBox : ColumnType.Text
                });
            }
        }

        private void BuildRecords(IList list)
        {
            m_Records.Clear();
            if (list == null)
            {
                return;
            }

            GridEXFilterCondition filter = (RootTable.FilterCondition == null) ? null : RootTable.FilterCondition.FilterCondition;
            var records = new List<GridEXRow>();
            for (int index = 0; index < list.Count; index++)
            {
                var row = new GridEXRow(this, RootTable, RowType.Record, list[index]) { RowIndex = index };
                RowLoadEventHandler loading = LoadingRow;
                if (loading != null)
                {
                    loading(this, new RowLoadEventArgs(row));
                }
                if ((filter == null) || !filter.Enabled || filter.EvaluateRow(row))
                {
                    LoadChildRows(row);
                    records.Add(row);
                }
            }

            // Groups sort first, outermost first, then the sort keys; the sort is stable, so ties keep the source order.
            var keys = new List<Tuple<GridEXColumn, SortOrder, Func<object, object>>>();
            foreach (GridEXGroup group in RootTable.Groups)
            {
                GridEXGroup captured = group;
                keys.Add(Tuple.Create(group.Column, group.SortOrder, (Func<object, object>)captured.GroupKey));
            }
            foreach (GridEXSortKey sortKey in RootTable.SortKeys)
            {
                keys.Add(Tuple.Create(sortKey.Column, sortKey.SortOrder, (Func<object, object>)(value => value)));
            }

            IEnumerable<GridEXRow> ordered = records;
            IOrderedEnumerable<GridEXRow> sorted = null;
            foreach (Tuple<GridEXColumn, SortOrder, Func<object, object>> key in keys)
            {
                Tuple<GridEXColumn, SortOrder, Func<object, object>> captured = key;
                Func<GridEXRow, object> selector = row => captured.Item3(row.Cells[captured.Item1].Value);
                IComparer<object> comparer = new ValueComparer(captured.Item1.SortComparer);
                if (sorted == null)
                {
                    sorted = (captured.Item2 == SortOrder.Ascending) ? ordered.OrderBy(selector, comparer) : ordered.OrderByDescending(selector, comparer);
                }
                else
                {
                    sorted = (captured.Item2 == SortOrder.Ascending) ? sorted.ThenBy(selector, comparer) : sorted.ThenByDescending(selector, comparer);
                }
            }
            m_Records.AddRange(sorted ?? ordered);
        }

        /// <summary>
        /// Loads the child records of a record of a hierarchical grid: the list a GetChildList handler gives, or
        /// else the list in the record's property named by the child table's data member.
        /// </summary>
        private void LoadChildRows(GridEXRow row)
        {
            if (!Hierarchical || (RootTable.ChildTables.Count == 0))
            {
                return;
            }

            GridEXTable childTable = RootTable.ChildTables[0];
            childTable.GridEX = this;
            var request = new GetChildListEventArgs(row);
            GetChildListEventHandler handler = GetChildList;
            if (handler != null)
            {
                handler(this, request);
            }
            IEnumerable children = request.ChildList;
            if ((children == null) && !string.IsNullOrEmpty(childTable.DataMember) && (row.DataRow != null))
            {
                PropertyDescriptor property = TypeDescriptor.GetProperties(row.DataRow).Find(childTable.DataMember, true);
                children = (property == null) ? null : property.GetValue(row.DataRow) as IEnumerable;
            }
            if (children == null)
            {
                return;
            }

            EnsureColumns(childTable, children);
            int index = 0;
            foreach (object item in children)
            {
                row.ChildRows.Add(new GridEXRow(this, childTable, RowType.Record, item) { Parent = row, RowIndex = index++ });
            }
            row.SetExpandedState((row.DataRow != null) && m_ExpandedRecords.Contains(row.DataRow));
        }

        private void BuildRows()
        {
            m_Rows.Clear();
            var topRows = BuildLevel(m_Records, 0, null);
            AddVisible(topRows);
            for (int position = 0; position < m_Rows.Count; position++)
            {
                m_Rows[position].Position = position;
            }
        }

        private List<GridEXRow> BuildLevel(List<GridEXRow> records, int level, GridEXRow parent)
        {
            if (level >= RootTable.Groups.Count)
            {
                foreach (GridEXRow record in records)
                {
                    record.Parent = parent;
                }
                return records;
            }

            GridEXGroup group = RootTable.Groups[level];
            var rows = new List<GridEXRow>();
            GridEXRow groupRow = null;
            object groupKey = null;
            var members = new List<GridEXRow>();
            foreach (GridEXRow record in records)
            {
                object key = group.GroupKey(record.Cells[group.Column].Value);
                if ((groupRow == null) || (GridEXFilterCondition.Compare(key, groupKey) != 0))
                {
                    if (groupRow != null)
                    {
                        groupRow.ChildRows.AddRange(BuildLevel(members, level + 1, groupRow));
                    }
                    groupRow = new GridEXRow(this, RootTable, RowType.GroupRow, null) { Group = group, GroupValue = key, Parent = parent };
                    groupKey = key;
                    members = new List<GridEXRow>();
                    rows.Add(groupRow);
                }
                members.Add(record);
            }
            if (groupRow != null)
            {
                groupRow.ChildRows.AddRange(BuildLevel(members, level + 1, groupRow));
            }

            foreach (GridEXRow row in rows)
            {
                // The stored state is set without notifying, since the rows are being built.
                row.Expanded = !m_CollapsedGroups.Contains(GroupPath(row));
            }
            return rows;
        }

        private void AddVisible(IEnumerable<GridEXRow> rows)
        {
            foreach (GridEXRow row in rows)
            {
                m_Rows.Add(row);
                if ((row.ChildRows.Count > 0) && row.Expanded)
                {
                    AddVisible(row.ChildRows);
                }
            }
        }

        private IEnumerable<GridEXRow> AllGroupRows()
        {
            var groupRows = new List<GridEXRow>();
            foreach (GridEXRow record in m_Records)
            {
                for (GridEXRow parent = record.Parent; parent != null; parent = parent.Parent)
                {
                    if (!groupRows.Contains(parent))
                    {
                        groupRows.Add(parent);
                    }
                }
            }
            return groupRows;
        }

        private static string GroupPath(GridEXRow row)
        {
            var path = new StringBuilder();
            for (GridEXRow current = row; current != null; current = current.Parent)
            {
                path.Insert(0, "/" + current.Group.Index + "=" + current.GroupValue);
            }
            return path.ToString();
        }

        #endregion

        #region The list view

        private void RefreshList()
        {
            // The list view is virtual: it asks for the items it shows, so large grids stay quick and
            // FormattingRow is raised for the rows as they are shown.
            GridEXColumn[] columns = VisibleColumns().ToArray();
            m_Syncing = true;
            m_List.BeginUpdate();
            try
            {
                m_VisibleColumns = columns;
                m_List.SelectedIndices.Clear();
                m_List.VirtualListSize = 0;
                m_List.Columns.Clear();
                foreach (GridEXColumn column in columns)
                {
                    m_List.Columns.Add(column.Caption ?? column.Key, column.Width);
                }
                m_List.VirtualListSize = m_Rows.Count;
                foreach (int position in m_SelectedItems.Positions)
                {
                    m_List.SelectedIndices.Add(position);
                }
            }
            finally
            {
                m_List.EndUpdate();
                m_Syncing = false;
            }
        }

        private void List_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            GridEXRow row = GetRow(e.ItemIndex);
            if (row == null)
            {
                e.Item = new ListViewItem(new string[Math.Max(m_VisibleColumns.Length, 1)]);
                return;
            }
            RowLoadEventHandler formatting = FormattingRow;
            if (formatting != null)
            {
                formatting(this, new RowLoadEventArgs(row));
            }
            e.Item = CreateItem(row, m_VisibleColumns);
        }

        private ListViewItem CreateItem(GridEXRow row, GridEXColumn[] columns)
        {
            var texts = new string[Math.Max(columns.Length, 1)];
            if (row.RowType == RowType.GroupRow)
            {
                int depth = row.Group.Index;
                texts[0] = new string(' ', depth * 4) + (row.Expanded ? "- " : "+ ") + row.GroupCaption + GroupHeaderTotalsText(row);
                for (int index = 1; index < texts.Length; index++)
                {
                    texts[index] = string.Empty;
                }
            }
            else if (!ReferenceEquals(row.Table, RootTable))
            {
                // A child record shows its own table's visible columns, indented under its parent.
                GridEXColumn[] childColumns = row.Table.Columns.Cast<GridEXColumn>().Where(column => column.Visible).ToArray();
                for (int index = 0; index < texts.Length; index++)
                {
                    texts[index] = (index < childColumns.Length) ? row.Cells[childColumns[index]].Text : string.Empty;
                }
                texts[0] = "      " + texts[0];
            }
            else
            {
                for (int index = 0; index < columns.Length; index++)
                {
                    texts[index] = row.Cells[columns[index]].Text;
                }
                if (row.ChildRows.Count > 0)
                {
                    texts[0] = (row.Expanded ? "- " : "+ ") + texts[0];
                }
            }

            var item = new ListViewItem(texts) { Tag = row };
            ApplyFormatConditions(row, item);
            return item;
        }

        /// <summary>
        /// Draws a record's cell with the image of its key before its text, as a check box in a check box column, and
        /// with a button at its end in a column that has one.
        /// </summary>
        private void List_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            var row = e.Item.Tag as GridEXRow;
            GridEXColumn column = (!IsRootRecord(row) || (e.ColumnIndex >= m_VisibleColumns.Length)) ? null : m_VisibleColumns[e.ColumnIndex];
            string key = (column == null) ? null : row.Cells[column].ImageKey;
            int image = (string.IsNullOrEmpty(key) || (ImageList == null)) ? -1 : ImageList.Images.IndexOfKey(key);
            bool checkBox = (column != null) && (column.ColumnType == ColumnType.CheckBox);
            bool button = (column != null) && column.HasButton;
            e.DrawDefault = (image < 0) && !checkBox && !button;
            if (e.DrawDefault)
            {
                return;
            }

            // A selection shows as the list shows it: highlighted while the list has the focus.
            bool selected = ((e.ItemState & ListViewItemStates.Selected) != 0) && m_List.Focused;
            bool inactive = ((e.ItemState & ListViewItemStates.Selected) != 0) && !m_List.Focused;
            using (var back = new SolidBrush(selected ? SystemColors.Highlight : (inactive ? SystemColors.Control : e.Item.BackColor)))
            {
                e.Graphics.FillRectangle(back, e.Bounds);
            }
            if (checkBox)
            {
                object value = row.Cells[column].Value;
                var box = new Rectangle(e.Bounds.X + (e.Bounds.Width - 13) / 2, e.Bounds.Y + (e.Bounds.Height - 13) / 2, 13, 13);
                ControlPaint.DrawCheckBox(e.Graphics, box, ((value is bool) && (bool)value) ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                return;
            }
            var text = e.Bounds;
            if (button)
            {
                var face = new Rectangle(e.Bounds.Right - ColumnButtonWidth, e.Bounds.Y, ColumnButtonWidth, e.Bounds.Height);
                ControlPaint.DrawButton(e.Graphics, face, ButtonState.Normal);
                TextRenderer.DrawText(e.Graphics, "...", e.Item.Font, face, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                text.Width = Math.Max(0, text.Width - ColumnButtonWidth);
            }
            if (image >= 0)
            {
                Size size = ImageList.ImageSize;
                ImageList.Draw(e.Graphics, e.Bounds.X + 2, e.Bounds.Y + (e.Bounds.Height - size.Height) / 2, image);
                text = new Rectangle(text.X + size.Width + 4, text.Y, Math.Max(0, text.Width - size.Width - 4), text.Height);
            }
            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.Item.Font, text, selected ? SystemColors.HighlightText : e.Item.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        /// <summary>
        /// A click on a record's cell edits it as its column says: a column button raises ColumnButtonClick, a link cell
        /// LinkClicked, and where the grid may be edited a check box cell is ticked or cleared.
        /// </summary>
        private void List_MouseUp(object sender, MouseEventArgs e)
        {
            OnMouseUp(e);
            ListViewItem item = (e.Button == MouseButtons.Left) ? m_List.HitTest(e.Location).Item : null;
            var row = (item == null) ? null : item.Tag as GridEXRow;
            if (!IsRootRecord(row))
            {
                return;
            }

            // The list's columns sit side by side from the row's left edge, which moves as the list scrolls.
            int left = item.Bounds.X;
            int index = 0;
            while ((index < m_VisibleColumns.Length) && (index < m_List.Columns.Count) && (e.X >= left + m_List.Columns[index].Width))
            {
                left += m_List.Columns[index++].Width;
            }
            if ((index >= m_VisibleColumns.Length) || (index >= m_List.Columns.Count))
            {
                return;
            }

            GridEXColumn column = m_VisibleColumns[index];
            GridEXCell cell = row.Cells[column];
            if (m_Position != row.Position)
            {
                MoveTo(row.Position);
            }
            if (column.HasButton && (e.X >= left + m_List.Columns[index].Width - ColumnButtonWidth))
            {
                RaiseColumnEvent(ColumnButtonClick, column);
            }
            else if (column.ColumnType == ColumnType.Link)
            {
                RaiseColumnEvent(LinkClicked, column);
            }
            else if ((AllowEdit != InheritableBoolean.False) && (column.EditType == EditType.CheckBox))
            {
                cell.Value = !((cell.Value is bool) && (bool)cell.Value);
                RaiseColumnEvent(CellValueChanged, column);
                RaiseColumnEvent(CellUpdated, column);
            }
            m_List.Invalidate();
        }

        /// <summary>Whether a list row is a record of the root table, whose cells the columns draw and edit.</summary>
        private bool IsRootRecord(GridEXRow row)
        {
            return (row != null) && (row.RowType == RowType.Record) && ReferenceEquals(row.Table, RootTable);
        }

        private void RaiseColumnEvent(ColumnActionEventHandler handler, GridEXColumn column)
        {
            if (handler != null)
            {
                handler(this, new ColumnActionEventArgs(column));
            }
        }

        /// <summary>Gives a record the colours and boldness of the enabled format conditions it passes.</summary>
        private void ApplyFormatConditions(GridEXRow row, ListViewItem item)
        {
            if (row.RowType != RowType.Record)
            {
                return;
            }
            foreach (GridEXFormatCondition condition in row.Table.FormatConditions)
            {
                if (!condition.Enabled || (condition.FilterCondition == null) || (condition.FormatStyle == null) || !condition.FilterCondition.EvaluateRow(row))
                {
                    continue;
                }
                GridEXFormatStyle style = condition.FormatStyle;
                if (!style.BackColor.IsEmpty)
                {
                    item.BackColor = style.BackColor;
                }
                if (!style.ForeColor.IsEmpty)
                {
                    item.ForeColor = style.ForeColor;
                }
                if (style.Font != null)
                {
                    item.Font = style.Font;
                }
                else if (style.FontBold == InheritableBoolean.True)
                {
                    item.Font = new Font(Font, FontStyle.Bold);
                }
            }
        }

        private string GroupHeaderTotalsText(GridEXRow row)
        {
            var totals = new StringBuilder();
            foreach (GridEXGroupHeaderTotal total in RootTable.GroupHeaderTotals)
            {
                object value = (total.Column == null) ? row.GetChildRecords().Length : row.GetSubTotal(total.Column, total.AggregateFunction);
                string format = string.IsNullOrEmpty(total.TotalFormatString) ? "{0}" : total.TotalFormatString;
                totals.Append(" (").Append(format.Contains("{0") ? string.Format(format, value) : string.Format("{0:" + format + "}", value)).Append(")");
            }
            return totals.ToString();
        }

        private void SyncListSelection()
        {
            m_Syncing = true;
            try
            {
                m_List.SelectedIndices.Clear();
                foreach (int position in m_SelectedItems.Positions)
                {
                    if (position < m_List.VirtualListSize)
                    {
                        m_List.SelectedIndices.Add(position);
                    }
                }
                if ((m_Position >= 0) && (m_Position < m_List.VirtualListSize))
                {
                    m_List.FocusedItem = m_List.Items[m_Position];
                }
            }
            finally
            {
                m_Syncing = false;
            }
        }

        private void MoveTo(int position)
        {
            if ((position < 0) || (position >= m_Rows.Count))
            {
                return;
            }
            m_Position = position;
            m_SelectedItems.Reset(new[] { position });
            SyncListSelection();
            OnSelectionChanged(EventArgs.Empty);
        }

        private void FillWidth()
        {
            int count = m_List.Columns.Count;
            if (count == 0)
            {
                return;
            }
            int width = Math.Max(ClientSize.Width - 4, count) / count;
            foreach (ColumnHeader header in m_List.Columns)
            {
                header.Width = width;
            }

            // The columns keep the width, so a list built again after a change still fills the grid.
            foreach (GridEXColumn column in m_VisibleColumns.Take(count))
            {
                column.Width = width;
            }
        }

        private void List_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_Syncing)
            {
                return;
            }
            m_SelectedItems.Reset(m_List.SelectedIndices.Cast<int>().ToList());
            if (m_List.FocusedItem != null)
            {
                m_Position = m_List.FocusedItem.Index;
            }
            else if (m_List.SelectedIndices.Count > 0)
            {
                m_Position = m_List.SelectedIndices[0];
            }
            OnSelectionChanged(EventArgs.Empty);
        }

        private void List_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
            GridEXRow row = GetRow();
            if (e.Handled || (row == null) || (row.ChildRows.Count == 0))
            {
                return;
            }

            // Right shows and Left hides the rows under the current group row or record.
            if ((e.KeyCode == Keys.Right) || (e.KeyCode == Keys.Left))
            {
                row.Expanded = (e.KeyCode == Keys.Right);
                e.Handled = true;
            }
        }

        private void List_DoubleClick(object sender, EventArgs e)
        {
            GridEXRow row = GetRow();
            if (row == null)
            {
                return;
            }
            if (row.RowType == RowType.GroupRow)
            {
                row.Expanded = !row.Expanded;
            }
            OnRowDoubleClick(new RowActionEventArgs(row));
        }

        private void List_ItemDrag(object sender, ItemDragEventArgs e)
        {
            RowDragEventHandler handler = RowDrag;
            var item = e.Item as ListViewItem;
            if ((handler != null) && (item != null))
            {
                handler(this, new RowDragEventArgs((GridEXRow)item.Tag));
            }
        }

        private void BoundList_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() => BoundList_ListChanged(sender, e)));
                return;
            }
            if (!TryAppend(e))
            {
                Rebuild();
            }
        }

        /// <summary>
        /// Shows a record added at the end of the source without building every row again, when nothing sorts or
        /// groups the rows (so the new record can only go last); lists filled item by item stay quick.
        /// </summary>
        private bool TryAppend(ListChangedEventArgs e)
        {
            if ((e.ListChangedType != ListChangedType.ItemAdded) || (m_InitCount > 0) || m_BindingSuspended || m_Rebuilding ||
                (RootTable.Groups.Count > 0) || (RootTable.SortKeys.Count > 0) || (m_BoundList == null) ||
                (e.NewIndex != m_BoundList.Count - 1) || (m_Records.Count != m_Rows.Count) || (RootTable.Columns.Count == 0))
            {
                return false;
            }

            var row = new GridEXRow(this, RootTable, RowType.Record, m_BoundList[e.NewIndex]) { RowIndex = e.NewIndex };
            RowLoadEventHandler loading = LoadingRow;
            if (loading != null)
            {
                loading(this, new RowLoadEventArgs(row));
            }
            GridEXFilterCondition filter = (RootTable.FilterCondition == null) ? null : RootTable.FilterCondition.FilterCondition;
            if ((filter != null) && filter.Enabled && !filter.EvaluateRow(row))
            {
                return true;
            }

            LoadChildRows(row);
            if (row.ChildRows.Count > 0)
            {
                return false;
            }
            row.Position = m_Rows.Count;
            m_Records.Add(row);
            m_Rows.Add(row);
            if (!m_List.IsHandleCreated)
            {
                m_List.VirtualListSize = m_Rows.Count;
            }
            else if (!m_SizePending)
            {
                // A run of additions resizes the list view once, when the run is over.
                m_SizePending = true;
                BeginInvoke((MethodInvoker)(() =>
                {
                    m_SizePending = false;
                    m_List.VirtualListSize = m_Rows.Count;
                }));
            }
            return true;
        }

        #endregion

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing && (m_BoundList != null))
            {
                m_BoundList.ListChanged -= BoundList_ListChanged;
                m_BoundList = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>Compares cell values the way filters do, or with a column's own comparer.</summary>
        private sealed class ValueComparer : IComparer<object>
        {
            private readonly IComparer m_Comparer;

            public ValueComparer(IComparer comparer)
            {
                m_Comparer = comparer;
            }

            public int Compare(object x, object y)
            {
                return (m_Comparer != null) ? m_Comparer.Compare(x, y) : GridEXFilterCondition.Compare(x, y);
            }
        }
    }
}
