// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;

namespace DevExpress.Skins
{
    /// <summary>A part of a skin.</summary>
    public class SkinElement
    {
        private readonly SkinColor m_Color;

        /// <summary>Creates an element of a colour.</summary>
        internal SkinElement(Color color)
        {
            m_Color = new SkinColor(color);
        }

        /// <summary>The element's colours.</summary>
        public SkinColor Color { get { return m_Color; } }
    }
}
