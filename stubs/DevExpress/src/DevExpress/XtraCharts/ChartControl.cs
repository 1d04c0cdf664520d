// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraCharts.Printing;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// A chart: keeps its series, points, diagram, titles and legend. It draws no series itself (only its
    /// titles or its empty text), so hit testing finds only the chart.
    /// </summary>
    public class ChartControl : Control, ISupportInitialize
    {
        private readonly SeriesCollection m_Series;
        private readonly ChartTitleCollection m_Titles = new ChartTitleCollection();
        private readonly Legend m_Legend = new Legend();
        private readonly EmptyChartText m_EmptyChartText = new EmptyChartText();
        private readonly BorderOptions m_BorderOptions = new BorderOptions();
        private readonly CrosshairOptions m_CrosshairOptions = new CrosshairOptions();
        private readonly ChartOptionsPrint m_OptionsPrint = new ChartOptionsPrint();
        private readonly UserLookAndFeel m_LookAndFeel = new UserLookAndFeel();
        private readonly SeriesBase m_SeriesTemplate = new SeriesBase();
        private readonly Dictionary<string, SummaryFunction> m_SummaryFunctions = new Dictionary<string, SummaryFunction>();
        private readonly List<object> m_Selection = new List<object>();
        private Diagram m_Diagram;
        private object m_DataSource;
        private int m_InitCount;

        /// <summary>Creates an empty chart.</summary>
        public ChartControl()
        {
            m_Series = new SeriesCollection(this);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>Raised before an axis label is drawn.</summary>
        public event CustomDrawAxisLabelEventHandler CustomDrawAxisLabel;

        /// <summary>Raised before a series point is drawn.</summary>
        public event CustomDrawSeriesPointEventHandler CustomDrawSeriesPoint;

        /// <summary>Raised when an element is hot-tracked.</summary>
        public event HotTrackEventHandler ObjectHotTracked;

        /// <summary>Raised when an element is selected.</summary>
        public event HotTrackEventHandler ObjectSelected;

        /// <summary>The series.</summary>
        public SeriesCollection Series { get { return m_Series; } }

        /// <summary>Sets the series as the designer stores them.</summary>
        public Series[] SeriesSerializable
        {
            get { return m_Series.ToArray(); }
            set
            {
                m_Series.Clear();
                if (value != null)
                {
                    m_Series.AddRange(value);
                }
            }
        }

        /// <summary>The settings new series start from.</summary>
        public SeriesBase SeriesTemplate { get { return m_SeriesTemplate; } }

        /// <summary>The titles.</summary>
        public ChartTitleCollection Titles { get { return m_Titles; } }

        /// <summary>The legend.</summary>
        public Legend Legend { get { return m_Legend; } }

        /// <summary>The text shown when there is no data.</summary>
        public EmptyChartText EmptyChartText { get { return m_EmptyChartText; } }

        /// <summary>The border.</summary>
        public BorderOptions BorderOptions { get { return m_BorderOptions; } }

        /// <summary>How the crosshair behaves.</summary>
        public CrosshairOptions CrosshairOptions { get { return m_CrosshairOptions; } }

        /// <summary>How the chart prints.</summary>
        public ChartOptionsPrint OptionsPrint { get { return m_OptionsPrint; } }

        /// <summary>The skin settings; skins are not drawn by this stand-in.</summary>
        public UserLookAndFeel LookAndFeel { get { return m_LookAndFeel; } }

        /// <summary>The diagram; an XY diagram is made for the first series that needs one.</summary>
        public Diagram Diagram
        {
            get
            {
                if (m_Diagram == null)
                {
                    var pie = (m_Series.Count > 0) && (m_Series[0].View is PieSeriesView);
                    Diagram = pie ? (Diagram)new SimpleDiagram() : new XYDiagram();
                }

                return m_Diagram;
            }
            set
            {
                m_Diagram = value;
                if (value != null)
                {
                    value.Chart = this;
                }
            }
        }

        /// <summary>The rows bound series take their points from.</summary>
        public object DataSource
        {
            get { return m_DataSource; }
            set
            {
                m_DataSource = value;
                RefreshData();
            }
        }

        /// <summary>The name of the appearance.</summary>
        public string AppearanceNameSerializable { get; set; }

        /// <summary>The name of the palette.</summary>
        public string PaletteName { get; set; }

        /// <summary>Whether the drawn chart is cached.</summary>
        public bool CacheToMemory { get; set; }

        /// <summary>Whether the crosshair is shown.</summary>
        public DefaultBoolean CrosshairEnabled { get; set; }

        /// <summary>Whether tooltips are shown.</summary>
        public DefaultBoolean ToolTipEnabled { get; set; }

        /// <summary>Whether data is reloaded on every repaint.</summary>
        public bool RefreshDataOnRepaint { get; set; }

        /// <summary>Whether elements are found under the mouse.</summary>
        public bool RuntimeHitTesting { get; set; }

        /// <summary>Whether the user may select elements.</summary>
        public bool RuntimeSelection { get; set; }

        /// <summary>What a click selects.</summary>
        public SeriesSelectionMode RuntimeSeriesSelectionMode { get; set; }

        /// <summary>Whether the chart can be printed.</summary>
        public bool IsPrintingAvailable { get { return true; } }

        /// <summary>Starts initialization: changes are shown at the end.</summary>
        public void BeginInit()
        {
            m_InitCount++;
        }

        /// <summary>Ends initialization and shows the changes.</summary>
        public void EndInit()
        {
            if ((m_InitCount > 0) && (--m_InitCount == 0))
            {
                RefreshData();
            }
        }

        /// <summary>Reloads the points of the bound series.</summary>
        internal void RefreshData()
        {
            if (m_InitCount > 0)
            {
                return;
            }

            foreach (var series in m_Series)
            {
                series.Bind();
            }

            Invalidate();
        }

        /// <summary>Drops the cached drawing.</summary>
        public void ClearCache()
        {
            Invalidate();
        }

        /// <summary>What lies at a point of the chart.</summary>
        public ChartHitInfo CalcHitInfo(Point point)
        {
            return new ChartHitInfo();
        }

        /// <summary>What lies at a point of the chart.</summary>
        public ChartHitInfo CalcHitInfo(int x, int y)
        {
            return CalcHitInfo(new Point(x, y));
        }

        /// <summary>Selects an element (a series or a point), raising ObjectSelected.</summary>
        public void SetObjectSelection(object obj)
        {
            m_Selection.Clear();
            if (obj == null)
            {
                return;
            }

            var point = obj as SeriesPoint;
            var args = new HotTrackEventArgs((point != null) ? (object)point.Series : obj, point, new ChartHitInfo { Series = (point != null) ? point.Series : obj as Series, SeriesPoint = point });
            ObjectSelected?.Invoke(this, args);
            if (!args.Cancel)
            {
                m_Selection.Add(obj);
            }

            Invalidate();
        }

        /// <summary>Clears the selection.</summary>
        public void ClearSelection(bool clearHotTrack)
        {
            m_Selection.Clear();
            Invalidate();
        }

        /// <summary>Clears the selection.</summary>
        public void ClearSelection()
        {
            ClearSelection(true);
        }

        /// <summary>Registers a function that makes the points of an argument from its data rows.</summary>
        public void RegisterSummaryFunction(string name, string displayName, int resultDimension, SummaryFunctionArgumentDescription[] argumentDescriptions, SummaryFunction function)
        {
            m_SummaryFunctions[name] = function;
        }

        /// <summary>A registered summary function, or null.</summary>
        internal SummaryFunction GetSummaryFunction(string name)
        {
            SummaryFunction function;
            return m_SummaryFunctions.TryGetValue(name, out function) ? function : null;
        }

        /// <summary>Raises the hot-track event for an element.</summary>
        protected virtual void OnObjectHotTracked(HotTrackEventArgs e)
        {
            ObjectHotTracked?.Invoke(this, e);
        }

        /// <summary>Raises the axis-label event for a label.</summary>
        protected virtual void OnCustomDrawAxisLabel(CustomDrawAxisLabelEventArgs e)
        {
            CustomDrawAxisLabel?.Invoke(this, e);
        }

        /// <summary>Raises the series-point event for a point.</summary>
        protected virtual void OnCustomDrawSeriesPoint(CustomDrawSeriesPointEventArgs e)
        {
            CustomDrawSeriesPoint?.Invoke(this, e);
        }

        /// <summary>Draws the shown titles, or the empty text when no series has points.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var top = 4;
            foreach (var title in m_Titles.Where(title => title.Visible && !string.IsNullOrEmpty(title.Text)))
            {
                TextRenderer.DrawText(e.Graphics, title.Text, Font, new Rectangle(0, top, ClientSize.Width, Font.Height + 4), ForeColor, TextFormatFlags.HorizontalCenter);
                top += Font.Height + 4;
            }

            if (!m_Series.Any(series => series.Points.Count > 0) && !string.IsNullOrEmpty(m_EmptyChartText.Text))
            {
                TextRenderer.DrawText(e.Graphics, m_EmptyChartText.Text, Font, ClientRectangle, SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }
        }

        /// <summary>Called when series are added or removed.</summary>
        internal void OnSeriesChanged()
        {
            Invalidate();
        }
    }
}
