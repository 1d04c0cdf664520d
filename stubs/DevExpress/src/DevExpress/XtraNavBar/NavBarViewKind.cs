// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraNavBar
{
    /// <summary>The look of a navigation bar.</summary>
    public enum NavBarViewKind
    {
        /// <summary>The default.</summary>
        Default,
        /// <summary>An Explorer bar.</summary>
        ExplorerBar,
        /// <summary>A side bar.</summary>
        SideBar,
        /// <summary>A navigation pane.</summary>
        NavigationPane
    }
}
