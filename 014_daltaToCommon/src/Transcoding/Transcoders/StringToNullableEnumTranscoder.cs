/*
 * Nullable enum parsing from strings that wraps StringToEnumTranscoder with the given default and
 * case option, leaving the encoding at its default.
 */
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class StringToNullableEnumTranscoder<TEnum> : StringNullableValueTypeTranscoder<TEnum>
        where TEnum : struct
    {
        public StringToNullableEnumTranscoder(TEnum defaultValue = default(TEnum), bool ignoreCase = true)
            : base(new StringToEnumTranscoder<TEnum>(defaultValue, ignoreCase)) { }
    }
}
