// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Windows.Forms;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout
{
    /// <summary>A layout item holding one control.</summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        private Control m_Control;
        private LayoutVisibility m_Visibility = LayoutVisibility.Always;

        /// <summary>The control held.</summary>
        public Control Control
        {
            get { return m_Control; }
            set
            {
                m_Control = value;
                ApplyVisibility();
            }
        }

        /// <summary>When the item is shown; a hidden item hides its control.</summary>
        public LayoutVisibility Visibility
        {
            get { return m_Visibility; }
            set
            {
                m_Visibility = value;
                ApplyVisibility();
            }
        }

        /// <summary>Whether the item is shown at run time.</summary>
        internal bool IsShown
        {
            get { return (m_Visibility == LayoutVisibility.Always) || (m_Visibility == LayoutVisibility.OnlyInRuntime); }
        }

        private void ApplyVisibility()
        {
            if (m_Control != null)
            {
                m_Control.Visible = IsShown;
            }
        }
    }
}
