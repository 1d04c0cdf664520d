// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Janus.Windows.GridEX
{
    /// <summary>A row of the grid: a record of the data source or a group row.</summary>
    public class GridEXRow
    {
        private readonly GridEXCellCollection m_Cells;
        private readonly List<GridEXRow> m_ChildRows = new List<GridEXRow>();
        private string m_GroupCaption;

        internal GridEXRow(GridEX grid, GridEXTable table, RowType rowType, object dataRow)
        {
            GridEX = grid;
            Table = table;
            RowType = rowType;
            DataRow = dataRow;
            Position = -1;
            RowIndex = -1;
            m_Expanded = true;
            m_Cells = new GridEXCellCollection(this);
        }

        /// <summary>Gets the grid.</summary>
        public GridEX GridEX { get; private set; }

        /// <summary>Gets the table.</summary>
        public GridEXTable Table { get; private set; }

        /// <summary>Gets the kind of row.</summary>
        public RowType RowType { get; private set; }

        /// <summary>Gets the object of the data source the record shows.</summary>
        public object DataRow { get; private set; }

        /// <summary>Gets the cells.</summary>
        public GridEXCellCollection Cells
        {
            get { return m_Cells; }
        }

        /// <summary>Gets the position of the row among the rows shown, or -1 when hidden.</summary>
        public int Position { get; internal set; }

        /// <summary>Gets the index of the record in the data source.</summary>
        public int RowIndex { get; internal set; }

        /// <summary>Gets the group of a group row.</summary>
        public GridEXGroup Group { get; internal set; }

        /// <summary>Gets the value a group row stands for.</summary>
        public object GroupValue { get; internal set; }

        /// <summary>Gets or sets the caption of a group row.</summary>
        public string GroupCaption
        {
            get
            {
                if (m_GroupCaption != null)
                {
                    return m_GroupCaption;
                }
                return (Group == null) ? null : Group.Column.Caption + ": " + Group.Column.FormatValue(GroupValue);
            }
            set { m_GroupCaption = value; }
        }

        /// <summary>Gets or sets the key of the image of a group row.</summary>
        public string GroupImageKey { get; set; }

        /// <summary>Gets the group row holding this row, or null.</summary>
        public GridEXRow Parent { get; internal set; }

        /// <summary>Gets the number of rows directly under this row.</summary>
        public int Children
        {
            get { return m_ChildRows.Count; }
        }

        /// <summary>Gets or sets whether the rows under a group row show.</summary>
        public bool Expanded
        {
            get { return m_Expanded; }
            set
            {
                if (m_Expanded == value)
                {
                    return;
                }
                m_Expanded = value;
                if (GridEX != null)
                {
                    GridEX.RowExpansionChanged(this);
                }
            }
        }

        private bool m_Expanded;

        /// <summary>Sets whether the rows under this row show, while the grid builds its rows.</summary>
        internal void SetExpandedState(bool expanded)
        {
            m_Expanded = expanded;
        }

        /// <summary>Gets whether the row is selected.</summary>
        public bool Selected
        {
            get { return (GridEX != null) && (Position >= 0) && GridEX.SelectedItems.ContainsPosition(Position); }
        }

        internal List<GridEXRow> ChildRows
        {
            get { return m_ChildRows; }
        }

        /// <summary>Gets every record under this group row (at any depth).</summary>
        public GridEXRow[] GetChildRecords()
        {
            var records = new List<GridEXRow>();
            CollectRecords(this, records);
            return records.ToArray();
        }

        /// <summary>Computes an aggregate of a column over the records under this group row.</summary>
        public object GetSubTotal(GridEXColumn column, AggregateFunction function)
        {
            List<object> values = GetChildRecords().Select(row => row.Cells[column].Value).ToList();
            List<double> numbers = values.Where(value => (value != null) && !(value is DBNull))
                                         .Select(value => Convert.ToDouble(value)).ToList();
            switch (function)
            {
                case AggregateFunction.Count:
                    return values.Count;
                case AggregateFunction.NonNullCount:
                case AggregateFunction.ValueCount:
                    return numbers.Count;
                case AggregateFunction.Sum:
                    return numbers.Sum();
                case AggregateFunction.Average:
                    return (numbers.Count == 0) ? (object)null : numbers.Average();
                case AggregateFunction.Min:
                    return (numbers.Count == 0) ? (object)null : numbers.Min();
                case AggregateFunction.Max:
                    return (numbers.Count == 0) ? (object)null : numbers.Max();
                case AggregateFunction.StDev:
                case AggregateFunction.StdDeviation:
                    if (numbers.Count < 2)
                    {
                        return null;
                    }
                    double mean = numbers.Average();
                    return Math.Sqrt(numbers.Sum(number => (number - mean) * (number - mean)) / (numbers.Count - 1));
                default:
                    return null;
            }
        }

        private static void CollectRecords(GridEXRow row, List<GridEXRow> records)
        {
            foreach (GridEXRow child in row.m_ChildRows)
            {
                if (child.RowType == RowType.Record)
                {
                    records.Add(child);
                }
                else
                {
                    CollectRecords(child, records);
                }
            }
        }
    }
}
