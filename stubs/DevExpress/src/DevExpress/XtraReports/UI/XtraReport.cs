// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;

namespace DevExpress.XtraReports.UI
{
    /// <summary>A report; the product imports its namespace but builds none, so it has no members of its own.</summary>
    public class XtraReport : Component
    {
    }
}
