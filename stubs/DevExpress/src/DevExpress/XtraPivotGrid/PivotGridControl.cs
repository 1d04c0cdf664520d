// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Windows.Forms;

namespace DevExpress.XtraPivotGrid
{
    /// <summary>A pivot grid; the product imports its namespace but shows none, so it has no members of its own.</summary>
    public class PivotGridControl : Control
    {
    }
}
