// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;

namespace DevExpress.XtraBars.Docking
{
    /// <summary>Docks panels on a form; the product imports its namespace but docks with another suite, so it has no members of its own.</summary>
    public class DockManager : Component
    {
    }
}
