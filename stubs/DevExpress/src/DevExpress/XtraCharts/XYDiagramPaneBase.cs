// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>A pane of an XY diagram.</summary>
    public abstract class XYDiagramPaneBase
    {
        private readonly ScrollBarOptions m_ScrollBarOptions = new ScrollBarOptions();

        // The bounds the pane was last drawn in, which callers read by reflection; the stand-in draws no pane,
        // so it stays unset.
        private System.Drawing.Rectangle? lastMappingBounds;

        /// <summary>Creates a pane with a name.</summary>
        protected XYDiagramPaneBase(string name)
        {
            Name = name;
        }

        /// <summary>The name.</summary>
        public string Name { get; set; }

        /// <summary>The scroll bars.</summary>
        public ScrollBarOptions ScrollBarOptions { get { return m_ScrollBarOptions; } }

        /// <summary>The size in pixels, used in UseSizeInPixels mode.</summary>
        public int SizeInPixels { get; set; } = 100;

        /// <summary>How the pane is sized.</summary>
        public PaneSizeMode SizeMode { get; set; }

        /// <summary>The share of the diagram, used in UseWeight mode.</summary>
        public double Weight { get; set; } = 1;
    }
}
