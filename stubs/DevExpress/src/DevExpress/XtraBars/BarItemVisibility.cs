// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars
{
    /// <summary>When a bar item is shown.</summary>
    public enum BarItemVisibility
    {
        /// <summary>Always shown.</summary>
        Always,
        /// <summary>Never shown.</summary>
        Never,
        /// <summary>Shown only while the bars are customized.</summary>
        OnlyInCustomizing,
        /// <summary>Shown only at run time.</summary>
        OnlyInRuntime
    }
}
