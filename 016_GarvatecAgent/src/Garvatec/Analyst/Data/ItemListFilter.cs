using System;
using System.Collections.Generic;
using System.Reflection;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// A filter that lets through the items found in a list of chosen items (such as the sessions an add-in has
    /// selected). When it was made for a list with a settable <c>Filter</c>, choosing new items narrows that list
    /// again.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    public class ItemListFilter<T>
    {
        private readonly IList<T> m_Target;
        private readonly Func<IList<T>, T, bool> m_Contains;
        private readonly PropertyInfo m_TargetFilter;
        private IList<T> m_Items;

        /// <summary>
        /// Creates the filter.
        /// </summary>
        /// <param name="target">The list the filter narrows (may be null when the filter is only read through
        /// <see cref="Predicate"/>).</param>
        /// <param name="contains">Tells whether a list of chosen items holds an item.</param>
        public ItemListFilter(IList<T> target, Func<IList<T>, T, bool> contains)
        {
            if (contains == null)
            {
                throw new ArgumentNullException("contains");
            }

            m_Target = target;
            m_Contains = contains;
            if (target != null)
            {
                PropertyInfo filter = target.GetType().GetProperty("Filter", typeof(Predicate<T>));
                m_TargetFilter = ((filter != null) && filter.CanWrite) ? filter : null;
            }
        }

        /// <summary>
        /// The chosen items; null lets no item through.
        /// </summary>
        public IList<T> Items
        {
            get { return m_Items; }
            set
            {
                m_Items = value;
                if (m_TargetFilter != null)
                {
                    m_TargetFilter.SetValue(m_Target, Predicate, null);
                }
            }
        }

        /// <summary>
        /// The test an item passes when it is among the chosen items.
        /// </summary>
        public Predicate<T> Predicate
        {
            get { return Passes; }
        }

        private bool Passes(T item)
        {
            IList<T> items = m_Items;
            return (items != null) && m_Contains(items, item);
        }
    }
}
