// Stand-in for the Janus WinForms suite (Janus.Windows.UI); not the real product.

using System.Drawing;

namespace Janus.Windows.UI
{
    /// <summary>Colours and font of a UI element.</summary>
    public class UIFormatStyle
    {
        /// <summary>Gets or sets the background colour.</summary>
        public Color BackColor { get; set; }

        /// <summary>Gets or sets the second colour of the background gradient.</summary>
        public Color BackColorGradient { get; set; }

        /// <summary>Gets or sets the gradient direction.</summary>
        public BackgroundGradientMode BackgroundGradientMode { get; set; }

        /// <summary>Gets or sets the text colour.</summary>
        public Color ForeColor { get; set; }

        /// <summary>Gets or sets the font.</summary>
        public Font Font { get; set; }
    }
}
