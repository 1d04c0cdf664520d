// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How point markers are drawn.</summary>
    public class MarkerOptions
    {
        /// <summary>Whether markers are drawn.</summary>
        public bool Visible { get; set; } = true;
    }
}
