// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraPrinting
{
    /// <summary>Settings of exports.</summary>
    public class ExportOptions
    {
        private readonly ImageExportOptions m_Image = new ImageExportOptions();

        /// <summary>Settings of an export to an image.</summary>
        public ImageExportOptions Image { get { return m_Image; } }
    }
}
