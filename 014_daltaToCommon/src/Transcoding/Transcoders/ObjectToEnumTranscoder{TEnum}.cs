using System;

namespace daltaTo.Common.Transcoding.Transcoders
{
    /// <summary>Transcoder to convert an object to an enum.</summary>
    public class ObjectToEnumTranscoder<TEnum> : ObjectValueTypeTranscoder<object, TEnum>
        where TEnum : struct
    {
        /// <summary>
        /// Text that names no value gives defaultValue when one is set.
        /// </summary>
        public ObjectToEnumTranscoder(TEnum? defaultValue = null, bool ignoreCase = true, IFormatProvider formatProvider = null)
            : base((s, f) => (TEnum)Enum.Parse(typeof(TEnum), s.ToString(), ignoreCase), defaultValue, formatProvider) { }
    }
}
