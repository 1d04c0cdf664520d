// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Dock); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    /// <summary>A panel hosting its inner container.</summary>
    public class UIPanel : UIPanelBase
    {
        private UIPanelInnerContainer m_InnerContainer;

        /// <summary>Creates a panel with an empty inner container, which a designer may replace.</summary>
        public UIPanel()
        {
            // Code that builds a panel at run time adds its controls straight to the inner container.
            InnerContainer = new UIPanelInnerContainer();
        }

        /// <summary>Gets or sets the container of the panel's controls.</summary>
        public UIPanelInnerContainer InnerContainer
        {
            get { return m_InnerContainer; }
            set
            {
                if (m_InnerContainer != null)
                {
                    Controls.Remove(m_InnerContainer);
                }
                m_InnerContainer = value;
                if (value != null)
                {
                    value.Dock = DockStyle.Fill;
                    Controls.Add(value);
                }
            }
        }

        /// <summary>Gets or sets whether the auto-hide button shows.</summary>
        public InheritableBoolean AutoHideButtonVisible { get; set; }
    }
}
