// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The title of a constant line.</summary>
    public class ConstantLineTitle
    {
        /// <summary>The text.</summary>
        public string Text { get; set; }

        /// <summary>Whether it is shown.</summary>
        public bool Visible { get; set; } = true;
    }
}
