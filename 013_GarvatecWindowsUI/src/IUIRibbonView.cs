using DevExpress.XtraBars.Ribbon;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Describes a UI view which has a DevExpress.XtraBars.Ribbon.RibbonControl at it's core.
    /// </summary>
    public interface IUIRibbonView : IUIView
    {
        /// <summary>
        /// The currently active ribbon control.
        /// </summary>
        RibbonControl CurrentRibbon { get; }
    }
}
