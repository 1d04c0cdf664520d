// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.Utils
{
    /// <summary>A line of a rich tooltip.</summary>
    public abstract class ToolTipItemBase
    {
        /// <summary>The text of the line.</summary>
        public string Text { get; set; }
    }
}
