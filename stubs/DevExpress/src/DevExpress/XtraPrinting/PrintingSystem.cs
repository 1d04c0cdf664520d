// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;

namespace DevExpress.XtraPrinting
{
    /// <summary>Holds a document made of an image of a control, and prints or exports it.</summary>
    public class PrintingSystem : Component
    {
        private readonly ExportOptions m_ExportOptions = new ExportOptions();
        private readonly XtraPageSettings m_PageSettings = new XtraPageSettings();

        /// <summary>Settings of exports.</summary>
        public ExportOptions ExportOptions { get { return m_ExportOptions; } }

        /// <summary>The page settings.</summary>
        public XtraPageSettings PageSettings { get { return m_PageSettings; } }

        /// <summary>The image of the document, null before one was created.</summary>
        internal Bitmap Document { get; set; }

        /// <summary>Writes the document to an image file in the export format and resolution.</summary>
        public void ExportToImage(string filePath)
        {
            if (Document == null)
            {
                throw new System.InvalidOperationException("No document has been created.");
            }

            var options = m_ExportOptions.Image;
            using (var image = new Bitmap(Document.Width + (2 * options.PageBorderWidth), Document.Height + (2 * options.PageBorderWidth)))
            {
                image.SetResolution(options.Resolution, options.Resolution);
                using (var graphics = Graphics.FromImage(image))
                {
                    graphics.Clear(Color.Black);
                    graphics.DrawImageUnscaled(Document, options.PageBorderWidth, options.PageBorderWidth);
                }

                image.Save(filePath, options.Format ?? ImageFormat.Png);
            }
        }

        /// <summary>Releases the document.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (Document != null))
            {
                Document.Dispose();
                Document = null;
            }

            base.Dispose(disposing);
        }
    }
}
