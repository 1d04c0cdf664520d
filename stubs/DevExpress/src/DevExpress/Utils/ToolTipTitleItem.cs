// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Utils
{
    /// <summary>The title line of a rich tooltip.</summary>
    public class ToolTipTitleItem : ToolTipItemBase
    {
    }
}
