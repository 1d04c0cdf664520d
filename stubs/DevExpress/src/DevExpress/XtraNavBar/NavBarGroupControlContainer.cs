// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
using System.Windows.Forms;

namespace DevExpress.XtraNavBar
{
    /// <summary>The area that holds a navigation bar group's controls.</summary>
    public class NavBarGroupControlContainer : Panel
    {
    }
}
