// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Janus.Windows.GridEX
{
    /// <summary>A column of a grid table, bound to a field of the rows by its data member.</summary>
    public class GridEXColumn : Component
    {
        private readonly GridEXValueListItemCollection m_ValueList = new GridEXValueListItemCollection();
        private string m_DataMember;
        private bool m_Visible = true;

        /// <summary>Creates a column without a key.</summary>
        public GridEXColumn()
            : this(null)
        {
        }

        /// <summary>Creates a column bound to the field named by its key.</summary>
        public GridEXColumn(string key)
        {
            Key = key;
            Caption = key;
            Width = 100;
            AllowGroup = true;
            DataTypeCode = TypeCode.Object;
        }

        /// <summary>Gets or sets the key.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets the header caption.</summary>
        public string Caption { get; set; }

        /// <summary>Gets or sets the field the column shows (the key when not set).</summary>
        public string DataMember
        {
            get { return m_DataMember ?? Key; }
            set { m_DataMember = value; }
        }

        /// <summary>Gets or sets the type code of the values.</summary>
        public TypeCode DataTypeCode { get; set; }

        /// <summary>Gets the type of the values.</summary>
        public Type Type
        {
            get { return (DataTypeCode == TypeCode.Object) ? typeof(object) : Type.GetType("System." + DataTypeCode); }
        }

        /// <summary>Gets or sets whether the column is bound to the data source.</summary>
        public ColumnBoundMode BoundMode { get; set; }

        /// <summary>Gets or sets how the column shows its value.</summary>
        public ColumnType ColumnType { get; set; }

        /// <summary>Gets or sets how cells are edited.</summary>
        public EditType EditType { get; set; }

        /// <summary>Gets or sets whether the column shows.</summary>
        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                if (m_Visible == value)
                {
                    return;
                }
                m_Visible = value;
                if ((Table != null) && (Table.GridEX != null))
                {
                    Table.GridEX.ColumnVisibilityChanged(this);
                }
            }
        }

        /// <summary>Gets or sets the place of the column among its table's columns.</summary>
        public int Position
        {
            get { return (Table == null) ? -1 : Table.Columns.IndexOf(this); }
            set
            {
                if (Table != null)
                {
                    Table.Columns.Move(this, value);
                }
            }
        }

        /// <summary>Gets or sets the width in pixels.</summary>
        public int Width { get; set; }

        /// <summary>Gets or sets the format string of the values.</summary>
        public string FormatString { get; set; }

        /// <summary>Gets or sets the aggregate shown for groups.</summary>
        public AggregateFunction AggregateFunction { get; set; }

        /// <summary>Gets or sets whether rows may be grouped by the column.</summary>
        public bool AllowGroup { get; set; }

        /// <summary>Gets or sets how the column sizes itself.</summary>
        public ColumnAutoSizeMode AutoSizeMode { get; set; }

        /// <summary>Gets or sets whether the column translates values through its value list.</summary>
        public bool HasValueList { get; set; }

        /// <summary>Gets or sets whether the column's cells show a button that raises the grid's ColumnButtonClick.</summary>
        internal bool HasButton { get; set; }

        /// <summary>Gets or sets the alignment of the header.</summary>
        public TextAlignment HeaderAlignment { get; set; }

        /// <summary>Gets or sets the header's tool tip.</summary>
        public string HeaderToolTip { get; set; }

        /// <summary>Gets or sets the maximum text length.</summary>
        public int MaxLength { get; set; }

        /// <summary>Gets or sets the maximum number of lines shown.</summary>
        public int MaxLines { get; set; }

        /// <summary>Gets or sets an object the caller keeps with the column.</summary>
        public object Tag { get; set; }

        /// <summary>Gets or sets the alignment of the values.</summary>
        public TextAlignment TextAlignment { get; set; }

        /// <summary>Gets or sets the format string of totals.</summary>
        public string TotalFormatString { get; set; }

        /// <summary>Gets or sets whether text wraps.</summary>
        public bool WordWrap { get; set; }

        /// <summary>Gets or sets the comparer used to sort by this column.</summary>
        public IComparer SortComparer { get; set; }

        /// <summary>Gets or sets the comparer used to group by this column.</summary>
        public IComparer GroupComparer { get; set; }

        /// <summary>Gets the value list that translates values to captions.</summary>
        public GridEXValueListItemCollection ValueList
        {
            get { return m_ValueList; }
        }

        /// <summary>Gets the table the column belongs to.</summary>
        public GridEXTable Table { get; internal set; }

        /// <summary>Gets the group of the table that groups by this column, or null.</summary>
        public GridEXGroup Group
        {
            get
            {
                if (Table == null)
                {
                    return null;
                }
                foreach (GridEXGroup group in Table.Groups)
                {
                    if (ReferenceEquals(group.Column, this))
                    {
                        return group;
                    }
                }
                return null;
            }
        }

        /// <summary>Sizes the column to its widest text.</summary>
        public void AutoSize()
        {
            if ((Table != null) && (Table.GridEX != null))
            {
                Table.GridEX.AutoSizeColumn(this);
            }
        }

        /// <summary>Formats a value as this column shows it.</summary>
        internal string FormatValue(object value)
        {
            if ((value == null) || (value is DBNull))
            {
                return string.Empty;
            }

            if (HasValueList)
            {
                string caption = m_ValueList.GetCaption(value);
                if (caption != null)
                {
                    return caption;
                }
            }

            var formattable = value as IFormattable;
            if ((formattable != null) && !string.IsNullOrEmpty(FormatString))
            {
                return formattable.ToString(FormatString, null);
            }
            return value.ToString();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return Key;
        }
    }
}
