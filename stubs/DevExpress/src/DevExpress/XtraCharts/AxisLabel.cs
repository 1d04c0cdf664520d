// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    /// <summary>The labels of an axis.</summary>
    public class AxisLabel
    {
        private readonly ResolveOverlappingOptions m_ResolveOverlappingOptions = new ResolveOverlappingOptions();
        private Font m_Font;

        /// <summary>The rotation angle in degrees.</summary>
        public int Angle { get; set; }

        /// <summary>Whether the text is antialiased.</summary>
        public DefaultBoolean EnableAntialiasing { get; set; }

        /// <summary>The font; the default font when none was set.</summary>
        public Font Font
        {
            get { return m_Font ?? Control.DefaultFont; }
            set { m_Font = value; }
        }

        /// <summary>The most lines a label may take.</summary>
        public int MaxLineCount { get; set; }

        /// <summary>How overlapping labels are resolved.</summary>
        public ResolveOverlappingOptions ResolveOverlappingOptions { get { return m_ResolveOverlappingOptions; } }

        /// <summary>Whether labels alternate between two rows.</summary>
        public bool Staggered { get; set; }

        /// <summary>The text colour.</summary>
        public Color TextColor { get; set; }

        /// <summary>Whether labels are shown.</summary>
        public bool Visible { get; set; } = true;
    }
}
