// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>Data of a click on a backstage view item.</summary>
    public class BackstageViewItemEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public BackstageViewItemEventArgs(BackstageViewItem item)
        {
            Item = item;
        }

        /// <summary>The item clicked.</summary>
        public BackstageViewItem Item { get; private set; }
    }
}
