// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>A label with DX appearance settings.</summary>
    public class LabelControl : Label
    {
        private readonly AppearanceObject m_Appearance = new AppearanceObject();
        private LabelAutoSizeMode m_AutoSizeMode = LabelAutoSizeMode.Default;

        /// <summary>Creates a label that sizes itself to its text.</summary>
        public LabelControl()
        {
            AutoSize = true;
            m_Appearance.Changed += (sender, e) => m_Appearance.ApplyTo(this);
        }

        /// <summary>The label's colours and font.</summary>
        public AppearanceObject Appearance { get { return m_Appearance; } }

        /// <summary>How the label sizes itself: any mode but None sizes it.</summary>
        public new LabelAutoSizeMode AutoSizeMode
        {
            get { return m_AutoSizeMode; }
            set
            {
                m_AutoSizeMode = value;
                AutoSize = (value == LabelAutoSizeMode.Default) || (value == LabelAutoSizeMode.Horizontal);
            }
        }
    }
}
