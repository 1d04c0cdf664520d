// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;

namespace DevExpress.XtraCharts
{
    /// <summary>A band across a diagram between two axis values.</summary>
    public class Strip
    {
        private readonly RectangleFillStyle m_FillStyle = new RectangleFillStyle();

        /// <summary>Creates a band with a name between two values.</summary>
        public Strip(string name, object minValue, object maxValue)
        {
            Name = name;
            MinValue = minValue;
            MaxValue = maxValue;
        }

        /// <summary>The name.</summary>
        public string Name { get; set; }

        /// <summary>The lower value.</summary>
        public object MinValue { get; set; }

        /// <summary>The upper value.</summary>
        public object MaxValue { get; set; }

        /// <summary>The colour.</summary>
        public Color Color { get; set; }

        /// <summary>How the band is filled.</summary>
        public RectangleFillStyle FillStyle { get { return m_FillStyle; } }

        /// <summary>Whether the band has a legend item.</summary>
        public bool ShowInLegend { get; set; }

        /// <summary>Whether the band is shown.</summary>
        public bool Visible { get; set; } = true;
    }
}
