// Stand-in for the Janus WinForms suite (Janus.Windows.EditControls); not the real product.

using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.EditControls
{
    /// <summary>A combo box whose items carry a value beside their caption.</summary>
    public class UIComboBox : ComboBox
    {
        private readonly UIComboBoxItemCollection m_Items;

        /// <summary>Creates an empty combo box.</summary>
        public UIComboBox()
        {
            m_Items = new UIComboBoxItemCollection(this);
        }

        /// <summary>Gets the items.</summary>
        public new UIComboBoxItemCollection Items
        {
            get { return m_Items; }
        }

        /// <summary>Gets or sets the selected item.</summary>
        public new UIComboBoxItem SelectedItem
        {
            get { return base.SelectedItem as UIComboBoxItem; }
            set { base.SelectedItem = value; }
        }

        /// <summary>Gets or sets the value of the selected item (or of the bound row when a data source is set).</summary>
        public new object SelectedValue
        {
            get
            {
                if (DataSource != null)
                {
                    // A bound combo with no value member stands for the bound item itself.
                    return string.IsNullOrEmpty(ValueMember) ? base.SelectedItem : base.SelectedValue;
                }
                UIComboBoxItem item = SelectedItem;
                return (item == null) ? null : item.Value;
            }
            set
            {
                if (DataSource != null)
                {
                    if (string.IsNullOrEmpty(ValueMember))
                    {
                        // The list control refuses a value without a value member; the item itself is selected instead.
                        SelectedIndex = (value == null) ? -1 : base.Items.IndexOf(value);
                    }
                    else
                    {
                        base.SelectedValue = value;
                    }
                    return;
                }
                foreach (UIComboBoxItem item in m_Items)
                {
                    if (Equals(item.Value, value))
                    {
                        SelectedItem = item;
                        return;
                    }
                }
                SelectedIndex = -1;
            }
        }

        /// <summary>Gets or sets whether free text may be typed.</summary>
        public ComboStyle ComboStyle
        {
            get { return (DropDownStyle == ComboBoxStyle.DropDownList) ? ComboStyle.DropDownList : ComboStyle.Combo; }
            set { DropDownStyle = (value == ComboStyle.DropDownList) ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        /// <summary>Gets or sets the border style.</summary>
        public Janus.Windows.UI.BorderStyle BorderStyle { get; set; }

        /// <summary>Gets or sets the text alignment.</summary>
        public TextAlignment TextAlignment { get; set; }

        /// <summary>Gets or sets the colour scheme.</summary>
        public Office2007ColorScheme Office2007ColorScheme { get; set; }

        /// <summary>Gets or sets the visual style.</summary>
        public VisualStyle VisualStyle { get; set; }
    }
}
