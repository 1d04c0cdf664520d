// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.LookAndFeel;

namespace DevExpress.Skins
{
    /// <summary>The tab part of skins.</summary>
    public static class TabSkins
    {
        /// <summary>The name of the tab pane element.</summary>
        public const string SkinTabPane = "TabPane";

        /// <summary>The tab skin of a look-and-feel.</summary>
        public static Skin GetSkin(UserLookAndFeel lookAndFeel)
        {
            return new Skin();
        }
    }
}
