// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraNavBar
{
    /// <summary>Settings of a navigation pane.</summary>
    public class NavPaneOptions
    {
        /// <summary>The width of the expanded pane.</summary>
        public int ExpandedWidth { get; set; }

        /// <summary>Whether the overflow button is shown.</summary>
        public bool ShowOverflowButton { get; set; } = true;

        /// <summary>Whether the overflow panel is shown.</summary>
        public bool ShowOverflowPanel { get; set; } = true;

        /// <summary>Whether the splitter is shown.</summary>
        public bool ShowSplitter { get; set; } = true;
    }
}
