// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The range an axis may be scrolled over.</summary>
    public class ScrollingRange
    {
        /// <summary>The least value.</summary>
        public object MinValue { get; set; }

        /// <summary>The greatest value.</summary>
        public object MaxValue { get; set; }

        /// <summary>Whether margins are kept at the ends.</summary>
        public bool SideMarginsEnabled { get; set; } = true;
    }
}
