using System;
using System.IO;
using Garvatec.Monitor;

namespace Garvatec.Serialization
{
    /// <summary>
    /// The layout of a session file: an eight-byte signature, the length of the header block,
    /// the header block (a <see cref="SessionHeader"/> followed by spare room so that it can be
    /// rewritten in place as the session goes on), then packets to the end of the file, each its
    /// type (one byte), its payload length (four bytes) and its payload.
    /// </summary>
    internal static class SessionFileFormat
    {
        /// <summary>The bytes every session file starts with.</summary>
        private static readonly byte[] s_Signature = { (byte)'G', (byte)'L', (byte)'F', 0x1A, (byte)'S', (byte)'E', (byte)'S', (byte)'N' };

        /// <summary>Spare room left after the header so that later values fit in place.</summary>
        private const int HeaderSpare = 1024;

        /// <summary>The bytes a packet's type and length take before its payload.</summary>
        public const int PacketPrefixLength = 5;

        /// <summary>
        /// Writes the signature and the header block at the stream's position.
        /// </summary>
        /// <returns>The size of the header block written.</returns>
        public static int WriteStart(Stream stream, SessionHeader header)
        {
            byte[] headerBytes = SerializeHeader(header);
            int blockLength = headerBytes.Length + HeaderSpare;
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(s_Signature);
            writer.Write(blockLength);
            writer.Write(headerBytes);
            writer.Write(new byte[blockLength - headerBytes.Length]);
            writer.Flush();
            return blockLength;
        }

        /// <summary>
        /// Rewrites the header in the block written by <see cref="WriteStart"/> at the start of the
        /// stream, leaving the stream's position where it was.
        /// </summary>
        /// <exception cref="InvalidOperationException">The header has grown beyond its block.</exception>
        public static void RewriteHeader(Stream stream, long fileStart, int blockLength, SessionHeader header)
        {
            byte[] headerBytes = SerializeHeader(header);
            if (headerBytes.Length > blockLength)
            {
                throw new InvalidOperationException("The session header no longer fits in the room the file keeps for it.");
            }

            long position = stream.Position;
            stream.Position = fileStart + s_Signature.Length + 4;
            stream.Write(headerBytes, 0, headerBytes.Length);
            stream.Position = position;
        }

        /// <summary>
        /// Reads the signature and header at the stream's position.
        /// </summary>
        /// <param name="stream">The stream, positioned at the start of a session file.</param>
        /// <param name="header">The header, or null when the stream holds no session file.</param>
        /// <param name="packetsStart">Where the packets begin.</param>
        /// <returns>True when the stream starts with a session file this version can read.</returns>
        public static bool TryReadStart(Stream stream, out SessionHeader header, out long packetsStart)
        {
            header = null;
            packetsStart = 0;
            try
            {
                byte[] signature = ReadExactly(stream, s_Signature.Length);
                if (signature == null)
                {
                    return false;
                }

                for (int index = 0; index < s_Signature.Length; index++)
                {
                    if (signature[index] != s_Signature[index])
                    {
                        return false;
                    }
                }

                byte[] lengthBytes = ReadExactly(stream, 4);
                if (lengthBytes == null)
                {
                    return false;
                }

                int blockLength = BitConverter.ToInt32(lengthBytes, 0);
                if (blockLength <= 0)
                {
                    return false;
                }

                byte[] block = ReadExactly(stream, blockLength);
                if (block == null)
                {
                    return false;
                }

                using (BinaryReader reader = new BinaryReader(new MemoryStream(block)))
                {
                    header = SessionHeader.Read(reader);
                }

                packetsStart = stream.Position;
                return true;
            }
            catch (EndOfStreamException)
            {
                header = null;
                return false;
            }
            catch (InvalidDataException)
            {
                header = null;
                return false;
            }
            catch (FormatException)
            {
                // A damaged header can hold text that is not a version.
                header = null;
                return false;
            }
            catch (ArgumentException)
            {
                // A damaged header can hold a time or version out of range.
                header = null;
                return false;
            }
        }

        /// <summary>
        /// Writes one packet at the stream's position.
        /// </summary>
        /// <returns>The bytes the packet took.</returns>
        public static int WritePacket(Stream stream, byte packetType, byte[] payload)
        {
            stream.WriteByte(packetType);
            stream.Write(BitConverter.GetBytes(payload.Length), 0, 4);
            stream.Write(payload, 0, payload.Length);
            return PacketPrefixLength + payload.Length;
        }

        /// <summary>
        /// Reads the next packet at the stream's position.
        /// </summary>
        /// <returns>False at the end of the stream, or where a packet is cut off (a file still being written or one whose writer stopped).</returns>
        public static bool TryReadPacket(Stream stream, out byte packetType, out byte[] payload)
        {
            packetType = 0;
            payload = null;
            byte[] prefix = ReadExactly(stream, PacketPrefixLength);
            if (prefix == null)
            {
                return false;
            }

            int length = BitConverter.ToInt32(prefix, 1);
            if (length < 0)
            {
                return false;
            }

            payload = ReadExactly(stream, length);
            if (payload == null)
            {
                return false;
            }

            packetType = prefix[0];
            return true;
        }

        private static byte[] SerializeHeader(SessionHeader header)
        {
            using (MemoryStream buffer = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(buffer))
                {
                    header.Write(writer);
                }

                return buffer.ToArray();
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int offset = 0;
            while (offset < count)
            {
                int read = stream.Read(buffer, offset, count - offset);
                if (read <= 0)
                {
                    return null;
                }

                offset += read;
            }

            return buffer;
        }
    }
}
