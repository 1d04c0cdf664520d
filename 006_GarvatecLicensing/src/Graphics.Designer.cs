using System.ComponentModel;
using System.Drawing;
using System.Resources;

namespace Garvatec.Licensing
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
                    m_ResourceManager = new ResourceManager("Garvatec.Licensing.Graphics", typeof(Graphics).Assembly);

                return m_ResourceManager;
            }
        }

        /// <summary>
        /// The licensing evaluation dialog image (a blank placeholder of 250 x 300 pixels).
        /// </summary>
        internal static Bitmap licensing_evaluation_dialog
        {
            get { return (Bitmap)ResourceManager.GetObject("licensing_evaluation_dialog"); }
        }

        /// <summary>
        /// The panel gradient image (a blank placeholder of 208 x 145 pixels).
        /// </summary>
        internal static Bitmap panel_gradient
        {
            get { return (Bitmap)ResourceManager.GetObject("panel_gradient"); }
        }
    }
}
