// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    /// <summary>The points of a series.</summary>
    public class SeriesPointCollection : Collection<SeriesPoint>
    {
        private readonly Series m_Series;
        private int m_UpdateCount;

        /// <summary>Creates the point list of a series.</summary>
        internal SeriesPointCollection(Series series)
        {
            m_Series = series;
        }

        /// <summary>Adds several points.</summary>
        public void AddRange(SeriesPoint[] points)
        {
            foreach (var point in points)
            {
                Add(point);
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
                m_Series.OnChanged();
            }
        }

        /// <summary>Ties the added point to the series.</summary>
        protected override void InsertItem(int index, SeriesPoint item)
        {
            item.Series = m_Series;
            base.InsertItem(index, item);
            if (m_UpdateCount == 0)
            {
                m_Series.OnChanged();
            }
        }

        /// <summary>Redraws the chart.</summary>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            if (m_UpdateCount == 0)
            {
                m_Series.OnChanged();
            }
        }

        /// <summary>Redraws the chart.</summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            if (m_UpdateCount == 0)
            {
                m_Series.OnChanged();
            }
        }
    }
}
