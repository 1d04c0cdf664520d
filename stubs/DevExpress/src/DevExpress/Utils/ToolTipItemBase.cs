// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Utils
{
    /// <summary>A line of a rich tooltip.</summary>
    public abstract class ToolTipItemBase
    {
        /// <summary>The text of the line.</summary>
        public string Text { get; set; }
    }
}
