// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Collections;

namespace DevExpress.XtraCharts
{
    /// <summary>A condition on the data rows a bound series takes its points from.</summary>
    public class DataFilter
    {
        /// <summary>Creates a filter.</summary>
        public DataFilter(string columnName, string dataType, DataFilterCondition condition, object value)
        {
            ColumnName = columnName;
            DataType = dataType;
            Condition = condition;
            Value = value;
        }

        /// <summary>The field tested.</summary>
        public string ColumnName { get; private set; }

        /// <summary>The .NET type name of the field.</summary>
        public string DataType { get; private set; }

        /// <summary>The test.</summary>
        public DataFilterCondition Condition { get; private set; }

        /// <summary>The value compared with.</summary>
        public object Value { get; private set; }

        /// <summary>Whether a field value passes the filter.</summary>
        internal bool Fits(object fieldValue)
        {
            var type = Type.GetType(DataType ?? string.Empty, false);
            var expected = ((type != null) && (Value != null) && (Value.GetType() != type)) ? Convert.ChangeType(Value, type) : Value;
            var result = Comparer.Default.Compare(fieldValue, expected);
            switch (Condition)
            {
                case DataFilterCondition.Equal:
                    return result == 0;
                case DataFilterCondition.NotEqual:
                    return result != 0;
                case DataFilterCondition.GreaterThan:
                    return result > 0;
                case DataFilterCondition.GreaterThanOrEqual:
                    return result >= 0;
                case DataFilterCondition.LessThan:
                    return result < 0;
                default:
                    return result <= 0;
            }
        }
    }
}
