using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// A command link: a flat button with an arrow and a caption, highlighted while the pointer is over it.
    /// </summary>
    public class UICommandLink : Button
    {
        private const string Arrow = "\u2192 ";
        private string m_Label = string.Empty;
        private bool m_ShowHighlight = true;

        /// <summary>
        /// Creates an empty command link.
        /// </summary>
        public UICommandLink()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            TextAlign = ContentAlignment.MiddleLeft;
            Cursor = Cursors.Hand;
            ApplyHighlight(false);
        }

        /// <summary>
        /// The caption of the link.
        /// </summary>
        [DefaultValue("")]
        public string Label
        {
            get { return m_Label; }
            set
            {
                m_Label = value ?? string.Empty;
                Text = Arrow + m_Label;
            }
        }

        /// <summary>
        /// Whether the link is highlighted while the pointer is over it.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowHighlight
        {
            get { return m_ShowHighlight; }
            set
            {
                m_ShowHighlight = value;
                ApplyHighlight(false);
            }
        }

        /// <inheritdoc />
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            ApplyHighlight(true);
        }

        /// <inheritdoc />
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            ApplyHighlight(false);
        }

        private void ApplyHighlight(bool pointerOver)
        {
            FlatAppearance.MouseOverBackColor = m_ShowHighlight ? SystemColors.GradientInactiveCaption : BackColor;
            ForeColor = (pointerOver && m_ShowHighlight) ? SystemColors.HotTrack : SystemColors.ControlText;
        }
    }
}
