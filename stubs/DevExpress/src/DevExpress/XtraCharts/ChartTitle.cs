// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;

namespace DevExpress.XtraCharts
{
    /// <summary>A title of a chart.</summary>
    public class ChartTitle
    {
        /// <summary>The text.</summary>
        public string Text { get; set; }

        /// <summary>Whether it is shown.</summary>
        public bool Visible { get; set; } = true;
    }
}
