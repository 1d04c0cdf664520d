// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraNavBar
{
    /// <summary>The groups of a navigation bar.</summary>
    public class NavBarGroupCollection : Collection<NavBarGroup>
    {
        private readonly NavBarControl m_Owner;

        /// <summary>Creates the group list of a bar.</summary>
        internal NavBarGroupCollection(NavBarControl owner)
        {
            m_Owner = owner;
        }

        /// <summary>Adds several groups.</summary>
        public void AddRange(NavBarGroup[] groups)
        {
            foreach (var group in groups)
            {
                Add(group);
            }
        }

        /// <summary>Ties the added group to the bar.</summary>
        protected override void InsertItem(int index, NavBarGroup item)
        {
            item.NavBar = m_Owner;
            base.InsertItem(index, item);
            m_Owner.ShowGroups();
        }
    }
}
