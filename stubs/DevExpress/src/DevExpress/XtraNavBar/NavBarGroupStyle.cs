// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraNavBar
{
    /// <summary>What a navigation bar group shows.</summary>
    public enum NavBarGroupStyle
    {
        /// <summary>The default.</summary>
        Default,
        /// <summary>Large icons.</summary>
        LargeIconsText,
        /// <summary>Small icons.</summary>
        SmallIconsText,
        /// <summary>A control container.</summary>
        ControlContainer
    }
}
