// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Janus.Windows.GridEX
{
    /// <summary>A list of layouts.</summary>
    public class GridEXLayoutCollection : IEnumerable
    {
        private readonly List<GridEXLayout> m_Layouts = new List<GridEXLayout>();

        /// <summary>Gets the number of layouts.</summary>
        public int Count
        {
            get { return m_Layouts.Count; }
        }

        /// <summary>Gets a layout by position.</summary>
        public GridEXLayout this[int index]
        {
            get { return m_Layouts[index]; }
        }

        /// <summary>Gets a layout by key, or null.</summary>
        public GridEXLayout this[string key]
        {
            get { return m_Layouts.Find(layout => layout.Key == key); }
        }

        /// <summary>Adds a layout.</summary>
        public void Add(GridEXLayout layout)
        {
            m_Layouts.Add(layout);
            Action<GridEXLayout> added = Added;
            if (added != null)
            {
                added(layout);
            }
        }

        /// <summary>Adds every layout of an array.</summary>
        public void AddRange(GridEXLayout[] layouts)
        {
            foreach (GridEXLayout layout in layouts)
            {
                Add(layout);
            }
        }

        /// <summary>Raised for each layout added, so the grid can load the one marked current.</summary>
        internal event Action<GridEXLayout> Added;

        /// <inheritdoc />
        public IEnumerator GetEnumerator()
        {
            return m_Layouts.GetEnumerator();
        }
    }
}
