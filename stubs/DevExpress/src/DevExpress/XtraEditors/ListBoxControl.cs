// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    /// <summary>A list box.</summary>
    public class ListBoxControl : ListBox, ISupportInitialize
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

        /// <summary>Starts initialization by the designer.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Ends initialization by the designer.</summary>
        public void EndInit()
        {
        }
    }
}
