/*
 * Wraps a value-type transcoder so that null input becomes a null result without reaching the
 * wrapped converter. For the string variant, empty text also counts as null. Other input still
 * goes through the wrapped transcoder, with its fallback or exception on failure.
 */
namespace daltaTo.Common.Transcoding
{
    public class ObjectNullableValueTypeTranscoder<TInput, TOutput> : IObjectTranscoder<TInput, TOutput?>
        where TInput : class
        where TOutput : struct 
    {
        private readonly ObjectValueTypeTranscoder<TInput, TOutput> transcoder;

        public ObjectNullableValueTypeTranscoder(ObjectValueTypeTranscoder<TInput, TOutput> transcoder)
        {
            this.transcoder = transcoder;
        }

        /// <summary>
        /// Example over a StringToInt32Transcoder with no fallback: "" gives null, "42" gives 42,
        /// and "x" throws FormatException.
        /// </summary>
        public TOutput? Transcode(TInput input)
        {
            if (NullCheck(input))
            {
                return null;
            }

            return input.Transcoding<TInput, TOutput>(transcoder).Transcode();
        }

        protected virtual bool NullCheck(TInput @in)
        {
            return @in == null;
        }
    }

    public class StringNullableValueTypeTranscoder<TOutput> : ObjectNullableValueTypeTranscoder<string, TOutput>
         where TOutput : struct
    {
        public StringNullableValueTypeTranscoder(ObjectValueTypeTranscoder<string, TOutput> transcoder)
            : base(transcoder)
        {
        }

        protected override bool NullCheck(string @in)
        {
            return string.IsNullOrEmpty(@in);
        }
    }
}
