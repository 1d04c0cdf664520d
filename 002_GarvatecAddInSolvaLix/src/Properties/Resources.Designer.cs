using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Garvatec.AddIn.SolvaLix.Properties
{
    /// <summary>
    /// The add-in's resources (Resources.resx), typed.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager s_ResourceManager;

        /// <summary>
        /// The manager reading the add-in's embedded resources, created on first use.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (s_ResourceManager == null)
                {
                    s_ResourceManager = new ResourceManager("Garvatec.AddIn.SolvaLix.Properties.Resources", typeof(Resources).Assembly);
                }

                return s_ResourceManager;
            }
        }

        /// <summary>
        /// The culture resources are looked up for; null for the current UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// The add-in's icon, shown beside its commands and views.
        /// </summary>
        internal static Icon favicon
        {
            get { return (Icon)ResourceManager.GetObject("favicon", Culture); }
        }
    }
}
