using System;

namespace Garvatec.Reporting.Data
{
    /// <summary>
    /// A parameter of a report whose valid values come from a list the data provider computes.
    /// </summary>
    public class ReportParameter
    {
        private readonly string m_Name;
        private readonly string m_ValueMember;

        /// <summary>
        /// Creates a bound parameter.
        /// </summary>
        /// <param name="name">The name the report request holds the parameter's value under</param>
        /// <param name="valueMember">The column of the list of valid values that holds the values</param>
        public ReportParameter(string name, string valueMember)
        {
            if (String.IsNullOrEmpty(valueMember))
                throw new ArgumentNullException("valueMember");

            m_Name = name;
            m_ValueMember = valueMember;
        }

        /// <summary>
        /// The name the report request holds the parameter's value under.
        /// </summary>
        public string Name { get { return m_Name; } }

        /// <summary>
        /// The column of the list of valid values that holds the values.
        /// </summary>
        public string ValueMember { get { return m_ValueMember; } }
    }
}
