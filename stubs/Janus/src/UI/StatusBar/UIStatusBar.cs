// Stand-in for the Janus WinForms suite (Janus.Windows.UI.StatusBar); not the real product.

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.StatusBar
{
    /// <summary>A status bar.</summary>
    public class UIStatusBar : Panel
    {
        private readonly UIStatusBarPanelCollection m_Panels;

        /// <summary>Creates an empty status bar.</summary>
        public UIStatusBar()
        {
            m_Panels = new UIStatusBarPanelCollection(this);
            Dock = DockStyle.Bottom;
            Height = 23;
        }

        /// <summary>Gets the panels.</summary>
        public UIStatusBarPanelCollection Panels
        {
            get { return m_Panels; }
        }

        /// <summary>Gets or sets the colour scheme.</summary>
        public Office2007ColorScheme Office2007ColorScheme { get; set; }

        /// <summary>Gets or sets the visual style.</summary>
        public VisualStyle VisualStyle { get; set; }
    }
}
