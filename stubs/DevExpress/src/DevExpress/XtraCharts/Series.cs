// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// A series of points drawn with one view. A series with a data source, an argument field and value fields
    /// takes its points from the source's rows (each point's Tag is its row).
    /// </summary>
    public class Series : SeriesBase
    {
        private readonly SeriesPointCollection m_Points;
        private readonly DataFilterCollection m_DataFilters = new DataFilterCollection();
        private readonly ValueDataMemberCollection m_ValueDataMembers = new ValueDataMemberCollection();
        private readonly PointOptions m_LegendPointOptions = new PointOptions();
        private SeriesViewBase m_View;
        private object m_DataSource;
        private string m_ArgumentDataMember = string.Empty;
        private string m_Name = string.Empty;

        /// <summary>Creates a line series with no name.</summary>
        public Series()
            : this(string.Empty, ViewType.Line)
        {
        }

        /// <summary>Creates a series with a name and a view.</summary>
        public Series(string name, ViewType viewType)
        {
            m_Points = new SeriesPointCollection(this);
            m_Name = name ?? string.Empty;
            m_View = SeriesViewBase.Create(viewType);
            m_ValueDataMembers.Changed = Bind;
            if (m_View is BarSeriesView)
            {
                Label = new SideBySideBarSeriesLabel();
            }
        }

        /// <summary>The chart the series is on.</summary>
        internal ChartControl Chart { get; set; }

        /// <summary>The name.</summary>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value ?? string.Empty; }
        }

        /// <summary>The legend text; the name when none was set.</summary>
        public string LegendText { get; set; }

        /// <summary>Any object the caller attaches.</summary>
        public object Tag { get; set; }

        /// <summary>Whether the series is shown.</summary>
        public bool Visible { get; set; } = true;

        /// <summary>Whether the series has a legend item.</summary>
        public bool ShowInLegend { get; set; } = true;

        /// <summary>How the series is drawn.</summary>
        public SeriesViewBase View { get { return m_View; } }

        /// <summary>The points.</summary>
        public SeriesPointCollection Points { get { return m_Points; } }

        /// <summary>The filters on the data rows.</summary>
        public DataFilterCollection DataFilters { get { return m_DataFilters; } }

        /// <summary>The fields the values come from.</summary>
        public ValueDataMemberCollection ValueDataMembers { get { return m_ValueDataMembers; } }

        /// <summary>What the legend items show.</summary>
        public PointOptions LegendPointOptions { get { return m_LegendPointOptions; } }

        /// <summary>The data rows; the chart's data source when null.</summary>
        public object DataSource
        {
            get { return m_DataSource; }
            set
            {
                m_DataSource = value;
                Bind();
            }
        }

        /// <summary>The field the arguments come from.</summary>
        public string ArgumentDataMember
        {
            get { return m_ArgumentDataMember; }
            set
            {
                m_ArgumentDataMember = value ?? string.Empty;
                Bind();
            }
        }

        /// <summary>How the points are sorted.</summary>
        public SortingMode SeriesPointsSorting { get; set; }

        /// <summary>What the points are sorted by.</summary>
        public SeriesPointKey SeriesPointsSortingKey { get; set; }

        /// <summary>Whether the crosshair shows the series.</summary>
        public DefaultBoolean CrosshairEnabled { get; set; }

        /// <summary>The crosshair label's pattern.</summary>
        public string CrosshairLabelPattern { get; set; }

        /// <summary>Whether the crosshair label is shown.</summary>
        public DefaultBoolean CrosshairLabelVisibility { get; set; }

        /// <summary>Draws the series with another kind of view.</summary>
        public void ChangeView(ViewType viewType)
        {
            m_View = SeriesViewBase.Create(viewType);
            OnChanged();
        }

        /// <summary>The name.</summary>
        public override string ToString()
        {
            return m_Name;
        }

        /// <summary>Reloads the points from the data source, when the series is bound.</summary>
        internal void Bind()
        {
            var source = m_DataSource ?? Chart?.DataSource;
            if ((source == null) || string.IsNullOrEmpty(m_ArgumentDataMember) || (m_ValueDataMembers.Count == 0))
            {
                return;
            }

            var rows = ListBindingHelper.GetList(source) as IEnumerable;
            if (rows == null)
            {
                return;
            }

            var points = rows.Cast<object>()
                .Where(row => m_DataFilters.All(filter => filter.Fits(Field(row, filter.ColumnName))))
                .Select(row => new SeriesPoint(Field(row, m_ArgumentDataMember), m_ValueDataMembers.Select(member => SeriesPoint.ToDouble(Field(row, member))).ToArray()) { Tag = row })
                .ToList();
            if (SeriesPointsSorting != SortingMode.None)
            {
                Func<SeriesPoint, object> key = point => (SeriesPointsSortingKey == SeriesPointKey.Argument) ? point.ArgumentObject : (object)point.Values.ElementAtOrDefault((int)SeriesPointsSortingKey - 1);
                points = (SeriesPointsSorting == SortingMode.Ascending) ? points.OrderBy(key, System.Collections.Generic.Comparer<object>.Create(Comparer.Default.Compare)).ToList() : points.OrderByDescending(key, System.Collections.Generic.Comparer<object>.Create(Comparer.Default.Compare)).ToList();
            }

            m_Points.BeginUpdate();
            m_Points.Clear();
            m_Points.AddRange(points.ToArray());
            m_Points.EndUpdate();
        }

        /// <summary>Tells the chart to redraw.</summary>
        internal void OnChanged()
        {
            Chart?.Invalidate();
        }

        private static object Field(object row, string name)
        {
            var property = TypeDescriptor.GetProperties(row).Find(name, false);
            return (property == null) ? null : property.GetValue(row);
        }
    }
}
