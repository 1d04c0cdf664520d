// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Skins
{
    /// <summary>The names of a skin's common colours.</summary>
    public static class CommonColors
    {
        /// <summary>The control background.</summary>
        public const string Control = "Control";
    }
}
