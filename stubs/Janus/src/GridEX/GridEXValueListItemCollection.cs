// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Janus.Windows.GridEX
{
    /// <summary>Translates column values to captions.</summary>
    public class GridEXValueListItemCollection : IEnumerable
    {
        private readonly List<GridEXValueListItem> m_Items = new List<GridEXValueListItem>();

        /// <summary>Gets the number of entries.</summary>
        public int Count
        {
            get { return m_Items.Count; }
        }

        /// <summary>Adds a value and its caption.</summary>
        public GridEXValueListItem Add(object value, string text)
        {
            var item = new GridEXValueListItem(value, text);
            m_Items.Add(item);
            return item;
        }

        /// <summary>Removes every entry.</summary>
        public void Clear()
        {
            m_Items.Clear();
        }

        /// <summary>Fills the list from objects, each its own value, captioned by a property.</summary>
        public void PopulateValueList(IEnumerable list, string displayMember)
        {
            Clear();
            foreach (object item in list)
            {
                Add(item, Convert.ToString(ReadMember(item, displayMember)));
            }
        }

        /// <summary>Fills the list from objects, the value and the caption each read from a property.</summary>
        public void PopulateValueList(IEnumerable list, string valueMember, string displayMember)
        {
            Clear();
            foreach (object item in list)
            {
                Add(ReadMember(item, valueMember), Convert.ToString(ReadMember(item, displayMember)));
            }
        }

        internal string GetCaption(object value)
        {
            GridEXValueListItem item = m_Items.Find(entry => Equals(entry.Value, value));
            return (item == null) ? null : item.Text;
        }

        private static object ReadMember(object item, string member)
        {
            if (string.IsNullOrEmpty(member) || (item == null))
            {
                return item;
            }
            PropertyDescriptor property = TypeDescriptor.GetProperties(item).Find(member, true);
            return (property == null) ? null : property.GetValue(item);
        }

        /// <inheritdoc />
        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }
}
