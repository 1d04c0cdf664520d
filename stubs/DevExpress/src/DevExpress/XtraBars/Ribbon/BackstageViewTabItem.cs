// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>A tab of a backstage view, showing a content control.</summary>
    public class BackstageViewTabItem : BackstageViewItem
    {
        private bool m_Selected;

        /// <summary>The control shown when the tab is selected.</summary>
        public BackstageViewClientControl ContentControl { get; set; }

        /// <summary>Whether the tab is the selected one.</summary>
        public bool Selected
        {
            get { return m_Selected; }
            set
            {
                m_Selected = value;
                if (value && (Control != null))
                {
                    Control.SelectedTab = this;
                }
            }
        }
    }
}
