// Stand-in for the Janus WinForms suite (Janus.Windows.UI.StatusBar); not the real product.

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.StatusBar
{
    /// <summary>A panel of a status bar, shown as a label (or its hosted control).</summary>
    public class UIStatusBarPanel
    {
        private readonly Label m_Label = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft, Dock = DockStyle.Left };
        private Control m_Control;

        /// <summary>Gets or sets the key.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets the text.</summary>
        public string Text
        {
            get { return m_Label.Text; }
            set { m_Label.Text = value; }
        }

        /// <summary>Gets or sets the tool tip.</summary>
        public string ToolTipText { get; set; }

        /// <summary>Gets or sets whether the panel shows.</summary>
        public bool Visible
        {
            get { return View.Visible; }
            set { View.Visible = value; }
        }

        /// <summary>Gets or sets the width.</summary>
        public int Width
        {
            get { return View.Width; }
            set { View.Width = value; }
        }

        /// <summary>Gets or sets the minimum width.</summary>
        public int MinWidth { get; set; }

        /// <summary>Gets or sets the text alignment.</summary>
        public HorizontalAlignment Alignment { get; set; }

        /// <summary>Gets or sets how the panel sizes itself.</summary>
        public StatusBarPanelAutoSize AutoSize { get; set; }

        /// <summary>Gets or sets the border colour.</summary>
        public Color BorderColor { get; set; }

        /// <summary>Gets or sets whether a border is drawn.</summary>
        public bool DrawBorder { get; set; }

        /// <summary>Gets or sets the kind of panel.</summary>
        public StatusBarPanelType PanelType { get; set; }

        /// <summary>Gets or sets the value of a progress panel.</summary>
        public int ProgressBarValue { get; set; }

        /// <summary>Gets or sets the control hosted by a control-container panel.</summary>
        public Control Control
        {
            get { return m_Control; }
            set
            {
                m_Control = value;
                if (value != null)
                {
                    value.Dock = DockStyle.Left;
                }
            }
        }

        internal Control View
        {
            get { return m_Control ?? m_Label; }
        }
    }
}
