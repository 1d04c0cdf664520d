// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Janus.Windows.GridEX
{
    /// <summary>A cell: the value of one column in one row.</summary>
    public class GridEXCell
    {
        private readonly GridEXRow m_Row;
        private string m_Text;
        private bool m_HasValue;
        private object m_Value;

        internal GridEXCell(GridEXRow row, GridEXColumn column)
        {
            m_Row = row;
            Column = column;
        }

        /// <summary>Gets the column.</summary>
        public GridEXColumn Column { get; private set; }

        /// <summary>Gets or sets the value: read from the row's object for bound columns.</summary>
        public object Value
        {
            get
            {
                if (m_HasValue || (m_Row.DataRow == null))
                {
                    return m_Value;
                }
                return ReadValue(m_Row.DataRow, Column);
            }
            set
            {
                PropertyDescriptor property = (m_Row.DataRow == null) ? null : FindProperty(m_Row.DataRow, Column);
                if ((property != null) && !property.IsReadOnly)
                {
                    property.SetValue(m_Row.DataRow, value);
                }
                else
                {
                    m_Value = value;
                    m_HasValue = true;
                }
                m_Text = null;
            }
        }

        /// <summary>Gets or sets the text shown; by default the formatted value.</summary>
        public string Text
        {
            get { return m_Text ?? Column.FormatValue(Value); }
            set { m_Text = value; }
        }

        /// <summary>Gets or sets the key of the image shown.</summary>
        public string ImageKey { get; set; }

        /// <summary>Gets or sets the tool tip.</summary>
        public string ToolTipText { get; set; }

        internal static object ReadValue(object dataRow, GridEXColumn column)
        {
            if (string.IsNullOrEmpty(column.DataMember) || (column.BoundMode == ColumnBoundMode.Unbound))
            {
                return null;
            }

            // A data member may name a property of a property ("Issue.Id"): each step is read in turn.
            object value = dataRow;
            foreach (string name in column.DataMember.Split('.'))
            {
                PropertyDescriptor property = (value == null) ? null : TypeDescriptor.GetProperties(value).Find(name, true);
                value = (property == null) ? null : property.GetValue(value);
            }
            return value;
        }

        private static PropertyDescriptor FindProperty(object dataRow, GridEXColumn column)
        {
            if (string.IsNullOrEmpty(column.DataMember) || (column.BoundMode == ColumnBoundMode.Unbound))
            {
                return null;
            }
            return TypeDescriptor.GetProperties(dataRow).Find(column.DataMember, true);
        }
    }
}
