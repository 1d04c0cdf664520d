// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DevExpress.XtraCharts
{
    /// <summary>An axis of an XY diagram.</summary>
    public abstract class Axis
    {
        private readonly AxisLabel m_Label = new AxisLabel();
        private readonly AxisTitle m_Title = new AxisTitle();
        private readonly GridLines m_GridLines = new GridLines();
        private readonly NumericOptions m_NumericOptions = new NumericOptions();
        private readonly ChartElementCollection<ConstantLine> m_ConstantLines = new ChartElementCollection<ConstantLine>();
        private readonly ChartElementCollection<Strip> m_Strips = new ChartElementCollection<Strip>();
        private readonly Dictionary<XYDiagramPaneBase, bool> m_VisibilityInPanes = new Dictionary<XYDiagramPaneBase, bool>();
        private readonly AxisRange m_Range;

        /// <summary>Creates an axis with a name and its kind of range.</summary>
        protected Axis(string name, AxisRange range)
        {
            Name = name;
            m_Range = range;
        }

        /// <summary>The name.</summary>
        public string Name { get; set; }

        /// <summary>Whether the axis is shown.</summary>
        public bool Visible { get; set; } = true;

        /// <summary>The colour.</summary>
        public Color Color { get; set; }

        /// <summary>Where the axis sits.</summary>
        public AxisAlignment Alignment { get; set; }

        /// <summary>The labels.</summary>
        public AxisLabel Label { get { return m_Label; } }

        /// <summary>The title.</summary>
        public AxisTitle Title { get { return m_Title; } }

        /// <summary>The grid lines.</summary>
        public GridLines GridLines { get { return m_GridLines; } }

        /// <summary>How numbers are shown.</summary>
        public NumericOptions NumericOptions { get { return m_NumericOptions; } }

        /// <summary>The constant lines.</summary>
        public ChartElementCollection<ConstantLine> ConstantLines { get { return m_ConstantLines; } }

        /// <summary>The bands.</summary>
        public ChartElementCollection<Strip> Strips { get { return m_Strips; } }

        /// <summary>The shown range.</summary>
        public AxisRange Range { get { return m_Range; } }

        /// <summary>The number of minor tick marks between major ones.</summary>
        public int MinorCount { get; set; } = 2;

        /// <summary>The space between grid lines.</summary>
        public double GridSpacing { get; set; } = 1;

        /// <summary>Whether the grid spacing follows the data.</summary>
        public bool GridSpacingAuto { get; set; } = true;

        /// <summary>The unit of the grid lines on a date-time axis.</summary>
        public DateTimeMeasurementUnit DateTimeGridAlignment { get; set; } = DateTimeMeasurementUnit.Day;

        /// <summary>The unit of the data on a date-time axis.</summary>
        public DateTimeMeasurementUnit DateTimeMeasureUnit { get; set; } = DateTimeMeasurementUnit.Day;

        /// <summary>How a date-time axis picks its unit.</summary>
        public DateTimeScaleMode DateTimeScaleMode { get; set; }

        /// <summary>The panes the axis is shown in, as saved layouts store them.</summary>
        public string VisibleInPanesSerializable
        {
            get { return string.Join(";", m_VisibilityInPanes.Where(pair => pair.Value).Select(pair => pair.Key.Name)); }
            set { }
        }

        /// <summary>Shows or hides the axis in a pane.</summary>
        public void SetVisibilityInPane(bool visible, XYDiagramPaneBase pane)
        {
            m_VisibilityInPanes[pane] = visible;
        }

        /// <summary>Whether the axis is shown in a pane (shown unless hidden there).</summary>
        internal bool GetVisibilityInPane(XYDiagramPaneBase pane)
        {
            bool visible;
            return !m_VisibilityInPanes.TryGetValue(pane, out visible) || visible;
        }
    }
}
