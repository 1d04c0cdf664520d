// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;

namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
    /// <summary>What lies at a point of a view.</summary>
    public class BaseHitInfo
    {
        /// <summary>The point tested, in the grid control's coordinates.</summary>
        public Point HitPoint { get; internal set; }
    }
}
