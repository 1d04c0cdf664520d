// Stand-in for the VistaDB provider: the parameters of a command, found by name in any case and
// with or without a leading @.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace VistaDB.Provider
{
    /// <summary>
    /// The parameters of a <see cref="VistaDBCommand"/>.
    /// </summary>
    public class VistaDBParameterCollection : DbParameterCollection
    {
        private readonly List<VistaDBParameter> m_Parameters = new List<VistaDBParameter>();

        /// <inheritdoc />
        public override int Count
        {
            get { return m_Parameters.Count; }
        }

        /// <inheritdoc />
        public override object SyncRoot
        {
            get { return ((ICollection)m_Parameters).SyncRoot; }
        }

        /// <inheritdoc />
        public override int Add(object value)
        {
            m_Parameters.Add((VistaDBParameter)value);
            return m_Parameters.Count - 1;
        }

        /// <inheritdoc />
        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        /// <inheritdoc />
        public override void Clear()
        {
            m_Parameters.Clear();
        }

        /// <inheritdoc />
        public override bool Contains(object value)
        {
            return m_Parameters.Contains(value as VistaDBParameter);
        }

        /// <inheritdoc />
        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        /// <inheritdoc />
        public override void CopyTo(Array array, int index)
        {
            ((ICollection)m_Parameters).CopyTo(array, index);
        }

        /// <inheritdoc />
        public override IEnumerator GetEnumerator()
        {
            return m_Parameters.GetEnumerator();
        }

        /// <inheritdoc />
        public override int IndexOf(object value)
        {
            return m_Parameters.IndexOf(value as VistaDBParameter);
        }

        /// <inheritdoc />
        public override int IndexOf(string parameterName)
        {
            string bareName = (parameterName ?? string.Empty).TrimStart('@');
            for (int i = 0; i < m_Parameters.Count; i++)
            {
                if (string.Equals(m_Parameters[i].BareName, bareName, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <inheritdoc />
        public override void Insert(int index, object value)
        {
            m_Parameters.Insert(index, (VistaDBParameter)value);
        }

        /// <inheritdoc />
        public override void Remove(object value)
        {
            m_Parameters.Remove((VistaDBParameter)value);
        }

        /// <inheritdoc />
        public override void RemoveAt(int index)
        {
            m_Parameters.RemoveAt(index);
        }

        /// <inheritdoc />
        public override void RemoveAt(string parameterName)
        {
            m_Parameters.RemoveAt(CheckedIndexOf(parameterName));
        }

        /// <inheritdoc />
        protected override DbParameter GetParameter(int index)
        {
            return m_Parameters[index];
        }

        /// <inheritdoc />
        protected override DbParameter GetParameter(string parameterName)
        {
            return m_Parameters[CheckedIndexOf(parameterName)];
        }

        /// <inheritdoc />
        protected override void SetParameter(int index, DbParameter value)
        {
            m_Parameters[index] = (VistaDBParameter)value;
        }

        /// <inheritdoc />
        protected override void SetParameter(string parameterName, DbParameter value)
        {
            m_Parameters[CheckedIndexOf(parameterName)] = (VistaDBParameter)value;
        }

        /// <summary>The parameter with the given name, or null.</summary>
        internal VistaDBParameter Find(string parameterName)
        {
            int index = IndexOf(parameterName);
            return (index < 0) ? null : m_Parameters[index];
        }

        private int CheckedIndexOf(string parameterName)
        {
            int index = IndexOf(parameterName);
            if (index < 0)
            {
                throw new IndexOutOfRangeException("The command has no parameter named '" + parameterName + "'.");
            }

            return index;
        }
    }
}
