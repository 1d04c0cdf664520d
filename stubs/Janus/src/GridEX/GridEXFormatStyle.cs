// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Janus.Windows.GridEX
{
    /// <summary>Colours and font of grid elements.</summary>
    public class GridEXFormatStyle
    {
        /// <summary>Creates an empty style.</summary>
        public GridEXFormatStyle()
        {
        }

        /// <summary>Creates a style with a key.</summary>
        public GridEXFormatStyle(string key)
        {
            Key = key;
        }

        /// <summary>Gets or sets the key.</summary>
        public string Key { get; set; }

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

        /// <summary>Gets or sets whether the text is bold.</summary>
        public InheritableBoolean FontBold { get; set; }

        /// <summary>Gets or sets the appearance.</summary>
        public Appearance Appearance { get; set; }

        /// <summary>Gets or sets the vertical alignment of images.</summary>
        public ImageVerticalAlignment ImageVerticalAlignment { get; set; }

        /// <summary>Gets or sets the vertical alignment of text.</summary>
        public TextAlignment LineAlignment { get; set; }
    }
}
