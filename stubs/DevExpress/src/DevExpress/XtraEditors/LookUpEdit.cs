// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// An editor that picks a row of its data source, showing the display field and holding the value field;
    /// a drop-down-list WinForms combo box.
    /// </summary>
    public class LookUpEdit : ComboBox
    {
        private readonly RepositoryItemLookUpEdit m_Properties = new RepositoryItemLookUpEdit();
        private object m_PendingValue;
        private bool m_Loading;

        /// <summary>Creates an editor.</summary>
        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            m_Properties.PropertiesChanged += (sender, e) => LoadItems();
        }

        /// <summary>Raised when the value changes.</summary>
        public event EventHandler EditValueChanged;

        /// <summary>The editor's settings.</summary>
        public RepositoryItemLookUpEdit Properties { get { return m_Properties; } }

        /// <summary>The value field of the selected row; null when none is selected.</summary>
        public object EditValue
        {
            get
            {
                var row = SelectedItem;
                return (row == null) ? m_PendingValue : ValueOf(row);
            }
            set
            {
                var index = IndexOfValue(value);
                m_PendingValue = (index < 0) ? value : null;
                if (SelectedIndex != index)
                {
                    SelectedIndex = index;
                }
                else
                {
                    EditValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>The index of the selected row.</summary>
        public int ItemIndex
        {
            get { return SelectedIndex; }
            set { SelectedIndex = value; }
        }

        /// <summary>The selected row.</summary>
        public object GetSelectedDataRow()
        {
            return SelectedItem;
        }

        /// <summary>A field of the selected row.</summary>
        public object GetColumnValue(string fieldName)
        {
            var row = SelectedItem;
            return (row == null) ? null : FieldOf(row, fieldName);
        }

        /// <summary>Reports a change of the selected row.</summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!m_Loading)
            {
                if (SelectedIndex >= 0)
                {
                    m_PendingValue = null;
                }

                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void LoadItems()
        {
            var value = EditValue;
            m_Loading = true;
            try
            {
                BeginUpdate();
                Items.Clear();
                DisplayMember = m_Properties.DisplayMember;
                var list = (m_Properties.DataSource == null) ? null : ListBindingHelper.GetList(m_Properties.DataSource) as IEnumerable;
                if (list != null)
                {
                    foreach (var row in list)
                    {
                        Items.Add(row);
                    }
                }

                EndUpdate();
                SelectedIndex = IndexOfValue(value);
            }
            finally
            {
                m_Loading = false;
            }

            m_PendingValue = (SelectedIndex < 0) ? value : null;
            Enabled = !m_Properties.ReadOnly || Enabled;
        }

        private int IndexOfValue(object value)
        {
            // A null value is a row's value too: lists may begin with a row without a value (such as "(All)").
            for (int index = 0; index < Items.Count; index++)
            {
                if (Equals(ValueOf(Items[index]), value))
                {
                    return index;
                }
            }

            return -1;
        }

        private object ValueOf(object row)
        {
            return string.IsNullOrEmpty(m_Properties.ValueMember) ? row : FieldOf(row, m_Properties.ValueMember);
        }

        private static object FieldOf(object row, string fieldName)
        {
            var property = TypeDescriptor.GetProperties(row).Find(fieldName, true);
            return (property == null) ? null : property.GetValue(row);
        }
    }
}
