// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Utils
{
    /// <summary>A text line of a rich tooltip.</summary>
    public class ToolTipItem : ToolTipItemBase
    {
        /// <summary>The indent of the text.</summary>
        public int LeftIndent { get; set; }
    }
}
