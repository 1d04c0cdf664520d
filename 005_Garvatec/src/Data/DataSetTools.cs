using System;
using System.Collections.Generic;
using System.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// Helpers for values read from data sets and command parameters.
    /// </summary>
    public static class DataSetTools
    {
        /// <summary>
        /// Reads a value that may be null or DBNull.
        /// </summary>
        public static T? ReadNullableValue<T>(object value) where T : struct
        {
            if ((value == null) || (value == DBNull.Value))
            {
                return null;
            }

            if (value is T)
            {
                return (T)value;
            }

            // Providers hand back integers in widths other than the declared one.
            return (T)Convert.ChangeType(value, typeof(T));
        }

        /// <summary>
        /// Reads a reference that may be DBNull.
        /// </summary>
        public static T ReadNullableObject<T>(object value) where T : class
        {
            if (value == DBNull.Value)
            {
                return null;
            }

            return (T)value;
        }

        /// <summary>
        /// Builds a table of the distinct values of a column, with columns Value and Caption, for filter lists.
        /// </summary>
        /// <param name="tableName">The name of the new table.</param>
        /// <param name="source">The table to read.</param>
        /// <param name="valueColumn">The column holding the values.</param>
        /// <param name="captionColumn">The column holding the text to show for each value.</param>
        /// <param name="includeAll">True to start the table with an "(All)" row whose value is DBNull.</param>
        /// <param name="sort">True to sort the rows by caption.</param>
        public static DataTable SelectDistinctValues(string tableName, DataTable source, string valueColumn, string captionColumn, bool includeAll, bool sort)
        {
            DataTable result = new DataTable(tableName);
            result.Columns.Add("Value", source.Columns[valueColumn].DataType);
            result.Columns.Add("Caption", typeof(string));

            List<KeyValuePair<object, string>> values = new List<KeyValuePair<object, string>>();
            HashSet<object> seen = new HashSet<object>();
            foreach (DataRow row in source.Rows)
            {
                object value = row[valueColumn];
                if ((value == DBNull.Value) || (seen.Add(value) == false))
                {
                    continue;
                }

                object caption = row[captionColumn];
                values.Add(new KeyValuePair<object, string>(value, (caption == DBNull.Value) ? value.ToString() : caption.ToString()));
            }

            if (sort)
            {
                values.Sort((left, right) => string.Compare(left.Value, right.Value, StringComparison.CurrentCultureIgnoreCase));
            }

            if (includeAll)
            {
                result.Rows.Add(DBNull.Value, "(All)");
            }

            foreach (KeyValuePair<object, string> value in values)
            {
                result.Rows.Add(value.Key, value.Value);
            }

            return result;
        }
    }
}
