// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing.Imaging;

namespace DevExpress.XtraPrinting
{
    /// <summary>Settings of an export to an image.</summary>
    public class ImageExportOptions
    {
        /// <summary>The image format.</summary>
        public ImageFormat Format { get; set; } = ImageFormat.Png;

        /// <summary>The width of the page border drawn, in pixels.</summary>
        public int PageBorderWidth { get; set; } = 1;

        /// <summary>The resolution in dots per inch.</summary>
        public int Resolution { get; set; } = 96;
    }
}
