// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraPrinting
{
    /// <summary>Makes a document of a control's image and previews, prints or exports it through its printing system.</summary>
    public class PrintableComponentLink : Component
    {
        private readonly PrintingSystem m_PrintingSystem;

        /// <summary>Creates a link that uses a printing system.</summary>
        public PrintableComponentLink(PrintingSystem printingSystem)
        {
            m_PrintingSystem = printingSystem;
        }

        /// <summary>The printing system.</summary>
        public PrintingSystem PrintingSystem { get { return m_PrintingSystem; } }

        /// <summary>The control printed.</summary>
        public IComponent Component { get; set; }

        /// <summary>Whether pages are printed landscape.</summary>
        public bool Landscape
        {
            get { return m_PrintingSystem.PageSettings.Landscape; }
            set { m_PrintingSystem.PageSettings.Landscape = value; }
        }

        /// <summary>The page margins.</summary>
        public Margins Margins { get; set; } = new Margins(100, 100, 100, 100);

        /// <summary>Makes the document: an image of the control at its current size.</summary>
        public void CreateDocument()
        {
            var control = Component as Control;
            if (control == null)
            {
                throw new System.InvalidOperationException("Only controls can be printed.");
            }

            var size = control.Size;
            if ((size.Width <= 0) || (size.Height <= 0))
            {
                size = new Size(800, 600);
                control.Size = size;
            }

            var image = new Bitmap(size.Width, size.Height);
            control.DrawToBitmap(image, new Rectangle(Point.Empty, size));
            m_PrintingSystem.Document?.Dispose();
            m_PrintingSystem.Document = image;
        }

        /// <summary>Shows a print preview of the document in a modal dialog.</summary>
        public void ShowPreviewDialog()
        {
            using (var document = CreatePrintDocument())
            using (var preview = new PrintPreviewDialog { Document = document })
            {
                preview.ShowDialog();
            }
        }

        /// <summary>Shows a print preview of the document.</summary>
        public void ShowPreview(UserLookAndFeel lookAndFeel)
        {
            var document = CreatePrintDocument();
            var preview = new PrintPreviewDialog { Document = document };
            preview.FormClosed += (sender, e) => document.Dispose();
            preview.Show();
        }

        private PrintDocument CreatePrintDocument()
        {
            if (m_PrintingSystem.Document == null)
            {
                CreateDocument();
            }

            var document = new PrintDocument();
            document.DefaultPageSettings.Landscape = Landscape;
            document.DefaultPageSettings.Margins = Margins;
            document.PrintPage += (sender, e) =>
            {
                // The image is scaled to fit the page inside the margins, keeping its proportions.
                var image = m_PrintingSystem.Document;
                var bounds = e.MarginBounds;
                var scale = System.Math.Min((double)bounds.Width / image.Width, (double)bounds.Height / image.Height);
                e.Graphics.DrawImage(image, bounds.Left, bounds.Top, (float)(image.Width * scale), (float)(image.Height * scale));
                e.HasMorePages = false;
            };
            return document;
        }
    }
}
