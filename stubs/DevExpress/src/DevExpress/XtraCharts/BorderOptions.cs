// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The border of a chart.</summary>
    public class BorderOptions
    {
        /// <summary>Whether it is drawn.</summary>
        public bool Visible { get; set; } = true;
    }
}
