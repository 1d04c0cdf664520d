// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;

namespace DevExpress.XtraCharts
{
    /// <summary>How the crosshair cursor behaves.</summary>
    public class CrosshairOptions
    {
        /// <summary>The colour of the argument line.</summary>
        public Color ArgumentLineColor { get; set; }

        /// <summary>Which series the labels show.</summary>
        public CrosshairLabelMode CrosshairLabelMode { get; set; }

        /// <summary>Whether points under the cursor are highlighted.</summary>
        public bool HighlightPoints { get; set; } = true;

        /// <summary>Whether the argument line is shown.</summary>
        public bool ShowArgumentLine { get; set; } = true;

        /// <summary>Whether the crosshair stays in the focused pane.</summary>
        public bool ShowOnlyInFocusedPane { get; set; } = true;

        /// <summary>Whether the value line is shown.</summary>
        public bool ShowValueLine { get; set; }

        /// <summary>The colour of the value line.</summary>
        public Color ValueLineColor { get; set; }
    }
}
