// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;

namespace DevExpress.XtraBars
{
    /// <summary>A bar button.</summary>
    public class BarButtonItem : BarItem
    {
        private bool m_Down;

        /// <summary>Creates a button belonging to no manager yet.</summary>
        public BarButtonItem()
        {
        }

        /// <summary>Creates a button with a caption registered with a manager.</summary>
        public BarButtonItem(BarManager manager, string caption)
            : base(manager)
        {
            Caption = caption;
        }

        /// <summary>How the button behaves when clicked.</summary>
        public BarButtonStyle ButtonStyle { get; set; }

        /// <summary>Whether a check button is pressed.</summary>
        public bool Down
        {
            get { return m_Down; }
            set
            {
                m_Down = value;
                OnChanged();
            }
        }

        /// <summary>The popup shown by the drop-down part.</summary>
        public PopupMenu DropDownControl { get; set; }

        /// <summary>A check button toggles Down before its click is reported.</summary>
        internal override void OnClick()
        {
            if (Enabled && ((ButtonStyle == BarButtonStyle.Check) || (ButtonStyle == BarButtonStyle.CheckDropDown)))
            {
                Down = !Down;
            }

            base.OnClick();
        }
    }
}
