// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace DevExpress.Utils
{
    /// <summary>The serialized images of an image collection, as resources store them.</summary>
    [Serializable]
    public class ImageCollectionStreamer : ISerializable
    {
        private readonly List<Image> m_Images = new List<Image>();

        /// <summary>Creates an empty set.</summary>
        public ImageCollectionStreamer()
        {
        }

        /// <summary>Reads the images from serialized data.</summary>
        protected ImageCollectionStreamer(SerializationInfo info, StreamingContext context)
        {
            var count = info.GetInt32("Count");
            for (int index = 0; index < count; index++)
            {
                m_Images.Add((Image)info.GetValue("Image" + index, typeof(Image)));
            }
        }

        /// <summary>The images held.</summary>
        internal IList<Image> Images { get { return m_Images; } }

        /// <summary>Writes the images.</summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Count", m_Images.Count);
            for (int index = 0; index < m_Images.Count; index++)
            {
                info.AddValue("Image" + index, m_Images[index]);
            }
        }
    }
}
