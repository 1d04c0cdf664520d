// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Utils
{
    /// <summary>The kind of tooltip shown.</summary>
    public enum ToolTipType
    {
        /// <summary>The default kind.</summary>
        Default,
        /// <summary>A plain tooltip.</summary>
        Standard,
        /// <summary>A rich tooltip.</summary>
        SuperTip
    }
}
