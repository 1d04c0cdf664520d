// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>Data of a change of the selected ribbon page, which a handler may cancel.</summary>
    public class RibbonPageChangingEventArgs : CancelEventArgs
    {
        /// <summary>Creates the data for the page about to be selected.</summary>
        public RibbonPageChangingEventArgs(RibbonPage page)
        {
            Page = page;
        }

        /// <summary>The page about to be selected.</summary>
        public RibbonPage Page { get; private set; }
    }
}
