// Stand-in for the Janus WinForms suite (Janus.Windows.UI.CommandBars); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.EditControls;

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>A list of components that also takes arrays.</summary>
    public class UIComponentCollection<T> : List<T>
    {
        private readonly Action<T> m_Added;

        internal UIComponentCollection(Action<T> added)
        {
            m_Added = added;
        }

        /// <summary>Adds an item.</summary>
        public new void Add(T item)
        {
            base.Add(item);
            if (m_Added != null)
            {
                m_Added(item);
            }
        }

        /// <summary>Adds every item of an array.</summary>
        public void AddRange(T[] items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }
    }
}
