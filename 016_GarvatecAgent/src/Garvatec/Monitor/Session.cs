using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Garvatec.Analyst.Data;
using Garvatec.Serialization;

namespace Garvatec.Monitor
{
    /// <summary>
    /// A session read from one or more of its files: its summary from the latest file, and its
    /// threads, assemblies and messages from all of them, read when first asked for.
    /// </summary>
    public partial class Session : ISession, INotifyPropertyChanged
    {
        private readonly object m_Lock = new object();
        private readonly SessionSummary m_Summary;
        private readonly List<PendingStream> m_PendingStreams = new List<PendingStream>();
        private readonly LogMessageCollection m_Messages = new LogMessageCollection();
        private readonly ThreadInfoCollection m_Threads = new ThreadInfoCollection();
        private readonly SortedDictionary<string, SessionAssemblyInfo> m_Assemblies = new SortedDictionary<string, SessionAssemblyInfo>(StringComparer.OrdinalIgnoreCase);
        private readonly FileStorageSummary m_FileStorageSummary = new FileStorageSummary();
        private SessionHeader m_LatestHeader;
        private int m_PacketsLostCount;
        private long m_LastSequence;

        /// <summary>
        /// Raised when the session's data changes, e.g. after further files have been read.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Creates a session from the header of its first file found.
        /// </summary>
        internal Session(SessionHeader header)
        {
            m_LatestHeader = header;
            m_Summary = new SessionSummary(header, this);
        }

        /// <summary>The session's unique id.</summary>
        public Guid Id
        {
            get { return m_Summary.Id; }
        }

        /// <summary>A caption for the session.</summary>
        public string Caption
        {
            get { return string.IsNullOrEmpty(m_Summary.Caption) ? m_Summary.Application : m_Summary.Caption; }
        }

        /// <summary>How the session ended, or that it is still running.</summary>
        public SessionStatus Status
        {
            get { return m_Summary.Status; }
        }

        /// <summary>The summary of the session, from its latest file.</summary>
        public SessionSummary Summary
        {
            get { return m_Summary; }
        }

        /// <summary>The number of messages the session recorded.</summary>
        public int MessageCount
        {
            get { return m_Summary.MessageCount; }
        }

        /// <summary>The number of critical messages.</summary>
        public int CriticalCount
        {
            get { return m_Summary.CriticalCount; }
        }

        /// <summary>The number of error messages.</summary>
        public int ErrorCount
        {
            get { return m_Summary.ErrorCount; }
        }

        /// <summary>The number of warning messages.</summary>
        public int WarningCount
        {
            get { return m_Summary.WarningCount; }
        }

        /// <summary>The severity of the most severe message of the session.</summary>
        public LogMessageSeverity TopSeverity
        {
            get
            {
                if (CriticalCount > 0)
                {
                    return LogMessageSeverity.Critical;
                }

                if (ErrorCount > 0)
                {
                    return LogMessageSeverity.Error;
                }

                if (WarningCount > 0)
                {
                    return LogMessageSeverity.Warning;
                }

                // Below warnings the header keeps no counts, so the messages decide.
                LogMessageSeverity top = LogMessageSeverity.Verbose;
                foreach (ILogMessage message in Messages)
                {
                    if (message.Severity < top)
                    {
                        top = message.Severity;
                    }
                }

                return top;
            }
        }

        /// <summary>The messages of the session in the order it recorded them.</summary>
        public LogMessageCollection Messages
        {
            get
            {
                Load();
                return m_Messages;
            }
        }

        /// <summary>The threads that logged messages.</summary>
        public ThreadInfoCollection Threads
        {
            get
            {
                Load();
                return m_Threads;
            }
        }

        /// <summary>The assemblies loaded in the program, by full name.</summary>
        public SortedDictionary<string, SessionAssemblyInfo> Assemblies
        {
            get
            {
                Load();
                return m_Assemblies;
            }
        }

        /// <summary>How the session's files use their space.</summary>
        public FileStorageSummary FileStorageSummary
        {
            get
            {
                Load();
                return m_FileStorageSummary;
            }
        }

        /// <summary>The number of packets that could not be read.</summary>
        public int PacketsLostCount
        {
            get
            {
                Load();
                return m_PacketsLostCount;
            }
        }

        /// <summary>True when every file added has been read.</summary>
        public bool IsLoaded
        {
            get
            {
                lock (m_Lock)
                {
                    return m_PendingStreams.Count == 0;
                }
            }
        }

        /// <summary>The bytes of the files added but not read yet.</summary>
        public long UnloadedStreamLength
        {
            get
            {
                lock (m_Lock)
                {
                    long length = 0;
                    foreach (PendingStream pending in m_PendingStreams)
                    {
                        length += pending.Reader.Length;
                    }

                    return length;
                }
            }
        }

        /// <summary>The highest message sequence number read so far.</summary>
        public long LastSequence
        {
            get
            {
                lock (m_Lock)
                {
                    return m_LastSequence;
                }
            }
        }

        /// <summary>The analysis of the session, once one has been made.</summary>
        public ISessionAnalysis Analysis { get; set; }

        ISessionSummary ISession.Summary
        {
            get { return m_Summary; }
        }

        ILogMessageCollection ISession.Messages
        {
            get { return Messages; }
        }

        /// <summary>
        /// Adds a file of this session, to be read by <see cref="Load"/>; the reader's stream must stay open until then.
        /// </summary>
        /// <exception cref="ArgumentException">The reader holds no session file, or one of another session.</exception>
        public void AddPacketStream(GLFReader reader)
        {
            AddStream(reader, false);
        }

        /// <summary>
        /// Reads every file added and not read yet.
        /// </summary>
        public void Load()
        {
            bool changed = false;
            lock (m_Lock)
            {
                while (m_PendingStreams.Count > 0)
                {
                    PendingStream pending = m_PendingStreams[0];
                    m_PendingStreams.RemoveAt(0);
                    try
                    {
                        ReadFile(pending.Reader);
                    }
                    finally
                    {
                        if (pending.OwnsStream)
                        {
                            pending.Reader.Stream.Dispose();
                        }
                    }

                    changed = true;
                }
            }

            if (changed)
            {
                OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// Writes the whole session, every file of it read so far, as one session file.
        /// </summary>
        public void Write(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            Load();
            lock (m_Lock)
            {
                SessionHeader header = m_LatestHeader.Clone();
                header.FileId = Guid.NewGuid();
                header.FileSequence = 1;
                header.FileStartDateTime = header.StartDateTime;
                header.FileEndDateTime = header.EndDateTime;
                SessionFileFormat.WriteStart(stream, header);

                foreach (ThreadInfo thread in m_Threads)
                {
                    WritePacket(stream, PacketType.Thread, thread.Write);
                }

                foreach (SessionAssemblyInfo assembly in m_Assemblies.Values)
                {
                    WritePacket(stream, PacketType.Assembly, assembly.Write);
                }

                for (int index = 0; index < m_Messages.Count; index++)
                {
                    WritePacket(stream, PacketType.LogMessage, m_Messages[index].Write);
                }

                OnWritePackets(stream);
                stream.Flush();
            }
        }

        /// <summary>
        /// Adds a file of this session, to be read by <see cref="Load"/>.
        /// </summary>
        internal void AddStream(GLFReader reader, bool ownsStream)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            if (reader.IsSessionStream == false)
            {
                throw new ArgumentException("The stream does not hold a session file.", "reader");
            }

            if (reader.SessionHeader.Id != Id)
            {
                throw new ArgumentException("The file belongs to session " + reader.SessionHeader.Id + ", not to session " + Id + ".", "reader");
            }

            bool newer;
            lock (m_Lock)
            {
                m_PendingStreams.Add(new PendingStream(reader, ownsStream));

                // Every file carries the session's values as of its writing, so the latest file's header describes the session.
                SessionHeader header = reader.SessionHeader;
                newer = header.FileSequence > m_LatestHeader.FileSequence
                        || (header.FileSequence == m_LatestHeader.FileSequence && header.EndDateTime > m_LatestHeader.EndDateTime);
                if (newer)
                {
                    m_LatestHeader = header;
                }
            }

            if (newer)
            {
                m_Summary.Update(reader.SessionHeader);
            }
        }

        /// <summary>
        /// Writes one packet whose payload the action given writes.
        /// </summary>
        internal static void WritePacket(Stream stream, PacketType packetType, Action<BinaryWriter> writePayload)
        {
            SessionFileFormat.WritePacket(stream, (byte)packetType, Serialize(writePayload));
        }

        /// <summary>
        /// The bytes the action given writes.
        /// </summary>
        internal static byte[] Serialize(Action<BinaryWriter> writePayload)
        {
            using (MemoryStream buffer = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(buffer))
                {
                    writePayload(writer);
                }

                return buffer.ToArray();
            }
        }

        /// <summary>
        /// Lets another part of this class read packets of further kinds (e.g. metrics).
        /// </summary>
        partial void OnReadPacket(byte packetType, byte[] payload, ref bool handled);

        /// <summary>
        /// Lets another part of this class write packets of further kinds (e.g. metrics) when the session is written whole.
        /// </summary>
        partial void OnWritePackets(Stream stream);

        private void ReadFile(GLFReader reader)
        {
            SessionHeader header = reader.SessionHeader;
            m_FileStorageSummary.AddFragment(new FragmentStorageSummary(header.FileId, header.FileSequence, header.FileStartDateTime, header.FileEndDateTime, reader.Length));
            reader.ReadPackets((packetType, payload) =>
            {
                m_FileStorageSummary.AddPacket(packetType, SessionFileFormat.PacketPrefixLength + payload.Length);
                try
                {
                    if (ReadPacket(packetType, payload) == false)
                    {
                        m_PacketsLostCount++;
                    }
                }
                catch (EndOfStreamException)
                {
                    m_PacketsLostCount++;
                }
                catch (FormatException)
                {
                    m_PacketsLostCount++;
                }
                catch (ArgumentException)
                {
                    // A damaged packet can hold a time or version out of range.
                    m_PacketsLostCount++;
                }
            });
        }

        private bool ReadPacket(byte packetType, byte[] payload)
        {
            using (BinaryReader reader = new BinaryReader(new MemoryStream(payload)))
            {
                switch ((PacketType)packetType)
                {
                    case PacketType.Thread:
                        m_Threads.Add(ThreadInfo.Read(reader));
                        return true;
                    case PacketType.Assembly:
                        SessionAssemblyInfo assembly = SessionAssemblyInfo.Read(reader);
                        m_Assemblies[assembly.FullName] = assembly;
                        return true;
                    case PacketType.LogMessage:
                        LogMessage message = LogMessage.Read(reader);
                        message.SetSession(this);
                        ThreadInfo thread;
                        if (m_Threads.TryGetValue(message.ThreadId, out thread))
                        {
                            message.ThreadInfo = thread;
                        }

                        m_Messages.Add(message);
                        if (message.Sequence > m_LastSequence)
                        {
                            m_LastSequence = message.Sequence;
                        }

                        return true;
                    default:
                        bool handled = false;
                        OnReadPacket(packetType, payload, ref handled);
                        return handled;
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// A file added to the session and not read yet.
        /// </summary>
        private sealed class PendingStream
        {
            public PendingStream(GLFReader reader, bool ownsStream)
            {
                Reader = reader;
                OwnsStream = ownsStream;
            }

            public GLFReader Reader { get; private set; }

            public bool OwnsStream { get; private set; }
        }
    }
}
