// Stand-in for the Janus WinForms suite (Janus.Windows.Common); not the real product.

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Common
{
    /// <summary>Shows super tips for controls, on a plain WinForms tool tip.</summary>
    public class JanusSuperTip : Component
    {
        private readonly ToolTip m_ToolTip = new ToolTip();
        private Control m_ActiveControl;

        /// <summary>Creates a super tip provider.</summary>
        public JanusSuperTip()
        {
        }

        /// <summary>Creates a super tip provider owned by a container.</summary>
        public JanusSuperTip(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        /// <summary>Raised before a tip pops up.</summary>
        public event ToolTipPopUpEventHandler ToolTipPopUp;

        /// <summary>Gets whether a tip is shown.</summary>
        public bool Active
        {
            get { return m_ActiveControl != null; }
        }

        /// <summary>Gets or sets how long a tip stays (milliseconds); 0 keeps it until it is hidden.</summary>
        public int AutoPopDelay
        {
            get { return m_ToolTip.AutoPopDelay; }
            // A WinForms tip must time out, so one that is kept gets the longest time it takes.
            set { m_ToolTip.AutoPopDelay = (value > 0) ? value : short.MaxValue; }
        }

        /// <summary>Gets or sets the delay before a tip appears (milliseconds).</summary>
        public int InitialDelay
        {
            get { return m_ToolTip.InitialDelay; }
            set { m_ToolTip.InitialDelay = value; }
        }

        /// <summary>Gets or sets whether tips show for inactive windows too.</summary>
        public bool ShowAlways
        {
            get { return m_ToolTip.ShowAlways; }
            set { m_ToolTip.ShowAlways = value; }
        }

        /// <summary>Gets or sets the background colour.</summary>
        public Color BackColor
        {
            get { return m_ToolTip.BackColor; }
            set { m_ToolTip.BackColor = value; }
        }

        /// <summary>Gets or sets the width of the tip body.</summary>
        public int BodyWidth { get; set; }

        /// <summary>Gets or sets the images the tips use.</summary>
        public ImageList ImageList { get; set; }

        /// <summary>Gets or sets the colour scheme.</summary>
        public Office2007ColorScheme Office2007ColorScheme { get; set; }

        /// <summary>Sets (or with null, removes) the tip shown for a control; components that are not controls get no tip here.</summary>
        public void SetSuperTip(Component component, SuperTipSettings settings)
        {
            var control = component as Control;
            if (control != null)
            {
                m_ToolTip.SetToolTip(control, (settings == null) ? null : settings.ToDisplayText());
            }
        }

        /// <summary>Shows a tip for a control now.</summary>
        public void Show(SuperTipSettings settings, Control control)
        {
            ToolTipPopUpEventHandler handler = ToolTipPopUp;
            if (handler != null)
            {
                handler(this, new ToolTipPopUpEventArgs(control));
            }

            m_ActiveControl = control;
            m_ToolTip.Show(settings.ToDisplayText(), control);
        }

        /// <summary>Hides the tip shown now.</summary>
        public void HideActiveToolTip()
        {
            if (m_ActiveControl != null)
            {
                m_ToolTip.Hide(m_ActiveControl);
                m_ActiveControl = null;
            }
        }

        /// <inheritdoc />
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
