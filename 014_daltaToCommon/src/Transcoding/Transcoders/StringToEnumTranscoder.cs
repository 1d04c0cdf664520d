/*
 * Parses strings into enums with Enum.Parse, honouring ignoreCase, so numeric text such as "3" is
 * also accepted; the encoding and default value go to the base class.
 */
using System;
using System.Text;
using daltaTo.Common.Extensions;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class StringToEnumTranscoder<TEnum> : StringValueTypeTranscoder<TEnum>
        where TEnum : struct
    {
        public StringToEnumTranscoder(TEnum defaultValue = default(TEnum), bool ignoreCase = true, Encoding encoding = null)
            : base((s, f) => (TEnum)Enum.Parse(typeof(TEnum), s, ignoreCase), encoding, defaultValue)
        { }
    }
}
