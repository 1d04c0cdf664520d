// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.Data.Filtering
{
    /// <summary>A condition that a field equals a value.</summary>
    public class BinaryOperator : CriteriaOperator
    {
        private readonly string m_PropertyName;
        private readonly object m_Value;

        /// <summary>Creates the condition "property equals value".</summary>
        public BinaryOperator(string propertyName, object value)
        {
            m_PropertyName = propertyName;
            m_Value = value;
        }

        /// <summary>Whether the field equals the value, converting the value to the field's type first.</summary>
        internal override bool Fit(Func<string, object> getValue)
        {
            var actual = getValue(m_PropertyName);
            if ((actual == null) || (m_Value == null))
            {
                return (actual == null) && (m_Value == null);
            }

            if (actual.GetType() != m_Value.GetType())
            {
                try
                {
                    return Equals(actual, Convert.ChangeType(m_Value, actual.GetType()));
                }
                catch (InvalidCastException)
                {
                    return false;
                }
                catch (FormatException)
                {
                    return false;
                }
            }

            return Equals(actual, m_Value);
        }

        /// <summary>The condition as text.</summary>
        public override string ToString()
        {
            return string.Format("[{0}] = {1}", m_PropertyName, m_Value);
        }
    }
}
