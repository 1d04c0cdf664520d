/*
 * Nullable enum conversion from objects, which delegates parsing to ObjectToEnumTranscoder{TEnum}
 * with the given default and case option and no format provider.
 */
using daltaTo.Common.Transcoding.Transcoders;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class ObjectToNullableEnumTranscoder<TEnum> : ObjectNullableValueTypeTranscoder<object, TEnum>
        where TEnum : struct
    {
        /// <summary>Initialises a new instance of the <see cref="ObjectToNullableEnumTranscoder{TEnum}"/> class.</summary>
        public ObjectToNullableEnumTranscoder(TEnum defaultValue = default(TEnum), bool ignoreCase = true)
            : base(new ObjectToEnumTranscoder<TEnum>(defaultValue, ignoreCase, null)) { }
    }
}
