// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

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
