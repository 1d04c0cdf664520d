// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;
using System.Reflection;

namespace DevExpress.Skins
{
    /// <summary>The named colours of a skin: the system colours of the same names.</summary>
    public class SkinColors
    {
        /// <summary>The colour of a name; the control colour for an unknown name.</summary>
        public Color GetColor(string name)
        {
            var property = typeof(SystemColors).GetProperty(name ?? string.Empty, BindingFlags.Public | BindingFlags.Static);
            return (property == null) ? SystemColors.Control : (Color)property.GetValue(null, null);
        }
    }
}
