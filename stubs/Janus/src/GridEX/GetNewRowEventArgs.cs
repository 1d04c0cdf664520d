// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;

namespace Janus.Windows.GridEX
{
    /// <summary>Asks for the object of a new row.</summary>
    public class GetNewRowEventArgs : EventArgs
    {
        /// <summary>Gets or sets the new row's object.</summary>
        public object NewRow { get; set; }
    }
}
