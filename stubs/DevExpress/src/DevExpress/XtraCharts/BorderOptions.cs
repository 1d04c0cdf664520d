// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>The border of a chart.</summary>
    public class BorderOptions
    {
        /// <summary>Whether it is drawn.</summary>
        public bool Visible { get; set; } = true;
    }
}
