using System.ComponentModel;
using System.Drawing;
using System.Resources;

namespace Garvatec.Licensing.Windows.Internal
{
    /// <summary>
    /// The images of the licensing views, read from Graphics.resx beside this file.
    /// </summary>
    internal static class Graphics
    {
        private static ResourceManager m_ResourceManager;

        /// <summary>
        /// The resource manager of these images.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (m_ResourceManager == null)
                    m_ResourceManager = new ResourceManager("Garvatec.Licensing.Windows.Internal.Graphics", typeof(Graphics).Assembly);

                return m_ResourceManager;
            }
        }

        /// <summary>
        /// The licensing activation dialog image (a blank placeholder of 250 x 300 pixels).
        /// </summary>
        internal static Bitmap licensing_activation_dialog
        {
            get { return (Bitmap)ResourceManager.GetObject("licensing_activation_dialog"); }
        }

        /// <summary>
        /// The licensing enterkey dialog image (a blank placeholder of 250 x 300 pixels).
        /// </summary>
        internal static Bitmap licensing_enterkey_dialog
        {
            get { return (Bitmap)ResourceManager.GetObject("licensing_enterkey_dialog"); }
        }

        /// <summary>
        /// The licensing expired dialog image (a blank placeholder of 250 x 300 pixels).
        /// </summary>
        internal static Bitmap licensing_expired_dialog
        {
            get { return (Bitmap)ResourceManager.GetObject("licensing_expired_dialog"); }
        }

        /// <summary>
        /// The licensing finished dialog image (a blank placeholder of 250 x 300 pixels).
        /// </summary>
        internal static Bitmap licensing_finished_dialog
        {
            get { return (Bitmap)ResourceManager.GetObject("licensing_finished_dialog"); }
        }

        /// <summary>
        /// The licensing manual dialog image (a blank placeholder of 250 x 300 pixels).
        /// </summary>
        internal static Bitmap licensing_manual_dialog
        {
            get { return (Bitmap)ResourceManager.GetObject("licensing_manual_dialog"); }
        }
    }
}
