/*
 * Parses XML from a stream into an XDocument and disposes the stream, with
 * XDocumentToStreamTranscoder as the reverse.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class StreamToXDocumentTranscoder : ITwoWayObjectTranscoder<Stream, XDocument>
    {
    	public XDocument Transcode(Stream input)
        {
            // Default XmlReader settings reject DTDs, and the reader is disposed before the
            // stream.
            using (input)
            using (var reader = XmlReader.Create(input))
                return XDocument.Load(reader);
        }

        public ITwoWayObjectTranscoder<XDocument, Stream> GetReverseTranscoder()
        {
            return new XDocumentToStreamTranscoder();
        }
    }
}
