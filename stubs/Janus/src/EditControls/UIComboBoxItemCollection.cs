// Stand-in for the Janus WinForms suite (Janus.Windows.EditControls); not the real product.

using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.EditControls
{
    /// <summary>The items of a <see cref="UIComboBox"/>; they are kept in the WinForms list too.</summary>
    public class UIComboBoxItemCollection : IEnumerable<UIComboBoxItem>
    {
        private readonly ComboBox m_Combo;
        private readonly List<UIComboBoxItem> m_Items = new List<UIComboBoxItem>();

        internal UIComboBoxItemCollection(ComboBox combo)
        {
            m_Combo = combo;
        }

        /// <summary>Gets the number of items.</summary>
        public int Count
        {
            get { return m_Items.Count; }
        }

        /// <summary>Gets an item by position.</summary>
        public UIComboBoxItem this[int index]
        {
            get { return m_Items[index]; }
        }

        /// <summary>Adds a value shown by its text.</summary>
        public UIComboBoxItem Add(object value)
        {
            return Add((value == null) ? string.Empty : value.ToString(), value);
        }

        /// <summary>Adds a value with its caption.</summary>
        public UIComboBoxItem Add(string text, object value)
        {
            var item = new UIComboBoxItem(text, value) { Owner = this };
            m_Items.Add(item);
            m_Combo.Items.Add(item);
            return item;
        }

        /// <summary>Removes every item.</summary>
        public void Clear()
        {
            m_Items.Clear();
            m_Combo.Items.Clear();
        }

        /// <summary>Gets the position of an item, or -1.</summary>
        public int IndexOf(UIComboBoxItem item)
        {
            return m_Items.IndexOf(item);
        }

        /// <inheritdoc />
        public IEnumerator<UIComboBoxItem> GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
