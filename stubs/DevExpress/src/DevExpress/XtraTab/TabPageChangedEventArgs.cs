// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.XtraTab
{
    /// <summary>Data of a change of the selected tab page.</summary>
    public class TabPageChangedEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public TabPageChangedEventArgs(XtraTabPage page)
        {
            Page = page;
        }

        /// <summary>The page selected now.</summary>
        public XtraTabPage Page { get; private set; }
    }
}
