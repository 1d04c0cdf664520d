// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.Generic;

namespace DevExpress.Skins
{
    /// <summary>The installed skins.</summary>
    public class SkinManager
    {
        private static readonly SkinManager s_Default = new SkinManager();
        private readonly List<SkinContainer> m_Skins = new List<SkinContainer>
        {
            new SkinContainer("DevExpress Style"),
            new SkinContainer("Office 2010 Blue"),
            new SkinContainer("Office 2010 Silver"),
            new SkinContainer("Office 2010 Black")
        };

        /// <summary>The application's skins.</summary>
        public static SkinManager Default { get { return s_Default; } }

        /// <summary>The installed skins.</summary>
        public IList<SkinContainer> Skins { get { return m_Skins; } }

        /// <summary>Lets forms draw skinned borders; forms keep the system's borders here.</summary>
        public static void EnableFormSkins()
        {
        }
    }
}
