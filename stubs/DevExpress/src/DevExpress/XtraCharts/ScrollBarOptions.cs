// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>The scroll bars of a pane.</summary>
    public class ScrollBarOptions
    {
        /// <summary>Whether the X scroll bar is shown.</summary>
        public bool XAxisScrollBarVisible { get; set; } = true;

        /// <summary>Whether the Y scroll bar is shown.</summary>
        public bool YAxisScrollBarVisible { get; set; } = true;
    }
}
