/*
 * XML conversions between streams, XDocuments and objects. The two writers put their output into a
 * new MemoryStream and rewind it to 0, and the stream-to-object transcoder disposes its input.
 * FilePathToObjectTranscoder chains three steps: read the file as text, turn the text into a
 * stream, and pass the stream to a stream transcoder, which is XmlSerializer by default.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class XDocumentToStreamTranscoder : ITwoWayObjectTranscoder<XDocument, Stream>
    {
        public Stream Transcode(XDocument input)
        {
            var stream = new MemoryStream();
            input.Save(stream);
            // Save leaves the position at the end, so without this rewind a reader would see no
            // data.
            stream.Position = 0;
            return stream;
        }

        public ITwoWayObjectTranscoder<Stream, XDocument> GetReverseTranscoder()
        {
            return new StreamToXDocumentTranscoder();
        }
    }

    public class StreamToObjectXmlSerializerTranscoder<TOutput> : ITwoWayObjectTranscoder<Stream, TOutput>
    {
        public TOutput Transcode(Stream input)
        {
            // The input is disposed even when deserialisation throws, and XmlSerializer throws
            // InvalidOperationException for malformed or mismatched XML.
            using (input)
            {
                var serialiser = new XmlSerializer(typeof (TOutput));
                return (TOutput) serialiser.Deserialize(input);
            }
        }

        public ITwoWayObjectTranscoder<TOutput, Stream> GetReverseTranscoder()
        {
            return new ObjectToStreamXmlSerializerTranscoder<TOutput>();
        }
    }

    public class FilePathToObjectTranscoder<TOutput> : IObjectTranscoder<string, TOutput>
    {
        private readonly IObjectTranscoder<Stream, TOutput> transcoder;

        public FilePathToObjectTranscoder(IObjectTranscoder<Stream, TOutput> transcoder = null)
        {
            // A null argument selects XmlSerializer deserialisation of TOutput.
            this.transcoder = transcoder ?? new StreamToObjectXmlSerializerTranscoder<TOutput>();
        }

        public TOutput Transcode(string input)
        {
            // The file is read fully into a string and then re-encoded with the default encoding
            // of StringToStreamTranscoder, so the bytes passed on may differ from the file's own
            // bytes.
            return input
            .Transcoding()
            .With(new FilePathToFileContentsTranscoder())
            .With(new StringToStreamTranscoder())
            .With(transcoder)
            .Transcode();
        }
    }

    public class ObjectToStreamXmlSerializerTranscoder<TInput> : ITwoWayObjectTranscoder<TInput, Stream>
    {
        public Stream Transcode(TInput input)
        {
            var serialiser = new XmlSerializer(typeof(TInput));
            var stream = new MemoryStream();
            // Disposing the writer flushes the buffered XML, and because
            // XmlWriterSettings.CloseOutput defaults to false, the MemoryStream stays open for the
            // rewind.
            using (var writer = XmlWriter.Create(stream, new XmlWriterSettings {Indent = true}))
                serialiser.Serialize(writer, input);
            // Rewound so the caller, or the reverse transcoder, reads from the first byte.
            stream.Position = 0;
            
            return stream;
        }

        public ITwoWayObjectTranscoder<Stream, TInput> GetReverseTranscoder()
        {
            return new StreamToObjectXmlSerializerTranscoder<TInput>();
        }
    }
}
