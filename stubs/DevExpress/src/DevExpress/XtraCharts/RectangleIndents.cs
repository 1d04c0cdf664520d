// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The margins of a diagram.</summary>
    public class RectangleIndents
    {
        /// <summary>Left.</summary>
        public int Left { get; set; } = 5;

        /// <summary>Right.</summary>
        public int Right { get; set; } = 5;
    }
}
