using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Garvatec.Server.Admin.Properties
{
    /// <summary>
    /// Typed access to the images in Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager s_ResourceManager;
        private static CultureInfo s_Culture;

        /// <summary>
        /// The resource manager of Resources.resx, made on first use.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (s_ResourceManager == null)
                {
                    s_ResourceManager = new ResourceManager("Garvatec.Server.Admin.Properties.Resources", typeof(Resources).Assembly);
                }

                return s_ResourceManager;
            }
        }

        /// <summary>
        /// The culture the lookups use; null for the current UI culture.
        /// </summary>
        internal static CultureInfo Culture
        {
            get { return s_Culture; }
            set { s_Culture = value; }
        }

        /// <summary>
        /// The warning sign shown beside a problem notice.
        /// </summary>
        internal static Bitmap Warning
        {
            get { return (Bitmap)ResourceManager.GetObject("Warning", s_Culture); }
        }

        /// <summary>
        /// The information sign shown beside a notice.
        /// </summary>
        internal static Bitmap info
        {
            get { return (Bitmap)ResourceManager.GetObject("info", s_Culture); }
        }

        /// <summary>
        /// The purchase button image.
        /// </summary>
        internal static Bitmap Buy
        {
            get { return (Bitmap)ResourceManager.GetObject("Buy", s_Culture); }
        }

        /// <summary>
        /// The enter-key button image.
        /// </summary>
        internal static Bitmap keys_32x32
        {
            get { return (Bitmap)ResourceManager.GetObject("keys_32x32", s_Culture); }
        }

        /// <summary>
        /// The reactivate-key button image.
        /// </summary>
        internal static Bitmap Download
        {
            get { return (Bitmap)ResourceManager.GetObject("Download", s_Culture); }
        }

        /// <summary>
        /// The live chat button image.
        /// </summary>
        internal static Bitmap Help_32x32
        {
            get { return (Bitmap)ResourceManager.GetObject("Help_32x32", s_Culture); }
        }

        /// <summary>
        /// The footer of the about dialog.
        /// </summary>
        internal static Bitmap about_dialog_footer
        {
            get { return (Bitmap)ResourceManager.GetObject("about_dialog_footer", s_Culture); }
        }

        /// <summary>
        /// The logo of the about dialog.
        /// </summary>
        internal static Bitmap about_dialog_logo
        {
            get { return (Bitmap)ResourceManager.GetObject("about_dialog_logo", s_Culture); }
        }
    }
}
