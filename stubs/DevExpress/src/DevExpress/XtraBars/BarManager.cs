// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.ComponentModel;

namespace DevExpress.XtraBars
{
    /// <summary>Owns the bar items of a form or control and reports their clicks.</summary>
    public class BarManager : Component
    {
        private readonly BarItems m_Items;
        private int m_UpdateCount;

        /// <summary>Creates a manager.</summary>
        public BarManager()
        {
            m_Items = new BarItems(this);
        }

        /// <summary>Creates a manager that the container disposes.</summary>
        public BarManager(IContainer container)
            : this()
        {
            container?.Add(this);
        }

        /// <summary>Raised when any item of the manager is clicked.</summary>
        internal event ItemClickEventHandler ItemClick;

        /// <summary>The items of the manager.</summary>
        public BarItems Items { get { return m_Items; } }

        /// <summary>Starts a batch of changes.</summary>
        public void BeginUpdate()
        {
            m_UpdateCount++;
        }

        /// <summary>Ends a batch of changes.</summary>
        public void EndUpdate()
        {
            if (m_UpdateCount > 0)
            {
                m_UpdateCount--;
            }
        }

        /// <summary>Reports a click of one of the items.</summary>
        internal void RaiseItemClick(ItemClickEventArgs args)
        {
            ItemClick?.Invoke(this, args);
        }
    }
}
