using System;
using System.IO;

namespace Garvatec.Server.Client.TcpSocket
{
    /// <summary>
    /// Reads and writes the frames of a Hub's live stream: a kind byte, the payload length as a little-endian
    /// 32-bit integer, and the payload.
    /// </summary>
    /// <remarks>Frame kinds: 'R' (client to Hub) asks for every live session and carries the client's repository id;
    /// 'H' (Hub to client) carries an <see cref="Garvatec.Server.Data.IndexUpdate"/> document for a session that
    /// started or changed; 'E' (Hub to client) carries the id of a session that stopped being live.</remarks>
    public static class LiveStreamFrame
    {
        /// <summary>
        /// The kind of the frame asking for every live session.
        /// </summary>
        public const char RequestSessions = 'R';

        /// <summary>
        /// The kind of the frame carrying a live session's header.
        /// </summary>
        public const char SessionHeader = 'H';

        /// <summary>
        /// The kind of the frame carrying the id of a session that stopped being live.
        /// </summary>
        public const char SessionEnded = 'E';

        /// <summary>
        /// The largest payload a frame may carry; anything larger means the stream is damaged.
        /// </summary>
        private const int MaxPayloadLength = 16 * 1024 * 1024;

        /// <summary>
        /// Write one frame as a single write, so frames from several threads don't interleave when the
        /// caller locks around it.
        /// </summary>
        public static void Write(Stream stream, char kind, byte[] payload)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            byte[] body = payload ?? new byte[0];
            byte[] frame = new byte[5 + body.Length];
            frame[0] = (byte)kind;
            BitConverter.GetBytes(body.Length).CopyTo(frame, 1);
            body.CopyTo(frame, 5);

            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        /// <summary>
        /// Read the next frame.
        /// </summary>
        /// <returns>False when the stream ended between frames.</returns>
        /// <exception cref="EndOfStreamException">The stream ended inside a frame.</exception>
        /// <exception cref="InvalidDataException">The frame's length is not possible.</exception>
        public static bool TryRead(Stream stream, out char kind, out byte[] payload)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            kind = '\0';
            payload = null;

            byte[] prefix = new byte[5];
            if (ReadExactly(stream, prefix) == false)
            {
                return false;
            }

            int length = BitConverter.ToInt32(prefix, 1);
            if ((length < 0) || (length > MaxPayloadLength))
            {
                throw new InvalidDataException("A live stream frame of " + length + " bytes is not possible.");
            }

            byte[] body = new byte[length];
            if ((length > 0) && (ReadExactly(stream, body) == false))
            {
                throw new EndOfStreamException("The live stream ended inside a frame.");
            }

            kind = (char)prefix[0];
            payload = body;
            return true;
        }

        /// <summary>
        /// Fill the buffer from the stream.
        /// </summary>
        /// <returns>False when the stream ended before the first byte.</returns>
        private static bool ReadExactly(Stream stream, byte[] buffer)
        {
            int total = 0;
            while (total < buffer.Length)
            {
                int read = stream.Read(buffer, total, buffer.Length - total);
                if (read == 0)
                {
                    if (total == 0)
                    {
                        return false;
                    }

                    throw new EndOfStreamException("The live stream ended inside a frame.");
                }

                total += read;
            }

            return true;
        }
    }
}
