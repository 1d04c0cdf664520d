// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>How a grid view prints.</summary>
    public class GridOptionsPrint
    {
        /// <summary>Whether columns are stretched to the page width.</summary>
        public bool AutoWidth { get; set; } = true;

        /// <summary>Whether detail rows are printed opened.</summary>
        public bool ExpandAllDetails { get; set; }

        /// <summary>Whether groups are printed opened.</summary>
        public bool ExpandAllGroups { get; set; } = true;
    }
}
