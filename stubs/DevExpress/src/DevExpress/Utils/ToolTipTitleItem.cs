// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.Utils
{
    /// <summary>The title line of a rich tooltip.</summary>
    public class ToolTipTitleItem : ToolTipItemBase
    {
    }
}
