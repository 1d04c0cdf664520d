// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;

namespace Janus.Windows.GridEX
{
    /// <summary>Asks for the child list of a row.</summary>
    public class GetChildListEventArgs : EventArgs
    {
        /// <summary>Creates the arguments for a parent row.</summary>
        public GetChildListEventArgs(GridEXRow parentRow)
        {
            ParentRow = parentRow;
        }

        /// <summary>Gets the parent row.</summary>
        public GridEXRow ParentRow { get; private set; }

        /// <summary>Gets or sets the child list.</summary>
        public IList ChildList { get; set; }
    }
}
