// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>A command of a backstage view.</summary>
    public class BackstageViewButtonItem : BackstageViewItem
    {
        /// <summary>Raised when the command is clicked.</summary>
        public event BackstageViewItemEventHandler ItemClick;

        /// <summary>Clicks the command.</summary>
        internal void PerformClick()
        {
            ItemClick?.Invoke(this, new BackstageViewItemEventArgs(this));
        }
    }
}
