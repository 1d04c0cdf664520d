// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Janus.Windows.GridEX
{
    /// <summary>A style applied to the rows that pass a condition.</summary>
    public class GridEXFormatCondition
    {
        /// <summary>Creates an empty format condition.</summary>
        public GridEXFormatCondition()
        {
            FormatStyle = new GridEXFormatStyle();
            Enabled = true;
        }

        /// <summary>Creates a format condition on a column.</summary>
        public GridEXFormatCondition(GridEXColumn column, ConditionOperator conditionOperator, object value1)
            : this()
        {
            FilterCondition = new GridEXFilterCondition(column, conditionOperator, value1);
        }

        /// <summary>Gets or sets the key.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets the condition rows must pass.</summary>
        public GridEXFilterCondition FilterCondition { get; set; }

        /// <summary>Gets or sets the style.</summary>
        public GridEXFormatStyle FormatStyle { get; set; }

        /// <summary>Gets or sets whether the format applies.</summary>
        public bool Enabled { get; set; }
    }
}
