// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Dock); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    /// <summary>A panel or a group of panels.</summary>
    public class UIPanelBase : Panel, ISupportInitialize
    {
        private bool m_Closed;

        /// <summary>Gets or sets the identity used to save the layout.</summary>
        public Guid Id { get; set; }

        /// <summary>Gets the group holding the panel, or null.</summary>
        public UIPanelGroup ParentGroup { get; internal set; }

        /// <summary>Gets the manager of the panel.</summary>
        internal UIPanelManager Manager { get; set; }

        /// <summary>Gets or sets whether the panel is closed (hidden).</summary>
        public bool Closed
        {
            get { return m_Closed; }
            set
            {
                if (m_Closed == value)
                {
                    return;
                }
                m_Closed = value;
                Visible = !value;
                if (ParentGroup != null)
                {
                    ParentGroup.Arrange();
                }
                if (Manager != null)
                {
                    Manager.OnPanelClosedChanged(this);
                }
            }
        }

        /// <summary>Gets or sets whether panels may be dragged out.</summary>
        public InheritableBoolean AllowPanelDrag { get; set; }

        /// <summary>Gets or sets whether panels may be dropped in.</summary>
        public InheritableBoolean AllowPanelDrop { get; set; }

        /// <summary>Gets or sets what a caption double-click does.</summary>
        public CaptionDoubleClickAction CaptionDoubleClickAction { get; set; }

        /// <summary>Gets or sets whether the caption shows.</summary>
        public InheritableBoolean CaptionVisible { get; set; }

        /// <summary>Gets or sets whether the close button shows.</summary>
        public InheritableBoolean CloseButtonVisible { get; set; }

        /// <summary>Gets or sets the tool tip of the panel's caption or tab.</summary>
        public string ToolTipText { get; set; }

        /// <summary>Gets or sets where the panel floats.</summary>
        public Point FloatingLocation { get; set; }

        /// <summary>Gets or sets the key of the panel's image.</summary>
        public string ImageKey { get; set; }

        /// <summary>Gets or sets the panel's image.</summary>
        public Image Image { get; set; }

        /// <inheritdoc />
        public void BeginInit()
        {
        }

        /// <inheritdoc />
        public void EndInit()
        {
        }
    }
}
