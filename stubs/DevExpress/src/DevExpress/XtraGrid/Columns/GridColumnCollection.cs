// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Collections.ObjectModel;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>The columns of a grid view.</summary>
    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly GridView m_View;

        /// <summary>Creates the column list of a view.</summary>
        internal GridColumnCollection(GridView view)
        {
            m_View = view;
        }

        /// <summary>The view the columns belong to.</summary>
        public GridView View { get { return m_View; } }

        /// <summary>Adds several columns.</summary>
        public void AddRange(GridColumn[] columns)
        {
            foreach (var column in columns)
            {
                Add(column);
            }
        }

        /// <summary>The column with a name, or null.</summary>
        public GridColumn ColumnByName(string name)
        {
            foreach (var column in this)
            {
                if (string.Equals(column.Name, name, StringComparison.Ordinal))
                {
                    return column;
                }
            }

            return null;
        }

        /// <summary>The column with a field name, or null.</summary>
        internal GridColumn ColumnByFieldName(string fieldName)
        {
            foreach (var column in this)
            {
                if (string.Equals(column.FieldName, fieldName, StringComparison.Ordinal))
                {
                    return column;
                }
            }

            return null;
        }

        /// <summary>Ties the added column to the view.</summary>
        protected override void InsertItem(int index, GridColumn item)
        {
            item.View = m_View;
            base.InsertItem(index, item);
            m_View.OnColumnsChanged();
        }

        /// <summary>Unties the removed column from the view.</summary>
        protected override void RemoveItem(int index)
        {
            this[index].View = null;
            base.RemoveItem(index);
            m_View.OnColumnsChanged();
        }

        /// <summary>Unties every column from the view.</summary>
        protected override void ClearItems()
        {
            foreach (var column in this)
            {
                column.View = null;
            }

            base.ClearItems();
            m_View.OnColumnsChanged();
        }
    }
}
