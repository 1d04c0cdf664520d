// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraPrinting
{
    /// <summary>Whether cells are exported as values or as shown text.</summary>
    public enum TextExportMode
    {
        /// <summary>As values.</summary>
        Value,
        /// <summary>As shown text.</summary>
        Text
    }
}
