// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a combo box editor.</summary>
    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        private readonly ComboBoxItemCollection m_Items = new ComboBoxItemCollection();

        /// <summary>Creates settings.</summary>
        public RepositoryItemComboBox()
        {
            m_Items.Changed += (sender, e) => OnPropertiesChanged();
        }

        /// <summary>The items offered.</summary>
        public ComboBoxItemCollection Items { get { return m_Items; } }

        /// <summary>The number of items the drop-down shows.</summary>
        public int DropDownRows { get; set; } = 7;
    }
}
