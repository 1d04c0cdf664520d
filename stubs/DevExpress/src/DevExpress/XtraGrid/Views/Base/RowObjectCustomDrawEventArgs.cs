// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>Data of drawing a group row.</summary>
    public class RowObjectCustomDrawEventArgs : CustomDrawEventArgs
    {
        /// <summary>Creates the data for one group row.</summary>
        public RowObjectCustomDrawEventArgs(GraphicsCache cache, GridGroupRowInfo info, AppearanceObject appearance)
            : base(cache, info.Bounds, appearance)
        {
            Info = info;
        }

        /// <summary>The group row.</summary>
        public GridGroupRowInfo Info { get; private set; }

        /// <summary>The row handle.</summary>
        public int RowHandle { get { return Info.RowHandle; } }
    }
}
