/*
 * Binds ObjectValueTypeTranscoder to one Convert method per value type, each passed as a method
 * group matching the (object, IFormatProvider) overload. Every class takes an optional fallback
 * value and format provider and adds no behaviour of its own. A null input returns the fallback or
 * throws FormatException, and any conversion exception is replaced by the fallback when one was
 * given.
 */
using System;

namespace daltaTo.Common.Transcoding
{
    /// <summary>
    /// Non-string input goes through IConvertible, so the int 1 becomes true. A string must read
    /// "True" or "False" in any case, so "1" throws FormatException unless a fallback is set.
    /// </summary>
    public class ObjectToBooleanTranscoder : ObjectValueTypeTranscoder<object, bool>
    {
        public ObjectToBooleanTranscoder(bool? defaultValue = default(bool?), IFormatProvider formatProvider = null)
            : base(Convert.ToBoolean, defaultValue, formatProvider)
        {
        }
    }

    /// <summary>
    /// Values outside 0 to 255, for example the int 300, raise OverflowException, which the base
    /// turns into the fallback when one is given.
    /// </summary>
    public class ObjectToByteTranscoder : ObjectValueTypeTranscoder<object, byte>
    {
        public ObjectToByteTranscoder(byte? defaultValue = default(byte?), IFormatProvider formatProvider = null)
            : base(Convert.ToByte, defaultValue, formatProvider)
        {
        }
    }

    /// <summary>
    /// For string input the provider decides how dates are parsed. An input with no date
    /// conversion, such as an int, throws InvalidCastException, which the base also catches.
    /// </summary>
    public class ObjectToDateTimeTranscoder : ObjectValueTypeTranscoder<object, DateTime>
    {
        public ObjectToDateTimeTranscoder(DateTime? defaultValue = default(DateTime?), IFormatProvider formatProvider = null)
            : base(Convert.ToDateTime, defaultValue, formatProvider)
        {
        }
    }

    public class ObjectToDecimalTranscoder : ObjectValueTypeTranscoder<object, decimal>
    {
        public ObjectToDecimalTranscoder(decimal? defaultValue = default(decimal?), IFormatProvider formatProvider = null)
            : base(Convert.ToDecimal, defaultValue, formatProvider)
        {
        }
    }

    public class ObjectToDoubleTranscoder : ObjectValueTypeTranscoder<object, double>
    {
        public ObjectToDoubleTranscoder(double? defaultValue = default(double?), IFormatProvider formatProvider = null)
            : base(Convert.ToDouble, defaultValue, formatProvider)
        {
        }
    }

    public class ObjectToInt16Transcoder : ObjectValueTypeTranscoder<object, Int16>
    {
        public ObjectToInt16Transcoder(Int16? defaultValue = default(Int16?), IFormatProvider formatProvider = null)
            : base(Convert.ToInt16, defaultValue, formatProvider)
        {
        }
    }

    /// <summary>
    /// An empty string is not null here, so "" reaches Convert and fails with FormatException
    /// rather than taking the null path. ObjectToInt32Transcoder(0) turns "", "abc" and null all
    /// into 0.
    /// </summary>
    public class ObjectToInt32Transcoder : ObjectValueTypeTranscoder<object, Int32>
    {
        public ObjectToInt32Transcoder(Int32? defaultValue = default(Int32?), IFormatProvider formatProvider = null)
            : base(Convert.ToInt32, defaultValue, formatProvider)
        {
        }
    }

    public class ObjectToInt64Transcoder : ObjectValueTypeTranscoder<object, Int64>
    {
        public ObjectToInt64Transcoder(Int64? defaultValue = default(Int64?), IFormatProvider formatProvider = null)
            : base(Convert.ToInt64, defaultValue, formatProvider)
        {
        }
    }

    public class ObjectToSingleTranscoder : ObjectValueTypeTranscoder<object, Single>
    {
        public ObjectToSingleTranscoder(Single? defaultValue = default(Single?), IFormatProvider formatProvider = null)
            : base(Convert.ToSingle, defaultValue, formatProvider)
        {
        }
    }

    /// <summary>
    /// Negative input such as -1 overflows the unsigned targets and follows the same fallback rule.
    /// </summary>
    public class ObjectToUInt16Transcoder : ObjectValueTypeTranscoder<object, UInt16>
    {
        public ObjectToUInt16Transcoder(UInt16? defaultValue = default(UInt16?), IFormatProvider formatProvider = null)
            : base(Convert.ToUInt16, defaultValue, formatProvider)
        {
        }
    }

    public class ObjectToUInt32Transcoder : ObjectValueTypeTranscoder<object, UInt32>
    {
        public ObjectToUInt32Transcoder(UInt32? defaultValue = default(UInt32?), IFormatProvider formatProvider = null)
            : base(Convert.ToUInt32, defaultValue, formatProvider)
        {
        }
    }

    public class ObjectToUInt64Transcoder : ObjectValueTypeTranscoder<object, UInt64>
    {
        public ObjectToUInt64Transcoder(UInt64? defaultValue = default(UInt64?), IFormatProvider formatProvider = null)
            : base(Convert.ToUInt64, defaultValue, formatProvider)
        {
        }
    }
}
