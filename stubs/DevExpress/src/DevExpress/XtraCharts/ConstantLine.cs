// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;

namespace DevExpress.XtraCharts
{
    /// <summary>A line across a diagram at one axis value.</summary>
    public class ConstantLine
    {
        private readonly LineStyle m_LineStyle = new LineStyle();
        private readonly ConstantLineTitle m_Title = new ConstantLineTitle();

        /// <summary>Creates a line with a name.</summary>
        public ConstantLine(string name)
        {
            Name = name;
            m_Title.Text = name;
        }

        /// <summary>Creates a line with a name at a value.</summary>
        public ConstantLine(string name, object axisValue)
            : this(name)
        {
            AxisValue = axisValue;
        }

        /// <summary>The name.</summary>
        public string Name { get; set; }

        /// <summary>The axis value.</summary>
        public object AxisValue { get; set; }

        /// <summary>The colour.</summary>
        public Color Color { get; set; }

        /// <summary>How the line is drawn.</summary>
        public LineStyle LineStyle { get { return m_LineStyle; } }

        /// <summary>Whether the line has a legend item.</summary>
        public bool ShowInLegend { get; set; } = true;

        /// <summary>The title.</summary>
        public ConstantLineTitle Title { get { return m_Title; } }

        /// <summary>Whether the line is shown.</summary>
        public bool Visible { get; set; } = true;
    }
}
