// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The grid lines of an axis.</summary>
    public class GridLines
    {
        /// <summary>Whether they are drawn.</summary>
        public bool Visible { get; set; }
    }
}
