// Stand-in for the VistaDB provider: turns parameter values into the values SQLite stores and
// back. Dates are stored as text in one sortable form (no time zone mark), Guids as 16-byte
// blobs and flags as 0 or 1.

using System;
using System.Data;
using System.Globalization;

namespace VistaDB.Engine
{
    /// <summary>
    /// Converts values between the provider's parameters and SQLite.
    /// </summary>
    internal static class ValueConverter
    {
        /// <summary>The form every date is stored in, so that text order is time order.</summary>
        public const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss.fffffff";

        private static readonly string[] s_DateTimeFormats =
        {
            DateTimeFormat, "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd",
            "yyyy-MM-ddTHH:mm:ss.FFFFFFF"
        };

        /// <summary>
        /// The value to hand to SQLite for a parameter of the given type.
        /// </summary>
        public static object ToEngine(object value, DbType dbType)
        {
            if (value == null || value == DBNull.Value)
            {
                return DBNull.Value;
            }

            if (value is DateTime)
            {
                return ((DateTime)value).ToString(DateTimeFormat, CultureInfo.InvariantCulture);
            }

            if (value is DateTimeOffset)
            {
                return ((DateTimeOffset)value).UtcDateTime.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
            }

            switch (dbType)
            {
                case DbType.Boolean:
                    return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                case DbType.Int16:
                case DbType.Int32:
                    return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case DbType.Int64:
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case DbType.Double:
                case DbType.Single:
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case DbType.Guid:
                    return (value is string) ? new Guid((string)value) : value;
                case DbType.DateTime:
                case DbType.DateTime2:
                case DbType.Date:
                    return ToDateTime(value).ToString(DateTimeFormat, CultureInfo.InvariantCulture);
                default:
                    return value;
            }
        }

        /// <summary>
        /// The value SQLite gave back, as the type the parameter declares.
        /// </summary>
        public static object FromEngine(object value, DbType dbType)
        {
            if (value == null || value == DBNull.Value)
            {
                return DBNull.Value;
            }

            switch (dbType)
            {
                case DbType.Boolean:
                    return (value is string) ? (((string)value) == "1" || bool.Parse((string)value)) : Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                case DbType.Int16:
                    return Convert.ToInt16(value, CultureInfo.InvariantCulture);
                case DbType.Int32:
                    return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case DbType.Int64:
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case DbType.Double:
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case DbType.Single:
                    return Convert.ToSingle(value, CultureInfo.InvariantCulture);
                case DbType.Decimal:
                    return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                case DbType.Guid:
                    return ToGuid(value);
                case DbType.DateTime:
                case DbType.DateTime2:
                case DbType.Date:
                    return ToDateTime(value);
                case DbType.String:
                case DbType.StringFixedLength:
                case DbType.AnsiString:
                case DbType.AnsiStringFixedLength:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
                default:
                    return value;
            }
        }

        /// <summary>
        /// A value read from a result column without a declared type: blobs are Guids here.
        /// </summary>
        public static object FromUntypedColumn(object value)
        {
            byte[] bytes = value as byte[];
            if (bytes != null && bytes.Length == 16)
            {
                return new Guid(bytes);
            }

            return value;
        }

        private static Guid ToGuid(object value)
        {
            if (value is Guid)
            {
                return (Guid)value;
            }

            byte[] bytes = value as byte[];
            if (bytes != null)
            {
                return new Guid(bytes);
            }

            return new Guid(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        private static DateTime ToDateTime(object value)
        {
            if (value is DateTime)
            {
                return (DateTime)value;
            }

            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            return DateTime.ParseExact(text, s_DateTimeFormats, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }
    }
}
