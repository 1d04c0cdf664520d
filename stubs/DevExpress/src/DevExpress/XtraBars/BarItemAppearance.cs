// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    /// <summary>How a bar item looks.</summary>
    public class BarItemAppearance : AppearanceObject
    {
    }
}
