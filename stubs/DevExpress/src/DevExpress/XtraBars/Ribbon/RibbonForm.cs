// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.XtraEditors;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>A form with a ribbon and a ribbon status bar.</summary>
    public class RibbonForm : XtraForm
    {
        /// <summary>The form's ribbon.</summary>
        public RibbonControl Ribbon { get; set; }

        /// <summary>The form's status bar.</summary>
        public RibbonStatusBar StatusBar { get; set; }
    }
}
