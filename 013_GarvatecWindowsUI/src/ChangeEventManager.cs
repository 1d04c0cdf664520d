using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Allows managing refresh of a bound list around a change event to prevent
    /// grids from refreshing until all data has been updated.
    /// </summary>
    /// <remarks>
    /// Currently untested with lists that do not support list change events.
    /// </remarks>
    public class ChangeEventManager<T> : IDisposable
    {
        /// <summary>
        /// The list is owned by the caller; this manager only switches its change events off and
        /// back on.
        /// </summary>
        private readonly BindingList<T> m_BindingList;
        private readonly bool m_OriginalRaiseListChangedEvents;

        /// <summary>
        /// Create a new change manager.
        /// </summary>
        /// <param name="list">Binding list to manage</param>
        public ChangeEventManager(BindingList<T> list)
            : this(list, false)
        {   
        }

        /// <summary>
        /// Create a new change manager.
        /// </summary>
        /// <param name="list">List to manage</param>
        /// <param name="refresh">Whether the list should be refreshed when the change disposes</param>
        public ChangeEventManager(BindingList<T> list, bool refresh)
        {
            Refresh = refresh;

            m_BindingList = list;
            // The caller's setting is kept so Dispose restores it exactly. A list that was already
            // silent stays silent, so managers can nest without the inner one turning events back
            // on early.
            m_OriginalRaiseListChangedEvents = m_BindingList.RaiseListChangedEvents;
            if (m_OriginalRaiseListChangedEvents)
            {
                m_BindingList.RaiseListChangedEvents = false;
            }
        }

        /// <summary>
        /// Whether or not the source should be refreshed when the change disposes
        /// </summary>
        public bool Refresh { get; set; }

        /// <summary>
        /// Returns events to previous condition and - if set to refresh - refreshes the source
        /// </summary>
        public void Dispose()
        {
            m_BindingList.RaiseListChangedEvents = m_OriginalRaiseListChangedEvents;

            // If events were already off before this manager took over, no reset is raised here;
            // whoever turned them off decides when to refresh.
            if (m_BindingList.RaiseListChangedEvents == false)
            {
                return;
            }

            if (Refresh)
            {
                // ResetBindings raises a single Reset notification, so bound grids rebuild once
                // rather than once per changed item.
                m_BindingList.ResetBindings();
            }
        }
    }
}
