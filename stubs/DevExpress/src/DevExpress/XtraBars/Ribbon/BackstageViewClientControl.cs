// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>The content of a backstage view tab.</summary>
    public class BackstageViewClientControl : Panel
    {
    }
}
