// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Janus.Data;

namespace Janus.Windows.GridEX
{
    /// <summary>
    /// A condition on a column (when <see cref="Column"/> is set) joined with child conditions: each child
    /// is joined to what comes before it by its own <see cref="LogicalOperator"/>.
    /// </summary>
    public class GridEXFilterCondition : IFilterCondition, IJanusCondition, ICloneable
    {
        private GridEXFilterConditionCollection m_Conditions = new GridEXFilterConditionCollection();

        /// <summary>Creates an empty condition, which every row passes.</summary>
        public GridEXFilterCondition()
        {
            Enabled = true;
        }

        /// <summary>Creates a condition on a column.</summary>
        public GridEXFilterCondition(GridEXColumn column, ConditionOperator conditionOperator, object value1)
            : this()
        {
            Column = column;
            ConditionOperator = conditionOperator;
            Value1 = value1;
        }

        /// <summary>Creates a condition on a column with two values (for Between).</summary>
        public GridEXFilterCondition(GridEXColumn column, ConditionOperator conditionOperator, object value1, object value2)
            : this(column, conditionOperator, value1)
        {
            Value2 = value2;
        }

        /// <summary>Gets or sets the column tested, or null for a condition made only of children.</summary>
        public GridEXColumn Column { get; set; }

        /// <summary>Gets or sets the operator.</summary>
        public ConditionOperator ConditionOperator { get; set; }

        /// <summary>Gets or sets the first value.</summary>
        public object Value1 { get; set; }

        /// <summary>Gets or sets the second value.</summary>
        public object Value2 { get; set; }

        /// <summary>Gets or sets how this condition joins what comes before it.</summary>
        public LogicalOperator LogicalOperator { get; set; }

        /// <summary>Gets or sets whether the result is inverted.</summary>
        public bool Negation { get; set; }

        /// <summary>Gets or sets whether the condition takes part in filtering.</summary>
        public bool Enabled { get; set; }

        /// <summary>Gets the child conditions.</summary>
        public GridEXFilterConditionCollection Conditions
        {
            get { return m_Conditions; }
        }

        GridEXFilterCondition IFilterCondition.FilterCondition
        {
            get { return this; }
        }

        /// <summary>Adds a child condition, keeping its logical operator.</summary>
        public void AddCondition(GridEXFilterCondition condition)
        {
            m_Conditions.Add(condition);
        }

        /// <summary>Adds a child condition joined by an operator.</summary>
        public void AddCondition(LogicalOperator logicalOperator, GridEXFilterCondition condition)
        {
            condition.LogicalOperator = logicalOperator;
            m_Conditions.Add(condition);
        }

        /// <summary>Copies the condition and its children.</summary>
        public GridEXFilterCondition Clone()
        {
            var copy = (GridEXFilterCondition)MemberwiseClone();
            copy.m_Conditions = new GridEXFilterConditionCollection();
            foreach (GridEXFilterCondition child in m_Conditions)
            {
                copy.m_Conditions.Add(child.Clone());
            }
            return copy;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>Tests a row.</summary>
        public bool EvaluateRow(GridEXRow row)
        {
            bool? result = null;
            if (Column != null)
            {
                result = Evaluate(row.Cells[Column].Value);
            }

            foreach (GridEXFilterCondition child in m_Conditions)
            {
                if (!child.Enabled)
                {
                    continue;
                }
                bool childResult = child.EvaluateRow(row);
                if (result == null)
                {
                    result = childResult;
                }
                else if (child.LogicalOperator == LogicalOperator.Or)
                {
                    result = result.Value || childResult;
                }
                else
                {
                    result = result.Value && childResult;
                }
            }

            bool passed = result ?? true;
            return Negation ? !passed : passed;
        }

        /// <summary>Describes the condition, for example <c>NOT ([Caption] Contains 'x' AND [Severity] = 2)</c>.</summary>
        public override string ToString()
        {
            var text = new StringBuilder();
            if (Column != null)
            {
                text.AppendFormat(CultureInfo.InvariantCulture, "[{0}] {1}", Column.Key, ConditionOperator);
                if (Value1 != null)
                {
                    text.AppendFormat(CultureInfo.InvariantCulture, " '{0}'", Value1);
                }
                if (Value2 != null)
                {
                    text.AppendFormat(CultureInfo.InvariantCulture, " '{0}'", Value2);
                }
            }
            foreach (GridEXFilterCondition child in m_Conditions)
            {
                if (text.Length > 0)
                {
                    text.Append(child.LogicalOperator == LogicalOperator.Or ? " OR " : " AND ");
                }
                text.Append("(").Append(child).Append(")");
            }
            return Negation ? "NOT (" + text + ")" : text.ToString();
        }

        private bool Evaluate(object value)
        {
            bool isNull = (value == null) || (value is DBNull);
            string text = isNull ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
            string pattern = Convert.ToString(Value1, CultureInfo.CurrentCulture) ?? string.Empty;

            switch (ConditionOperator)
            {
                case ConditionOperator.IsNull:
                    return isNull;
                case ConditionOperator.NotIsNull:
                    return !isNull;
                case ConditionOperator.IsEmpty:
                    return text.Length == 0;
                case ConditionOperator.NotIsEmpty:
                    return text.Length != 0;
                case ConditionOperator.Contains:
                    return text.IndexOf(pattern, StringComparison.CurrentCultureIgnoreCase) >= 0;
                case ConditionOperator.NotContain:
                    return text.IndexOf(pattern, StringComparison.CurrentCultureIgnoreCase) < 0;
                case ConditionOperator.BeginsWith:
                    return text.StartsWith(pattern, StringComparison.CurrentCultureIgnoreCase);
                case ConditionOperator.EndsWith:
                    return text.EndsWith(pattern, StringComparison.CurrentCultureIgnoreCase);
                case ConditionOperator.In:
                    return InList(value);
                case ConditionOperator.NotIn:
                    return !InList(value);
                case ConditionOperator.Equal:
                    return Compare(value, Value1) == 0;
                case ConditionOperator.NotEqual:
                    return Compare(value, Value1) != 0;
                case ConditionOperator.GreaterThan:
                    return !isNull && (Compare(value, Value1) > 0);
                case ConditionOperator.GreaterThanOrEqualTo:
                    return !isNull && (Compare(value, Value1) >= 0);
                case ConditionOperator.LessThan:
                    return !isNull && (Compare(value, Value1) < 0);
                case ConditionOperator.LessThanOrEqualTo:
                    return !isNull && (Compare(value, Value1) <= 0);
                case ConditionOperator.Between:
                    return !isNull && (Compare(value, Value1) >= 0) && (Compare(value, Value2) <= 0);
                case ConditionOperator.NotBetween:
                    return isNull || (Compare(value, Value1) < 0) || (Compare(value, Value2) > 0);
                default:
                    return false;
            }
        }

        private bool InList(object value)
        {
            var values = Value1 as IEnumerable;
            if ((values == null) || (Value1 is string))
            {
                return Compare(value, Value1) == 0;
            }
            foreach (object candidate in values)
            {
                if (Compare(value, candidate) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Compares a cell value with a condition value, converting the latter to the cell's type.</summary>
        internal static int Compare(object value, object other)
        {
            bool valueNull = (value == null) || (value is DBNull);
            bool otherNull = (other == null) || (other is DBNull);
            if (valueNull || otherNull)
            {
                return valueNull.CompareTo(otherNull) * -1;
            }

            if (value.GetType() != other.GetType())
            {
                try
                {
                    if (value.GetType().IsEnum)
                    {
                        other = (other is string) ? Enum.Parse(value.GetType(), (string)other) : Enum.ToObject(value.GetType(), other);
                    }
                    else if (value is IConvertible)
                    {
                        other = Convert.ChangeType(other, value.GetType(), CultureInfo.CurrentCulture);
                    }
                    else if (value is DateTimeOffset)
                    {
                        // A time is not IConvertible: a date is taken in the cell's offset, a text is parsed as a time.
                        other = (other is DateTime) ? new DateTimeOffset((DateTime)other, ((DateTimeOffset)value).Offset)
                            : DateTimeOffset.Parse(Convert.ToString(other, CultureInfo.CurrentCulture), CultureInfo.CurrentCulture);
                    }
                }
                catch (Exception ex) when ((ex is FormatException) || (ex is InvalidCastException) || (ex is ArgumentException) || (ex is OverflowException))
                {
                    return string.Compare(Convert.ToString(value, CultureInfo.CurrentCulture), Convert.ToString(other, CultureInfo.CurrentCulture), StringComparison.CurrentCultureIgnoreCase);
                }
            }

            var text = value as string;
            if (text != null)
            {
                return string.Compare(text, (string)other, StringComparison.CurrentCultureIgnoreCase);
            }

            var comparable = value as IComparable;
            if (comparable != null)
            {
                return comparable.CompareTo(other);
            }
            return Equals(value, other) ? 0 : 1;
        }
    }
}
