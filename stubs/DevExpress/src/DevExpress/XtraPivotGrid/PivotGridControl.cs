// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
using System.Windows.Forms;

namespace DevExpress.XtraPivotGrid
{
    /// <summary>A pivot grid; the product imports its namespace but shows none, so it has no members of its own.</summary>
    public class PivotGridControl : Control
    {
    }
}
