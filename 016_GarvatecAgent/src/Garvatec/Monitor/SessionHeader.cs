using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Garvatec.Analyst.Data;
using Garvatec.Serialization;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The header block at the start of every session file: what the session is, who recorded it
    /// where, how far it has got, and which file of the session this is.
    /// </summary>
    public class SessionHeader
    {
        /// <summary>
        /// The format version this code writes; a reader refuses a file of a later version.
        /// </summary>
        internal const int CurrentFormatVersion = 1;

        private Dictionary<string, string> m_Properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private int m_FormatVersion = CurrentFormatVersion;

        /// <summary>The session's unique id, shared by every file of the session.</summary>
        public Guid Id { get; set; }

        /// <summary>The id of this file of the session.</summary>
        public Guid FileId { get; set; }

        /// <summary>The position of this file within the session, from 1.</summary>
        public int FileSequence { get; set; }

        /// <summary>True when this is the session's final file.</summary>
        public bool IsLastFile { get; set; }

        /// <summary>When this file began.</summary>
        public DateTimeOffset FileStartDateTime { get; set; }

        /// <summary>When this file last recorded something.</summary>
        public DateTimeOffset FileEndDateTime { get; set; }

        /// <summary>True when the header says which file of the session it belongs to.</summary>
        public bool HasFileInfo
        {
            get { return FileId != Guid.Empty; }
        }

        /// <summary>True when the file's format lets a session span several files.</summary>
        public bool SupportsFragments
        {
            get { return m_FormatVersion >= 1; }
        }

        /// <summary>The product the recording program belongs to.</summary>
        public string Product { get; set; }

        /// <summary>The recording program's name within its product.</summary>
        public string Application { get; set; }

        /// <summary>The environment the program ran in.</summary>
        public string Environment { get; set; }

        /// <summary>The promotion level the program ran at.</summary>
        public string PromotionLevel { get; set; }

        /// <summary>The version of the recording program.</summary>
        public Version ApplicationVersion { get; set; }

        /// <summary>A description of the recording program.</summary>
        public string ApplicationDescription { get; set; }

        /// <summary>The kind of program that recorded the session.</summary>
        public ApplicationType ApplicationType { get; set; }

        /// <summary>The name of <see cref="ApplicationType"/>, as indexes store it.</summary>
        public string ApplicationTypeName
        {
            get { return ApplicationType.ToString(); }
        }

        /// <summary>A caption for the session.</summary>
        public string Caption { get; set; }

        /// <summary>How the session ended, or that it is still running.</summary>
        public SessionStatus Status { get; set; }

        /// <summary>The name of <see cref="Status"/>, as indexes store it.</summary>
        public string StatusName
        {
            get { return Status.ToString(); }
        }

        /// <summary>The name of the time zone the session was recorded in.</summary>
        public string TimeZoneCaption { get; set; }

        /// <summary>When the session started.</summary>
        public DateTimeOffset StartDateTime { get; set; }

        /// <summary>When the session last recorded something, or ended.</summary>
        public DateTimeOffset EndDateTime { get; set; }

        /// <summary>How long the session ran.</summary>
        public TimeSpan Duration
        {
            get { return EndDateTime - StartDateTime; }
        }

        /// <summary>The version of the agent that wrote the file.</summary>
        public Version AgentVersion { get; set; }

        /// <summary>The user the program ran as.</summary>
        public string UserName { get; set; }

        /// <summary>The domain of the user the program ran as.</summary>
        public string UserDomainName { get; set; }

        /// <summary>The user with its domain (domain\user), or the user alone when there is no domain.</summary>
        public string FullyQualifiedUserName
        {
            get { return string.IsNullOrEmpty(UserDomainName) ? UserName : UserDomainName + "\\" + UserName; }
        }

        /// <summary>The name of the computer the session ran on.</summary>
        public string HostName { get; set; }

        /// <summary>The DNS domain of the computer the session ran on.</summary>
        public string DnsDomainName { get; set; }

        /// <summary>The number of messages recorded so far.</summary>
        public int MessageCount { get; set; }

        /// <summary>The number of critical messages.</summary>
        public int CriticalCount { get; set; }

        /// <summary>The number of error messages.</summary>
        public int ErrorCount { get; set; }

        /// <summary>The number of warning messages.</summary>
        public int WarningCount { get; set; }

        /// <summary>The operating system's platform code (a <see cref="PlatformID"/> value).</summary>
        public int OSPlatformCode { get; set; }

        /// <summary>The operating system's version.</summary>
        public Version OSVersion { get; set; }

        /// <summary>The operating system's service pack.</summary>
        public string OSServicePack { get; set; }

        /// <summary>The operating system's culture.</summary>
        public string OSCultureName { get; set; }

        /// <summary>The processor architecture of the operating system.</summary>
        public ProcessorArchitecture OSArchitecture { get; set; }

        /// <summary>The boot mode of the operating system.</summary>
        public BootMode OSBootMode { get; set; }

        /// <summary>The operating system's suite mask.</summary>
        public int OSSuiteMask { get; set; }

        /// <summary>The operating system's product type.</summary>
        public int OSProductType { get; set; }

        /// <summary>The version of the runtime the program ran on.</summary>
        public Version RuntimeVersion { get; set; }

        /// <summary>The processor architecture of the program's process.</summary>
        public ProcessorArchitecture RuntimeArchitecture { get; set; }

        /// <summary>The program's culture.</summary>
        public string CurrentCultureName { get; set; }

        /// <summary>The program's user-interface culture.</summary>
        public string CurrentUICultureName { get; set; }

        /// <summary>The computer's memory in megabytes.</summary>
        public int MemoryMB { get; set; }

        /// <summary>The number of processors.</summary>
        public int Processors { get; set; }

        /// <summary>The number of processor cores.</summary>
        public int ProcessorCores { get; set; }

        /// <summary>True when a user could interact with the program.</summary>
        public bool UserInteractive { get; set; }

        /// <summary>True when the program ran in a terminal-server session.</summary>
        public bool TerminalServer { get; set; }

        /// <summary>The width of the primary screen in pixels.</summary>
        public int ScreenWidth { get; set; }

        /// <summary>The height of the primary screen in pixels.</summary>
        public int ScreenHeight { get; set; }

        /// <summary>The colour depth of the primary screen in bits.</summary>
        public int ColorDepth { get; set; }

        /// <summary>The command line the program was started with.</summary>
        public string CommandLine { get; set; }

        /// <summary>The properties the program recorded for the session.</summary>
        public IDictionary<string, string> Properties
        {
            get { return m_Properties; }
        }

        /// <summary>
        /// A copy of this header, so that a writer can keep changing its own while a reader holds the copy.
        /// </summary>
        internal SessionHeader Clone()
        {
            SessionHeader copy = (SessionHeader)MemberwiseClone();
            copy.m_Properties = new Dictionary<string, string>(m_Properties, StringComparer.OrdinalIgnoreCase);
            return copy;
        }

        /// <summary>
        /// Writes the header's values in the session file's format.
        /// </summary>
        internal void Write(BinaryWriter writer)
        {
            writer.Write(CurrentFormatVersion);
            BinaryFormat.WriteGuid(writer, Id);
            BinaryFormat.WriteGuid(writer, FileId);
            writer.Write(FileSequence);
            writer.Write(IsLastFile);
            BinaryFormat.WriteDateTimeOffset(writer, FileStartDateTime);
            BinaryFormat.WriteDateTimeOffset(writer, FileEndDateTime);
            BinaryFormat.WriteString(writer, Product);
            BinaryFormat.WriteString(writer, Application);
            BinaryFormat.WriteString(writer, Environment);
            BinaryFormat.WriteString(writer, PromotionLevel);
            BinaryFormat.WriteVersion(writer, ApplicationVersion);
            BinaryFormat.WriteString(writer, ApplicationDescription);
            writer.Write((int)ApplicationType);
            BinaryFormat.WriteString(writer, Caption);
            writer.Write((int)Status);
            BinaryFormat.WriteString(writer, TimeZoneCaption);
            BinaryFormat.WriteDateTimeOffset(writer, StartDateTime);
            BinaryFormat.WriteDateTimeOffset(writer, EndDateTime);
            BinaryFormat.WriteVersion(writer, AgentVersion);
            BinaryFormat.WriteString(writer, UserName);
            BinaryFormat.WriteString(writer, UserDomainName);
            BinaryFormat.WriteString(writer, HostName);
            BinaryFormat.WriteString(writer, DnsDomainName);
            writer.Write(MessageCount);
            writer.Write(CriticalCount);
            writer.Write(ErrorCount);
            writer.Write(WarningCount);
            writer.Write(OSPlatformCode);
            BinaryFormat.WriteVersion(writer, OSVersion);
            BinaryFormat.WriteString(writer, OSServicePack);
            BinaryFormat.WriteString(writer, OSCultureName);
            writer.Write((int)OSArchitecture);
            writer.Write((int)OSBootMode);
            writer.Write(OSSuiteMask);
            writer.Write(OSProductType);
            BinaryFormat.WriteVersion(writer, RuntimeVersion);
            writer.Write((int)RuntimeArchitecture);
            BinaryFormat.WriteString(writer, CurrentCultureName);
            BinaryFormat.WriteString(writer, CurrentUICultureName);
            writer.Write(MemoryMB);
            writer.Write(Processors);
            writer.Write(ProcessorCores);
            writer.Write(UserInteractive);
            writer.Write(TerminalServer);
            writer.Write(ScreenWidth);
            writer.Write(ScreenHeight);
            writer.Write(ColorDepth);
            BinaryFormat.WriteString(writer, CommandLine);
            writer.Write(m_Properties.Count);
            foreach (KeyValuePair<string, string> pair in m_Properties)
            {
                writer.Write(pair.Key);
                BinaryFormat.WriteString(writer, pair.Value);
            }
        }

        /// <summary>
        /// Reads a header written by <see cref="Write"/>.
        /// </summary>
        /// <exception cref="InvalidDataException">The header is of a later format than this code reads.</exception>
        internal static SessionHeader Read(BinaryReader reader)
        {
            SessionHeader header = new SessionHeader();
            header.m_FormatVersion = reader.ReadInt32();
            if (header.m_FormatVersion < 1 || header.m_FormatVersion > CurrentFormatVersion)
            {
                throw new InvalidDataException("The session file is of format version " + header.m_FormatVersion + ", which this version cannot read.");
            }

            header.Id = BinaryFormat.ReadGuid(reader);
            header.FileId = BinaryFormat.ReadGuid(reader);
            header.FileSequence = reader.ReadInt32();
            header.IsLastFile = reader.ReadBoolean();
            header.FileStartDateTime = BinaryFormat.ReadDateTimeOffset(reader);
            header.FileEndDateTime = BinaryFormat.ReadDateTimeOffset(reader);
            header.Product = BinaryFormat.ReadString(reader);
            header.Application = BinaryFormat.ReadString(reader);
            header.Environment = BinaryFormat.ReadString(reader);
            header.PromotionLevel = BinaryFormat.ReadString(reader);
            header.ApplicationVersion = BinaryFormat.ReadVersion(reader);
            header.ApplicationDescription = BinaryFormat.ReadString(reader);
            header.ApplicationType = (ApplicationType)reader.ReadInt32();
            header.Caption = BinaryFormat.ReadString(reader);
            header.Status = (SessionStatus)reader.ReadInt32();
            header.TimeZoneCaption = BinaryFormat.ReadString(reader);
            header.StartDateTime = BinaryFormat.ReadDateTimeOffset(reader);
            header.EndDateTime = BinaryFormat.ReadDateTimeOffset(reader);
            header.AgentVersion = BinaryFormat.ReadVersion(reader);
            header.UserName = BinaryFormat.ReadString(reader);
            header.UserDomainName = BinaryFormat.ReadString(reader);
            header.HostName = BinaryFormat.ReadString(reader);
            header.DnsDomainName = BinaryFormat.ReadString(reader);
            header.MessageCount = reader.ReadInt32();
            header.CriticalCount = reader.ReadInt32();
            header.ErrorCount = reader.ReadInt32();
            header.WarningCount = reader.ReadInt32();
            header.OSPlatformCode = reader.ReadInt32();
            header.OSVersion = BinaryFormat.ReadVersion(reader);
            header.OSServicePack = BinaryFormat.ReadString(reader);
            header.OSCultureName = BinaryFormat.ReadString(reader);
            header.OSArchitecture = (ProcessorArchitecture)reader.ReadInt32();
            header.OSBootMode = (BootMode)reader.ReadInt32();
            header.OSSuiteMask = reader.ReadInt32();
            header.OSProductType = reader.ReadInt32();
            header.RuntimeVersion = BinaryFormat.ReadVersion(reader);
            header.RuntimeArchitecture = (ProcessorArchitecture)reader.ReadInt32();
            header.CurrentCultureName = BinaryFormat.ReadString(reader);
            header.CurrentUICultureName = BinaryFormat.ReadString(reader);
            header.MemoryMB = reader.ReadInt32();
            header.Processors = reader.ReadInt32();
            header.ProcessorCores = reader.ReadInt32();
            header.UserInteractive = reader.ReadBoolean();
            header.TerminalServer = reader.ReadBoolean();
            header.ScreenWidth = reader.ReadInt32();
            header.ScreenHeight = reader.ReadInt32();
            header.ColorDepth = reader.ReadInt32();
            header.CommandLine = BinaryFormat.ReadString(reader);
            int propertyCount = reader.ReadInt32();
            for (int index = 0; index < propertyCount; index++)
            {
                string key = reader.ReadString();
                header.m_Properties[key] = BinaryFormat.ReadString(reader);
            }

            return header;
        }
    }
}
