// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraPrinting
{
    /// <summary>The page settings of a printing system.</summary>
    public class XtraPageSettings
    {
        /// <summary>Whether pages are printed landscape.</summary>
        public bool Landscape { get; set; }
    }
}
