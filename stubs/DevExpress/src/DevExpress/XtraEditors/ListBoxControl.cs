// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    /// <summary>A list box.</summary>
    public class ListBoxControl : ListBox
    {
        private BorderStyles m_BorderStyle = BorderStyles.Default;

        /// <summary>The border.</summary>
        public new BorderStyles BorderStyle
        {
            get { return m_BorderStyle; }
            set
            {
                m_BorderStyle = value;
                base.BorderStyle = (value == BorderStyles.NoBorder) ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        /// <summary>Whether the item under the mouse is highlighted.</summary>
        public bool HotTrackItems { get; set; }
    }
}
