// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>A label that sizes itself to its text.</summary>
    public class LabelControl : Label
    {
        private LabelAutoSizeMode m_AutoSizeMode = LabelAutoSizeMode.Default;

        /// <summary>Creates a label that sizes itself to its text.</summary>
        public LabelControl()
        {
            AutoSize = true;
        }

        /// <summary>How the label sizes itself: any mode but None sizes it.</summary>
        public LabelAutoSizeMode AutoSizeMode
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
