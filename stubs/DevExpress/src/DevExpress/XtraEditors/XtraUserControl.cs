// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>A user control with DX appearance settings.</summary>
    public class XtraUserControl : UserControl
    {
        private readonly AppearanceObject m_Appearance = new AppearanceObject();
        private readonly UserLookAndFeel m_LookAndFeel = new UserLookAndFeel();

        /// <summary>Creates a user control.</summary>
        public XtraUserControl()
        {
            m_Appearance.Changed += (sender, e) => m_Appearance.ApplyTo(this);
        }

        /// <summary>The control's colours and font.</summary>
        public AppearanceObject Appearance { get { return m_Appearance; } }

        /// <summary>The skin settings; skins are not drawn by this stand-in.</summary>
        public UserLookAndFeel LookAndFeel { get { return m_LookAndFeel; } }
    }
}
