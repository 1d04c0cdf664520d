// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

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
