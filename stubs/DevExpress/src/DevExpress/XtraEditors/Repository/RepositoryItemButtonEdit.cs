// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of an editor with buttons.</summary>
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private readonly EditorButtonCollection m_Buttons = new EditorButtonCollection();
        private TextEditStyles m_TextEditStyle;

        /// <summary>The buttons.</summary>
        public EditorButtonCollection Buttons { get { return m_Buttons; } }

        /// <summary>Whether text may be typed.</summary>
        public TextEditStyles TextEditStyle
        {
            get { return m_TextEditStyle; }
            set
            {
                m_TextEditStyle = value;
                OnPropertiesChanged();
            }
        }
    }
}
