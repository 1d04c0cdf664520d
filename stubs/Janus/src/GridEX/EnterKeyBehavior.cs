// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

namespace Janus.Windows.GridEX
{
    /// <summary>What the Enter key does.</summary>
    public enum EnterKeyBehavior
    {
        None,
        MoveToNextCell
    }
}
