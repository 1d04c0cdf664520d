/*
 * Pairs an enum value with readable text, taken from a DescriptionAttribute on the matching enum
 * field when one exists, or otherwise from the value's ToString.
 */
using daltaTo.Common.Data;

namespace daltaTo.Common.Transcoding.Transcoders
{
    public class EnumToEnumDescriptorTranscoder<TEnum> : IObjectTranscoder<TEnum, EnumDescriptor<TEnum>>
        where TEnum : struct
    {
        public EnumDescriptor<TEnum> Transcode(TEnum input)
        {
            return new EnumDescriptor<TEnum>(input, GetDescription(input));
        }

        private static string GetDescription(TEnum value)
        {
            // ToString gives a member name only for a single defined value, so combined flags such
            // as "A, B" or an undefined number such as "5" match no field and leave fi null.
            var fi = value.GetType().GetField(value.ToString());
            if (fi == null) return value.ToString();

            var attributes =
                (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes(
                    typeof(System.ComponentModel.DescriptionAttribute), false);

            // Only the first attribute is used, and inherited attributes are not searched.
            if (attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            return value.ToString();
        }
    }
}
