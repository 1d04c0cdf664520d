// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;

namespace DevExpress.XtraNavBar
{
    /// <summary>A group of a navigation bar, showing a container of controls when active.</summary>
    public class NavBarGroup : Component
    {
        private string m_Caption;

        /// <summary>The bar the group is on.</summary>
        internal NavBarControl NavBar { get; set; }

        /// <summary>The caption.</summary>
        public string Caption
        {
            get { return m_Caption; }
            set
            {
                m_Caption = value;
                NavBar?.ShowGroups();
            }
        }

        /// <summary>The container of the group's controls.</summary>
        public NavBarGroupControlContainer ControlContainer { get; set; }

        /// <summary>Whether the group is expanded.</summary>
        public bool Expanded { get; set; }

        /// <summary>The height of the group's area.</summary>
        public int GroupClientHeight { get; set; }

        /// <summary>What the group shows.</summary>
        public NavBarGroupStyle GroupStyle { get; set; }

        /// <summary>The programmatic name.</summary>
        public string Name { get; set; }
    }
}
