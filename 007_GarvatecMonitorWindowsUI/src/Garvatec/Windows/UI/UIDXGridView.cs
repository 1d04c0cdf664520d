/*
 * Captures a DevExpress GridView layout (column order and visibility, grouping and sorting) and
 * writes it back to a view. A UIDXGridView is either created empty by name or taken from an
 * existing view: its SortInfo entries are split into group and sort lists, and its columns are
 * listed visible ones first, then hidden ones. ConfigureGrid rebuilds the target view's SortInfo
 * with groups first, then sets column positions. UIDXGridViewGroup and UIDXGridColumnPreference
 * match columns to the target view by their Name.
 */
using System;
using System.Collections.Generic;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Garvatec.Windows.UI
{
  public class UIDXGridView
  {
    private readonly List<UIDXGridViewGroup> m_GroupByList = new List<UIDXGridViewGroup>();
    private readonly List<UIDXGridViewGroup> m_SortByList = new List<UIDXGridViewGroup>();
    private readonly List<UIDXGridColumnPreference> m_ColumnPreferences = new List<UIDXGridColumnPreference>();

    public UIDXGridView(string name)
    {
      Name = name;
    }

    public UIDXGridView(string name, GridView initialConfigView)
    {
      Name = name;

      // Visible columns are added first, in visible order, so that ConfigureGrid's running index
      // puts them back in the same positions.
      IList<GridColumn> visibleColumns = initialConfigView.VisibleColumns;
      foreach (GridColumn column in visibleColumns)
        m_ColumnPreferences.Add(new UIDXGridColumnPreference(column));

      foreach (GridColumn column in initialConfigView.Columns)
        if (!visibleColumns.Contains(column))
          m_ColumnPreferences.Add(new UIDXGridColumnPreference(column));

      for(int index = 0; index < initialConfigView.SortInfo.Count; index++)
      {
        GridColumnSortInfo sortInfo = initialConfigView.SortInfo[index];

        // The first GroupCount entries of SortInfo are the grouped columns. For example, three
        // entries with GroupCount 1 give one group and two sorts.
        if(index < initialConfigView.GroupCount)
          m_GroupByList.Add(new UIDXGridViewGroup(sortInfo));
        else
          m_SortByList.Add(new UIDXGridViewGroup(sortInfo));
      }
    }

    public string Name { get; private set; }
    public List<UIDXGridViewGroup> Group { get { return m_GroupByList;} }
    public List<UIDXGridViewGroup> Sort { get { return m_SortByList;} }
    public List<UIDXGridColumnPreference> Columns { get { return m_ColumnPreferences;} }
    public bool CollapseGroups { get; set; }

    public void ConfigureGrid(GridView gridView)
    {
      if(gridView == null)
        throw new ArgumentNullException("gridView");

      GridControl gridControl = gridView.GridControl;
      // The focused row handle is read before re-sorting so focus can be restored afterwards.
      int focusedRowHandle = gridView.FocusedRowHandle;

      List<GridColumnSortInfo> sortInfo = new List<GridColumnSortInfo>();

      foreach(UIDXGridViewGroup group in m_GroupByList)
      {
        sortInfo.Add(new GridColumnSortInfo(gridView.Columns.ColumnByName(group.ColumnName), group.SortOrder));
      }

      foreach(UIDXGridViewGroup group in m_SortByList)
      {
        sortInfo.Add(new GridColumnSortInfo(gridView.Columns.ColumnByName(group.ColumnName), group.SortOrder));
      }

      // The second argument marks how many leading entries are groups, which is why groups were
      // added to the array before sorts.
      gridView.SortInfo.ClearAndAddRange(sortInfo.ToArray(), m_GroupByList.Count);

      // Only visible preferences take an index. For example, A visible, B hidden and C visible
      // gives A index 0 and C index 1, and B is hidden.
      int visibleIndex = 0;
      GridColumn targetColumn;
      foreach(UIDXGridColumnPreference columnPreference in m_ColumnPreferences)
      {
        targetColumn = gridView.Columns.ColumnByName(columnPreference.ColumnName);
        if(columnPreference.Visible)
          targetColumn.VisibleIndex = visibleIndex++;
        else
          targetColumn.Visible = false;
      }

      if(focusedRowHandle != int.MinValue)
        gridView.FocusedRowHandle = focusedRowHandle;
    }
  }

  public class UIDXGridViewGroup
  {
    public UIDXGridViewGroup(string columnName, ColumnSortOrder sortOrder)
    {
      ColumnName = columnName;
      SortOrder = sortOrder;
    }

    /// <summary>
    /// Uses the column's Name, the same key ConfigureGrid later passes to ColumnByName.
    /// </summary>
    public UIDXGridViewGroup(GridColumnSortInfo group)
      : this(group.Column.Name, group.SortOrder)
    {
    }

    public string ColumnName { get; private set; }
    public ColumnSortOrder SortOrder { get; private set; }
  }

  public class UIDXGridColumnPreference
  {
    /// <summary>
    /// Visible keeps its default of false unless it is set later.
    /// </summary>
    public UIDXGridColumnPreference(string columnName)
    {
      ColumnName = columnName;
    }

    public UIDXGridColumnPreference(GridColumn column)
    {
      ColumnName = column.Name;
      Visible = column.Visible;
    }

    public string ColumnName { get; private set; }
    public bool Visible { get; set; }
  }
}
