using System;
using System.IO;

namespace Garvatec.Serialization
{
    /// <summary>
    /// Reads and writes the values of a session file that BinaryReader and BinaryWriter do not
    /// handle themselves (null strings, dates with offsets, versions, ids).
    /// </summary>
    internal static class BinaryFormat
    {
        /// <summary>
        /// Writes a string that may be null: a presence flag, then the string.
        /// </summary>
        public static void WriteString(BinaryWriter writer, string value)
        {
            writer.Write(value != null);
            if (value != null)
            {
                writer.Write(value);
            }
        }

        /// <summary>
        /// Reads a string written by <see cref="WriteString"/>.
        /// </summary>
        public static string ReadString(BinaryReader reader)
        {
            return reader.ReadBoolean() ? reader.ReadString() : null;
        }

        /// <summary>
        /// Writes a point in time as its ticks and its offset from UTC in minutes.
        /// </summary>
        public static void WriteDateTimeOffset(BinaryWriter writer, DateTimeOffset value)
        {
            writer.Write(value.Ticks);
            writer.Write((short)value.Offset.TotalMinutes);
        }

        /// <summary>
        /// Reads a point in time written by <see cref="WriteDateTimeOffset"/>.
        /// </summary>
        public static DateTimeOffset ReadDateTimeOffset(BinaryReader reader)
        {
            long ticks = reader.ReadInt64();
            short offsetMinutes = reader.ReadInt16();
            return new DateTimeOffset(ticks, TimeSpan.FromMinutes(offsetMinutes));
        }

        /// <summary>
        /// Writes a version that may be null, as its text.
        /// </summary>
        public static void WriteVersion(BinaryWriter writer, Version value)
        {
            WriteString(writer, value == null ? null : value.ToString());
        }

        /// <summary>
        /// Reads a version written by <see cref="WriteVersion"/>.
        /// </summary>
        public static Version ReadVersion(BinaryReader reader)
        {
            string text = ReadString(reader);
            return text == null ? null : new Version(text);
        }

        /// <summary>
        /// Writes an id as its 16 bytes.
        /// </summary>
        public static void WriteGuid(BinaryWriter writer, Guid value)
        {
            writer.Write(value.ToByteArray());
        }

        /// <summary>
        /// Reads an id written by <see cref="WriteGuid"/>.
        /// </summary>
        public static Guid ReadGuid(BinaryReader reader)
        {
            byte[] bytes = reader.ReadBytes(16);
            if (bytes.Length != 16)
            {
                throw new EndOfStreamException("The stream ended inside an id.");
            }

            return new Guid(bytes);
        }
    }
}
