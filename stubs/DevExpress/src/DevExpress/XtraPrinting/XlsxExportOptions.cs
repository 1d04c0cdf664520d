// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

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
        public TextExportMode TextExportMode { get; set; }
    }
}
