// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A check box; editors of one radio group in one parent act as radio buttons.</summary>
    public class CheckEdit : CheckBox
    {
        private readonly RepositoryItemCheckEdit m_Properties = new RepositoryItemCheckEdit();
        private readonly ToolTip m_ToolTip = new ToolTip();
        private string m_ToolTipText;

        /// <summary>Creates an editor.</summary>
        public CheckEdit()
        {
            m_Properties.PropertiesChanged += (sender, e) =>
            {
                Text = m_Properties.Caption;
                m_Properties.Appearance.ApplyTo(this);
            };
        }

        /// <summary>Raised when the value changes.</summary>
        public event EventHandler EditValueChanged;

        /// <summary>The editor's settings.</summary>
        public RepositoryItemCheckEdit Properties { get { return m_Properties; } }

        /// <summary>The tooltip text.</summary>
        public string ToolTip
        {
            get { return m_ToolTipText; }
            set
            {
                m_ToolTipText = value;
                m_ToolTip.SetToolTip(this, value);
            }
        }

        /// <summary>A radio editor checks itself on click instead of toggling.</summary>
        protected override void OnClick(EventArgs e)
        {
            if (m_Properties.RadioGroupIndex >= 0)
            {
                AutoCheck = false;
                Checked = true;
            }

            base.OnClick(e);
        }

        /// <summary>Unchecks the other editors of the radio group and reports the change.</summary>
        protected override void OnCheckedChanged(EventArgs e)
        {
            if (Checked && (m_Properties.RadioGroupIndex >= 0) && (Parent != null))
            {
                foreach (Control sibling in Parent.Controls)
                {
                    var other = sibling as CheckEdit;
                    if ((other != null) && (other != this) && (other.m_Properties.RadioGroupIndex == m_Properties.RadioGroupIndex))
                    {
                        other.Checked = false;
                    }
                }
            }

            base.OnCheckedChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Releases the tooltip.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_ToolTip.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
