using System.Data.Entity.Core.Objects.DataClasses;
using System.Globalization;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Extension methods for working with numbers
    /// </summary>
    public static class NumberExtensions
    {
        /// <summary>
        /// Convert a nullable byte to its string representation using the database translate function.
        /// </summary>
        [EdmFunction("SqlServer", "STR")]
        public static string ToSqlString(this byte? number)
        {
            // EdmFunction maps every overload to the SqlServer STR function inside LINQ to
            // Entities. The method bodies run only for in-memory calls, so results can differ
            // between the two.
            if(number.HasValue)
                return number.Value.ToSqlString();
            // In memory, a null becomes an empty string, but inside a query STR(NULL) yields NULL.
            return string.Empty;
        }

        /// <summary>
        /// Convert a byte to its string representation using the database translate function.
        /// </summary>
        [EdmFunction("SqlServer", "STR")]
        public static string ToSqlString(this byte number)
        {
            // In memory this gives "5", while STR inside a query right-aligns to a default width
            // of 10, giving nine spaces then "5".
            return number.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Convert a nullable short to its string representation using the database translate function.
        /// </summary>
        [EdmFunction("SqlServer", "STR")]
        public static string ToSqlString(this short? number)
        {
            if (number.HasValue)
                return number.Value.ToSqlString();
            return string.Empty;
        }

        /// <summary>
        /// Convert a short to its string representation using the database translate function.
        /// </summary>
        [EdmFunction("SqlServer", "STR")]
        public static string ToSqlString(this short number)
        {
            return number.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Convert a nullable int to its string representation using the database translate function.
        /// </summary>
        [EdmFunction("SqlServer", "STR")]
        public static string ToSqlString(this int? number)
        {
            if (number.HasValue)
                return number.Value.ToSqlString();
            return string.Empty;
        }

        /// <summary>
        /// Convert an int to its string representation using the database translate function.
        /// </summary>
        [EdmFunction("SqlServer", "STR")]
        public static string ToSqlString(this int number)
        {
            return number.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Convert a nullable long to its string representation using the database translate function.
        /// </summary>
        [EdmFunction("SqlServer", "STR")]
        public static string ToSqlString(this long? number)
        {
            if (number.HasValue)
                return number.Value.ToSqlString();
            return string.Empty;
        }

        /// <summary>
        /// Convert a long to its string representation using the database translate function.
        /// </summary>
        [EdmFunction("SqlServer", "STR")]
        public static string ToSqlString(this long number)
        {
            return number.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Convert a nullable float to its string representation using the database translate function.
        /// </summary>
        [EdmFunction("SqlServer", "STR")]
        public static string ToSqlString(this float? number)
        {
            if (number.HasValue)
                return number.Value.ToSqlString();
            return string.Empty;
        }

        /// <summary>
        /// Convert a float to its string representation using the database translate function.
        /// </summary>
        [EdmFunction("SqlServer", "STR")]
        public static string ToSqlString(this float number)
        {
            // STR rounds to no decimals by default, so 2.5 becomes "3" padded to 10 characters in
            // a query. In memory it becomes "2.5", or "2,5" under a culture with a comma
            // separator.
            return number.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Convert a nullable double to its string representation using the database translate function.
        /// </summary>
        [EdmFunction("SqlServer", "STR")]
        public static string ToSqlString(this double? number)
        {
            if (number.HasValue)
                return number.Value.ToSqlString();
            return string.Empty;
        }

        /// <summary>
        /// Convert a double to its string representation using the database translate function.
        /// </summary>
        [EdmFunction("SqlServer", "STR")]
        public static string ToSqlString(this double number)
        {
            // Current-culture formatting also affects the decimal separator and any exponent
            // notation for large values.
            return number.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Convert a nullable decimal to its string representation using the database translate function.
        /// </summary>
        [EdmFunction("SqlServer", "STR")]
        public static string ToSqlString(this decimal? number)
        {
            if (number.HasValue)
                return number.Value.ToSqlString();
            return string.Empty;
        }

        /// <summary>
        /// Convert a decimal to its string representation using the database translate function.
        /// </summary>
        [EdmFunction("SqlServer", "STR")]
        public static string ToSqlString(this decimal number)
        {
            // Decimal keeps all its scale digits in memory, so 1.50m becomes "1.50", whereas STR
            // in a query rounds to an integer.
            return number.ToString(CultureInfo.CurrentCulture);
        }
    }
}
