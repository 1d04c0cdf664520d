// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Janus.Windows.GridEX
{
    /// <summary>A table of the grid: its columns and how its rows are filtered, sorted and grouped.</summary>
    public class GridEXTable
    {
        private readonly GridEXColumnCollection m_Columns;
        private readonly GridEXGroupCollection m_Groups;
        private readonly GridEXSortKeyCollection m_SortKeys;
        private readonly GridEXGroupHeaderTotalCollection m_GroupHeaderTotals = new GridEXGroupHeaderTotalCollection();
        private readonly GridEXFormatConditionCollection m_FormatConditions = new GridEXFormatConditionCollection();
        private readonly GridEXTableCollection m_ChildTables = new GridEXTableCollection();
        private readonly GridEXFormatStyle m_RowFormatStyle = new GridEXFormatStyle();
        private IFilterCondition m_FilterCondition;

        /// <summary>Creates an empty table.</summary>
        public GridEXTable()
        {
            m_Columns = new GridEXColumnCollection(this);
            m_Groups = new GridEXGroupCollection(this);
            m_SortKeys = new GridEXSortKeyCollection(this);
            RowHeaderWidth = 16;
        }

        /// <summary>Gets the grid the table belongs to.</summary>
        public GridEX GridEX { get; internal set; }

        /// <summary>Gets or sets the key.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets the list of the data source the table shows.</summary>
        public string DataMember { get; set; }

        /// <summary>Gets the columns.</summary>
        public GridEXColumnCollection Columns
        {
            get { return m_Columns; }
        }

        /// <summary>Gets the groups, outermost first.</summary>
        public GridEXGroupCollection Groups
        {
            get { return m_Groups; }
        }

        /// <summary>Gets the sort keys, first key first.</summary>
        public GridEXSortKeyCollection SortKeys
        {
            get { return m_SortKeys; }
        }

        /// <summary>Gets the totals shown in group headers.</summary>
        public GridEXGroupHeaderTotalCollection GroupHeaderTotals
        {
            get { return m_GroupHeaderTotals; }
        }

        /// <summary>Gets the conditional formats.</summary>
        public GridEXFormatConditionCollection FormatConditions
        {
            get { return m_FormatConditions; }
        }

        /// <summary>Gets the child tables.</summary>
        public GridEXTableCollection ChildTables
        {
            get { return m_ChildTables; }
        }

        /// <summary>Gets the style of the rows.</summary>
        public GridEXFormatStyle RowFormatStyle
        {
            get { return m_RowFormatStyle; }
        }

        /// <summary>Gets or sets whether row headers show.</summary>
        public InheritableBoolean RowHeaders { get; set; }

        /// <summary>Gets or sets the width of row headers.</summary>
        public int RowHeaderWidth { get; set; }

        /// <summary>Gets or sets the filter the rows must pass; null shows every row.</summary>
        public IFilterCondition FilterCondition
        {
            get { return m_FilterCondition; }
            set
            {
                m_FilterCondition = value;
                OnStructureChanged();
            }
        }

        /// <summary>Filters the rows by a condition.</summary>
        public void ApplyFilter(GridEXFilterCondition condition)
        {
            FilterCondition = condition;
        }

        /// <summary>Gets whether rows may be grouped by a column.</summary>
        public bool CanGroupBy(GridEXColumn column)
        {
            return (column != null) && column.AllowGroup && ReferenceEquals(column.Table, this) && (column.Group == null);
        }

        internal void OnStructureChanged()
        {
            if (GridEX != null)
            {
                GridEX.TableChanged(this);
            }
        }
    }
}
