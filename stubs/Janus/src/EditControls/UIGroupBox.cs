// Stand-in for the Janus WinForms suite (Janus.Windows.EditControls); not the real product.

using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.EditControls
{
    /// <summary>A group box.</summary>
    public class UIGroupBox : GroupBox, System.ComponentModel.ISupportInitialize
    {
        private readonly UIFormatStyle m_FormatStyle = new UIFormatStyle();

        /// <summary>Gets the box's colours.</summary>
        public UIFormatStyle FormatStyle
        {
            get { return m_FormatStyle; }
        }

        /// <summary>Gets or sets the frame style.</summary>
        public FrameStyle FrameStyle { get; set; }

        /// <inheritdoc />
        public void BeginInit()
        {
        }

        /// <inheritdoc />
        public void EndInit()
        {
        }

        /// <summary>Gets or sets the colour scheme.</summary>
        public Office2007ColorScheme Office2007ColorScheme { get; set; }

        /// <summary>Gets or sets the visual style.</summary>
        public Janus.Windows.UI.Dock.PanelVisualStyle VisualStyle { get; set; }
    }
}
