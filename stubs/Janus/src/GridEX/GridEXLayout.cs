// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Janus.Windows.GridEX
{
    /// <summary>A saved arrangement of the grid.</summary>
    public class GridEXLayout
    {
        private readonly GridEXLayoutCollection m_ChildLayouts = new GridEXLayoutCollection();

        /// <summary>Gets or sets the key.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets the description.</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets whether this is the layout in use.</summary>
        public bool IsCurrentLayout { get; set; }

        /// <summary>Gets or sets the serialized arrangement.</summary>
        public string LayoutString { get; set; }

        /// <summary>Gets the layouts derived from this one.</summary>
        public GridEXLayoutCollection ChildLayouts
        {
            get { return m_ChildLayouts; }
        }
    }
}
