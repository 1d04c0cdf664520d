// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars
{
    /// <summary>How a bar button behaves when clicked.</summary>
    public enum BarButtonStyle
    {
        /// <summary>A plain push button.</summary>
        Default,
        /// <summary>A button that toggles its Down state.</summary>
        Check,
        /// <summary>A button with a drop-down part.</summary>
        DropDown,
        /// <summary>A check button that belongs to a group.</summary>
        CheckDropDown
    }
}
