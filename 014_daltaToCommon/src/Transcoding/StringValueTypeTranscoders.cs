/*
 * Covers the same target types as the object transcoders, but builds on StringValueTypeTranscoder,
 * which treats both null and empty text as missing: "" returns the fallback or throws
 * FormatException before any Convert call. Each class passes the Convert overload taking (string,
 * IFormatProvider). When no provider is given it is null, and Convert then parses with the current
 * culture, so separators in numbers and dates follow the thread's culture.
 */
using System;

namespace daltaTo.Common.Transcoding
{
    /// <summary>
    /// Only "True" or "False", in any case and with surrounding white space, are accepted. "yes" or
    /// "1" fail and take the fallback or throw.
    /// </summary>
    public class StringToBooleanTranscoder : StringValueTypeTranscoder<bool>
    {
        public StringToBooleanTranscoder(bool? defaultValue = default(bool?), IFormatProvider formatProvider = null)
            : base(Convert.ToBoolean, defaultValue, formatProvider)
        {
        }
    }

    /// <summary>
    /// Text such as "256" or "-1" overflows and follows the same fallback rule, while "12.0" fails
    /// as a format error.
    /// </summary>
    public class StringToByteTranscoder : StringValueTypeTranscoder<byte>
    {
        public StringToByteTranscoder(byte? defaultValue = default(byte?), IFormatProvider formatProvider = null)
            : base(Convert.ToByte, defaultValue, formatProvider)
        {
        }
    }

    /// <summary>
    /// A whitespace-only string passes the empty check, reaches Convert.ToDateTime and fails there,
    /// taking the fallback if one is set.
    /// </summary>
    public class StringToDateTimeTranscoder : StringValueTypeTranscoder<DateTime>
    {
        public StringToDateTimeTranscoder(DateTime? defaultValue = default(DateTime?), IFormatProvider formatProvider = null)
            : base(Convert.ToDateTime, defaultValue, formatProvider)
        {
        }
    }

    public class StringToDecimalTranscoder : StringValueTypeTranscoder<decimal>
    {
        public StringToDecimalTranscoder(decimal? defaultValue = default(decimal?), IFormatProvider formatProvider = null)
            : base(Convert.ToDecimal, defaultValue, formatProvider)
        {
        }
    }

    public class StringToDoubleTranscoder : StringValueTypeTranscoder<double>
    {
        public StringToDoubleTranscoder(double? defaultValue = default(double?), IFormatProvider formatProvider = null)
            : base(Convert.ToDouble, defaultValue, formatProvider)
        {
        }
    }

    public class StringToInt16Transcoder : StringValueTypeTranscoder<Int16>
    {
        public StringToInt16Transcoder(Int16? defaultValue = default(Int16?), IFormatProvider formatProvider = null)
            : base(Convert.ToInt16, defaultValue, formatProvider)
        {
        }
    }

    /// <summary>
    /// Example: StringToInt32Transcoder(-1) gives 42 for "42" and gives -1 for "", "4x" and
    /// "99999999999". StringToInt32Transcoder() with no fallback throws on each of those three.
    /// </summary>
    public class StringToInt32Transcoder : StringValueTypeTranscoder<Int32>
    {
        public StringToInt32Transcoder(Int32? defaultValue = default(Int32?), IFormatProvider formatProvider = null)
            : base(Convert.ToInt32, defaultValue, formatProvider)
        {
        }
    }

    public class StringToInt64Transcoder : StringValueTypeTranscoder<Int64>
    {
        public StringToInt64Transcoder(Int64? defaultValue = default(Int64?), IFormatProvider formatProvider = null)
            : base(Convert.ToInt64, defaultValue, formatProvider)
        {
        }
    }

    public class StringToSingleTranscoder : StringValueTypeTranscoder<Single>
    {
        public StringToSingleTranscoder(Single? defaultValue = default(Single?), IFormatProvider formatProvider = null)
            : base(Convert.ToSingle, defaultValue, formatProvider)
        {
        }
    }

    public class StringToUInt16Transcoder : StringValueTypeTranscoder<UInt16>
    {
        public StringToUInt16Transcoder(UInt16? defaultValue = default(UInt16?), IFormatProvider formatProvider = null)
            : base(Convert.ToUInt16, defaultValue, formatProvider)
        {
        }
    }

    public class StringToUInt32Transcoder : StringValueTypeTranscoder<UInt32>
    {
        public StringToUInt32Transcoder(UInt32? defaultValue = default(UInt32?), IFormatProvider formatProvider = null)
            : base(Convert.ToUInt32, defaultValue, formatProvider)
        {
        }
    }

    public class StringToUInt64Transcoder : StringValueTypeTranscoder<UInt64>
    {
        public StringToUInt64Transcoder(UInt64? defaultValue = default(UInt64?), IFormatProvider formatProvider = null)
            : base(Convert.ToUInt64, defaultValue, formatProvider)
        {
        }
    }
}
