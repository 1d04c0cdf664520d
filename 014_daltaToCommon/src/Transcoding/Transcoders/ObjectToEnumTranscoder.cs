/*
 * Converts a reference-type value to an enum by sending its ToString text through the string
 * ToEnum transcoding, with a default value and a case option.
 */
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class ObjectToEnumTranscoder<TInput, TEnum> : IObjectTranscoder<TInput, TEnum>
        where TEnum : struct
        where TInput : class
    {
        private readonly TEnum defaultValue;
        private readonly bool ignoreCase;

        public ObjectToEnumTranscoder(TEnum defaultValue = default(TEnum), bool ignoreCase = true)
        {
            this.defaultValue = defaultValue;
            this.ignoreCase = ignoreCase;
        }

        public TEnum Transcode(TInput input)
        {
            // A null input skips the chain and returns defaultValue directly, while a non-null
            // input relies on ToEnum to handle text it cannot parse.
            return input != null
                       ? input.ToString().Transcoding().ToEnum(defaultValue, ignoreCase).Transcode()
                       : defaultValue;
        }
    }
}
