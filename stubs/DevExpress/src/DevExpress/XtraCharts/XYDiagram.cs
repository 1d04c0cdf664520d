// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Drawing;
using System.Linq;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// The diagram of XY series: a primary X and Y axis, extra axes and panes. Points are placed between the
    /// X axis range's ends across the chart's width.
    /// </summary>
    public class XYDiagram : Diagram
    {
        private readonly AxisX m_AxisX = new AxisX();
        private readonly AxisY m_AxisY = new AxisY();
        private readonly XYDiagramDefaultPane m_DefaultPane = new XYDiagramDefaultPane();
        private readonly XYDiagramPaneCollection m_Panes = new XYDiagramPaneCollection();
        private readonly ChartElementCollection<SecondaryAxisX> m_SecondaryAxesX = new ChartElementCollection<SecondaryAxisX>();
        private readonly ChartElementCollection<SecondaryAxisY> m_SecondaryAxesY = new ChartElementCollection<SecondaryAxisY>();
        private readonly RectangleIndents m_Margins = new RectangleIndents();

        /// <summary>The primary X axis.</summary>
        public AxisX AxisX { get { return m_AxisX; } }

        /// <summary>The primary Y axis.</summary>
        public AxisY AxisY { get { return m_AxisY; } }

        /// <summary>The default pane.</summary>
        public XYDiagramDefaultPane DefaultPane { get { return m_DefaultPane; } }

        /// <summary>The extra panes.</summary>
        public XYDiagramPaneCollection Panes { get { return m_Panes; } }

        /// <summary>The extra X axes.</summary>
        public ChartElementCollection<SecondaryAxisX> SecondaryAxesX { get { return m_SecondaryAxesX; } }

        /// <summary>The extra Y axes.</summary>
        public ChartElementCollection<SecondaryAxisY> SecondaryAxesY { get { return m_SecondaryAxesY; } }

        /// <summary>The margins.</summary>
        public RectangleIndents Margins { get { return m_Margins; } }

        /// <summary>The space between panes.</summary>
        public int PaneDistance { get; set; } = 10;

        /// <summary>How panes are stacked.</summary>
        public PaneLayoutDirection PaneLayoutDirection { get; set; }

        /// <summary>Whether the X axis may be scrolled.</summary>
        public bool EnableAxisXScrolling { get; set; }

        /// <summary>Whether the X axis may be zoomed.</summary>
        public bool EnableAxisXZooming { get; set; }

        /// <summary>Whether the Y axis may be scrolled.</summary>
        public bool EnableAxisYScrolling { get; set; }

        /// <summary>Whether the Y axis may be zoomed.</summary>
        public bool EnableAxisYZooming { get; set; }

        /// <summary>
        /// The axis argument at a point of the chart: the X range's ends are spread across the chart's width
        /// (inside the margins). Empty when the range is unknown or the point lies outside.
        /// </summary>
        public DiagramCoordinates PointToDiagram(Point p)
        {
            var chart = Chart;
            var range = m_AxisX.Range;
            var min = range.MinValue ?? range.ScrollingRange.MinValue;
            var max = range.MaxValue ?? range.ScrollingRange.MaxValue;
            if ((chart == null) || (min == null) || (max == null))
            {
                return new DiagramCoordinates(null);
            }

            var width = chart.ClientSize.Width - m_Margins.Left - m_Margins.Right;
            if ((width <= 0) || (p.X < m_Margins.Left) || (p.X > m_Margins.Left + width))
            {
                return new DiagramCoordinates(null);
            }

            var fraction = (double)(p.X - m_Margins.Left) / width;
            if ((min is DateTime) && (max is DateTime))
            {
                var start = (DateTime)min;
                return new DiagramCoordinates(start.AddTicks((long)(((DateTime)max - start).Ticks * fraction)));
            }

            var low = Convert.ToDouble(min);
            return new DiagramCoordinates(low + ((Convert.ToDouble(max) - low) * fraction));
        }
    }
}
