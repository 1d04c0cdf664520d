/*
 * Applies a conversion supplied by the caller to an object, and returns a fixed default for null
 * input or when the conversion throws.
 */
using System;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class ObjectToObjectTranscoder<TOutput> : IObjectTranscoder<object, TOutput>
    {
        private readonly Func<object, TOutput> convert;
        private readonly TOutput defaultValue;

        public ObjectToObjectTranscoder(Func<object, TOutput> convert, TOutput defaultValue = default(TOutput))
        {
            this.convert = convert;
            this.defaultValue = defaultValue;
        }

        public TOutput Transcode(object input)
        {
            if (input == null) return defaultValue;

            // Every exception is swallowed, so a failing conversion cannot be told apart from null
            // input; for example, o => (int)o applied to "x" yields defaultValue.
            try
            {
                return convert(input);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
