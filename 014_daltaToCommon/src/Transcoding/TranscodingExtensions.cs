using System.Linq;
using daltaTo.Common.Transcoding.Transcoders;

namespace daltaTo.Common.Transcoding
{
    /// <summary>
    /// Builds transcoding chains: a value starts one, and each transcoder added takes the output of
    /// the one before. Nothing runs until Transcode is called on the last link.
    /// </summary>
    public static class TranscodingExtensions
    {
        /// <summary>
        /// Starts a chain on the value.
        /// </summary>
        public static ITranscoderInput<TInput> Transcoding<TInput>(this TInput input)
        {
            return new TranscoderInput<TInput>(() => input);
        }

        /// <summary>
        /// Starts a chain on the value with its first transcoder.
        /// </summary>
        public static ITranscoderInput<TInput, TOutput> Transcoding<TInput, TOutput>(this TInput input, IObjectTranscoder<TInput, TOutput> transcoder)
        {
            return input.Transcoding().With(transcoder);
        }

        /// <summary>
        /// Adds a transcoder to the chain.
        /// </summary>
        public static ITranscoderInput<TInput, TOutput> With<TInput, TOutput>(this ITranscode<TInput> input, IObjectTranscoder<TInput, TOutput> transcoder)
        {
            return new TranscoderInput<TInput, TOutput>(input, transcoder);
        }

        /// <summary>
        /// Adds the parsing of the text as an enum value; text that names no value gives the
        /// default.
        /// </summary>
        public static ITranscoderInput<string, TEnum> ToEnum<TEnum>(this ITranscode<string> input, TEnum defaultValue, bool ignoreCase)
            where TEnum : struct
        {
            return input.With(new StringToEnumTranscoder<TEnum>(defaultValue, ignoreCase));
        }

        /// <summary>
        /// Adds the writing of the bytes as one string, each byte in the given numeric format
        /// (e.g. "x2" for two lowercase hex digits).
        /// </summary>
        public static ITranscoderInput<byte[], string> ToByteFormatString(this ITranscode<byte[]> input, string format)
        {
            return input.With(new ObjectTranscoder<byte[], string>(bytes => string.Concat(bytes.Select(b => b.ToString(format)))));
        }
    }
}
