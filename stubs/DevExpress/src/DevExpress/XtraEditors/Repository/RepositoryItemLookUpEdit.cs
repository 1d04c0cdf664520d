// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a lookup editor: the list it picks from and the fields it shows and returns.</summary>
    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        private readonly LookUpColumnInfoCollection m_Columns = new LookUpColumnInfoCollection();
        private object m_DataSource;
        private string m_DisplayMember = string.Empty;
        private string m_ValueMember = string.Empty;

        /// <summary>The popup's columns.</summary>
        public LookUpColumnInfoCollection Columns { get { return m_Columns; } }

        /// <summary>The list picked from.</summary>
        public object DataSource
        {
            get { return m_DataSource; }
            set
            {
                m_DataSource = value;
                OnPropertiesChanged();
            }
        }

        /// <summary>The field shown.</summary>
        public string DisplayMember
        {
            get { return m_DisplayMember; }
            set
            {
                m_DisplayMember = value ?? string.Empty;
                OnPropertiesChanged();
            }
        }

        /// <summary>The field returned as the value.</summary>
        public string ValueMember
        {
            get { return m_ValueMember; }
            set
            {
                m_ValueMember = value ?? string.Empty;
                OnPropertiesChanged();
            }
        }

        /// <summary>Whether the value may be cleared.</summary>
        public DefaultBoolean AllowNullInput { get; set; }

        /// <summary>How the popup's columns are fitted.</summary>
        public BestFitMode BestFitMode { get; set; }

        /// <summary>The number of rows the popup shows.</summary>
        public int DropDownRows { get; set; } = 7;

        /// <summary>Whether the selection is hidden when the editor loses focus.</summary>
        public bool HideSelection { get; set; }

        /// <summary>Whether the popup may be resized.</summary>
        public bool PopupSizeable { get; set; } = true;

        /// <summary>Whether the popup shows a footer.</summary>
        public bool ShowFooter { get; set; } = true;

        /// <summary>Whether the popup shows column headers.</summary>
        public bool ShowHeader { get; set; } = true;

        /// <summary>Whether the popup shows grid lines.</summary>
        public bool ShowLines { get; set; } = true;

        /// <summary>Fits the popup's columns to their contents; the popup is a plain drop-down here.</summary>
        public void BestFit()
        {
            OnPropertiesChanged();
        }
    }
}
