// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>The margins of a diagram.</summary>
    public class RectangleIndents
    {
        /// <summary>Left.</summary>
        public int Left { get; set; } = 5;

        /// <summary>Right.</summary>
        public int Right { get; set; } = 5;

        /// <summary>Top.</summary>
        public int Top { get; set; } = 5;

        /// <summary>Bottom.</summary>
        public int Bottom { get; set; } = 5;
    }
}
