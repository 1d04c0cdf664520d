// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Utils
{
    /// <summary>A boolean with a third "use the default" value.</summary>
    public enum DefaultBoolean
    {
        /// <summary>True.</summary>
        True,
        /// <summary>False.</summary>
        False,
        /// <summary>The default of the owner.</summary>
        Default
    }
}
