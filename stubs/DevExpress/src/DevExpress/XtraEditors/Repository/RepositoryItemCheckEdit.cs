// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a check editor.</summary>
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string m_Caption = string.Empty;

        /// <summary>The text beside the box.</summary>
        public string Caption
        {
            get { return m_Caption; }
            set
            {
                m_Caption = value ?? string.Empty;
                OnPropertiesChanged();
            }
        }

        /// <summary>How the box looks.</summary>
        public CheckStyles CheckStyle { get; set; }

        /// <summary>The radio group of the editor; editors of one group in one parent exclude each other. -1 for none.</summary>
        public int RadioGroupIndex { get; set; } = -1;
    }
}
