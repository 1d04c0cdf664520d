// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Janus.Data;

namespace Janus.Windows.GridEX
{
    /// <summary>Something that holds a filter condition.</summary>
    public interface IFilterCondition
    {
        /// <summary>Gets the condition.</summary>
        GridEXFilterCondition FilterCondition { get; }
    }
}
