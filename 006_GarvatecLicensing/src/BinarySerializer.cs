using System;
using System.IO;
using System.Text;

namespace Garvatec.Licensing
{
    /// <summary>
    /// Writes and reads the fixed-layout values of license definitions, activations and the secure
    /// date store.
    /// </summary>
    /// <remarks>
    /// Numbers are written most significant byte first. A string is a presence byte (0 for null)
    /// followed, when present, by its UTF-8 byte count (Int32) and the bytes. A date is its clock
    /// ticks (Int64) followed by its offset from UTC in minutes (Int16). Reading past the end of the
    /// data throws <see cref="EndOfStreamException"/>.
    /// </remarks>
    internal static class BinarySerializer
    {
        private static readonly UTF8Encoding s_Encoding = new UTF8Encoding(false, true);

        /// <summary>
        /// The bytes of a 32-bit number.
        /// </summary>
        public static byte[] SerializeValue(int value)
        {
            return ToBytes(value, 4);
        }

        /// <summary>
        /// The bytes of a string, which may be null.
        /// </summary>
        public static byte[] SerializeValue(string value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                SerializeValue(stream, value);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Writes a 16-bit number.
        /// </summary>
        public static void SerializeValue(MemoryStream stream, short value)
        {
            Write(stream, ToBytes(value, 2));
        }

        /// <summary>
        /// Writes a date with its offset from UTC.
        /// </summary>
        public static void SerializeValue(MemoryStream stream, DateTimeOffset value)
        {
            Write(stream, ToBytes(value.Ticks, 8));
            Write(stream, ToBytes((short)value.Offset.TotalMinutes, 2));
        }

        /// <summary>
        /// Writes a string, which may be null.
        /// </summary>
        public static void SerializeValue(MemoryStream stream, string value)
        {
            if (value == null)
            {
                stream.WriteByte(0);
                return;
            }

            byte[] text = s_Encoding.GetBytes(value);
            stream.WriteByte(1);
            Write(stream, ToBytes(text.Length, 4));
            Write(stream, text);
        }

        /// <summary>
        /// Reads a 32-bit number.
        /// </summary>
        public static void DeserializeValue(MemoryStream stream, out int value)
        {
            value = (int)FromBytes(Read(stream, 4));
        }

        /// <summary>
        /// Reads a 16-bit number.
        /// </summary>
        public static void DeserializeValue(MemoryStream stream, out short value)
        {
            value = (short)FromBytes(Read(stream, 2));
        }

        /// <summary>
        /// Reads a date with its offset from UTC. The value is only replaced once the whole date
        /// has been read and makes a valid date.
        /// </summary>
        public static void DeserializeValue(MemoryStream stream, ref DateTimeOffset value)
        {
            long ticks = FromBytes(Read(stream, 8));
            short offsetMinutes = (short)FromBytes(Read(stream, 2));
            value = new DateTimeOffset(ticks, TimeSpan.FromMinutes(offsetMinutes));
        }

        /// <summary>
        /// Reads a string, which may be null.
        /// </summary>
        public static void DeserializeValue(MemoryStream stream, out string value)
        {
            int presence = stream.ReadByte();
            if (presence < 0)
                throw new EndOfStreamException("The data ended before a string.");

            if (presence == 0)
            {
                value = null;
                return;
            }

            int length = (int)FromBytes(Read(stream, 4));
            // A length beyond the data left means the data is damaged; it is refused before any
            // buffer of that size is made.
            if (length < 0 || length > stream.Length - stream.Position)
                throw new InvalidDataException("The string length does not fit the data.");

            value = s_Encoding.GetString(Read(stream, length));
        }

        private static byte[] ToBytes(long value, int count)
        {
            byte[] bytes = new byte[count];
            for (int index = count - 1; index >= 0; index--)
            {
                bytes[index] = (byte)(value & 0xFF);
                value >>= 8;
            }

            return bytes;
        }

        private static long FromBytes(byte[] bytes)
        {
            // The top byte is read as signed so that negative numbers of every width come back.
            long value = (sbyte)bytes[0];
            for (int index = 1; index < bytes.Length; index++)
            {
                value = (value << 8) | bytes[index];
            }

            return value;
        }

        private static void Write(MemoryStream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }

        private static byte[] Read(MemoryStream stream, int count)
        {
            byte[] bytes = new byte[count];
            int read = 0;
            while (read < count)
            {
                int chunk = stream.Read(bytes, read, count - read);
                if (chunk <= 0)
                    throw new EndOfStreamException("The data ended before the value was complete.");
                read += chunk;
            }

            return bytes;
        }
    }
}
