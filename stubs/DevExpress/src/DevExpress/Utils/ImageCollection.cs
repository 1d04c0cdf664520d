// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>A list of images shared by controls; held in a WinForms image list.</summary>
    public class ImageCollection : Component, ISupportInitialize
    {
        private readonly ImageList m_ImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit };

        /// <summary>Creates an empty collection.</summary>
        public ImageCollection()
        {
        }

        /// <summary>Creates a collection that the container disposes.</summary>
        public ImageCollection(IContainer container)
            : this()
        {
            container?.Add(this);
        }

        /// <summary>The size of each image.</summary>
        public Size ImageSize
        {
            get { return m_ImageList.ImageSize; }
            set { m_ImageList.ImageSize = value; }
        }

        /// <summary>Loads the images stored in resources.</summary>
        public ImageCollectionStreamer ImageStream
        {
            get
            {
                var streamer = new ImageCollectionStreamer();
                foreach (Image image in m_ImageList.Images)
                {
                    streamer.Images.Add(image);
                }

                return streamer;
            }
            set
            {
                m_ImageList.Images.Clear();
                if (value != null)
                {
                    foreach (var image in value.Images)
                    {
                        m_ImageList.Images.Add(image);
                    }
                }
            }
        }

        /// <summary>The images.</summary>
        public ImageList.ImageCollection Images { get { return m_ImageList.Images; } }

        /// <summary>The WinForms image list holding the images, for WinForms controls.</summary>
        internal ImageList ImageList { get { return m_ImageList; } }

        /// <summary>Starts initialization by the designer.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Ends initialization by the designer.</summary>
        public void EndInit()
        {
        }

        /// <summary>Releases the image list.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_ImageList.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
