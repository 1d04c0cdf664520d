// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    /// <summary>The series of a chart.</summary>
    public class SeriesCollection : Collection<Series>
    {
        private readonly ChartControl m_Chart;
        private int m_UpdateCount;

        /// <summary>Creates the series list of a chart.</summary>
        internal SeriesCollection(ChartControl chart)
        {
            m_Chart = chart;
        }

        /// <summary>Adds several series.</summary>
        public void AddRange(Series[] series)
        {
            foreach (var item in series)
            {
                Add(item);
            }
        }

        /// <summary>Starts a batch of changes.</summary>
        public void BeginUpdate()
        {
            m_UpdateCount++;
        }

        /// <summary>Ends a batch of changes and redraws the chart.</summary>
        public void EndUpdate()
        {
            if ((m_UpdateCount > 0) && (--m_UpdateCount == 0))
            {
                m_Chart.Invalidate();
            }
        }

        /// <summary>Ties the added series to the chart and binds it.</summary>
        protected override void InsertItem(int index, Series item)
        {
            item.Chart = m_Chart;
            base.InsertItem(index, item);
            item.Bind();
            m_Chart.OnSeriesChanged();
        }

        /// <summary>Unties the removed series.</summary>
        protected override void RemoveItem(int index)
        {
            this[index].Chart = null;
            base.RemoveItem(index);
            m_Chart.OnSeriesChanged();
        }

        /// <summary>Unties every series.</summary>
        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                item.Chart = null;
            }

            base.ClearItems();
            m_Chart.OnSeriesChanged();
        }
    }
}
