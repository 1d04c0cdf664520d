// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A text editor holding a value shown as text; a WinForms text box.</summary>
    public class TextEdit : TextBox
    {
        private readonly RepositoryItemTextEdit m_Properties;
        private readonly ToolTip m_ToolTip = new ToolTip();
        private object m_EditValue;
        private bool m_SettingText;
        private string m_ToolTipText;
        private ToolTipController m_ToolTipController;

        /// <summary>Creates an editor.</summary>
        public TextEdit()
        {
            m_Properties = CreateProperties();
            m_Properties.PropertiesChanged += (sender, e) => ApplyProperties();
        }

        /// <summary>Raised when the value changes.</summary>
        public event EventHandler EditValueChanged;

        /// <summary>The editor's settings.</summary>
        public RepositoryItemTextEdit Properties { get { return m_Properties; } }

        /// <summary>The value; the text typed when the user edits it.</summary>
        public object EditValue
        {
            get { return m_EditValue; }
            set
            {
                m_EditValue = value;
                m_SettingText = true;
                try
                {
                    Text = m_Properties.DisplayFormat.GetDisplayText(value);
                }
                finally
                {
                    m_SettingText = false;
                }

                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The tooltip text.</summary>
        public string ToolTip
        {
            get { return m_ToolTipText; }
            set
            {
                m_ToolTipText = value;
                ShowToolTip();
            }
        }

        /// <summary>The controller that shows the tooltip.</summary>
        public ToolTipController ToolTipController
        {
            get { return m_ToolTipController; }
            set
            {
                m_ToolTipController = value;
                ShowToolTip();
            }
        }

        /// <summary>Creates the settings of the editor.</summary>
        protected virtual RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemTextEdit();
        }

        /// <summary>Keeps the value equal to the text the user types.</summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!m_SettingText)
            {
                m_EditValue = Text;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Shows the settings on the text box.</summary>
        protected virtual void ApplyProperties()
        {
            ReadOnly = m_Properties.ReadOnly;
            UseSystemPasswordChar = m_Properties.UseSystemPasswordChar;
            MaxLength = (m_Properties.MaxLength > 0) ? m_Properties.MaxLength : 32767;
            BorderStyle = (m_Properties.BorderStyle == BorderStyles.NoBorder) ? BorderStyle.None : BorderStyle.Fixed3D;
            m_Properties.Appearance.ApplyTo(this);
            switch (m_Properties.Appearance.TextOptions.HAlignment)
            {
                case HorzAlignment.Center:
                    TextAlign = HorizontalAlignment.Center;
                    break;
                case HorzAlignment.Far:
                    TextAlign = HorizontalAlignment.Right;
                    break;
                default:
                    TextAlign = HorizontalAlignment.Left;
                    break;
            }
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

        private void ShowToolTip()
        {
            if (m_ToolTipController != null)
            {
                m_ToolTipController.SetToolTip(this, m_ToolTipText);
            }
            else
            {
                m_ToolTip.SetToolTip(this, m_ToolTipText);
            }
        }
    }
}
