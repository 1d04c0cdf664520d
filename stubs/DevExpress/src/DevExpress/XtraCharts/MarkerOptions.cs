// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>How point markers are drawn.</summary>
    public class MarkerOptions
    {
        /// <summary>Whether markers are drawn.</summary>
        public bool Visible { get; set; } = true;
    }
}
