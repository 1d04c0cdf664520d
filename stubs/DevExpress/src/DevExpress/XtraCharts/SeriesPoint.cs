// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Linq;
using DevExpress.Charts.Native;

namespace DevExpress.XtraCharts
{
    /// <summary>A point of a series: an argument and one or more values.</summary>
    public class SeriesPoint : ISeriesPoint
    {
        private readonly object m_Argument;
        private readonly double[] m_Values;

        /// <summary>Creates a point.</summary>
        public SeriesPoint(object argument, params double[] values)
        {
            m_Argument = argument;
            m_Values = values ?? new double[0];
        }

        /// <summary>Creates a point with date-time values, kept as OLE automation dates.</summary>
        public SeriesPoint(object argument, params DateTime[] values)
            : this(argument, values.Select(value => value.ToOADate()).ToArray())
        {
        }

        /// <summary>Creates a point with values of any kind: dates, time spans and numbers.</summary>
        public SeriesPoint(object argument, params object[] values)
            : this(argument, (values ?? new object[0]).Select(ToDouble).ToArray())
        {
        }

        /// <summary>The argument as text.</summary>
        public string Argument { get { return Convert.ToString(m_Argument); } }

        /// <summary>The argument as given.</summary>
        internal object ArgumentObject { get { return m_Argument; } }

        /// <summary>The values.</summary>
        public double[] Values { get { return m_Values; } }

        /// <summary>A value by index.</summary>
        public double this[int index] { get { return m_Values[index]; } }

        /// <summary>Any object attached; for a bound series, the data row of the point.</summary>
        public object Tag { get; set; }

        /// <summary>The series the point belongs to.</summary>
        internal Series Series { get; set; }

        /// <summary>A value as a number: dates as OLE automation dates, time spans in seconds.</summary>
        internal static double ToDouble(object value)
        {
            if (value is DateTime)
            {
                return ((DateTime)value).ToOADate();
            }

            if (value is TimeSpan)
            {
                return ((TimeSpan)value).TotalSeconds;
            }

            return ((value == null) || (value == DBNull.Value)) ? 0 : Convert.ToDouble(value);
        }
    }
}
