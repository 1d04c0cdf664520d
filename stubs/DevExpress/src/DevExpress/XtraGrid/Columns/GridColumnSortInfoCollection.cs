// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>The columns the rows are sorted by, the first GroupCount of them also grouping the rows.</summary>
    public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        private readonly GridView m_View;
        private int m_GroupCount;

        /// <summary>Creates the sort list of a view.</summary>
        internal GridColumnSortInfoCollection(GridView view)
        {
            m_View = view;
        }

        /// <summary>How many of the first entries group the rows.</summary>
        public int GroupCount
        {
            get { return System.Math.Min(m_GroupCount, Count); }
            internal set
            {
                m_GroupCount = System.Math.Max(0, value);
                m_View.OnSortChanged();
            }
        }

        /// <summary>Adds several entries.</summary>
        public void AddRange(GridColumnSortInfo[] sortInfos)
        {
            foreach (var info in sortInfos)
            {
                Items.Add(info);
            }

            m_View.OnSortChanged();
        }

        /// <summary>Replaces the entries.</summary>
        public void ClearAndAddRange(GridColumnSortInfo[] sortInfos)
        {
            ClearAndAddRange(sortInfos, 0);
        }

        /// <summary>Replaces the entries and the number of grouping entries.</summary>
        public void ClearAndAddRange(GridColumnSortInfo[] sortInfos, int groupCount)
        {
            Items.Clear();
            foreach (var info in sortInfos)
            {
                if (info.Column != null)
                {
                    Items.Add(info);
                }
            }

            m_GroupCount = groupCount;
            m_View.OnSortChanged();
        }

        /// <summary>Sorts by one column: a grouping column changes its direction, any other replaces the non-grouping sorts.</summary>
        internal void SortBy(GridColumn column, ColumnSortOrder order)
        {
            var groupCount = GroupCount;
            var infos = new System.Collections.Generic.List<GridColumnSortInfo>();
            var grouping = false;
            for (int index = 0; index < groupCount; index++)
            {
                var info = this[index];
                grouping |= info.Column == column;
                infos.Add((info.Column == column) ? new GridColumnSortInfo(column, order) : info);
            }

            if (!grouping)
            {
                infos.Add(new GridColumnSortInfo(column, order));
            }

            ClearAndAddRange(infos.ToArray(), groupCount);
        }

        /// <summary>Tells the view.</summary>
        protected override void InsertItem(int index, GridColumnSortInfo item)
        {
            base.InsertItem(index, item);
            m_View.OnSortChanged();
        }

        /// <summary>Tells the view.</summary>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            m_View.OnSortChanged();
        }

        /// <summary>Tells the view.</summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            m_GroupCount = 0;
            m_View.OnSortChanged();
        }
    }
}
