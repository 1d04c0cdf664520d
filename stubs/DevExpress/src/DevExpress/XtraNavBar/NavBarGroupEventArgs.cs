// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.XtraNavBar
{
    /// <summary>Data of an event about a navigation bar group.</summary>
    public class NavBarGroupEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public NavBarGroupEventArgs(NavBarGroup group)
        {
            Group = group;
        }

        /// <summary>The group.</summary>
        public NavBarGroup Group { get; private set; }
    }
}
