// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    /// <summary>The graphics a custom-draw handler paints on.</summary>
    public class GraphicsCache
    {
        private readonly Graphics m_Graphics;

        /// <summary>Wraps a graphics surface.</summary>
        public GraphicsCache(Graphics graphics)
        {
            m_Graphics = graphics;
        }

        /// <summary>The graphics surface.</summary>
        public Graphics Graphics { get { return m_Graphics; } }
    }
}
