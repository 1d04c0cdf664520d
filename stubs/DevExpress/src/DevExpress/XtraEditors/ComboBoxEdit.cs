// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>An editor that picks its value from a list of items; a WinForms combo box.</summary>
    public class ComboBoxEdit : ComboBox
    {
        private readonly RepositoryItemComboBox m_Properties = new RepositoryItemComboBox();

        /// <summary>Creates an editor.</summary>
        public ComboBoxEdit()
        {
            m_Properties.PropertiesChanged += (sender, e) => ApplyProperties();
        }

        /// <summary>Raised when the value changes.</summary>
        public event EventHandler EditValueChanged;

        /// <summary>The editor's settings.</summary>
        public RepositoryItemComboBox Properties { get { return m_Properties; } }

        /// <summary>Reports a change of the selected item.</summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Reports typed text.</summary>
        protected override void OnTextUpdate(EventArgs e)
        {
            base.OnTextUpdate(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ApplyProperties()
        {
            var text = Text;
            BeginUpdate();
            try
            {
                Items.Clear();
                foreach (var item in m_Properties.Items)
                {
                    Items.Add(item);
                }
            }
            finally
            {
                EndUpdate();
            }

            DropDownStyle = (m_Properties.TextEditStyle == TextEditStyles.Standard) ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            Enabled = !m_Properties.ReadOnly || Enabled;
            if (DropDownStyle == ComboBoxStyle.DropDown)
            {
                Text = text;
            }

            m_Properties.Appearance.ApplyTo(this);
        }
    }
}
