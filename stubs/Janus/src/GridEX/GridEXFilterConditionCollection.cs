// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Janus.Data;

namespace Janus.Windows.GridEX
{
    /// <summary>The child conditions of a condition.</summary>
    public class GridEXFilterConditionCollection : IEnumerable
    {
        private readonly List<GridEXFilterCondition> m_Conditions = new List<GridEXFilterCondition>();

        /// <summary>Gets the number of conditions.</summary>
        public int Count
        {
            get { return m_Conditions.Count; }
        }

        /// <summary>Gets a condition by position.</summary>
        public GridEXFilterCondition this[int index]
        {
            get { return m_Conditions[index]; }
        }

        /// <summary>Adds a condition.</summary>
        public void Add(GridEXFilterCondition condition)
        {
            m_Conditions.Add(condition);
        }

        /// <inheritdoc />
        public IEnumerator GetEnumerator()
        {
            return m_Conditions.GetEnumerator();
        }
    }
}
