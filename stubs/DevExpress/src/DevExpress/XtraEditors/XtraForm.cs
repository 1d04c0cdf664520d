// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>A form with DX appearance settings.</summary>
    public class XtraForm : Form
    {
        private readonly AppearanceObject m_Appearance = new AppearanceObject();

        /// <summary>Creates a form.</summary>
        public XtraForm()
        {
            m_Appearance.Changed += (sender, e) => m_Appearance.ApplyTo(this);
        }

        /// <summary>The form's colours and font.</summary>
        public AppearanceObject Appearance { get { return m_Appearance; } }
    }
}
