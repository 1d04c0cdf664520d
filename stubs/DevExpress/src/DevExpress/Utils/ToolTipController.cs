// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>Shows tooltips for controls; a WinForms tooltip.</summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip m_ToolTip = new ToolTip();
        private Control m_HintControl;

        /// <summary>Creates a controller.</summary>
        public ToolTipController()
        {
            m_Appearance.Changed += (sender, e) => ApplyAppearance();
        }

        /// <summary>Gives the tooltips the appearance's colours.</summary>
        private void ApplyAppearance()
        {
            if (m_Appearance.Options.UseBackColor)
            {
                m_ToolTip.BackColor = m_Appearance.BackColor;
            }

            if (m_Appearance.Options.UseForeColor)
            {
                m_ToolTip.ForeColor = m_Appearance.ForeColor;
            }
        }

        /// <summary>Creates a controller that the container disposes.</summary>
        public ToolTipController(IContainer container)
            : this()
        {
            container?.Add(this);
        }

        private readonly AppearanceObject m_Appearance = new AppearanceObject();

        /// <summary>The kind of tooltip shown.</summary>
        public ToolTipType ToolTipType { get; set; }

        /// <summary>The colours of the tooltips.</summary>
        public AppearanceObject Appearance { get { return m_Appearance; } }

        /// <summary>How long a tooltip stays, in milliseconds.</summary>
        public int AutoPopDelay
        {
            get { return m_ToolTip.AutoPopDelay; }
            set { m_ToolTip.AutoPopDelay = value; }
        }

        /// <summary>Whether a click closes the tooltip.</summary>
        public DefaultBoolean CloseOnClick { get; set; }

        /// <summary>Whether tooltips have rounded corners.</summary>
        public bool Rounded
        {
            get { return m_ToolTip.IsBalloon; }
            set { m_ToolTip.IsBalloon = value; }
        }

        /// <summary>The delay before a tooltip shows, in milliseconds.</summary>
        public int InitialDelay
        {
            get { return m_ToolTip.InitialDelay; }
            set { m_ToolTip.InitialDelay = value; }
        }

        /// <summary>Sets the tooltip of a control.</summary>
        public void SetToolTip(Control control, string text)
        {
            m_ToolTip.SetToolTip(control, text);
        }

        /// <summary>Shows a hint at the mouse position over the active form.</summary>
        public void ShowHint(string text)
        {
            ShowHint(text, Control.MousePosition);
        }

        /// <summary>Shows a hint with a title at the mouse position over the active form.</summary>
        public void ShowHint(string text, string title)
        {
            m_ToolTip.ToolTipTitle = title ?? string.Empty;
            ShowHint(text, Control.MousePosition);
        }

        /// <summary>Shows a hint at a screen position over the active form.</summary>
        public void ShowHint(string text, Point location)
        {
            HideHint();
            m_HintControl = Form.ActiveForm;
            if (m_HintControl != null)
            {
                m_ToolTip.Show(text, m_HintControl, m_HintControl.PointToClient(location));
            }
        }

        /// <summary>Hides the hint shown by ShowHint.</summary>
        public void HideHint()
        {
            if ((m_HintControl != null) && !m_HintControl.IsDisposed)
            {
                m_ToolTip.Hide(m_HintControl);
            }

            m_HintControl = null;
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
