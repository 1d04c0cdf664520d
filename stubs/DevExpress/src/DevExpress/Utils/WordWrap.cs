// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Utils
{
    /// <summary>Whether text wraps.</summary>
    public enum WordWrap
    {
        /// <summary>The owner's default.</summary>
        Default,
        /// <summary>Wraps.</summary>
        Wrap,
        /// <summary>Does not wrap.</summary>
        NoWrap
    }
}
