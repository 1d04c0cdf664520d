// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>How rows are selected in a grid view.</summary>
    public class GridOptionsSelection
    {
        private bool m_MultiSelect;

        /// <summary>Raised when MultiSelect changes.</summary>
        internal event EventHandler Changed;

        /// <summary>Whether the focused cell is highlighted.</summary>
        public bool EnableAppearanceFocusedCell { get; set; } = true;

        /// <summary>Whether the focused row is highlighted.</summary>
        public bool EnableAppearanceFocusedRow { get; set; } = true;

        /// <summary>Whether the selection is hidden when the grid loses focus.</summary>
        public bool EnableAppearanceHideSelection { get; set; } = true;

        /// <summary>Whether several rows may be selected.</summary>
        public bool MultiSelect
        {
            get { return m_MultiSelect; }
            set
            {
                m_MultiSelect = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
