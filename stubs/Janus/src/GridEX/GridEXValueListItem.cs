// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Janus.Windows.GridEX
{
    /// <summary>An entry of a value list: a value and its caption.</summary>
    public class GridEXValueListItem
    {
        /// <summary>Creates an entry.</summary>
        public GridEXValueListItem(object value, string text)
        {
            Value = value;
            Text = text;
        }

        /// <summary>Gets the value.</summary>
        public object Value { get; private set; }

        /// <summary>Gets the caption.</summary>
        public string Text { get; private set; }
    }
}
