// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;
using System.Drawing;
using System.IO;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>A way of showing a grid control's data.</summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        private readonly StyleFormatConditionCollection m_FormatConditions = new StyleFormatConditionCollection();
        private GridControl m_GridControl;
        private int m_DataUpdateCount;

        /// <summary>The grid control showing the view.</summary>
        public GridControl GridControl
        {
            get { return m_GridControl; }
            set
            {
                if (m_GridControl == value)
                {
                    return;
                }

                m_GridControl = value;
                OnGridControlChanged();
            }
        }

        /// <summary>The programmatic name.</summary>
        public string Name { get; set; }

        /// <summary>The border around the view.</summary>
        public BorderStyles BorderStyle { get; set; }

        /// <summary>The appearances applied to rows or cells that meet conditions.</summary>
        public StyleFormatConditionCollection FormatConditions { get { return m_FormatConditions; } }

        /// <summary>The number of data rows shown.</summary>
        public abstract int RowCount { get; }

        /// <summary>Whether a data update is in progress.</summary>
        protected bool IsDataUpdateLocked { get { return m_DataUpdateCount > 0; } }

        /// <summary>The row object of a row handle, null for a group row or an invalid handle.</summary>
        public abstract object GetRow(int rowHandle);

        /// <summary>What lies at a point of the grid control.</summary>
        public BaseHitInfo CalcHitInfo(Point pt)
        {
            return CalcHitInfoCore(pt);
        }

        /// <summary>What lies at a point, in the view's own kind of result.</summary>
        protected abstract BaseHitInfo CalcHitInfoCore(Point pt);

        /// <summary>Starts a batch of data changes: the view reloads once at the end.</summary>
        public void BeginDataUpdate()
        {
            m_DataUpdateCount++;
        }

        /// <summary>Ends a batch of data changes and reloads the data.</summary>
        public void EndDataUpdate()
        {
            if ((m_DataUpdateCount > 0) && (--m_DataUpdateCount == 0))
            {
                RefreshData();
            }
        }

        /// <summary>Starts initialization by the designer.</summary>
        public void BeginInit()
        {
            BeginDataUpdate();
        }

        /// <summary>Ends initialization by the designer.</summary>
        public void EndInit()
        {
            EndDataUpdate();
        }

        /// <summary>Reloads the rows from the grid control's data source.</summary>
        internal abstract void RefreshData();

        /// <summary>Writes the layout (columns, sorting, grouping) to a stream.</summary>
        public abstract void SaveLayoutToStream(Stream stream);

        /// <summary>Reads a layout written by SaveLayoutToStream.</summary>
        public abstract void RestoreLayoutFromStream(Stream stream);

        /// <summary>Called when the view is given to another grid control.</summary>
        protected virtual void OnGridControlChanged()
        {
        }
    }
}
