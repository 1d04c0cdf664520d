// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    /// <summary>A page of a tab control that can be hidden without being removed.</summary>
    public class XtraTabPage : TabPage
    {
        private bool m_PageVisible = true;

        /// <summary>The tab control the page belongs to.</summary>
        internal XtraTabControl OwnerControl { get; set; }

        /// <summary>Whether the page's tab is shown.</summary>
        public bool PageVisible
        {
            get { return m_PageVisible; }
            set
            {
                if (m_PageVisible == value)
                {
                    return;
                }

                m_PageVisible = value;
                OwnerControl?.UpdatePageVisibility(this);
            }
        }
    }
}
