// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Janus.Windows.GridEX
{
    /// <summary>The format conditions of a table.</summary>
    public class GridEXFormatConditionCollection : IEnumerable
    {
        private readonly List<GridEXFormatCondition> m_Conditions = new List<GridEXFormatCondition>();

        /// <summary>Gets the number of conditions.</summary>
        public int Count
        {
            get { return m_Conditions.Count; }
        }

        /// <summary>Gets a condition by position.</summary>
        public GridEXFormatCondition this[int index]
        {
            get { return m_Conditions[index]; }
        }

        /// <summary>Gets a condition by key, or null.</summary>
        public GridEXFormatCondition this[string key]
        {
            get { return m_Conditions.Find(condition => condition.Key == key); }
        }

        /// <summary>Adds a condition.</summary>
        public void Add(GridEXFormatCondition condition)
        {
            m_Conditions.Add(condition);
        }

        /// <summary>Removes a condition.</summary>
        public void Remove(GridEXFormatCondition condition)
        {
            m_Conditions.Remove(condition);
        }

        /// <summary>Gets or sets whether format conditions apply.</summary>
        public bool Enabled { get; set; }

        /// <inheritdoc />
        public IEnumerator GetEnumerator()
        {
            return m_Conditions.GetEnumerator();
        }
    }
}
