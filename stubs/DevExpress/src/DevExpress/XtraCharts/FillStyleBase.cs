// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How an area is filled.</summary>
    public class FillStyleBase
    {
        /// <summary>The fill mode.</summary>
        public FillMode FillMode { get; set; }
    }
}
