// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    /// <summary>How a bar item looks.</summary>
    public class BarItemAppearance : AppearanceObject
    {
    }
}
