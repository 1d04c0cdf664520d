// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>When the filter panel is shown.</summary>
    public enum ShowFilterPanelMode
    {
        /// <summary>When a filter is set.</summary>
        Default,
        /// <summary>Always.</summary>
        ShowAlways,
        /// <summary>Never.</summary>
        Never
    }
}
