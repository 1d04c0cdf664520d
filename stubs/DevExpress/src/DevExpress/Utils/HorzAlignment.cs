// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Utils
{
    /// <summary>Horizontal alignment of text.</summary>
    public enum HorzAlignment
    {
        /// <summary>The owner's default.</summary>
        Default,
        /// <summary>Left.</summary>
        Near,
        /// <summary>Centre.</summary>
        Center,
        /// <summary>Right.</summary>
        Far
    }
}
