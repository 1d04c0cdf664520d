// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>What lies at a point of a grid view.</summary>
    public class GridHitInfo : BaseHitInfo
    {
        /// <summary>Creates an empty result.</summary>
        public GridHitInfo()
        {
            RowHandle = GridControl.InvalidRowHandle;
        }

        /// <summary>The part of the view.</summary>
        public GridHitTest HitTest { get; internal set; }

        /// <summary>The row handle at the point.</summary>
        public int RowHandle { get; internal set; }

        /// <summary>The column at the point.</summary>
        public GridColumn Column { get; internal set; }

        /// <summary>Whether the point is on a row.</summary>
        public bool InRow
        {
            get { return (HitTest == GridHitTest.RowCell) || (HitTest == GridHitTest.RowIndicator) || (HitTest == GridHitTest.GroupRow); }
        }

        /// <summary>Whether the point is on a data cell.</summary>
        public bool InRowCell { get { return HitTest == GridHitTest.RowCell; } }
    }
}
