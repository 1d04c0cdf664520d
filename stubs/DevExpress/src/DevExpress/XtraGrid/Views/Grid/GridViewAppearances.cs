// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>The appearances of the parts of a grid view.</summary>
    public class GridViewAppearances
    {
        private readonly AppearanceObject m_Row = new AppearanceObject();
        private readonly AppearanceObject m_HeaderPanel = new AppearanceObject();
        private readonly AppearanceObject m_GroupRow = new AppearanceObject();
        private readonly AppearanceObject m_Empty = new AppearanceObject();

        /// <summary>The data rows.</summary>
        public AppearanceObject Row { get { return m_Row; } }

        /// <summary>The column headers.</summary>
        public AppearanceObject HeaderPanel { get { return m_HeaderPanel; } }

        /// <summary>The group rows.</summary>
        internal AppearanceObject GroupRow { get { return m_GroupRow; } }

        /// <summary>The empty area.</summary>
        internal AppearanceObject Empty { get { return m_Empty; } }
    }
}
