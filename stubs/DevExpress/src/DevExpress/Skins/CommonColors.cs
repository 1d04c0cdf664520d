// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.Skins
{
    /// <summary>The names of a skin's common colours.</summary>
    public static class CommonColors
    {
        /// <summary>The control background.</summary>
        public const string Control = "Control";

        /// <summary>The window background.</summary>
        public const string Window = "Window";

        /// <summary>The highlight.</summary>
        public const string Highlight = "Highlight";
    }
}
