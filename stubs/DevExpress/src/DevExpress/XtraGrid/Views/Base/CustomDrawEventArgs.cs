// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>Data of a custom-draw event.</summary>
    public class CustomDrawEventArgs : EventArgs
    {
        private readonly GraphicsCache m_Cache;

        /// <summary>Creates the data for drawing in a rectangle.</summary>
        public CustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance)
        {
            m_Cache = cache;
            Bounds = bounds;
            Appearance = appearance;
        }

        /// <summary>The graphics to draw with.</summary>
        public GraphicsCache Cache { get { return m_Cache; } }

        /// <summary>The graphics surface.</summary>
        public Graphics Graphics { get { return m_Cache.Graphics; } }

        /// <summary>The rectangle to draw in.</summary>
        public Rectangle Bounds { get; private set; }

        /// <summary>The appearance of the part drawn.</summary>
        public AppearanceObject Appearance { get; private set; }

        /// <summary>Set by a handler that drew the part itself.</summary>
        public bool Handled { get; set; }
    }
}
