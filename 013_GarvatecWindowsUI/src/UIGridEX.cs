/*
 * Adds a right-click context menu, a layered filter model, saved layouts and a set of user actions
 * to the grid control. A right-click hit-tests the table, group, row, column and cell under the
 * mouse into the m_Cur fields and builds the standard menu items once through OnContextMenuCreate.
 * It then shows, hides and re-captions each item from the option flags and that context, and the
 * menu click handlers later act on the same fields. Public actions instead refresh those fields
 * from the current selection through EnsureSelectionTracked. Filters are held outside the grid: a
 * mandatory and a user filter for the root table, and one user filter for each sub-table.
 * SetFilter combines the filters for the current table into a fresh clone, applies it, recolours
 * the background and raises FilterChanged.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Janus.Data;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Export;
using SelectionMode = Janus.Windows.GridEX.SelectionMode;
using View = Janus.Windows.GridEX.View;

#endregion

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Extends the <see cref="Janus.Windows.GridEX.GridEX"/> control to provide additional user functions.
    /// </summary>
    public partial class UIGridEX
        : GridEX
    {
        #region Private Fields

        /// <summary>
        /// Captions come in pairs. ActionDisplayContextMenu switches one menu item between the two
        /// texts of a pair to match the current state; for example, the item reads Hide Group By
        /// Box while the box is visible and Show Group By Box while it is hidden.
        /// </summary>
        private const string HideGroupByBoxCaption = "Hide Group By Box";
        private const string ShowGroupByBoxCaption = "Show Group By Box";
        private const string SwitchToCardViewCaption = "Switch To Card View";
        private const string SwitchToGridViewCaption = "Switch To Grid View";
        private const string SuppressRowFilter = "Suppress Row Filter";
        private const string UnsuppressRowFilter = "Unsuppress Row Filter";
        /// <summary>
        /// Filter string for the save dialog in ActionExport. It has two entries: the first limits
        /// the list to .xml files and the second shows every file. It is protected, so derived
        /// grids can reuse it.
        /// </summary>
        protected const string ExcelFileFilter = "Excel 2003 XML File (*.xml)|*.xml|All Files (*.*)|*.*";

        /// <summary>
        /// Owner of every menu item this class creates. It comes from the BarManager property;
        /// InternalContextMenu creates one over InternalComponents only in design mode and throws
        /// when it is missing at run time.
        /// </summary>
        private BarManager m_BarManager;
        /// <summary>
        /// The standard menu items are all created together in OnContextMenuCreate, and only after
        /// any client ContextMenuCreate handler has returned without error. Until then they are
        /// null, so code that touches them must run after that call.
        /// </summary>
        private BarButtonItem m_RecordCount;
        private BarSubItem m_ShowColumnFly;
        private BarButtonItem m_HideCurColumn;
        private BarButtonItem m_GroupByCurColumn;
        private BarButtonItem m_UnGroupCurGroup;
        private BarButtonItem m_AddCondition;
        private BarButtonItem m_AddConditionNotThis;
        private BarButtonItem m_AddConditionJustThis;
        private BarButtonItem m_InvertRowFilter;
        private BarButtonItem m_SuppressRowFilter;
        private BarButtonItem m_ResetRowFilter;
        private BarButtonItem m_ExpandAll;
        private BarButtonItem m_CollapseAll;
        private BarButtonItem m_ExpandToGroups;
        private BarButtonItem m_CollapseToGroups;
        private BarButtonItem m_Refresh;
        private BarButtonItem m_Reset;
        private BarButtonItem m_Find;
        private BarButtonItem m_PrintView;
        private BarButtonItem m_PrintSelected;
        private BarButtonItem m_SelectAll;
        private BarButtonItem m_CopySelectedRows;
        private BarButtonItem m_JumpToStart;
        private BarButtonItem m_JumpToEnd;
        private BarButtonItem m_SaveAs;
        private BarButtonItem m_GroupByBox;
        private BarButtonItem m_CardView;
        private BarButtonItem m_Export;
        private BarButtonItem m_ShowMilliseconds;
        private BarButtonItem m_HideMilliseconds;
        /// <summary>
        /// Created lazily by InternalContextMenu; every item above is added to this one popup.
        /// </summary>
        private PopupMenu m_ContextMenu;
        /// <summary>
        /// Created on first use by InternalPrintPreviewDialog and bound to m_PrintDocument.
        /// </summary>
        private PrintPreviewDialog m_PrintPreviewDialog;
        private GridEXPrintDocument m_PrintDocument;
        /// <summary>
        /// Created on first use by InternalConditionDialog and reused for every Edit Filter
        /// request.
        /// </summary>
        private UIGridEXFilterConditionDialog m_ConditionDialog;
        /// <summary>
        /// Context for the menu handlers. These fields are set from the mouse hit test in
        /// ActionDisplayContextMenu or from the selection in EnsureSelectionTracked, and they are
        /// read later when an item is clicked. A null m_CurTable and the root table both select the
        /// root-level filters in GetEffectiveFilters.
        /// </summary>
        private GridEXTable m_CurTable;
        private GridEXGroup m_CurGroup;
        private GridEXRow m_CurRow;
        private GridEXColumn m_CurColumn;
        private GridEXCell m_CurCell;
        private GridEXFilterCondition m_MandatoryFilter; //always ANDED - not changable by UIGridEX
        private GridEXFilterCondition m_UserFilter; //always ANDED - applied only at the start (root) of the table.
        private bool m_ReadOnly;

        /// <summary>
        /// Becomes true once the standard items exist. It stays false while a client
        /// ContextMenuCreate handler keeps throwing, so each later display attempt retries the
        /// creation.
        /// </summary>
        private bool m_ContextMenuInitialized;
        /// <summary>
        /// A value of 0 turns column auto-resize off; any positive value is the control width that
        /// must be exceeded before columns are stretched (see SetColumnAutoResizeMode).
        /// </summary>
        private int m_ColumnAutoResizeMinWidth;

        /// <summary>
        /// Named layouts used by SetView and filled by callers through the Views property.
        /// </summary>
        private readonly Dictionary<string, UIGridEXView> m_Views = new Dictionary<string, UIGridEXView>();
        /// <summary>
        /// Layout captured by SetBaselineLayout. ActionResetLayout restores it, and the Reset menu
        /// item is shown only while it is set.
        /// </summary>
        private UIGridEXView m_BaselineLayout;

        #region Settings for the Default Context Menu

        private bool m_EnableRecordCount; //Include Number of records in the context menu.
        private bool m_EnableShowHideColumn;
        private bool m_EnableColumnCondition;
        private bool m_EnableCardView;

        private bool m_EnableEditFilter;
        private bool m_EnableInvertFilter;
        private bool m_EnableResetFilter;
        /// <summary>
        /// Holds the commands that have no field of their own and that a caller has switched off
        /// through SetOption; a command absent from the set counts as enabled.
        /// </summary>
        private readonly HashSet<UIGridEXCommand> m_DisabledOptions = new HashSet<UIGridEXCommand>();
        private bool m_EnableSuppressFilter;

        private bool m_EnableRefresh;
        private bool m_EnableReset;
        private bool m_EnablePrintView;

        private bool m_EnableSelectAll;
        private bool m_EnableCopySelectedRows;

        private bool m_EnableJumpToStart;
        private bool m_EnableJumpToEnd;

        private bool m_EnableGroupByColumn;
        private bool m_EnableGroupByBox;

        private bool m_EnableSaveAs;
        private bool m_EnablePrintSelected;
        private bool m_EnableFind;
        private bool m_EnableExpandCollapseAll;
        private bool m_EnableExpandCollapseToGroups;
        private bool m_EnableExport;
        private bool m_EnableShowMilliseconds;

        #endregion

        #endregion

        #region Events

        /// <summary>Raised when the user filter changes</summary>
        [Description("Raised when the user filter changes")]
        public event EventHandler UserFilterChanged;

        /// <summary>Raised when the mandatory filter changes</summary>
        [Description("Raised when the mandatory filter changes")]
        public event EventHandler MandatoryFilterChanged;

        /// <summary>Raised whenever any filter changes</summary>
        [Description("Raised whenever any filter changes")]
        public event EventHandler FilterChanged;

        /// <summary>Raised prior to every time the context menu is displayed to the end user to allow customization.</summary>
        [Description("Raised prior to every time the context menu is displayed to the end user to allow customization.")]
        public event EventHandler<UIGridEXContextMenuEventArgs> ContextMenuDisplay;

        /// <summary>Raised prior to the first time the context menu is displayed to allow one time initialization.</summary>
        [Description("Raised prior to the first time the context menu is displayed to allow one time initialization.")]
        public event EventHandler<ContextMenuEventArgs> ContextMenuCreate;

        #endregion

        /// <summary>
        /// Background colour that SetBackground uses for both the control and the root table rows
        /// while IsFiltered is true.
        /// </summary>
        private Color m_BackgroundColorFiltered = Color.Cornsilk;
        /// <summary>
        /// Color.FromName resolves the known system colour Window, so an unfiltered grid shows the
        /// system window background.
        /// </summary>
        private Color m_BackgroundColorUnfiltered = Color.FromName("Window");
        /// <summary>
        /// Records whether the groupCount header total should exist. base_RootTableChanged reads it
        /// to put the total back onto each new root table.
        /// </summary>
        private bool m_DisplayGroupCount = true;

        /// <summary>
        /// User filters for child tables, keyed by table instance. Sub-tables never get a mandatory
        /// filter (see GetEffectiveFilters). The add-condition actions create entries, and
        /// ActionResetRowFilter or ActionResetLayout removes them.
        /// </summary>
        private readonly Dictionary<GridEXTable, GridEXFilterCondition> m_SubTableUserFilters =
            new Dictionary<GridEXTable, GridEXFilterCondition>();

        public UIGridEX()
        {
            // Runs the designer-style initialisation first, so the property defaults below are set
            // on an initialised control.
            InitializeComponent();
            GroupByBoxVisible = false;
            CellToolTip = CellToolTip.Uncut;
            ThemedAreas = ThemedArea.All;

            // Reapplies the group-count total each time the root table is replaced; see
            // base_RootTableChanged.
            RootTableChanged += base_RootTableChanged;

            //set default button settings
            m_EnableRecordCount = true;
            m_EnableShowHideColumn = true;
            m_EnableColumnCondition = true;
            m_EnableCardView = true;

            m_EnableEditFilter = true;
            m_EnableInvertFilter = true;
            m_EnableResetFilter = true;
            m_EnableSuppressFilter = true;

            // Refresh, PrintView, SaveAs, PrintSelected and Find start disabled; every other menu
            // command starts enabled. SetOption can change any of them later, and the next
            // right-click reflects the change.
            m_EnableRefresh = false;
            m_EnableReset = true;
            m_EnablePrintView = false;

            m_EnableSelectAll = true;
            m_EnableCopySelectedRows = true;

            m_EnableJumpToStart = true;
            m_EnableJumpToEnd = true;

            m_EnableGroupByColumn = true;
            m_EnableGroupByBox = true;

            m_EnableSaveAs = false;
            m_EnablePrintSelected = false;
            m_EnableFind = false;
            m_EnableExpandCollapseAll = true;
            m_EnableExpandCollapseToGroups = true;
            m_EnableExport = true;
            m_EnableShowMilliseconds = true;
        }

        #region UIGridEX Specific Actions

        //shared across "buttons" if available

        private void ActionCopySelectedRows()
        {
            // Puts the text built by GetClipString on the clipboard. The menu enables this item
            // only while at least one item is selected.
            Clipboard.SetDataObject(GetClipString());
        }

        private void ActionCollapseAll()
        {
            // Collapses records first and then groups, the reverse of the order used by
            // ActionExpandAll.
            CollapseRecords();
            CollapseGroups();
        }

        private void ActionExpandAll()
        {
            ExpandGroups();
            ExpandRecords();
        }

        private void ActionCollapseToGroups()
        {
            // Nothing is done when no table is in context, for example before any right-click or
            // selection has set one.
            if (m_CurTable == null) { return; }

            GridEXGroupCollection groups = m_CurTable.Groups;
            if (groups.Count > 0)
            {
                // With three group levels, indices 0 and 1 are expanded and the last one, index 2,
                // is then collapsed. With no groups, nothing happens.
                for (int index = 0; index < groups.Count - 1; index++)
                {
                    groups[index].Expand();
                }
                groups[groups.Count - 1].Collapse();
            }
        }

        private void ActionExpandGroups()
        {
            if (m_CurTable == null) { return; }

            GridEXGroupCollection groups = m_CurTable.Groups;
            if (groups.Count > 0)
            {
                // The loop visits indices 0 through Count - 2; with three group levels, indices 0
                // and 1 are expanded.
                for (int index = 0; index < groups.Count - 1; index++)
                {
                    groups[index].Expand();
                }
            }
        }

        /// <summary>
        /// Asks for a destination file, writes the grid through GridEXExporter and can open the
        /// result. It returns OK with the full path in destinationFileNamePath, or Cancel with that
        /// path null when the user dismisses the dialog. Exceptions from the file or the exporter
        /// are not caught here; the menu handler catches them, but the public Export does not.
        /// </summary>
        private DialogResult ActionExport(string caption, string defaultFileName, bool openFile, out string destinationFileNamePath)
        {
            DialogResult retVal = DialogResult.Cancel;
            destinationFileNamePath = null;

            var saveDialog = new SaveFileDialog();
            saveDialog.Filter = ExcelFileFilter;
            saveDialog.OverwritePrompt = true;
            // An empty caption gives the generic title. A caption such as Orders gives "Export
            // Orders to Excel".
            saveDialog.Title = string.IsNullOrEmpty(caption) ? "Export to Excel File" : string.Format("Export {0} to Excel", caption);

            //select a default file name
            if (string.IsNullOrEmpty(defaultFileName))
            {
                //no default provided
                saveDialog.FileName = "Grid Contents.xml";
            }
            else if (defaultFileName.EndsWith(".xml"))
            {
                //already included the extension.
                saveDialog.FileName = defaultFileName;
            }
            else
            {
                // Appends the extension when it is missing, so a default name of Orders becomes
                // Orders.xml.
                saveDialog.FileName = string.Format("{0}.{1}", defaultFileName, "xml");
            }

            // OverwritePrompt makes the dialog ask before an existing file is chosen, because
            // FileMode.Create below truncates that file.
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                // Path.GetFullPath turns the chosen name into an absolute path. That path is used
                // both for writing and for opening the file afterwards.
                string destinationPath = Path.GetFullPath(saveDialog.FileName);

                using (Stream destinationFile = new FileStream(destinationPath, FileMode.Create, FileAccess.ReadWrite))
                {
                    using (var exporter = new GridEXExporter())
                    {
                        exporter.GridEX = this;
                        // The exporter is bound to this grid, so the file reflects the grid as it
                        // currently stands.
                        exporter.Export(destinationFile);
                    }
                }

                //calculate return value
                destinationFileNamePath = destinationPath;
                // The out value and the OK result are set only after the stream and the exporter
                // have been disposed without an exception.
                retVal = DialogResult.OK;

                if (openFile)
                {
                    // Process.Start with a file path opens the file in the program associated with
                    // its extension.
                    Process.Start(destinationPath);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Opens the shared condition dialog on the root-level user filter. EditCondition takes
        /// m_UserFilter by ref, so the dialog can replace or clear the stored filter directly.
        /// </summary>
        private void ActionEditFilter()
        {
            Trace.TraceInformation("User Edit Filter requested");

            UIGridEXFilterConditionDialog dialog = InternalConditionDialog;
            dialog.VisualStyle = VisualStyle;
            // The returned flag is true when the user cancelled. In that case SetFilter is skipped
            // and no event is raised.
            bool canceled = dialog.EditCondition(this, ref m_UserFilter);

            if (!canceled)
            {
                //apply the user filter to the root table
                SetFilter();
                OnUserFilterChanged();
            }
        }

        /// <summary>
        /// Menu action Show where column = value. For date-time columns it uses &lt;= instead of =
        /// (see TreatColumnAsDateTime). The condition is ANDed onto the user filter of the table
        /// under the mouse. It relies on m_CurColumn and m_CurCell having been set by the
        /// right-click that showed the item.
        /// </summary>
        private void ActionAddConditionJustThis()
        {
            Trace.TraceInformation("User Add Condition Just This requested");

            ConditionOperator conditionOp;
            object value = m_CurCell.Value;
            // Dates get a range rather than an exact match. For a cell holding a date, the item
            // keeps the rows with dates on or before that value.
            if (TreatColumnAsDateTime(m_CurColumn, m_CurCell))
            {
                conditionOp = ConditionOperator.LessThanOrEqualTo;
            }
            else
            {
                conditionOp = ConditionOperator.Equal;
            }

            // A null table counts as the root, in the same way as in GetEffectiveFilters.
            bool isRoot = (m_CurTable == null || ReferenceEquals(m_CurTable, RootTable));


            GridEXFilterCondition userFilter = null;
            if (isRoot)
            {
                userFilter = m_UserFilter;
            }
            else
            {
                // TryGetValue leaves userFilter null when the sub-table has no filter yet.
                m_SubTableUserFilters.TryGetValue(m_CurTable, out userFilter);
            }

            // The first condition becomes the whole filter for that table. Later clicks add
            // further conditions to the same object.
            if (userFilter == null)
            {
                userFilter = new GridEXFilterCondition(m_CurColumn, conditionOp, value);

                if (isRoot)
                {
                    m_UserFilter = userFilter;
                }
                else
                {
                    if (m_SubTableUserFilters.ContainsKey(m_CurTable))
                    {
                        m_SubTableUserFilters[m_CurTable] = userFilter;
                    }
                    else
                    {
                        m_SubTableUserFilters.Add(m_CurTable, userFilter);
                    }
                }
            }
            else
            {
                // Example: after Show where Status = Open, clicking Show where Region = East gives
                // Status = Open AND Region = East.
                userFilter.AddCondition(LogicalOperator.And, new GridEXFilterCondition(m_CurColumn, conditionOp, value));
            }

            //apply the user filter to the table
            SetFilter();

            //only raise this event for the root table
            if (isRoot)
            {
                OnUserFilterChanged();
            }
        }

        /// <summary>
        /// The mirror of ActionAddConditionJustThis. Text and boolean values are excluded with
        /// NotEqual, and dates keep the rows on or after the value (&gt;=). Storage, application
        /// and eventing follow the same steps.
        /// </summary>
        private void ActionAddConditionNotThis()
        {
            Trace.TraceInformation("User Add Condition Not This requested");

            ConditionOperator conditionOp;
            object value = m_CurCell.Value;
            if (TreatColumnAsDateTime(m_CurColumn, m_CurCell))
            {
                conditionOp = ConditionOperator.GreaterThanOrEqualTo;
            }
            else
            {
                conditionOp = ConditionOperator.NotEqual;
            }

            bool isRoot = (m_CurTable == null || ReferenceEquals(m_CurTable, RootTable));


            GridEXFilterCondition userFilter = null;
            if (isRoot)
            {
                userFilter = m_UserFilter;
            }
            else
            {
                m_SubTableUserFilters.TryGetValue(m_CurTable, out userFilter);
            }

            if (userFilter == null)
            {
                userFilter = new GridEXFilterCondition(m_CurColumn, conditionOp, value);

                if (isRoot)
                {
                    m_UserFilter = userFilter;
                }
                else
                {
                    if (m_SubTableUserFilters.ContainsKey(m_CurTable))
                    {
                        m_SubTableUserFilters[m_CurTable] = userFilter;
                    }
                    else
                    {
                        m_SubTableUserFilters.Add(m_CurTable, userFilter);
                    }
                }
            }
            else
            {
                userFilter.AddCondition(LogicalOperator.And, new GridEXFilterCondition(m_CurColumn, conditionOp, value));
            }

            //apply the user filter to the table
            SetFilter();

            //only raise this event for the root table
            if (isRoot)
            {
                OnUserFilterChanged();
            }
        }

        /// <summary>
        /// Prepares and shows the context menu at the mouse position, given in client coordinates.
        /// The sequence is: ensure the items exist, set static visibility from the option flags,
        /// hit-test the row, table, column and cell, tune the items that depend on that context,
        /// let the client adjust the menu, and then pop it up.
        /// </summary>
        private void ActionDisplayContextMenu(int mouseX, int mouseY)
        {
            Trace.TraceInformation("Display Context Menu Starting for positions (X,Y) ({0}, {1})", mouseX, mouseY);

            // Builds the standard items the first time. If the client handler throws,
            // initialisation is still false and the method returns before BeginUpdate, so the
            // update calls stay paired.
            OnContextMenuCreate(InternalContextMenu);
            if (!m_ContextMenuInitialized)
            {
                Trace.TraceWarning("Unable to display context menu due to prior exception");
                return;
            }

            // Batches all the visibility and caption changes until EndUpdate, just before the
            // popup is shown.
            InternalContextMenu.BeginUpdate();

            if (m_EnableCardView)
            {
                m_CardView.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_CardView.Visibility = BarItemVisibility.Never;
            }

            if (m_EnableEditFilter)
            {
                m_AddCondition.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_AddCondition.Visibility = BarItemVisibility.Never;
            }

            if (m_EnableRefresh)
            {
                m_Refresh.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_Refresh.Visibility = BarItemVisibility.Never;
            }

            if (m_EnablePrintView)
            {
                m_PrintView.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_PrintView.Visibility = BarItemVisibility.Never;
            }

            if (m_EnableJumpToEnd)
            {
                m_JumpToEnd.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_JumpToEnd.Visibility = BarItemVisibility.Never;
            }

            if (m_EnableJumpToStart)
            {
                m_JumpToStart.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_JumpToStart.Visibility = BarItemVisibility.Never;
            }

            if (m_EnableSaveAs)
            {
                m_SaveAs.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_SaveAs.Visibility = BarItemVisibility.Never;
            }

            if (m_EnableFind)
            {
                m_Find.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_Find.Visibility = BarItemVisibility.Never;
            }

            if (m_EnableExport)
            {
                m_Export.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_Export.Visibility = BarItemVisibility.Never;
            }

            // Reset is offered only when a baseline exists, because ActionResetLayout has nothing
            // to restore otherwise.
            if (m_EnableReset && (m_BaselineLayout != null))
            {
                m_Reset.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_Reset.Visibility = BarItemVisibility.Never;
            }

            // Grouping items make sense only in table view. In card view both the group-by item
            // and the group-by box item are hidden, whatever the flags say.
            if (View == View.TableView)
            {
                m_GroupByCurColumn.Visibility = BarItemVisibility.Always;

                if (m_EnableGroupByBox)
                {
                    if (GroupByBoxVisible)
                    {
                        m_GroupByBox.Caption = HideGroupByBoxCaption;
                    }
                    else
                    {
                        m_GroupByBox.Caption = ShowGroupByBoxCaption;
                    }
                    m_GroupByBox.Visibility = BarItemVisibility.Always;
                }
                else
                {
                    m_GroupByBox.Visibility = BarItemVisibility.Never;
                }
            }
            else
            {
                m_GroupByCurColumn.Visibility = BarItemVisibility.Never;
                m_GroupByBox.Visibility = BarItemVisibility.Never;
            }

            if (m_EnableCardView)
            {
                //in table view that now switches to the other
                if (View == View.TableView)
                {
                    m_CardView.Caption = SwitchToCardViewCaption;
                }
                else
                {
                    m_CardView.Caption = SwitchToGridViewCaption;
                }
                m_CardView.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_CardView.Visibility = BarItemVisibility.Never;
            }

            // Computed once and used to enable, rather than hide, the items that act on the
            // selection.
            bool somethingIsSelected = (SelectedItems.Count > 0);

            // Select All is hidden in single-selection mode, matching the early return in
            // ActionSelectAll.
            if (m_EnableSelectAll && (SelectionMode != SelectionMode.SingleSelection))
            {
                m_SelectAll.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_SelectAll.Visibility = BarItemVisibility.Never;
            }

            if (m_EnableCopySelectedRows)
            {
                m_CopySelectedRows.Enabled = somethingIsSelected;
                m_CopySelectedRows.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_CopySelectedRows.Visibility = BarItemVisibility.Never;
            }

            if (m_EnablePrintSelected)
            {
                m_PrintSelected.Enabled = somethingIsSelected;
                m_PrintSelected.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_PrintSelected.Visibility = BarItemVisibility.Never;
            }

            // Clears the context left by the previous right-click before the new hit test, so that
            // no stale row or column carries over.
            m_CurTable = RootTable;
            m_CurGroup = null;
            m_CurRow = null;
            m_CurColumn = null;
            m_CurCell = null;

            // A negative position means no row lies under the mouse. In that case the context
            // stays on the root table with no row.
            int rowPosition = RowPositionFromPoint(mouseX, mouseY);
            if (rowPosition >= 0)
            {
                m_CurRow = GetRow(rowPosition);
            }

            if (m_CurRow != null)
            {
                m_CurTable = m_CurRow.Table;

                // Group rows supply m_CurGroup, and records keep m_CurRow. Any other row type
                // clears m_CurRow but leaves m_CurTable on that row's table.
                if (m_CurRow.RowType == RowType.GroupRow)
                {
                    m_CurGroup = m_CurRow.Group;
                }
                else if (m_CurRow.RowType != RowType.Record)
                {
                    m_CurRow = null;
                }
            }

            if (m_EnableRecordCount && (m_CurTable != null))
            {
                int count;

                //if we're in a leaf subtable with no groups, we should be talking about the count WITHIN the parent record
                //unfortunately counting the rows doesn't work
                if (!ReferenceEquals(m_CurTable, RootTable) && (m_CurRow != null) && (m_CurRow.Parent != null))
                {
                    // Example: a right-click on a child record whose parent has 4 children shows 4
                    // Records. On the root table, RecordCount of the whole grid is used.
                    count = m_CurRow.Parent.Children;
                }
                else
                {
                    count = RecordCount;
                }

                // Singular for exactly one record. Other counts use N0 with the current culture,
                // so 1234 shows as 1,234 Records under en-US, and 0 shows as 0 Records.
                if (count == 1)
                {
                    m_RecordCount.Caption = "1 Record";
                }
                else
                {
                    m_RecordCount.Caption = string.Format(CultureInfo.CurrentCulture, "{0:N0} Records", count);
                }

                m_RecordCount.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_RecordCount.Visibility = BarItemVisibility.Never;
            }

            // The expand and collapse items appear only when the table in context has at least one
            // group level.
            if (m_EnableExpandCollapseAll && (m_CurTable != null) && (m_CurTable.Groups.Count > 0))
            {
                m_ExpandAll.Visibility = BarItemVisibility.Always;
                m_CollapseAll.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_ExpandAll.Visibility = BarItemVisibility.Never;
                m_CollapseAll.Visibility = BarItemVisibility.Never;
            }

            if (m_EnableExpandCollapseToGroups && (m_CurTable != null) && (m_CurTable.Groups.Count > 0))
            {
                m_ExpandToGroups.Visibility = BarItemVisibility.Always;
                m_CollapseToGroups.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_ExpandToGroups.Visibility = BarItemVisibility.Never;
                m_CollapseToGroups.Visibility = BarItemVisibility.Never;
            }

            // Taken after the row test; a null column means the click was not over a column.
            m_CurColumn = ColumnFromPoint(mouseX, mouseY);


            // Ungroup is offered only when the right-click landed on a group row; the caption
            // names that group's column.
            if (m_EnableGroupByColumn && (m_CurGroup != null))
            {
                m_UnGroupCurGroup.Visibility = BarItemVisibility.Always;
                m_UnGroupCurGroup.Caption = "Ungroup " + m_CurGroup.Column.Caption;
            }
            else
            {
                m_UnGroupCurGroup.Visibility = BarItemVisibility.Never;
            }


            // Grouping needs a column under the mouse that the table reports it can group by, and
            // that has a caption to show in the item text.
            if (m_EnableGroupByColumn && (m_CurColumn != null) && (m_CurTable != null) && m_CurTable.CanGroupBy(m_CurColumn) &&
                !string.IsNullOrEmpty(m_CurColumn.Caption))
            {

                m_GroupByCurColumn.Visibility = BarItemVisibility.Always;
                m_GroupByCurColumn.Caption = "Group By " + m_CurColumn.Caption;
            }
            else
            {
                m_GroupByCurColumn.Visibility = BarItemVisibility.Never;
            }

            if (m_EnableShowHideColumn && (m_CurColumn != null) && !string.IsNullOrEmpty(m_CurColumn.Caption))
            {

                m_HideCurColumn.Visibility = BarItemVisibility.Always;
                m_HideCurColumn.Caption = "Hide " + m_CurColumn.Caption;
            }
            else
            {
                m_HideCurColumn.Visibility = BarItemVisibility.Never;
            }

            // A cell exists only when both a record or group row and a column were hit; the filter
            // items below depend on it.
            if ((m_CurRow == null) || (m_CurColumn == null))
            {
                m_CurCell = null;
            }
            else
            {
                m_CurCell = m_CurRow.Cells[m_CurColumn];
            }

            // Worked out once here and shared by the filter captions and the millisecond items.
            bool isDateTime = TreatColumnAsDateTime(m_CurColumn, m_CurCell);

            if (m_EnableColumnCondition && (m_CurRow != null) && (m_CurColumn != null) && !string.IsNullOrEmpty(m_CurColumn.Caption))
            {
                // Only Boolean and Text column types get the Show where and Hide where items;
                // other column types hide both.
                if ((m_CurColumn.ColumnType == ColumnType.Boolean) || (m_CurColumn.ColumnType == ColumnType.Text))
                {
                    // Empty text shows as (Empty). Text longer than 40 characters is cut to its
                    // first 40 plus "...", so a 50-character value shows as 43 characters.
                    string condValue = m_CurCell.Text;
                    if (string.IsNullOrEmpty(condValue))
                    {
                        condValue = "(Empty)";
                    }
                    else if (condValue.Length > 40)
                    {
                        condValue = condValue.Substring(0, 40) + "...";
                    }

                    if (isDateTime)
                    {
                        //date column work differently - as opposed to boolean or text
                        m_AddConditionJustThis.Caption = "Show where " + m_CurColumn.Caption + " <= " + condValue;
                        m_AddConditionNotThis.Caption = "Show where " + m_CurColumn.Caption + " >= " + condValue;
                    }
                    else
                    {
                        m_AddConditionJustThis.Caption = "Show where " + m_CurColumn.Caption + " = " + condValue;
                        m_AddConditionNotThis.Caption = "Hide where " + m_CurColumn.Caption + " = " + condValue;
                    }

                    m_AddConditionJustThis.Visibility = BarItemVisibility.Always;
                    m_AddConditionNotThis.Visibility = BarItemVisibility.Always;
                }
                else
                {
                    m_AddConditionJustThis.Visibility = BarItemVisibility.Never;
                    m_AddConditionNotThis.Visibility = BarItemVisibility.Never;
                }
            }
            else
            {
                m_AddConditionJustThis.Visibility = BarItemVisibility.Never;
                m_AddConditionNotThis.Visibility = BarItemVisibility.Never;
            }

            // A date-time column with no format or with "G" offers Show Milliseconds. Any other
            // format string is treated as already showing them, so Hide Milliseconds is offered
            // instead.
            if (m_EnableShowMilliseconds && isDateTime)
            {
                if (string.IsNullOrEmpty(m_CurColumn.FormatString) || m_CurColumn.FormatString.Equals("G"))
                {
                    m_ShowMilliseconds.Visibility = BarItemVisibility.Always;
                    m_HideMilliseconds.Visibility = BarItemVisibility.Never;
                }
                else
                {
                    m_ShowMilliseconds.Visibility = BarItemVisibility.Never;
                    m_HideMilliseconds.Visibility = BarItemVisibility.Always;
                }
            }
            else
            {
                m_ShowMilliseconds.Visibility = BarItemVisibility.Never;
                m_HideMilliseconds.Visibility = BarItemVisibility.Never;
            }

            // The filters are read for the table that was just hit-tested, so the filter items
            // reflect that sub-table or the root.
            GridEXFilterCondition userFilter;
            GridEXFilterCondition mandatoryFilter;
            GridEXTable table; //ignored
            GetEffectiveFilters(out table, out mandatoryFilter, out userFilter);

            // IsFiltered looks at the root table. While it is true, Invert and Clear are offered
            // only if the current table has a user filter, whereas Suppress is always offered.
            if (IsFiltered)
            {
                if (m_EnableInvertFilter && (userFilter != null))
                {
                    m_InvertRowFilter.Visibility = BarItemVisibility.Always;
                }
                else
                {
                    m_InvertRowFilter.Visibility = BarItemVisibility.Never;
                }

                if (m_EnableResetFilter && (userFilter != null))
                {
                    m_ResetRowFilter.Visibility = BarItemVisibility.Always;
                }
                else
                {
                    m_ResetRowFilter.Visibility = BarItemVisibility.Never;
                }

                if (m_EnableSuppressFilter)
                {
                    m_SuppressRowFilter.Caption = SuppressRowFilter;
                    m_SuppressRowFilter.Visibility = BarItemVisibility.Always;
                }
                else
                {
                    m_SuppressRowFilter.Visibility = BarItemVisibility.Never;
                }
            }
            else
            {
                m_InvertRowFilter.Visibility = BarItemVisibility.Never;
                m_ResetRowFilter.Visibility = BarItemVisibility.Never;

                // With nothing applied but filters still stored, the same item toggles them back
                // on, so its caption becomes Unsuppress Row Filter.
                if (m_EnableSuppressFilter && ((userFilter != null) || (mandatoryFilter != null)))
                {
                    m_SuppressRowFilter.Caption = UnsuppressRowFilter;
                    m_SuppressRowFilter.Visibility = BarItemVisibility.Always;
                }
                else
                {
                    m_SuppressRowFilter.Visibility = BarItemVisibility.Never;
                }
            }

            // The Show Column submenu gets an entry for each hidden column (see
            // OnColumnVisibleChanged), so it is hidden while it is empty.
            if (m_ShowColumnFly.ItemLinks.Count > 0)
            {
                m_ShowColumnFly.Visibility = BarItemVisibility.Always;
            }
            else
            {
                m_ShowColumnFly.Visibility = BarItemVisibility.Never;
            }

            //Give the client one last opportunity to tweak the menu.
            OnContextMenuDisplay(InternalContextMenu, m_CurTable, m_CurRow, m_CurColumn, m_CurCell);

            InternalContextMenu.EndUpdate();

            Trace.TraceInformation("Displaying action menu.");

            // The menu needs screen coordinates, so the client point from the mouse event is
            // converted first.
            InternalContextMenu.ShowPopup(PointToScreen(new Point(mouseX, mouseY)));

            Trace.TraceInformation("Action menu hidden.");
        }

        /// <summary>
        /// Returns true for a column whose data type is DateTime. It also returns true for an
        /// Object column whose current cell holds a DateTime. For example, an Object column whose
        /// cell holds a date counts, while the same column with a null cell does not. A null column
        /// always gives false.
        /// </summary>
        private static bool TreatColumnAsDateTime(GridEXColumn column, GridEXCell cell)
        {
            bool retVal = false;

            if (column != null)
            {
                //I consider a column with DateTime type, or an Object type with a Value present to be of DateTime type. This mainly takes care of templated columns.
                if (column.DataTypeCode == TypeCode.DateTime ||
                    ((column.DataTypeCode == TypeCode.Object) && (cell != null) && (cell.Value != null) && (cell.Value is DateTime))
                    )
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Toggles Negation on the stored user filter of the current table and then reapplies it.
        /// Because the stored object itself is changed, the dictionary entry of a sub-table is
        /// updated without being written back.
        /// </summary>
        private void ActionInvertRowFilter()
        {
            Trace.TraceInformation("Invert Row Filter requested.");

            GridEXFilterCondition mandatoryFilter;
            GridEXFilterCondition userFilter;
            GridEXTable table;
            GetEffectiveFilters(out table, out mandatoryFilter, out userFilter);

            if (userFilter != null)
            {
                userFilter.Negation = !userFilter.Negation;
                SetFilter();
                // Only a change to the root user filter raises UserFilterChanged; sub-table
                // changes raise only FilterChanged through SetFilter.
                if (ReferenceEquals(table, RootTable))
                {
                    OnUserFilterChanged();
                }
            }
        }

        /// <summary>
        /// Shows the lazily built preview dialog modally, owned by this control.
        /// </summary>
        private void ActionPrintView()
        {
            Trace.TraceInformation("Print View requested.");

            InternalPrintPreviewDialog.ShowDialog(this);
        }

        /// <summary>
        /// On a sub-table, removing the dictionary entry and calling SetFilter clears that table's
        /// filter without a user event. On the root, SetUserFilter(null) does the work, and it
        /// returns early when no user filter was set.
        /// </summary>
        private void ActionResetRowFilter()
        {
            Trace.TraceInformation("Reset Row Filter requested");
            if ((m_CurTable != null) && !ReferenceEquals(m_CurTable, RootTable))
            {
                m_SubTableUserFilters.Remove(m_CurTable);
                SetFilter();
                return;
            }
            SetUserFilter(null); //raises the user event
        }

        /// <summary>
        /// Switches the filter on the current table off or back on without touching the stored
        /// filters, so the mandatory filter can be suspended too. Nothing happens when neither
        /// filter exists.
        /// </summary>
        private void ActionSuppressRowFilter()
        {
            Trace.TraceInformation("Suppress Row Filter requested");
            GridEXFilterCondition mandatoryFilter;
            GridEXFilterCondition userFilter;
            GridEXTable table;
            GetEffectiveFilters(out table, out mandatoryFilter, out userFilter);

            if ((userFilter != null) || (mandatoryFilter != null))
            {
                //toggle it.
                if (table.FilterCondition == null)
                {
                    //was suppressed - so we need the filter back
                    SetFilter();
                }
                else
                {
                    // Clearing the table condition directly hides the filter from the grid but
                    // keeps both stored filters, so a second click restores them through
                    // SetFilter.
                    table.FilterCondition = null;
                    SetBackground();
                    //this is NOT an event
                }
            }
        }

        /// <summary>
        /// Restores the baseline layout, if one exists, and drops every user filter: the root
        /// filter and all sub-table filters. The mandatory filter is kept.
        /// </summary>
        private void ActionResetLayout()
        {
            Trace.TraceInformation("Reset Layout requested");

            if (m_BaselineLayout != null)
            {
                // Applies the baseline to the root table before the filters are reapplied.
                m_BaselineLayout.ConfigureGrid(RootTable);
            }

            // The fields are cleared directly rather than through SetUserFilter, so
            // UserFilterChanged is not raised here. SetFilter can still raise FilterChanged.
            m_UserFilter = null;
            m_SubTableUserFilters.Clear();

            // Pointing the context at the root table makes SetFilter apply the mandatory filter
            // alone to the root.
            m_CurTable = RootTable;
            SetFilter();
        }

        /// <summary>
        /// Selects every row position from 0 to RowCount - 1; for example, RowCount 3 adds
        /// positions 0, 1 and 2. It does nothing in single-selection mode.
        /// </summary>
        private void ActionSelectAll()
        {
            if (SelectionMode == SelectionMode.SingleSelection)
            {
                Trace.TraceInformation("Select All requested on grid set to single selection mode, will be ignored.");
                return;
            }

            for (int rowPosition = 0; rowPosition < RowCount; rowPosition++)
            {
                SelectedItems.Add(rowPosition);
            }
        }

        /// <summary>
        /// Switches a date-time column between a format with milliseconds and the general "G"
        /// format, then resizes the column to fit. A null column is ignored.
        /// </summary>
        private void ActionShowMilliseconds(GridEXColumn column, bool show)
        {
            if (column != null)
            {
                if (show)
                {
                    DateTimeFormatInfo dtfi;
                    try
                    {
                        // When the current culture's format cannot be read, a new
                        // DateTimeFormatInfo, which uses the invariant culture's patterns, is used
                        // instead.
                        dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
                    }
                    catch
                    {
                        dtfi = new DateTimeFormatInfo();
                    }

                    // Builds the culture's short date followed by a time with milliseconds. For
                    // example, under en-US the format is "M/d/yyyy HH:mm:ss.fff". Here "HH" is the
                    // 24-hour clock, so no AM/PM marker is needed.
                    column.FormatString = string.Format("{0} HH{1}mm{1}ss.fff", dtfi.ShortDatePattern, dtfi.TimeSeparator);
                }
                else
                {
                    // "G" is the general date and time format, and it is also the value the
                    // context menu treats as showing no milliseconds.
                    column.FormatString = "G";
                }

                try
                {
                    // A failed auto-size is ignored, so the format change still stands.
                    column.AutoSize();
                }
                catch
                {
                }
            }
        }

        #endregion

        #region Internal Helpers

        /// <summary>
        /// Sets the context fields from the current selection instead of a right-click, so public
        /// actions work on the selected table. The context is first reset to the root table with
        /// nothing selected.
        /// </summary>
        private void EnsureSelectionTracked()
        {
            m_CurTable = RootTable;
            m_CurGroup = null;
            m_CurRow = null;
            m_CurColumn = null;
            m_CurCell = null;

            if (SelectedItems.Count > 0)
            {
                GridEXSelectedItem intendedSelection = null;
                // The first selected record wins at once. Failing that, the first group row found
                // is used, and other row types are ignored.
                foreach (GridEXSelectedItem selectedItem in SelectedItems)
                {
                    if (selectedItem.RowType == RowType.Record)
                    {
                        //a record always wins
                        intendedSelection = selectedItem;
                        break;
                    }
                    if ((selectedItem.RowType == RowType.GroupRow) && (intendedSelection == null))
                    {
                        //a group row only if we haven't selected anything else
                        intendedSelection = selectedItem;
                    }
                }

                if (intendedSelection != null)
                {
                    m_CurTable = intendedSelection.Table;
                    m_CurRow = intendedSelection.GetRow();

                    // The same rule as the right-click hit test: a group row gives m_CurGroup, a
                    // record keeps m_CurRow, and anything else leaves only the table.
                    if (m_CurRow.RowType == RowType.GroupRow)
                    {
                        m_CurGroup = m_CurRow.Group;
                    }
                    else if (m_CurRow.RowType != RowType.Record)
                    {
                        //not valid, nothing selected
                        m_CurRow = null;
                    }
                }
            }
        }

        /// <summary>
        /// Colours the control and the root table's rows from IsFiltered. The filter setters and
        /// the colour properties call it, so changing a colour takes effect at once.
        /// </summary>
        private void SetBackground()
        {
            if (IsFiltered)
            {
                BackColor = m_BackgroundColorFiltered;

                if (RootTable != null)
                {
                    RootTable.RowFormatStyle.BackColor = m_BackgroundColorFiltered;
                }
            }
            else
            {
                BackColor = m_BackgroundColorUnfiltered;

                if (RootTable != null)
                {
                    RootTable.RowFormatStyle.BackColor = m_BackgroundColorUnfiltered;
                }
            }
        }

        /// <summary>
        /// Skips the work when the value is unchanged; otherwise it stores the value and
        /// re-evaluates auto-resize against the current width.
        /// </summary>
        private void SetDisplayColumnAutoResizeMinWidth(int value)
        {
            if (value == m_ColumnAutoResizeMinWidth)
            {
                return;
            }

            m_ColumnAutoResizeMinWidth = value;
            SetColumnAutoResizeMode();
        }

        /// <summary>
        /// Auto-resize is on only when a minimum width is set and the control is wider than it.
        /// Example: with a minimum of 600, a width of 800 turns it on and a width of 500 turns it
        /// off; a minimum of 0 always turns it off.
        /// </summary>
        private void SetColumnAutoResizeMode()
        {
            bool columnAutoResize = false;

            if ((m_ColumnAutoResizeMinWidth > 0) && (Width > m_ColumnAutoResizeMinWidth))
            {
                columnAutoResize = true;
            }

            // ColumnAutoResize is assigned only when the value differs, so resize events that
            // change nothing do not reassign it.
            if (ColumnAutoResize != columnAutoResize)
            {
                ColumnAutoResize = columnAutoResize;
            }
        }

        /// <summary>
        /// Adds or removes the Count total, keyed groupCount, on the header rows of m_CurTable's
        /// groups. The search by key keeps at most one such total in the table.
        /// </summary>
        private void SetDisplayGroupCount(bool displayGroupCount)
        {
            if (m_CurTable == null)
            {
                //always display it on the empty grid
                m_DisplayGroupCount = true;
                return;
            }

            GridEXGroupHeaderTotal groupCount = null;
            // Finds an existing total by its key, so a total added earlier by this method is
            // recognised.
            foreach (GridEXGroupHeaderTotal groupHeaderTotal in m_CurTable.GroupHeaderTotals)
            {
                if (!string.IsNullOrEmpty(groupHeaderTotal.Key) && (groupHeaderTotal.Key == "groupCount"))
                {
                    groupCount = groupHeaderTotal;
                    break;
                }
            }

            if (displayGroupCount)
            {
                if (groupCount == null)
                {
                    // The total counts the rows of each group, and its format string shows, for
                    // example, 12 Records in the group header.
                    groupCount = new GridEXGroupHeaderTotal();
                    groupCount.AggregateFunction = AggregateFunction.Count;
                    groupCount.Key = "groupCount";
                    groupCount.TotalFormatMode = FormatMode.UseIFormattable;
                    groupCount.TotalFormatString = "{0} Records";
                    m_CurTable.GroupHeaderTotals.Add(groupCount);
                }
            }
            else
            {
                if (groupCount != null)
                {
                    // Removes only the total this class added; any other header totals stay.
                    m_CurTable.GroupHeaderTotals.Remove(groupCount);
                }
            }

            m_DisplayGroupCount = displayGroupCount;
        }

        /// <summary>
        /// Replaces the mandatory filter and reapplies the filters to the root table. Stored
        /// filters are compared by reference, so only a different instance counts as a change.
        /// </summary>
        private void SetMandatoryFilter(GridEXFilterCondition newFilter)
        {
            if (newFilter == m_MandatoryFilter)
            {
                return;
            }

            Trace.TraceInformation("Changing mandatory filter to {0}", newFilter);

            // The field must be set before SetFilter, because GetEffectiveFilters reads it from
            // there.
            m_MandatoryFilter = newFilter;

            // Forces the root table as context, because the mandatory filter applies only at the
            // root.
            m_CurTable = RootTable;
            SetFilter();

            OnMandatoryFilterChanged();
        }

        /// <summary>
        /// Replaces the grid-wide user filter. Only when the reference differs does it re-apply the
        /// filter to the root table and raise UserFilterChanged.
        /// </summary>
        private void SetUserFilter(GridEXFilterCondition newFilter)
        {
            if (newFilter == m_UserFilter)
            {
                return;
            }

            Trace.TraceInformation("Changing user filter to {0}", newFilter);

            m_UserFilter = newFilter;

            // As in SetMandatoryFilter, the context is set to the root so that SetFilter combines
            // the root-level filters.
            m_CurTable = RootTable;
            SetFilter();

            OnUserFilterChanged();
        }

        /// <summary>
        /// Combines the mandatory and user filters of the current table, applies them to that table
        /// unless the text of the condition is unchanged, then recolours the background and raises
        /// FilterChanged. Neither stored filter is handed to the grid; only clones are.
        /// </summary>
        private void SetFilter()
        {
            //this can get fairly complex.  
            //If a mandatory filter exists, it is always applied first, and anded with any existing filter

            GridEXFilterCondition userFilter;
            GridEXFilterCondition mandatoryFilter;
            GridEXTable table;
            GetEffectiveFilters(out table, out mandatoryFilter, out userFilter);

            GridEXFilterCondition combinedFilter;
            if ((mandatoryFilter == null) && (userFilter == null))
            {
                combinedFilter = null;
            }
            else if ((mandatoryFilter == null) && (userFilter != null))
            {
                // Clones keep later changes to the stored filters, such as ActionInvertRowFilter
                // toggling Negation, from reaching the applied filter until SetFilter runs again.
                combinedFilter = userFilter.Clone();
            }
            else if ((mandatoryFilter != null) && (userFilter == null))
            {
                combinedFilter = mandatoryFilter.Clone();
            }
            else
            {
                // Both filters become child conditions of a new parent whose LogicalOperator is
                // And.
                combinedFilter = new GridEXFilterCondition();
                combinedFilter.AddCondition(userFilter.Clone());
                combinedFilter.AddCondition(mandatoryFilter.Clone());
                combinedFilter.LogicalOperator = LogicalOperator.And;
            }

            // The first test covers the case where both are null. Otherwise the text forms are
            // compared, so a filter that renders the same as the one already applied is not
            // reapplied and raises no FilterChanged.
            if ((combinedFilter == table.FilterCondition) || ((combinedFilter != null) && (table.FilterCondition != null) &&
                                                              (combinedFilter.ToString() == table.FilterCondition.ToString())))
            {
                Trace.TraceInformation("Filter unchanged.");
                return;
            }

            Trace.TraceInformation("Changing grid filter (combined user & mandatory) to {0}", combinedFilter);

            // A null combined filter removes any filter from the table.
            table.ApplyFilter(combinedFilter);

            SetBackground();

            OnFilterChanged();
        }

        /// <summary>
        /// Chooses the table and filters that the filter actions work on. The root, or no context
        /// table, uses the mandatory and user fields; a sub-table uses its dictionary entry and
        /// never has a mandatory filter.
        /// </summary>
        private void GetEffectiveFilters(out GridEXTable table, out GridEXFilterCondition mandatoryFilter, out GridEXFilterCondition userFilter)
        {
            if ((m_CurTable == null) || ReferenceEquals(m_CurTable, RootTable))
            {
                table = RootTable;
                mandatoryFilter = m_MandatoryFilter;
                userFilter = m_UserFilter;
                return;
            }

            //If it's a sub-table, we revert to always having a standard user filter, and no mandatory or filter condition.  We don't support those at the subtable levels.
            table = m_CurTable;
            mandatoryFilter = null;
            // TryGetValue sets userFilter to null when the sub-table has no entry.
            m_SubTableUserFilters.TryGetValue(m_CurTable, out userFilter);
        }

        private UIGridEXFilterConditionDialog InternalConditionDialog
        {
            get
            {
                if (m_ConditionDialog == null)
                {
                    m_ConditionDialog = new UIGridEXFilterConditionDialog();
                    // The visual style is copied once here, and ActionEditFilter copies it again
                    // before each use, so later style changes also reach the dialog.
                    m_ConditionDialog.VisualStyle = VisualStyle;
                }
                return m_ConditionDialog;
            }
        }

        /// <summary>
        /// Returns the single popup menu, creating it on first use. At run time a BarManager must
        /// already be assigned; in design mode one is created over InternalComponents so the
        /// control can still render.
        /// </summary>
        private PopupMenu InternalContextMenu
        {
            get
            {
                if (m_BarManager == null)
                {
                    // Outside the designer, a missing BarManager is a configuration error, raised
                    // on the first right-click or column visibility change.
                    if (!DesignMode)
                    {
                        throw new InvalidOperationException("There is no bar manager configured for the current component");
                    }

                    Trace.TraceInformation("There is no external bar manager provided so we will create our own.");
                    m_BarManager = new BarManager(InternalComponents);
                }

                if (m_ContextMenu == null)
                {
                    m_ContextMenu = new PopupMenu(m_BarManager);
                }
                return m_ContextMenu;
            }
        }

        private GridEXPrintDocument InternalPrintDocument
        {
            get
            {
                if (m_PrintDocument == null)
                {
                    m_PrintDocument = new GridEXPrintDocument();
                    // Binding the document to this grid lets both the preview and printing use the
                    // grid's contents.
                    m_PrintDocument.GridEX = this;
                }
                return m_PrintDocument;
            }
        }

        private PrintPreviewDialog InternalPrintPreviewDialog
        {
            get
            {
                if (m_PrintPreviewDialog == null)
                {
                    m_PrintPreviewDialog = new PrintPreviewDialog();
                    // The preview dialog shares the one lazily created print document.
                    m_PrintPreviewDialog.Document = InternalPrintDocument;
                    m_PrintPreviewDialog.UseAntiAlias = true;
                }
                return m_PrintPreviewDialog;
            }
        }

        #endregion

        #region Custom Properties

        /// <summary>Gets/sets the color for the grid background when a filter is in place</summary>
        public Color BackgroundColorFiltered
        {
            // The setter reapplies the background at once, so the new colour shows without waiting
            // for a filter change.
            get { return m_BackgroundColorFiltered; }
            set
            {
                m_BackgroundColorFiltered = value;
                SetBackground();
            }
        }

        /// <summary>Gets/sets the color for the grid background when no filter is in place</summary>
        public Color BackgroundColorUnfiltered
        {
            get { return m_BackgroundColorUnfiltered; }
            set
            {
                m_BackgroundColorUnfiltered = value;
                SetBackground();
            }
        }

        /// <summary>Gets/sets the bar manager to use for context menus</summary>
        [DefaultValue(null), Description("The bar manager to use for context menus"), Browsable(true)]
        public BarManager BarManager
        {
            // Assign this before the context menu is first needed. The items are created with the
            // manager held at that time, and run-time use without one throws from
            // InternalContextMenu.
            get { return m_BarManager; }
            set { m_BarManager = value; }
        }

        /// <summary>Gets whether the displayed data has been filtered</summary>
        [Browsable(false)]
        public bool IsFiltered
        {
            // True only when the root table has an enabled filter condition that has child
            // conditions or a column of its own. An enabled but empty condition counts as
            // unfiltered, and sub-table filters are not considered.
            get
            {
                bool retVal = false;
                if ((RootTable != null) && (RootTable.FilterCondition != null) && RootTable.FilterCondition.FilterCondition.Enabled)
                {
                    GridEXFilterCondition filter = RootTable.FilterCondition.FilterCondition;
                    if ((filter.Conditions.Count > 0) || (filter.Column != null))
                    {
                        retVal = true;
                    }
                }

                return retVal;
            }
        }

        /// <summary>Sets the user filter for the whole grid</summary>
        [Browsable(false), DefaultValue(null)]
        public GridEXFilterCondition UserFilter
        {
            // Returns a Clone of the stored filter rather than the stored instance, or null when
            // there is none.
            get
            {
                if (m_UserFilter == null)
                {
                    return null;
                }
                return m_UserFilter.Clone();
            }
            // Goes through SetUserFilter, which reapplies the filters and raises UserFilterChanged
            // when the reference differs.
            set { SetUserFilter(value); }
        }

        /// <summary>Gets/Sets the mandatory filter for the whole data grid.</summary>
        [Browsable(false), DefaultValue(null)]
        public GridEXFilterCondition MandatoryFilter
        {
            // Returns a Clone of the stored filter in the same way as UserFilter.
            get
            {
                if (m_MandatoryFilter == null)
                {
                    return null;
                }
                return m_MandatoryFilter.Clone();
            }
            set { SetMandatoryFilter(value); }
        }

        /// <summary>Gets the collection of view settings for this grid</summary>
        [Browsable(false)]
        public Dictionary<string, UIGridEXView> Views
        {
            // The live dictionary is returned, so callers add and remove named views directly;
            // SetView reads from it.
            get { return m_Views; }
        }

        /// <summary>Gets whether a specific command is enabled or disabled.</summary>
        public bool GetOption(UIGridEXCommand option)
        {
            // Reads the state of one command. Menu commands come from their own fields, record
            // edit and delete come from the base grid's permissions, and both move commands come
            // from AllowColumnDrag.
            bool retVal;
            switch (option)
            {
                    #region Option Blocks

                case (UIGridEXCommand.RecordCount):
                    retVal = m_EnableRecordCount;
                    break;
                case (UIGridEXCommand.ShowHideColumn):
                    retVal = m_EnableShowHideColumn;
                    break;
                case (UIGridEXCommand.ColumnCondition):
                    retVal = m_EnableColumnCondition;
                    break;
                case (UIGridEXCommand.EditFilter):
                    retVal = m_EnableEditFilter;
                    break;
                case (UIGridEXCommand.InvertFilter):
                    retVal = m_EnableInvertFilter;
                    break;
                case (UIGridEXCommand.SuppressFilter):
                    retVal = m_EnableSuppressFilter;
                    break;
                case (UIGridEXCommand.Refresh):
                    retVal = m_EnableRefresh;
                    break;
                case (UIGridEXCommand.Reset):
                    retVal = m_EnableReset;
                    break;
                case (UIGridEXCommand.Find):
                    retVal = m_EnableFind;
                    break;
                case (UIGridEXCommand.PrintView):
                    retVal = m_EnablePrintView;
                    break;
                case (UIGridEXCommand.PrintSelected):
                    retVal = m_EnablePrintSelected;
                    break;
                case (UIGridEXCommand.SelectAll):
                    retVal = m_EnableSelectAll;
                    break;
                case (UIGridEXCommand.CopySelectedRows):
                    retVal = m_EnableCopySelectedRows;
                    break;
                case (UIGridEXCommand.JumpToStart):
                    retVal = m_EnableJumpToStart;
                    break;
                case (UIGridEXCommand.JumpToEnd):
                    retVal = m_EnableJumpToEnd;
                    break;
                case (UIGridEXCommand.SaveAs):
                    retVal = m_EnableSaveAs;
                    break;
                case (UIGridEXCommand.GroupByColumn):
                    retVal = m_EnableGroupByColumn;
                    break;
                case (UIGridEXCommand.GroupByBox):
                    retVal = m_EnableGroupByBox;
                    break;
                case (UIGridEXCommand.CardView):
                    retVal = m_EnableCardView;
                    break;
                case (UIGridEXCommand.ExpandCollapseAll):
                    retVal = m_EnableExpandCollapseAll;
                    break;
                case (UIGridEXCommand.ExpandCollapseToGroups):
                    retVal = m_EnableExpandCollapseToGroups;
                    break;
                case (UIGridEXCommand.Export):
                    retVal = m_EnableExport;
                    break;
                case (UIGridEXCommand.ShowMilliseconds):
                    retVal = m_EnableShowMilliseconds;
                    break;
                case (UIGridEXCommand.ResetFilter):
                    retVal = m_EnableResetFilter;
                    break;
                case (UIGridEXCommand.AllowRecordDelete):
                    // Any value other than False, including an inherited one, counts as enabled.
                    retVal = AllowDelete != InheritableBoolean.False;
                    break;
                case (UIGridEXCommand.AllowRecordEdit):
                    retVal = AllowEdit != InheritableBoolean.False;
                    break;
                case (UIGridEXCommand.Move):
                // Move and AllowColumnMove share one setting, so changing either one changes what
                // both report.
                case (UIGridEXCommand.AllowColumnMove):
                    retVal = AllowColumnDrag;
                    break;

                    #endregion

                // The commands this grid's menu does not offer are on until a caller turns them off.
                default:
                    // None and values outside the enum are rejected. Every other command that has
                    // no case above is enabled unless SetOption disabled it.
                    if ((option == UIGridEXCommand.None) || !Enum.IsDefined(typeof(UIGridEXCommand), option))
                    {
                        throw new ArgumentOutOfRangeException("option");
                    }
                    retVal = !m_DisabledOptions.Contains(option);
                    break;
            }

            return retVal;
        }

        /// <summary>Enables/Disables a specific command.</summary>
        public void SetOption(UIGridEXCommand option, bool enabled)
        {
            // Counterpart of GetOption. Menu flags are read at the next right-click, while the
            // permission settings go straight to the base grid.
            switch (option)
            {
                    #region Option Blocks

                case (UIGridEXCommand.RecordCount):
                    m_EnableRecordCount = enabled;
                    break;
                case (UIGridEXCommand.ShowHideColumn):
                    m_EnableShowHideColumn = enabled;
                    break;
                case (UIGridEXCommand.ColumnCondition):
                    m_EnableColumnCondition = enabled;
                    break;
                case (UIGridEXCommand.EditFilter):
                    m_EnableEditFilter = enabled;
                    break;
                case (UIGridEXCommand.InvertFilter):
                    m_EnableInvertFilter = enabled;
                    break;
                case (UIGridEXCommand.SuppressFilter):
                    m_EnableSuppressFilter = enabled;
                    break;
                case (UIGridEXCommand.Refresh):
                    m_EnableRefresh = enabled;
                    break;
                case (UIGridEXCommand.Reset):
                    m_EnableReset = enabled;
                    break;
                case (UIGridEXCommand.Find):
                    m_EnableFind = enabled;
                    break;
                case (UIGridEXCommand.PrintView):
                    m_EnablePrintView = enabled;
                    break;
                case (UIGridEXCommand.PrintSelected):
                    m_EnablePrintSelected = enabled;
                    break;
                case (UIGridEXCommand.SelectAll):
                    m_EnableSelectAll = enabled;
                    break;
                case (UIGridEXCommand.CopySelectedRows):
                    m_EnableCopySelectedRows = enabled;
                    break;
                case (UIGridEXCommand.JumpToStart):
                    m_EnableJumpToStart = enabled;
                    break;
                case (UIGridEXCommand.JumpToEnd):
                    m_EnableJumpToEnd = enabled;
                    break;
                case (UIGridEXCommand.SaveAs):
                    m_EnableSaveAs = enabled;
                    break;
                case (UIGridEXCommand.GroupByColumn):
                    m_EnableGroupByColumn = enabled;
                    break;
                case (UIGridEXCommand.GroupByBox):
                    m_EnableGroupByBox = enabled;
                    break;
                case (UIGridEXCommand.CardView):
                    m_EnableCardView = enabled;
                    break;
                case (UIGridEXCommand.ExpandCollapseAll):
                    m_EnableExpandCollapseAll = enabled;
                    break;
                case (UIGridEXCommand.ExpandCollapseToGroups):
                    m_EnableExpandCollapseToGroups = enabled;
                    break;
                case (UIGridEXCommand.Export):
                    m_EnableExport = enabled;
                    break;
                case (UIGridEXCommand.ShowMilliseconds):
                    m_EnableShowMilliseconds = enabled;
                    break;
                case (UIGridEXCommand.ResetFilter):
                    m_EnableResetFilter = enabled;
                    break;
                case (UIGridEXCommand.AllowRecordDelete):
                    // True and False are written explicitly, so after this call the grid no longer
                    // inherits the setting.
                    AllowDelete = enabled ? InheritableBoolean.True : InheritableBoolean.False;
                    break;
                case (UIGridEXCommand.AllowRecordEdit):
                    AllowEdit = enabled ? InheritableBoolean.True : InheritableBoolean.False;
                    break;
                case (UIGridEXCommand.Move):
                case (UIGridEXCommand.AllowColumnMove):
                    AllowColumnDrag = enabled;
                    break;

                    #endregion

                // The commands this grid's menu does not offer are remembered so callers read back what they set.
                default:
                    if ((option == UIGridEXCommand.None) || !Enum.IsDefined(typeof(UIGridEXCommand), option))
                    {
                        throw new ArgumentOutOfRangeException("option");
                    }
                    // Example: SetOption(cmd, false) adds cmd to the set and GetOption(cmd) then
                    // returns false; SetOption(cmd, true) removes it again. Repeating either call
                    // changes nothing.
                    if (enabled)
                    {
                        m_DisabledOptions.Remove(option);
                    }
                    else
                    {
                        m_DisabledOptions.Add(option);
                    }
                    break;
            }
        }

        /// <summary>Specifies the minimum control width for columns to autosize to fill the width.  Use 0 to disable autosizing</summary>
        [DefaultValue(0), Category("General"),
         Description("Specifies the minimum control width for columns to autosize to fill the width.  Use 0 to disable autosizing"), Browsable(true)]
        public int ColumnAutoResizeMinWidth
        {
            get { return m_ColumnAutoResizeMinWidth; }
            // Setting the property re-evaluates auto-resize at once against the current width.
            set { SetDisplayColumnAutoResizeMinWidth(value); }
        }

        #endregion

        #region Public Actions

        /// <summary>Prompts the user to edit an existing conditional filter</summary>
        public void EditFilter()
        {
            // Public actions take their context from the selection rather than from the last
            // right-click, so EnsureSelectionTracked runs first.
            EnsureSelectionTracked();
            ActionEditFilter();
        }

        /// <summary>Expands all groups in the grid to the end user</summary>
        public void ExpandToGroups()
        {
            EnsureSelectionTracked();
            ActionExpandGroups();
        }

        /// <summary>Expands all rows in the grid to the end user</summary>
        public void ExpandAll()
        {
            EnsureSelectionTracked();
            ActionExpandAll();
        }

        /// <summary>Collapses all rows in the grid to the end user</summary>
        public void CollapseToGroups()
        {
            EnsureSelectionTracked();
            ActionCollapseToGroups();
        }

        /// <summary>Selects all rows in the grid</summary>
        public void SelectAll()
        {
            EnsureSelectionTracked();
            ActionSelectAll();
        }

        /// <summary>Prints the grid</summary>
        public void Print()
        {
            // Shows the print preview; nothing is printed until the user prints from the dialog.
            ActionPrintView();
        }

        /// <summary>Exports the current grid contents to Excel XML format and optionally opens it into the application to which files of that type are assigned using the associated program.</summary>
        public DialogResult Export(string caption, string defaultFileNamePath, bool openFile, out string destinationFileNamePath)
        {
            // Unlike the menu item, this passes any file or export exception on to the caller.
            return ActionExport(caption, defaultFileNamePath, openFile, out destinationFileNamePath);
        }

        #endregion

        #region Public Views

        /// <summary>Applies a predefined view to the grid.  If none provided/resets the grid to baseline.</summary>
        public void SetView(string name)
        {
            //ensure we at least have a baseline if it was not already set
            if (m_BaselineLayout == null)
            {
                // The first call captures the current layout as the baseline, so a later
                // SetView(null) can return to it.
                SetBaselineLayout();
            }

            if (string.IsNullOrEmpty(name))
            {
                // A null or empty name restores the baseline and clears the user filters, exactly
                // as the Reset menu item does.
                ActionResetLayout();
                return;
            }

            // The dictionary indexer throws KeyNotFoundException for a name that is not in Views.
            UIGridEXView view = Views[name];
            view.ConfigureGrid(RootTable);
        }

        /// <summary>Indicates whether the grid has a baseline layout</summary>
        [Browsable(false)]
        public bool IsBaselineSet
        {
            get { return (m_BaselineLayout != null); }
        }

        /// <summary>Define the current grid settings as the baseline settings to be used when no view is specified.</summary>
        public void SetBaselineLayout()
        {
            Trace.TraceInformation("Setting baseline layout for grid {0}", Name);

            // Captures the current root table layout as a view named default. ActionResetLayout
            // later applies it through ConfigureGrid.
            m_BaselineLayout = new UIGridEXView("default", RootTable);
        }

        #endregion

        #region Public Helpers

        /// <summary>
        /// Extracts an object from a specific row if the row is of the specified type.  Null/Nothing is returned if the specified row type isn't valid.  DBNull returned if DBNull data item.
        /// </summary>
        public ObjectType ObjectFromRow<ObjectType>(GridEXRow row)
        {
            // Returns default(ObjectType), which is null for reference types, unless the row is a
            // record whose DataRow is an ObjectType. Group rows and null rows give the default.
            var retVal = default(ObjectType);

            if ((row != null) && (row.RowType == RowType.Record) && (row.DataRow is ObjectType))
            {
                retVal = (ObjectType) row.DataRow;
            }

            return retVal;
        }

        #endregion

        #region Public Properties

        [DefaultValue(true)]
        public bool DisplayGroupCount
        {
            get { return m_DisplayGroupCount; }
            set
            {
                // The selection decides which table receives or loses the total, because
                // SetDisplayGroupCount works on m_CurTable.
                EnsureSelectionTracked();
                SetDisplayGroupCount(value);
            }
        }

        /// <summary>Gets/sets whether the grid is read only for end user purposes.</summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return m_ReadOnly; }
            set { m_ReadOnly = value; }
        }

        #endregion

        #region Protected Event Raising

        /// <summary>
        /// Builds the standard menu items the first time it succeeds and returns at once
        /// afterwards. The client ContextMenuCreate handler runs first; if it throws, nothing is
        /// added and the next call retries. BeginInit and EndInit are paired on every attempt.
        /// </summary>
        protected virtual void OnContextMenuCreate(PopupMenu popupMenu)
        {
            if (m_ContextMenuInitialized)
            {
                return;
            }

            popupMenu.BeginInit();

            Trace.TraceInformation("Firing Context Menu Create Event...");

            // The handler is copied to a local before the null check, so removing the last
            // subscriber between the check and the call cannot cause a null invocation.
            EventHandler<ContextMenuEventArgs> contextMenuHandler = ContextMenuCreate;
            if (contextMenuHandler != null)
            {
                try
                {
                    contextMenuHandler(this, new ContextMenuEventArgs(popupMenu));
                    // Set only after the handler returns, so an exception leaves the menu
                    // uncreated.
                    m_ContextMenuInitialized = true;
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Unable to create context menu due to exception in client event handler: {0}", ex);
                }
            }
            else
            {
                m_ContextMenuInitialized = true;
            }

            if (m_ContextMenuInitialized)
            {
                Trace.TraceInformation("Performing first time initialization of context menu with standard items.");

                // The placeholder caption is replaced with the real count each time the menu is
                // shown.
                m_RecordCount = new BarButtonItem(m_BarManager, "<N Records>");
                popupMenu.AddItem(m_RecordCount);

                m_AddCondition = new BarButtonItem(m_BarManager, "Edit Filter...");
                m_AddCondition.ItemClick += _uicAddCondition_Click;
                // BeginGroup starts a new section of the menu at this item; the same is done
                // before Show Column, the millisecond items, Ungroup, Refresh, Find and Group By
                // Box.
                popupMenu.AddItem(m_AddCondition).BeginGroup = true;

                m_AddConditionJustThis = new BarButtonItem(m_BarManager, "<Just This>");
                m_AddConditionJustThis.ItemClick += _uicAddConditionJustThis_Click;
                popupMenu.AddItem(m_AddConditionJustThis);

                m_AddConditionNotThis = new BarButtonItem(m_BarManager, "<Not This>");
                m_AddConditionNotThis.ItemClick += _uicAddConditionNotThis_Click;
                popupMenu.AddItem(m_AddConditionNotThis);

                m_InvertRowFilter = new BarButtonItem(m_BarManager, "Invert Row Filter");
                m_InvertRowFilter.ItemClick += _uicInvertRowFilter_Click;
                popupMenu.AddItem(m_InvertRowFilter);

                m_SuppressRowFilter = new BarButtonItem(m_BarManager, SuppressRowFilter);
                m_SuppressRowFilter.ItemClick += _uicSuppressRowFilter_Click;
                popupMenu.AddItem(m_SuppressRowFilter);

                m_ResetRowFilter = new BarButtonItem(m_BarManager, "Clear Row Filter");
                m_ResetRowFilter.ItemClick += _uicResetRowFilter_Click;
                popupMenu.AddItem(m_ResetRowFilter);

                // The submenu starts empty; OnColumnVisibleChanged adds an entry when a column is
                // hidden and removes it when the column is shown again.
                m_ShowColumnFly = new BarSubItem(m_BarManager, "Show Column");
                popupMenu.AddItem(m_ShowColumnFly).BeginGroup = true;

                m_HideCurColumn = new BarButtonItem(m_BarManager, "Hide <Current Column>");
                m_HideCurColumn.ItemClick += _uicHideCurColumn_Click;
                popupMenu.AddItem(m_HideCurColumn);

                m_GroupByCurColumn = new BarButtonItem(m_BarManager, "Group By <Current Column>");
                m_GroupByCurColumn.ItemClick += _uicGroupByCurColumn_Click;
                popupMenu.AddItem(m_GroupByCurColumn);

                m_ShowMilliseconds = new BarButtonItem(m_BarManager, "Show Milliseconds");
                m_ShowMilliseconds.ItemClick += _uicShowMilliseconds_Click;
                popupMenu.AddItem(m_ShowMilliseconds).BeginGroup = true;

                m_HideMilliseconds = new BarButtonItem(m_BarManager, "Hide Milliseconds");
                m_HideMilliseconds.ItemClick += _uicHideMilliseconds_Click;
                popupMenu.AddItem(m_HideMilliseconds);

                m_UnGroupCurGroup = new BarButtonItem(m_BarManager, "Ungroup <Current Group>");
                m_UnGroupCurGroup.ItemClick += _uicUnGroupCurGroup_Click;
                popupMenu.AddItem(m_UnGroupCurGroup).BeginGroup = true;

                m_ExpandToGroups = new BarButtonItem(m_BarManager, "Expand To Groups");
                m_ExpandToGroups.ItemClick += _uicExpandGroups_Click;
                popupMenu.AddItem(m_ExpandToGroups);

                m_CollapseToGroups = new BarButtonItem(m_BarManager, "Collapse To Groups");
                m_CollapseToGroups.ItemClick += _uicCollapseGroups_Click;
                popupMenu.AddItem(m_CollapseToGroups);

                m_ExpandAll = new BarButtonItem(m_BarManager, "Expand All");
                m_ExpandAll.ItemClick += _uicExpandAll_Click;
                popupMenu.AddItem(m_ExpandAll);

                m_CollapseAll = new BarButtonItem(m_BarManager, "Collapse All");
                m_CollapseAll.ItemClick += _uicCollapseAll_Click;
                popupMenu.AddItem(m_CollapseAll);

                m_Refresh = new BarButtonItem(m_BarManager, "Refresh Data");
                m_Refresh.ItemClick += _uicRefresh_Click;
                popupMenu.AddItem(m_Refresh).BeginGroup = true;

                m_Reset = new BarButtonItem(m_BarManager, "Reset All");
                m_Reset.ItemClick += _uicReset_Click;
                popupMenu.AddItem(m_Reset);

                m_Find = new BarButtonItem(m_BarManager, "Find");
                m_Find.ItemClick += _uicFind_Click;
                popupMenu.AddItem(m_Find).BeginGroup = true;

                m_PrintView = new BarButtonItem(m_BarManager, "Print View");
                m_PrintView.ItemClick += _uicPrintView_Click;
                popupMenu.AddItem(m_PrintView);

                m_PrintSelected = new BarButtonItem(m_BarManager, "Print Selected");
                m_PrintSelected.ItemClick += _uicPrintSelected_Click;
                popupMenu.AddItem(m_PrintSelected);

                m_SelectAll = new BarButtonItem(m_BarManager, "Select All");
                m_SelectAll.ItemClick += _uicSelectAll_Click;
                popupMenu.AddItem(m_SelectAll);

                m_CopySelectedRows = new BarButtonItem(m_BarManager, "Copy Selected Rows");
                m_CopySelectedRows.ItemClick += _uicCopySelectedRows_Click;
                popupMenu.AddItem(m_CopySelectedRows);

                m_JumpToStart = new BarButtonItem(m_BarManager, "Jump To Start");
                m_JumpToStart.ItemClick += _uicJumpToStart_Click;
                popupMenu.AddItem(m_JumpToStart);

                m_JumpToEnd = new BarButtonItem(m_BarManager, "Jump To End");
                m_JumpToEnd.ItemClick += _uicJumpToEnd_Click;
                popupMenu.AddItem(m_JumpToEnd);

                m_Export = new BarButtonItem(m_BarManager, "Export to Excel...");
                m_Export.ItemClick += _uicExport_Click;
                popupMenu.AddItem(m_Export);

                m_SaveAs = new BarButtonItem(m_BarManager, "Save As...");
                m_SaveAs.ItemClick += _uicSaveAs_Click;
                popupMenu.AddItem(m_SaveAs);

                m_GroupByBox = new BarButtonItem(m_BarManager, ShowGroupByBoxCaption);
                m_GroupByBox.ItemClick += _uicGroupByBox_Click;
                popupMenu.AddItem(m_GroupByBox).BeginGroup = true;

                m_CardView = new BarButtonItem(m_BarManager, SwitchToCardViewCaption);
                m_CardView.ItemClick += _uicCardView_Click;
                popupMenu.AddItem(m_CardView);
            }

            // EndInit runs even when the client handler failed, balancing the BeginInit above.
            popupMenu.EndInit();
        }

        /// <summary>
        /// Gives clients a last chance to change the menu, with the hit-test context. Exceptions
        /// from the handler are traced and swallowed, so the menu is still shown.
        /// </summary>
        protected virtual void OnContextMenuDisplay(PopupMenu contextMenu, GridEXTable table, GridEXRow row, GridEXColumn column, GridEXCell cell)
        {
            Trace.TraceInformation("Firing Context Menu Display Event...");

            EventHandler<UIGridEXContextMenuEventArgs> contextMenuHandler = ContextMenuDisplay;
            if (contextMenuHandler != null)
            {
                try
                {
                    contextMenuHandler(this, new UIGridEXContextMenuEventArgs(contextMenu, table, row, column, cell));
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Unable to display context menu due to exception in client event handler: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Raises FilterChanged after SetFilter applies a new combined filter. A throwing
        /// subscriber is traced and does not interrupt the filter change.
        /// </summary>
        protected virtual void OnFilterChanged()
        {
            EventHandler filterChangedHandler = FilterChanged;
            if (filterChangedHandler != null)
            {
                try
                {
                    filterChangedHandler(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Unable to display context menu due to exception in client event handler: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Raised only by SetMandatoryFilter, after the new filter has been applied.
        /// </summary>
        protected virtual void OnMandatoryFilterChanged()
        {
            EventHandler mandatoryFilterChangedHandler = MandatoryFilterChanged;
            if (mandatoryFilterChangedHandler != null)
            {
                try
                {
                    mandatoryFilterChangedHandler(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Unable to display context menu due to exception in client event handler: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Raised for root-level user filter changes only; sub-table filter changes do not raise
        /// it.
        /// </summary>
        protected virtual void OnUserFilterChanged()
        {
            EventHandler userFilterChangedHandler = UserFilterChanged;
            if (userFilterChangedHandler != null)
            {
                try
                {
                    userFilterChangedHandler(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Unable to display context menu due to exception in client event handler: {0}", ex);
                }
            }
        }

        #endregion

        #region Internal Menu Item events and helpers

        /// <summary>
        /// The menu click handlers below act on the context fields set by the right-click that
        /// opened the menu.
        /// </summary>
        private void _uicAddConditionJustThis_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionAddConditionJustThis();
        }

        private void _uicAddConditionNotThis_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionAddConditionNotThis();
        }

        private void _uicAddCondition_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            if (m_ContextMenu != null)
            {
                // Hides the menu before the modal filter dialog opens.
                m_ContextMenu.HidePopup();
            }

            ActionEditFilter();
        }

        private void _uicGroupByBox_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            // Toggles the box. The caption is updated on the next right-click from
            // GroupByBoxVisible.
            GroupByBoxVisible = !GroupByBoxVisible;
        }

        private void _uicInvertRowFilter_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionInvertRowFilter();
        }

        private void _uicResetRowFilter_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionResetRowFilter();
        }

        private void _uicSuppressRowFilter_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionSuppressRowFilter();
        }

        private void _uicJumpToStart_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            Trace.TraceInformation("User Request Jumping to Start.");
            // Moves to the first row; the Jump To End item below moves to the last.
            MoveFirst();
        }

        private void _uicJumpToEnd_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            Trace.TraceInformation("User Request Jumping to End.");
            MoveLast();
        }

        private void _uicCopySelectedRows_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionCopySelectedRows();
        }

        private void _uicSelectAll_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionSelectAll();
        }

        private void _uicPrintView_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionPrintView();
        }

        private void _uicExpandAll_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionExpandAll();
        }

        private void _uicCollapseAll_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionCollapseAll();
        }

        /// <summary>
        /// Adds the column under the mouse as a new group level of the table in context, unless the
        /// column is already grouped. The context column and cell are then cleared.
        /// </summary>
        private void _uicGroupByCurColumn_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            if (m_CurColumn != null)
            {
                if (m_CurColumn.Group == null)
                {
                    IFilterCondition filter = m_CurTable.FilterCondition;
                    if (filter != null)
                    {
                        //temporarily clear the filter to sort the tables propertly.
                        m_CurTable.FilterCondition = null;
                    }

                    // The new group is appended after any existing group levels.
                    m_CurTable.Groups.Add(m_CurColumn);

                    if (filter != null)
                    {
                        // The filter is put back as a Clone of its FilterCondition, so the grouped
                        // table filters the same rows as before.
                        m_CurTable.FilterCondition = (IFilterCondition) filter.FilterCondition.Clone();
                    }
                }
                m_CurColumn = null;
                m_CurCell = null;
            }
        }

        /// <summary>
        /// Removes the clicked group level and every level after it, working from the last level
        /// backwards.
        /// </summary>
        private void _uicUnGroupCurGroup_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            if (m_CurGroup != null)
            {
                try
                {
                    SuspendLayout();
                    // Example: with group levels 0 to 3 and a click on level 1, levels 3, 2 and 1
                    // are removed, and the loop stops with lastIndex 0, leaving level 0.
                    for (int index = m_CurGroup.Index, lastIndex = m_CurTable.Groups.Count - 1; index <= lastIndex; lastIndex--)
                    {
                        m_CurTable.Groups.RemoveAt(lastIndex);
                    }
                }
                finally
                {
                    // Layout resumes in finally, so the control is not left suspended if a removal
                    // throws.
                    ResumeLayout(true);
                }

                m_CurGroup = null;
                m_CurCell = null;
            }
        }

        private void _uicExpandGroups_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionExpandGroups();
        }

        private void _uicCollapseGroups_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionCollapseToGroups();
        }

        private void _uicReset_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionResetLayout();
        }

        /// <summary>
        /// Click handler for each entry under Show Column; the entry's Tag holds the column key.
        /// </summary>
        private void _uicShowThisCol_Click(object sender, ItemClickEventArgs e)
        {
            BarItem item = e.Item;
            // Looks the column up in the table that was last clicked, and otherwise in any table
            // where a column with that key is hidden.
            string key = (string) item.Tag;
            GridEXColumn column = (m_CurTable == null) ? null : m_CurTable.Columns[key];
            if ((column == null) || column.Visible)
            {
                column = FindHiddenColumn(RootTable, key);
            }
            if (column != null)
            {
                // Making the column visible fires OnColumnVisibleChanged, which removes this entry
                // from the submenu.
                column.Visible = true;
            }
        }

        /// <summary>
        /// Depth-first search from the given table through its child tables. It returns the first
        /// column with the key that is hidden, or null when none is found or the table is null.
        /// </summary>
        private static GridEXColumn FindHiddenColumn(GridEXTable table, string key)
        {
            if (table == null)
            {
                return null;
            }

            GridEXColumn column = table.Columns[key];
            if ((column != null) && !column.Visible)
            {
                return column;
            }

            foreach (GridEXTable childTable in table.ChildTables)
            {
                column = FindHiddenColumn(childTable, key);
                if (column != null)
                {
                    return column;
                }
            }

            return null;
        }

        /// <summary>
        /// Hides the column under the mouse. OnColumnVisibleChanged then adds it to Show Column,
        /// and the context column is cleared.
        /// </summary>
        private void _uicHideCurColumn_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            Trace.TraceInformation("User Request hide current column ({0}).", m_CurColumn);
            if (m_CurColumn != null)
            {
                m_CurColumn.Visible = false;
                m_CurColumn = null;
            }
        }

        /// <summary>
        /// Toggles between table view and card view; both CardView and SingleCard switch back to
        /// TableView.
        /// </summary>
        private void _uicCardView_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            Trace.TraceInformation("User Request Card View switch");

            switch (View)
            {
                case (View.CardView):
                    View = View.TableView;
                    break;
                case (View.SingleCard):
                    View = View.TableView;
                    break;
                case (View.TableView):
                    View = View.CardView;
                    break;
                default:
                    // Any other view value throws, so the toggle acts only on the three views it
                    // knows.
                    throw new InvalidEnumArgumentException("e", (int) View, typeof (View));
            }
        }

        private void _uicExport_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            Trace.TraceInformation("User Requested Export to Excel");

            try
            {
                string destinationFilePath;
                // From the menu, the export always opens the file afterwards and uses the default
                // file name and title.
                ActionExport(null, null, true, out destinationFilePath);
            }
            catch (Exception ex)
            {
                // The exception is traced rather than rethrown, so a failed export cannot escape
                // the menu click.
                Trace.TraceError("Unable to Export to Excel\r\nWhile Exporting to Excel, an exception was thrown: {0}", ex);
            }
        }

        private void _uicHideMilliseconds_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            Trace.TraceInformation("User Requested Hide Milliseconds on a Date Time column");
            // Uses the column under the mouse at the right-click. ActionShowMilliseconds ignores a
            // null column.
            ActionShowMilliseconds(m_CurColumn, false);
        }

        private void _uicShowMilliseconds_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            Trace.TraceInformation("User Requested Show Milliseconds on a Date Time column");
            ActionShowMilliseconds(m_CurColumn, true);
        }

        #endregion

        /// <summary>
        /// A new root table does not carry the group-count total. Removing it first and then adding
        /// it back re-applies the current setting without adding a second copy. This works on
        /// the new root table.
        /// </summary>
        private void base_RootTableChanged(object sender, EventArgs e)
        {
            //whenever the root table changes, we have to add whatever extra stuff we do.
            m_CurTable = RootTable;
            if (m_DisplayGroupCount)
            {
                //remove it (if it exists) so we don't double up
                SetDisplayGroupCount(false);
                //add it
                SetDisplayGroupCount(true);
            }
            else
            {
                //remove it (if it exists) so we don't double up
                SetDisplayGroupCount(false);
            }
        }

        #region Overrides

        /// <summary>
        /// Keeps the Show Column submenu matching the hidden columns: hiding a column adds an entry
        /// and showing it removes that entry. It runs only at run time.
        /// </summary>
        protected override void OnColumnVisibleChanged(ColumnActionEventArgs e)
        {
            base.OnColumnVisibleChanged(e);

            // Don't run on design time / for display in analysis
            if (DesignMode) { return; }

            // Makes sure the menu items, and with them m_ShowColumnFly, exist before they are
            // changed. This needs a BarManager, and the item stays null if the client create
            // handler threw, hence the null check below.
            OnContextMenuCreate(InternalContextMenu);

            GridEXColumn curColumn = e.Column;

            if (m_ShowColumnFly != null)
            {
                if (curColumn.Visible)
                {
                    // Finds the entry whose Tag matches the key of the column that just became
                    // visible.
                    var link = m_ShowColumnFly.ItemLinks.Cast<BarItemLink>().FirstOrDefault(itemLink => (itemLink.Item.Tag == (object) curColumn.Key));

                    if (link != null)
                    {
                        // Unhooks the handler, then removes both the link from the submenu and the
                        // item from the bar manager.
                        link.Item.ItemClick -= _uicShowThisCol_Click;
                        m_ShowColumnFly.ItemLinks.Remove(link);
                        m_BarManager.Items.Remove(link.Item);
                    }
                }
                else
                {
                    // A hidden column gets an entry in Show Column whose Tag holds the column key.
                    // _uicShowThisCol_Click uses that key to find the column in the current table,
                    // or else in the table where it is hidden.
                    var newBar = new BarButtonItem(m_BarManager, curColumn.Caption);
                    newBar.Tag = curColumn.Key;
                    m_ShowColumnFly.AddItem(newBar);
                    newBar.ItemClick += _uicShowThisCol_Click;
                }
            }
        }

        /// <summary>
        /// A right-click outside the designer shows this grid's context menu and skips the base
        /// handling. Any other button is passed to the base.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            bool suppressDefault = false;

            if ((e.Button == MouseButtons.Right) && !DesignMode)
            {
                ActionDisplayContextMenu(e.X, e.Y);
                suppressDefault = true;
            }

            if (!suppressDefault)
            {
                base.OnMouseUp(e);
            }
        }

        /// <summary>
        /// Re-evaluates column auto-resize against the new width after the base has handled the
        /// resize.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Don't run on design time / for display in analysis
            if (DesignMode) { return; }

            SetColumnAutoResizeMode();
        }

        /// <summary>
        /// Ctrl+A alone, with no Shift or Alt, selects every row in multi-selection modes and marks
        /// the key as handled. In single-selection mode it passes through unchanged.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Control && !e.Shift && !e.Alt && (e.KeyCode == Keys.A))
            {
                if (SelectionMode != SelectionMode.SingleSelection)
                {
                    e.Handled = true;
                    ActionSelectAll();
                }
            }

            // The base handler still runs for every key, including a handled Ctrl+A.
            base.OnKeyDown(e);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the components container, which holds a BarManager created in design mode,
        /// before the base grid disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private IContainer components;

        /// <summary>
        /// Creates the container on first use; InternalContextMenu uses it as the owner of a
        /// design-time BarManager, and Dispose releases it.
        /// </summary>
        private IContainer InternalComponents
        {
            get
            {
                if (components == null)
                {
                    components = new Container();
                }
                return components;
            }
        }

        /// <summary>
        /// Wraps the control's initialisation in BeginInit and EndInit, with layout suspended, in
        /// the designer's style; it sets no properties of its own.
        /// </summary>
        private void InitializeComponent()
        {
            ((ISupportInitialize) (this)).BeginInit();
            SuspendLayout();
            ((ISupportInitialize) (this)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
