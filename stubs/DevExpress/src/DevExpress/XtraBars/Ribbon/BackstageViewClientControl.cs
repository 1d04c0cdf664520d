// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>The content of a backstage view tab.</summary>
    public class BackstageViewClientControl : Panel
    {
    }
}
