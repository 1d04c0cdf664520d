/*
 * Converts a session header to and from a compact binary document. The header constructor marks
 * the document valid, while the byte-array constructor parses it through Read and turns
 * end-of-data, text, version and number failures into IsValid false instead of exceptions.
 * ToByteArray and Read must handle the same fields in the same order with the same encodings,
 * because no field is named in the bytes. The WriteX and ReadX helper pairs define how each kind
 * of value is encoded. The format version byte is the only check of layout before fields are read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The binary session header document a client uploads to the Hub to add or update a session in its index.
    /// </summary>
    /// <remarks>The document is the signature "HDR", a format version byte, and the header's values.</remarks>
    public class IndexUpdate
    {
        /// <summary>
        /// Written after the signature. Read returns null for any other value, so a document with a
        /// different layout is rejected before any field is parsed.
        /// </summary>
        private const byte CurrentFormatVersion = 1;
        /// <summary>
        /// The signature's ASCII bytes are written first and compared first on read.
        /// </summary>
        private static readonly byte[] s_Signature = Encoding.ASCII.GetBytes("HDR");

        /// <summary>
        /// Create the document for a session header.
        /// </summary>
        public IndexUpdate(SessionHeader sessionHeader)
        {
            if (sessionHeader == null)
            {
                throw new ArgumentNullException("sessionHeader");
            }

            SessionHeader = sessionHeader;
            IsValid = true;
        }

        /// <summary>
        /// Read a document; <see cref="IsValid"/> tells whether it could be read.
        /// </summary>
        public IndexUpdate(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // Read returns null for a wrong signature, wrong version, impossible property count or
            // trailing bytes, so IsValid covers those cases as well as the exceptions caught
            // below.
            try
            {
                SessionHeader = Read(data);
                IsValid = (SessionHeader != null);
            }
            catch (EndOfStreamException)
            {
                // BinaryReader throws this when the data ends before a field is complete. It is
                // also an IOException, so the next catch would take it too.
                IsValid = false;
            }
            catch (IOException)
            {
                IsValid = false;
            }
            catch (ArgumentException)
            {
                // Damaged text or versions.
                IsValid = false;
            }
            catch (FormatException)
            {
                // Raised by Version parsing a component that isn't a number, or by BinaryReader
                // meeting a damaged string length prefix.
                IsValid = false;
            }
            catch (OverflowException)
            {
                // Raised by Version parsing a component too large for an int.
                IsValid = false;
            }
        }

        /// <summary>
        /// True when the document held a session header.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// The session header, or null when the document was not valid.
        /// </summary>
        public SessionHeader SessionHeader { get; private set; }

        /// <summary>
        /// The document's bytes.
        /// </summary>
        public byte[] ToByteArray()
        {
            // Only a document built from a header, or one that parsed successfully, has a header
            // to write.
            if (IsValid == false)
            {
                throw new InvalidOperationException("An invalid document can't be written.");
            }

            SessionHeader header = SessionHeader;
            using (MemoryStream stream = new MemoryStream(2048))
            {
                // The writer's Write(string) puts a 7-bit encoded byte length before the UTF-8
                // text, which matches the reader's ReadString.
                BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8);
                writer.Write(s_Signature);
                writer.Write(CurrentFormatVersion);

                // Guid.ToByteArray gives exactly 16 bytes, which is what Read takes back with
                // ReadBytes(16).
                writer.Write(header.Id.ToByteArray());
                writer.Write(header.FileId.ToByteArray());
                writer.Write(header.FileSequence);
                writer.Write(header.IsLastFile);
                WriteDateTimeOffset(writer, header.FileStartDateTime);
                WriteDateTimeOffset(writer, header.FileEndDateTime);
                WriteString(writer, header.Product);
                WriteString(writer, header.Application);
                WriteString(writer, header.Environment);
                WriteString(writer, header.PromotionLevel);
                WriteVersion(writer, header.ApplicationVersion);
                WriteString(writer, header.ApplicationDescription);
                // Enums are stored as their int values, so renumbering one of these enums changes
                // how existing documents read.
                writer.Write((int)header.ApplicationType);
                WriteString(writer, header.Caption);
                writer.Write((int)header.Status);
                WriteString(writer, header.TimeZoneCaption);
                WriteDateTimeOffset(writer, header.StartDateTime);
                WriteDateTimeOffset(writer, header.EndDateTime);
                WriteVersion(writer, header.AgentVersion);
                WriteString(writer, header.UserName);
                WriteString(writer, header.UserDomainName);
                WriteString(writer, header.HostName);
                WriteString(writer, header.DnsDomainName);
                writer.Write(header.MessageCount);
                writer.Write(header.CriticalCount);
                writer.Write(header.ErrorCount);
                writer.Write(header.WarningCount);
                writer.Write(header.OSPlatformCode);
                WriteVersion(writer, header.OSVersion);
                WriteString(writer, header.OSServicePack);
                WriteString(writer, header.OSCultureName);
                writer.Write((int)header.OSArchitecture);
                writer.Write((int)header.OSBootMode);
                writer.Write(header.OSSuiteMask);
                writer.Write(header.OSProductType);
                WriteVersion(writer, header.RuntimeVersion);
                writer.Write((int)header.RuntimeArchitecture);
                WriteString(writer, header.CurrentCultureName);
                WriteString(writer, header.CurrentUICultureName);
                writer.Write(header.MemoryMB);
                writer.Write(header.Processors);
                writer.Write(header.ProcessorCores);
                writer.Write(header.UserInteractive);
                writer.Write(header.TerminalServer);
                writer.Write(header.ScreenWidth);
                writer.Write(header.ScreenHeight);
                writer.Write(header.ColorDepth);
                WriteString(writer, header.CommandLine);

                // The count comes first so Read knows how many pairs follow. Keys are written
                // without the null flag that WriteString adds to values.
                writer.Write(header.Properties.Count);
                foreach (KeyValuePair<string, string> pair in header.Properties)
                {
                    writer.Write(pair.Key);
                    WriteString(writer, pair.Value);
                }

                // Flush pushes any bytes still buffered in the writer into the stream before
                // ToArray copies it.
                writer.Flush();
                return stream.ToArray();
            }
        }

        private static SessionHeader Read(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data, false))
            {
                BinaryReader reader = new BinaryReader(stream, Encoding.UTF8);
                // ReadBytes returns fewer bytes at the end of the stream instead of throwing,
                // which is why the length is checked.
                byte[] signature = reader.ReadBytes(s_Signature.Length);
                if ((signature.Length != s_Signature.Length) || (Encoding.ASCII.GetString(signature) != "HDR"))
                {
                    return null;
                }

                byte formatVersion = reader.ReadByte();
                if (formatVersion != CurrentFormatVersion)
                {
                    return null;
                }

                SessionHeader header = new SessionHeader();
                // If fewer than 16 bytes remain, the Guid constructor throws ArgumentException,
                // which the constructor catches.
                header.Id = new Guid(reader.ReadBytes(16));
                header.FileId = new Guid(reader.ReadBytes(16));
                header.FileSequence = reader.ReadInt32();
                header.IsLastFile = reader.ReadBoolean();
                header.FileStartDateTime = ReadDateTimeOffset(reader);
                header.FileEndDateTime = ReadDateTimeOffset(reader);
                header.Product = ReadString(reader);
                header.Application = ReadString(reader);
                header.Environment = ReadString(reader);
                header.PromotionLevel = ReadString(reader);
                header.ApplicationVersion = ReadVersion(reader);
                header.ApplicationDescription = ReadString(reader);
                // The cast does not check that the number is a defined member of the enum.
                header.ApplicationType = (ApplicationType)reader.ReadInt32();
                header.Caption = ReadString(reader);
                header.Status = (SessionStatus)reader.ReadInt32();
                header.TimeZoneCaption = ReadString(reader);
                header.StartDateTime = ReadDateTimeOffset(reader);
                header.EndDateTime = ReadDateTimeOffset(reader);
                header.AgentVersion = ReadVersion(reader);
                header.UserName = ReadString(reader);
                header.UserDomainName = ReadString(reader);
                header.HostName = ReadString(reader);
                header.DnsDomainName = ReadString(reader);
                header.MessageCount = reader.ReadInt32();
                header.CriticalCount = reader.ReadInt32();
                header.ErrorCount = reader.ReadInt32();
                header.WarningCount = reader.ReadInt32();
                header.OSPlatformCode = reader.ReadInt32();
                header.OSVersion = ReadVersion(reader);
                header.OSServicePack = ReadString(reader);
                header.OSCultureName = ReadString(reader);
                header.OSArchitecture = (System.Reflection.ProcessorArchitecture)reader.ReadInt32();
                header.OSBootMode = (System.Windows.Forms.BootMode)reader.ReadInt32();
                header.OSSuiteMask = reader.ReadInt32();
                header.OSProductType = reader.ReadInt32();
                header.RuntimeVersion = ReadVersion(reader);
                header.RuntimeArchitecture = (System.Reflection.ProcessorArchitecture)reader.ReadInt32();
                header.CurrentCultureName = ReadString(reader);
                header.CurrentUICultureName = ReadString(reader);
                header.MemoryMB = reader.ReadInt32();
                header.Processors = reader.ReadInt32();
                header.ProcessorCores = reader.ReadInt32();
                header.UserInteractive = reader.ReadBoolean();
                header.TerminalServer = reader.ReadBoolean();
                header.ScreenWidth = reader.ReadInt32();
                header.ScreenHeight = reader.ReadInt32();
                header.ColorDepth = reader.ReadInt32();
                header.CommandLine = ReadString(reader);

                int propertyCount = reader.ReadInt32();
                // Every property takes at least two bytes, a key length prefix and a value flag,
                // so a count above the remaining bytes cannot be genuine. For example, a count of
                // 1000 with 10 bytes left returns null at once instead of looping on damaged data.
                if ((propertyCount < 0) || (propertyCount > stream.Length - stream.Position))
                {
                    return null;
                }

                for (int index = 0; index < propertyCount; index++)
                {
                    string name = reader.ReadString();
                    // If a name repeats, the later value replaces the earlier one.
                    header.Properties[name] = ReadString(reader);
                }

                // A document with more after its header is not one this code wrote.
                return (stream.Position == stream.Length) ? header : null;
            }
        }

        private static void WriteString(BinaryWriter writer, string value)
        {
            // A flag byte comes first so null and empty differ. Null writes one false byte; ""
            // writes true and then a zero length.
            writer.Write(value != null);
            if (value != null)
            {
                writer.Write(value);
            }
        }

        private static string ReadString(BinaryReader reader)
        {
            // Reads the flag byte that WriteString wrote; the text follows only when the flag is
            // true.
            return reader.ReadBoolean() ? reader.ReadString() : null;
        }

        private static void WriteVersion(BinaryWriter writer, Version value)
        {
            WriteString(writer, (value == null) ? null : value.ToString());
        }

        private static Version ReadVersion(BinaryReader reader)
        {
            string text = ReadString(reader);
            return (text == null) ? null : new Version(text);
        }

        private static void WriteDateTimeOffset(BinaryWriter writer, DateTimeOffset value)
        {
            // value.DateTime is the clock time at the offset, not UTC, so the ticks and the
            // minutes together restore the same instant and offset. For example, 10:00 at +02:00
            // writes the ticks of 10:00 and then 120.
            writer.Write(value.DateTime.Ticks);
            // A DateTimeOffset offset is a whole number of minutes within ±840, so it fits in a
            // short without loss.
            writer.Write((short)value.Offset.TotalMinutes);
        }

        private static DateTimeOffset ReadDateTimeOffset(BinaryReader reader)
        {
            long ticks = reader.ReadInt64();
            short offsetMinutes = reader.ReadInt16();
            // Out-of-range ticks or offset make this constructor throw
            // ArgumentOutOfRangeException, an ArgumentException that the byte-array constructor
            // catches.
            return new DateTimeOffset(ticks, TimeSpan.FromMinutes(offsetMinutes));
        }
    }
}
