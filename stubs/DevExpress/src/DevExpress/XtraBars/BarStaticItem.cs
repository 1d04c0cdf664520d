// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;

namespace DevExpress.XtraBars
{
    /// <summary>A bar item that shows text.</summary>
    public class BarStaticItem : BarItem
    {
        private readonly BarItemAppearance m_Appearance = new BarItemAppearance();

        /// <summary>Raised when the item is double-clicked.</summary>
        public event ItemClickEventHandler ItemDoubleClick;

        /// <summary>How the text looks.</summary>
        public BarItemAppearance Appearance { get { return m_Appearance; } }

        /// <summary>How the item is sized.</summary>
        public BarStaticItemSize AutoSize { get; set; }

        /// <summary>How the text is aligned.</summary>
        public StringAlignment TextAlignment { get; set; }

        /// <summary>The width of the item.</summary>
        public int Width { get; set; }

        /// <summary>Raises ItemDoubleClick.</summary>
        internal void OnDoubleClick()
        {
            ItemDoubleClick?.Invoke(this, new ItemClickEventArgs(this));
        }
    }
}
