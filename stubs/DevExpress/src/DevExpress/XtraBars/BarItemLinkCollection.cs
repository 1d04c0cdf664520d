// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars
{
    /// <summary>The links of a menu, sub-menu, ribbon group or status bar.</summary>
    public class BarItemLinkCollection : Collection<BarItemLink>
    {
        /// <summary>Raised when links are added or removed.</summary>
        internal event EventHandler Changed;

        /// <summary>Adds a link to an item.</summary>
        public BarItemLink Add(BarItem item)
        {
            return Add(item, false);
        }

        /// <summary>Adds a link to an item, starting a group when asked.</summary>
        public BarItemLink Add(BarItem item, bool beginGroup)
        {
            var link = new BarItemLink(item) { BeginGroup = beginGroup };
            Add(link);
            return link;
        }

        /// <summary>Tells the owner of a change.</summary>
        protected override void InsertItem(int index, BarItemLink item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Tells the owner of a change.</summary>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Tells the owner of a change.</summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Tells the owner of a change.</summary>
        protected override void SetItem(int index, BarItemLink item)
        {
            base.SetItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
