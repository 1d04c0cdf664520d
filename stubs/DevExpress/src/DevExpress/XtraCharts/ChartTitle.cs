// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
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

        /// <summary>The font.</summary>
        public Font Font { get; set; }
    }
}
