// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Dock); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    /// <summary>The panels of a group or manager.</summary>
    public class UIPanelCollection : IEnumerable
    {
        private readonly List<UIPanelBase> m_Panels = new List<UIPanelBase>();
        private readonly Action<UIPanelBase> m_Added;
        private readonly Action<UIPanelBase> m_Removed;

        internal UIPanelCollection(Action<UIPanelBase> added, Action<UIPanelBase> removed)
        {
            m_Added = added;
            m_Removed = removed;
        }

        /// <summary>Gets the number of panels.</summary>
        public int Count
        {
            get { return m_Panels.Count; }
        }

        /// <summary>Gets a panel by position.</summary>
        public UIPanelBase this[int index]
        {
            get { return m_Panels[index]; }
        }

        /// <summary>Adds a panel.</summary>
        public void Add(UIPanelBase panel)
        {
            m_Panels.Add(panel);
            m_Added(panel);
        }

        /// <summary>Removes a panel.</summary>
        public void Remove(UIPanelBase panel)
        {
            if (m_Panels.Remove(panel))
            {
                m_Removed(panel);
            }
        }

        /// <summary>Gets whether the panel belongs to the collection.</summary>
        public bool Contains(UIPanelBase panel)
        {
            return m_Panels.Contains(panel);
        }

        /// <summary>Moves a panel to a position.</summary>
        public void SetPanelIndex(UIPanelBase panel, int index)
        {
            if (!m_Panels.Remove(panel))
            {
                return;
            }
            m_Panels.Insert(Math.Max(0, Math.Min(index, m_Panels.Count)), panel);
        }

        /// <inheritdoc />
        public IEnumerator GetEnumerator()
        {
            return m_Panels.GetEnumerator();
        }
    }
}
