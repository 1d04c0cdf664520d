using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Garvatec.Serialization
{
    /// <summary>
    /// The types an event metric's values are stored as in a session file, and how each is
    /// written: a value of any other type is stored as its text.
    /// </summary>
    internal static class MetricValueFormat
    {
        /// <summary>The code written for a missing (null) value.</summary>
        private const byte NullCode = 0;

        /// <summary>
        /// A type's position is its code in the file, so the entries must keep their places; moving
        /// or inserting one would make files already written read their values as another type.
        /// Index 0 is null so that code 0 is left free for a null value.
        /// </summary>
        private static readonly Type[] s_Types =
        {
            null, typeof(string), typeof(bool), typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint),
            typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal), typeof(TimeSpan), typeof(DateTime),
            typeof(DateTimeOffset), typeof(Guid)
        };

        private static readonly HashSet<Type> s_Trendable = new HashSet<Type>
        {
            typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint), typeof(long), typeof(ulong),
            typeof(float), typeof(double), typeof(decimal), typeof(TimeSpan)
        };

        /// <summary>
        /// The type values of the type given are stored as.
        /// </summary>
        public static Type GetSerializedType(Type type)
        {
            // A nullable type is stored as the type it wraps, so int? is stored as int. Any type
            // missing from s_Types, such as an enum, falls back to string, and Convert then stores
            // its invariant text.
            Type underlying = Nullable.GetUnderlyingType(type) ?? type;
            return Array.IndexOf(s_Types, underlying) > 0 ? underlying : typeof(string);
        }

        /// <summary>
        /// True when values of the type given (a stored type) can be summarised as numbers.
        /// </summary>
        public static bool IsTrendable(Type serializedType)
        {
            return s_Trendable.Contains(serializedType);
        }

        /// <summary>
        /// The number a value contributes to a summary (durations in milliseconds), or null when it is not a number.
        /// </summary>
        public static double? ToDouble(object value)
        {
            if (value == null)
            {
                return null;
            }

            if (value is TimeSpan)
            {
                return ((TimeSpan)value).TotalMilliseconds;
            }

            // Only the exact stored numeric types count, so a bool, or a string that holds digits,
            // gives null.
            if (s_Trendable.Contains(value.GetType()))
            {
                return System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }

            return null;
        }

        /// <summary>
        /// Converts a value to the stored type given.
        /// </summary>
        /// <exception cref="ArgumentException">The value cannot be converted.</exception>
        public static object Convert(object value, Type serializedType)
        {
            // Null passes through unchanged, as WriteValue stores it as code 0. A value that
            // already has the stored type also passes through unchanged.
            if (value == null || value.GetType() == serializedType)
            {
                return value;
            }

            if (serializedType == typeof(string))
            {
                return System.Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            // The DateTimeOffset constructor takes its offset from the DateTime's Kind: zero for
            // UTC, otherwise the local offset.
            if (serializedType == typeof(DateTimeOffset) && value is DateTime)
            {
                return new DateTimeOffset((DateTime)value);
            }

            // ChangeType cannot produce TimeSpan, Guid or DateTimeOffset, so those targets skip
            // it. Its own failures are swallowed, so every failed conversion ends in the same
            // ArgumentException. For example, int 300 to byte overflows, and the text "abc" to int
            // raises a FormatException.
            if (value is IConvertible && serializedType != typeof(TimeSpan) && serializedType != typeof(Guid) && serializedType != typeof(DateTimeOffset))
            {
                try
                {
                    return System.Convert.ChangeType(value, serializedType, CultureInfo.InvariantCulture);
                }
                catch (InvalidCastException)
                {
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            throw new ArgumentException("A value of type " + value.GetType().FullName + " cannot be stored as " + serializedType.FullName + ".", "value");
        }

        /// <summary>
        /// Writes the code of a stored type.
        /// </summary>
        public static void WriteType(BinaryWriter writer, Type serializedType)
        {
            // The type given must be one of the s_Types entries, which GetSerializedType ensures,
            // because its index is the code written.
            writer.Write((byte)Array.IndexOf(s_Types, serializedType));
        }

        /// <summary>
        /// Reads the code of a stored type.
        /// </summary>
        /// <exception cref="InvalidDataException">The code is not one of a stored type.</exception>
        public static Type ReadType(BinaryReader reader)
        {
            return TypeOf(reader.ReadByte());
        }

        private static Type TypeOf(byte code)
        {
            // Code 0 is rejected because it means null, which ReadValue handles before calling
            // here. A code past the end of the table comes from damaged data or a kind this table
            // lacks.
            if (code == NullCode || code >= s_Types.Length)
            {
                throw new InvalidDataException("Unknown metric value type " + code + ".");
            }

            return s_Types[code];
        }

        /// <summary>
        /// Writes a value (already of a stored type, or null) with the code of its type.
        /// </summary>
        public static void WriteValue(BinaryWriter writer, object value)
        {
            if (value == null)
            {
                writer.Write(NullCode);
                return;
            }

            // The type code goes first so that ReadValue knows which reader call, and so how many
            // bytes, follow. The value must already have a stored type, as Convert produces.
            WriteType(writer, value.GetType());
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.String:
                    writer.Write((string)value);
                    break;
                case TypeCode.Boolean:
                    writer.Write((bool)value);
                    break;
                case TypeCode.Byte:
                    writer.Write((byte)value);
                    break;
                case TypeCode.SByte:
                    writer.Write((sbyte)value);
                    break;
                case TypeCode.Int16:
                    writer.Write((short)value);
                    break;
                case TypeCode.UInt16:
                    writer.Write((ushort)value);
                    break;
                case TypeCode.Int32:
                    writer.Write((int)value);
                    break;
                case TypeCode.UInt32:
                    writer.Write((uint)value);
                    break;
                case TypeCode.Int64:
                    writer.Write((long)value);
                    break;
                case TypeCode.UInt64:
                    writer.Write((ulong)value);
                    break;
                case TypeCode.Single:
                    writer.Write((float)value);
                    break;
                case TypeCode.Double:
                    writer.Write((double)value);
                    break;
                case TypeCode.Decimal:
                    writer.Write((decimal)value);
                    break;
                case TypeCode.DateTime:
                    // ToBinary keeps the DateTime's Kind along with its ticks, and FromBinary in
                    // ReadValue restores both.
                    writer.Write(((DateTime)value).ToBinary());
                    break;
                default:
                    // TimeSpan, DateTimeOffset and Guid all have TypeCode.Object, so each of them
                    // lands here. A TimeSpan is stored as its 64-bit tick count.
                    if (value is TimeSpan)
                    {
                        writer.Write(((TimeSpan)value).Ticks);
                    }
                    else if (value is DateTimeOffset)
                    {
                        BinaryFormat.WriteDateTimeOffset(writer, (DateTimeOffset)value);
                    }
                    else
                    {
                        BinaryFormat.WriteGuid(writer, (Guid)value);
                    }

                    break;
            }
        }

        /// <summary>
        /// Reads a value written by <see cref="WriteValue"/>.
        /// </summary>
        public static object ReadValue(BinaryReader reader)
        {
            byte code = reader.ReadByte();
            if (code == NullCode)
            {
                return null;
            }

            Type type = TypeOf(code);
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.String:
                    return reader.ReadString();
                case TypeCode.Boolean:
                    return reader.ReadBoolean();
                case TypeCode.Byte:
                    return reader.ReadByte();
                case TypeCode.SByte:
                    return reader.ReadSByte();
                case TypeCode.Int16:
                    return reader.ReadInt16();
                case TypeCode.UInt16:
                    return reader.ReadUInt16();
                case TypeCode.Int32:
                    return reader.ReadInt32();
                case TypeCode.UInt32:
                    return reader.ReadUInt32();
                case TypeCode.Int64:
                    return reader.ReadInt64();
                case TypeCode.UInt64:
                    return reader.ReadUInt64();
                case TypeCode.Single:
                    return reader.ReadSingle();
                case TypeCode.Double:
                    return reader.ReadDouble();
                case TypeCode.Decimal:
                    return reader.ReadDecimal();
                case TypeCode.DateTime:
                    return DateTime.FromBinary(reader.ReadInt64());
                default:
                    // Only TimeSpan, DateTimeOffset or Guid can reach here, because TypeOf returns
                    // only s_Types entries; whatever is neither of the first two is a Guid.
                    if (type == typeof(TimeSpan))
                    {
                        return new TimeSpan(reader.ReadInt64());
                    }

                    if (type == typeof(DateTimeOffset))
                    {
                        return BinaryFormat.ReadDateTimeOffset(reader);
                    }

                    return BinaryFormat.ReadGuid(reader);
            }
        }
    }
}
