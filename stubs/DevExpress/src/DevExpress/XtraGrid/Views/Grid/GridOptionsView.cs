// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>What a grid view shows.</summary>
    public class GridOptionsView
    {
        private bool m_ShowIndicator = true;

        /// <summary>Raised when a setting shown by the grid changes.</summary>
        internal event EventHandler Changed;

        /// <summary>Whether the group panel is shown.</summary>
        public bool ShowGroupPanel { get; set; } = true;

        /// <summary>Whether grouping columns stay shown as columns.</summary>
        public bool ShowGroupedColumns { get; set; }

        /// <summary>Whether lines between rows are drawn.</summary>
        public DefaultBoolean ShowHorizontalLines { get; set; }

        /// <summary>Whether lines between columns are drawn.</summary>
        public DefaultBoolean ShowVerticalLines { get; set; }

        /// <summary>Whether the row indicator is shown.</summary>
        public bool ShowIndicator
        {
            get { return m_ShowIndicator; }
            set
            {
                m_ShowIndicator = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>When the filter panel is shown.</summary>
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    }
}
