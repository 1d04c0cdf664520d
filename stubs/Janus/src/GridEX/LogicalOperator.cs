// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>How conditions are joined.</summary>
    public enum LogicalOperator
    {
        And,
        Or
    }
}
