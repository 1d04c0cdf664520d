// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
using System;

namespace DevExpress.XtraTab
{
    /// <summary>Data of a change of the selected tab page.</summary>
    public class TabPageChangedEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        /// <summary>The page selected before.</summary>
        public XtraTabPage PrevPage { get; private set; }

        /// <summary>The page selected now.</summary>
        public XtraTabPage Page { get; private set; }
    }
}
