// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The scroll bars of a pane.</summary>
    public class ScrollBarOptions
    {
        /// <summary>Whether the X scroll bar is shown.</summary>
        public bool XAxisScrollBarVisible { get; set; } = true;
    }
}
