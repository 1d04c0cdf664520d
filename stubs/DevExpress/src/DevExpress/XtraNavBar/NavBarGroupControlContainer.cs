// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Windows.Forms;

namespace DevExpress.XtraNavBar
{
    /// <summary>The area that holds a navigation bar group's controls.</summary>
    public class NavBarGroupControlContainer : Panel
    {
    }
}
