using System;
using System.Collections.Generic;

namespace Garvatec.Reporting.Data
{
    /// <summary>
    /// The details of a requested report: the values chosen for its parameters.
    /// </summary>
    public class ReportRequest
    {
        // Parameter names are matched without regard to case, as the report definitions and the
        // data providers do not always spell them alike.
        private readonly Dictionary<string, object> m_ParameterValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Sets the value of a parameter of the report, replacing any value it had.
        /// </summary>
        /// <param name="name">The name of the parameter</param>
        /// <param name="value">The value chosen for it; null leaves it unset</param>
        public void SetParameterValue(string name, object value)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            if (value == null)
            {
                m_ParameterValues.Remove(name);
            }
            else
            {
                m_ParameterValues[name] = value;
            }
        }

        /// <summary>
        /// Gets the value of a parameter of the report.
        /// </summary>
        /// <param name="name">The name of the parameter</param>
        /// <returns>The value chosen for the parameter, or null if none was chosen</returns>
        public object GetParameterValue(string name)
        {
            object value;
            return m_ParameterValues.TryGetValue(name, out value) ? value : null;
        }
    }
}
