// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    /// <summary>Colours, font and text layout of a part of a control.</summary>
    public class AppearanceObject
    {
        private readonly AppearanceOptions m_Options = new AppearanceOptions();
        private readonly TextOptions m_TextOptions = new TextOptions();
        private Color m_BackColor = Color.Empty;
        private Color m_ForeColor = Color.Empty;
        private Font m_Font;

        /// <summary>Creates an appearance with nothing set.</summary>
        public AppearanceObject()
        {
            m_Options.Changed += (sender, e) => OnChanged();
        }

        /// <summary>Raised when a colour or the font changes, for owners that show them on a WinForms control.</summary>
        internal event System.EventHandler Changed;

        /// <summary>Shows the colours and font in use on a WinForms control.</summary>
        internal void ApplyTo(Control control)
        {
            if (m_Options.UseBackColor && !m_BackColor.IsEmpty)
            {
                control.BackColor = m_BackColor;
            }

            if (m_Options.UseForeColor && !m_ForeColor.IsEmpty)
            {
                control.ForeColor = m_ForeColor;
            }

            if (m_Options.UseFont && (m_Font != null))
            {
                control.Font = m_Font;
            }
        }

        /// <summary>The back colour; setting it marks it used.</summary>
        public Color BackColor
        {
            get { return m_BackColor; }
            set
            {
                m_BackColor = value;
                m_Options.UseBackColor = true;
                OnChanged();
            }
        }

        /// <summary>The second back colour of a gradient.</summary>
        public Color BackColor2 { get; set; }

        /// <summary>The fore colour; setting it marks it used.</summary>
        public Color ForeColor
        {
            get { return m_ForeColor; }
            set
            {
                m_ForeColor = value;
                m_Options.UseForeColor = true;
                OnChanged();
            }
        }

        /// <summary>The border colour.</summary>
        public Color BorderColor { get; set; }

        /// <summary>The font; the default font when none was set.</summary>
        public Font Font
        {
            get { return m_Font ?? Control.DefaultFont; }
            set
            {
                m_Font = value;
                m_Options.UseFont = value != null;
                OnChanged();
            }
        }

        /// <summary>The direction of a gradient.</summary>
        public LinearGradientMode GradientMode { get; set; }

        /// <summary>Which settings are used.</summary>
        public AppearanceOptions Options { get { return m_Options; } }

        /// <summary>How text is laid out.</summary>
        public TextOptions TextOptions { get { return m_TextOptions; } }

        /// <summary>Forgets every setting.</summary>
        public void Reset()
        {
            m_BackColor = Color.Empty;
            m_ForeColor = Color.Empty;
            m_Font = null;
            m_Options.UseBackColor = false;
            m_Options.UseForeColor = false;
            m_Options.UseFont = false;
            m_Options.UseTextOptions = false;
            OnChanged();
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>Draws text in a rectangle with this appearance.</summary>
        public void DrawString(GraphicsCache cache, string text, Rectangle bounds)
        {
            var color = m_ForeColor.IsEmpty ? SystemColors.ControlText : m_ForeColor;
            using (var brush = new SolidBrush(color))
            using (var format = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
            {
                switch (m_TextOptions.HAlignment)
                {
                    case HorzAlignment.Center:
                        format.Alignment = StringAlignment.Center;
                        break;
                    case HorzAlignment.Far:
                        format.Alignment = StringAlignment.Far;
                        break;
                }

                cache.Graphics.DrawString(text ?? string.Empty, Font, brush, bounds, format);
            }
        }

        /// <summary>Fills a rectangle with the back colour.</summary>
        public void FillRectangle(GraphicsCache cache, Rectangle bounds)
        {
            var color = m_BackColor.IsEmpty ? SystemColors.Window : m_BackColor;
            using (var brush = new SolidBrush(color))
            {
                cache.Graphics.FillRectangle(brush, bounds);
            }
        }
    }
}
