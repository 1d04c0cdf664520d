// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;

namespace DevExpress.XtraLayout
{
    /// <summary>Settings of a layout's customization form.</summary>
    public class OptionsCustomizationForm
    {
        /// <summary>Where the form stood in the designer.</summary>
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }
}
