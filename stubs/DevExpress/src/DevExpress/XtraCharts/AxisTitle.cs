// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;

namespace DevExpress.XtraCharts
{
    /// <summary>The title of an axis.</summary>
    public class AxisTitle
    {
        /// <summary>The text.</summary>
        public string Text { get; set; }

        /// <summary>Whether it is shown.</summary>
        public bool Visible { get; set; }

    }
}
