using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// The distinct values a property takes over the items of a list (such as the applications of a set of
    /// sessions), each as a <see cref="NameValuePair{T}"/> named by its text. It follows its list as an
    /// <see cref="IBindingListListener{T}"/>: a value appears with its first item and goes with its last.
    /// The list starts with an "(All)" entry without a value, for choosing no value; items without a value
    /// are listed as "(None)".
    /// </summary>
    /// <typeparam name="TItem">The type of the items of the list.</typeparam>
    /// <typeparam name="TValue">The type of the values.</typeparam>
    public class DistinctValueList<TItem, TValue> : BindingList<NameValuePair<TValue>>, IBindingListListener<TItem>
    {
        private readonly Func<TItem, TValue> m_ValueOf;
        private readonly Dictionary<TValue, Counted> m_Values;
        private Counted m_Null;
        private readonly NameValuePair<TValue> m_All = new NameValuePair<TValue>("(All)", default(TValue));
        private int m_UpdateDepth;

        /// <summary>
        /// Creates an empty list of the values a function reads from items.
        /// </summary>
        public DistinctValueList(Func<TItem, TValue> valueOf)
            : this(valueOf, null, null)
        {
        }

        /// <summary>
        /// Creates the list of the values a function reads from items, starting with some items.
        /// </summary>
        /// <param name="valueOf">Reads the value of an item.</param>
        /// <param name="items">The items already in the list followed (may be null).</param>
        /// <param name="comparer">How values are told apart (null for the default).</param>
        public DistinctValueList(Func<TItem, TValue> valueOf, IEnumerable<TItem> items, IEqualityComparer<TValue> comparer)
        {
            if (valueOf == null)
            {
                throw new ArgumentNullException("valueOf");
            }
            m_ValueOf = valueOf;
            m_Values = new Dictionary<TValue, Counted>(comparer ?? EqualityComparer<TValue>.Default);
            Add(m_All);
            if (items != null)
            {
                foreach (TItem item in items)
                {
                    Count(item, 1);
                }
            }
        }

        /// <summary>
        /// Gets the number of items having a value (0 when none has it).
        /// </summary>
        public int ItemCount(TValue value)
        {
            Counted counted = Find(value);
            return (counted == null) ? 0 : counted.Count;
        }

        void IBindingListListener<TItem>.BeginUpdate()
        {
            if (m_UpdateDepth++ == 0)
            {
                RaiseListChangedEvents = false;
            }
        }

        void IBindingListListener<TItem>.EndUpdate()
        {
            if ((m_UpdateDepth > 0) && (--m_UpdateDepth == 0))
            {
                RaiseListChangedEvents = true;
                ResetBindings();
            }
        }

        void IBindingListListener<TItem>.Reset()
        {
            m_Values.Clear();
            m_Null = null;
            Clear();
            Add(m_All);
        }

        void IBindingListListener<TItem>.Add(TItem item)
        {
            Count(item, 1);
        }

        void IBindingListListener<TItem>.Remove(TItem item)
        {
            Count(item, -1);
        }

        private Counted Find(TValue value)
        {
            if (value == null)
            {
                return m_Null;
            }
            Counted counted;
            return m_Values.TryGetValue(value, out counted) ? counted : null;
        }

        private void Count(TItem item, int change)
        {
            TValue value = m_ValueOf(item);
            Counted counted = Find(value);
            if (counted == null)
            {
                if (change < 0)
                {
                    return;
                }
                counted = new Counted(new NameValuePair<TValue>((value == null) ? "(None)" : value.ToString(), value));
                if (value == null)
                {
                    m_Null = counted;
                }
                else
                {
                    m_Values.Add(value, counted);
                }
                Add(counted.Pair);
            }

            counted.Count += change;
            if (counted.Count <= 0)
            {
                Remove(counted.Pair);
                if (value == null)
                {
                    m_Null = null;
                }
                else
                {
                    m_Values.Remove(value);
                }
            }
        }

        /// <summary>
        /// A listed value and the number of items having it.
        /// </summary>
        private sealed class Counted
        {
            public Counted(NameValuePair<TValue> pair)
            {
                Pair = pair;
            }

            public NameValuePair<TValue> Pair { get; private set; }

            public int Count { get; set; }
        }
    }
}
