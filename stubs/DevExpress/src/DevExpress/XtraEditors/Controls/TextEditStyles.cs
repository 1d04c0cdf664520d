// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>Whether text may be typed into a button editor.</summary>
    public enum TextEditStyles
    {
        /// <summary>Text may be typed.</summary>
        Standard,
        /// <summary>Text may only be picked.</summary>
        DisableTextEditor,
        /// <summary>Only the buttons are shown.</summary>
        HideTextEditor
    }
}
