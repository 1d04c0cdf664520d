// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>When an MDI child's ribbon merges into the parent's.</summary>
    public enum RibbonMdiMergeStyle
    {
        /// <summary>The default.</summary>
        Default,
        /// <summary>Only when the child is maximized.</summary>
        OnlyWhenMaximized,
        /// <summary>Always.</summary>
        Always,
        /// <summary>Never.</summary>
        Never
    }
}
