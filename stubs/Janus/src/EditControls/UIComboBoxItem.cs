// Stand-in for the Janus WinForms suite (Janus.Windows.EditControls); not the real product.

using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.EditControls
{
    /// <summary>An item of a <see cref="UIComboBox"/>: a caption and the value it stands for.</summary>
    public class UIComboBoxItem
    {
        /// <summary>Creates an item.</summary>
        public UIComboBoxItem(string text, object value)
        {
            Text = text;
            Value = value;
        }

        /// <summary>Gets the caption.</summary>
        public string Text { get; private set; }

        /// <summary>Gets the value.</summary>
        public object Value { get; private set; }

        /// <summary>Gets the item's position in its combo box, or -1.</summary>
        public int Index
        {
            get { return (Owner == null) ? -1 : Owner.IndexOf(this); }
        }

        internal UIComboBoxItemCollection Owner { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            return Text;
        }
    }
}
