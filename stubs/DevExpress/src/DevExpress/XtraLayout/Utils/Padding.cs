// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraLayout.Utils
{
    /// <summary>The space around a layout item's content.</summary>
    public struct Padding
    {
        /// <summary>Creates padding with its four sides.</summary>
        public Padding(int left, int right, int top, int bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        /// <summary>Left side.</summary>
        public int Left { get; set; }

        /// <summary>Right side.</summary>
        public int Right { get; set; }

        /// <summary>Top side.</summary>
        public int Top { get; set; }

        /// <summary>Bottom side.</summary>
        public int Bottom { get; set; }
    }
}
