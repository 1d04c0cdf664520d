// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Skins
{
    /// <summary>An installed skin.</summary>
    public class SkinContainer
    {
        /// <summary>Creates the entry of a skin.</summary>
        internal SkinContainer(string skinName)
        {
            SkinName = skinName;
        }

        /// <summary>The skin's name.</summary>
        public string SkinName { get; private set; }
    }
}
