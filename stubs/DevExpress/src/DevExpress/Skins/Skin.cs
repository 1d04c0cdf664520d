// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;

namespace DevExpress.Skins
{
    /// <summary>A skin; skins are not drawn by this stand-in, so its colours are the system ones.</summary>
    public class Skin
    {
        private readonly SkinColors m_Colors = new SkinColors();

        /// <summary>The skin's named colours.</summary>
        public SkinColors Colors { get { return m_Colors; } }

        /// <summary>An element of the skin, coloured as a control.</summary>
        public SkinElement this[string elementName]
        {
            get { return new SkinElement(SystemColors.Control); }
        }
    }
}
