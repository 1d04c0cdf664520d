// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraPrinting
{
    /// <summary>Settings of an export to an Excel 97 file.</summary>
    public class XlsExportOptions
    {
        /// <summary>Creates the settings.</summary>
        public XlsExportOptions(TextExportMode textExportMode)
        {
            TextExportMode = textExportMode;
        }

        /// <summary>Whether cells are exported as values or as shown text.</summary>
        public TextExportMode TextExportMode { get; set; }
    }
}
