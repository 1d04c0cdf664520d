// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraLayout.Utils
{
    /// <summary>When a layout item is shown.</summary>
    public enum LayoutVisibility
    {
        /// <summary>Always.</summary>
        Always,
        /// <summary>Never.</summary>
        Never,
        /// <summary>Only while customizing.</summary>
        OnlyInCustomization,
        /// <summary>Only at run time.</summary>
        OnlyInRuntime
    }
}
