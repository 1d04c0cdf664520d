// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;

namespace DevExpress.Skins
{
    /// <summary>The colours of a skin element.</summary>
    public class SkinColor
    {
        private readonly Color m_Color;

        /// <summary>Creates the colours of an element.</summary>
        internal SkinColor(Color color)
        {
            m_Color = color;
        }

        /// <summary>The colour at the centre of the element's image.</summary>
        public Color GetSolidImageCenterColor()
        {
            return m_Color;
        }
    }
}
