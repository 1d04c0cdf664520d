// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.LookAndFeel;

namespace DevExpress.Skins
{
    /// <summary>The common part of skins.</summary>
    public static class CommonSkins
    {
        /// <summary>The skin of a look-and-feel.</summary>
        public static Skin GetSkin(UserLookAndFeel lookAndFeel)
        {
            return new Skin();
        }
    }
}
