// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraPrinting
{
    /// <summary>Settings of an export to an Excel workbook.</summary>
    public class XlsxExportOptions
    {
        /// <summary>Creates the settings.</summary>
        public XlsxExportOptions(TextExportMode textExportMode)
        {
            TextExportMode = textExportMode;
        }

        /// <summary>Whether cells are exported as values or as shown text.</summary>
        internal TextExportMode TextExportMode { get; private set; }
    }
}
