// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>How a lookup's columns are fitted.</summary>
    public enum BestFitMode
    {
        /// <summary>Not fitted.</summary>
        None,
        /// <summary>Columns fitted to their contents.</summary>
        BestFit,
        /// <summary>Columns fitted and the popup resized.</summary>
        BestFitResizePopup
    }
}
