using System;
using System.Collections.Generic;

namespace Garvatec.Data
{
    /// <summary>
    /// A list of disposable items that disposes every item when it is disposed.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    public sealed class DisposableList<T> : IDisposable where T : IDisposable
    {
        private readonly List<T> m_List = new List<T>();

        /// <summary>
        /// The items.
        /// </summary>
        public List<T> List
        {
            get { return m_List; }
        }

        /// <summary>
        /// Disposes every item and empties the list.
        /// </summary>
        public void Dispose()
        {
            foreach (T item in m_List)
            {
                if (item != null)
                {
                    item.Dispose();
                }
            }

            m_List.Clear();
        }
    }
}
