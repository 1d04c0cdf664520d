using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Serialization;

namespace Garvatec.Agent
{
    /// <summary>
    /// The running program's session: takes packets from any thread and writes them into the
    /// session's files on its own background thread, in the order they came.
    /// </summary>
    internal sealed class Publisher
    {
        /// <summary>How long a caller waiting for its packet to reach the disk waits at most.</summary>
        private static readonly TimeSpan CommitTimeout = TimeSpan.FromSeconds(30);

        private readonly object m_Lock = new object();
        private readonly Queue<QueuedPacket> m_Queue = new Queue<QueuedPacket>();
        private readonly HashSet<int> m_RecordedThreads = new HashSet<int>();
        private readonly HashSet<string> m_RecordedAssemblies = new HashSet<string>(StringComparer.Ordinal);
        private readonly SessionHeader m_Header;
        private readonly SessionSummary m_Summary;
        private readonly SessionFileWriter m_Writer;
        private readonly Thread m_Thread;
        private long m_LastSequence;
        private bool m_Ended;
        private bool m_Failed;

        /// <summary>
        /// The size after which a session continues in a further file.
        /// </summary>
        private const long MaxFileSize = 20 * 1024 * 1024;

        /// <summary>
        /// Starts a session of the running program: its first file and its writing thread.
        /// </summary>
        public Publisher()
        {
            m_Header = HostInfo.CreateHeader();
            try
            {
                m_Writer = new SessionFileWriter(HostInfo.GetLogFolder(m_Header.Product), m_Header, MaxFileSize);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // Logging must never stop the program: without a writable log folder the session is kept in memory only.
                m_Failed = true;
            }

            m_Summary = new SessionSummary(m_Header.Clone());
            m_Thread = new Thread(WriteLoop);
            m_Thread.Name = "Garvatec Agent Publisher";
            m_Thread.IsBackground = true;
            m_Thread.Start();

            AppDomain.CurrentDomain.AssemblyLoad += CurrentDomain_AssemblyLoad;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                RecordAssembly(assembly);
            }
        }

        /// <summary>The summary of the session as last committed.</summary>
        public SessionSummary Summary
        {
            get { return m_Summary; }
        }

        /// <summary>
        /// Gives a message its sequence number and queues it, with the record of its thread if
        /// that thread has not logged before.
        /// </summary>
        /// <returns>False when the session has ended, so nothing was queued.</returns>
        public bool Publish(LogMessage message, ThreadInfo thread, LogWriteMode writeMode)
        {
            QueuedPacket queued;
            lock (m_Lock)
            {
                if (m_Ended)
                {
                    return false;
                }

                if (m_RecordedThreads.Add(thread.ThreadId))
                {
                    Enqueue(new QueuedPacket((byte)PacketType.Thread, Session.Serialize(thread.Write), true));
                }

                message.Sequence = ++m_LastSequence;
                queued = new QueuedPacket((byte)PacketType.LogMessage, Session.Serialize(message.Write), false);
                queued.Message = message;
                if (writeMode == LogWriteMode.WaitForCommit)
                {
                    queued.Committed = new ManualResetEvent(false);
                }

                Enqueue(queued);
            }

            WaitForCommit(queued);
            return true;
        }

        /// <summary>
        /// Queues a packet of another kind (e.g. a metric); one that later packets refer to is repeated in every further file.
        /// </summary>
        /// <returns>False when the session has ended, so nothing was queued.</returns>
        public bool Publish(byte packetType, byte[] payload, bool repeatInEachFile, LogWriteMode writeMode)
        {
            QueuedPacket queued = new QueuedPacket(packetType, payload, repeatInEachFile);
            if (writeMode == LogWriteMode.WaitForCommit)
            {
                queued.Committed = new ManualResetEvent(false);
            }

            lock (m_Lock)
            {
                if (m_Ended)
                {
                    return false;
                }

                Enqueue(queued);
            }

            WaitForCommit(queued);
            return true;
        }

        /// <summary>
        /// Ends the session with the status given once everything queued is written, and waits for it.
        /// </summary>
        public void End(SessionStatus status)
        {
            QueuedPacket closing = new QueuedPacket(0, null, false);
            closing.EndStatus = status;
            closing.Committed = new ManualResetEvent(false);
            lock (m_Lock)
            {
                if (m_Ended)
                {
                    return;
                }

                m_Ended = true;
                Enqueue(closing);
            }

            AppDomain.CurrentDomain.AssemblyLoad -= CurrentDomain_AssemblyLoad;
            WaitForCommit(closing);
        }

        private void Enqueue(QueuedPacket packet)
        {
            m_Queue.Enqueue(packet);
            System.Threading.Monitor.Pulse(m_Lock);
        }

        private static void WaitForCommit(QueuedPacket packet)
        {
            if (packet.Committed != null)
            {
                packet.Committed.WaitOne(CommitTimeout);
                packet.Committed.Close();
            }
        }

        private void RecordAssembly(Assembly assembly)
        {
            SessionAssemblyInfo info = SessionAssemblyInfo.FromAssembly(assembly);
            lock (m_Lock)
            {
                if (m_Ended || m_RecordedAssemblies.Add(info.FullName) == false)
                {
                    return;
                }

                Enqueue(new QueuedPacket((byte)PacketType.Assembly, Session.Serialize(info.Write), true));
            }
        }

        private void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            RecordAssembly(args.LoadedAssembly);
        }

        private void WriteLoop()
        {
            while (true)
            {
                List<QueuedPacket> batch = new List<QueuedPacket>();
                lock (m_Lock)
                {
                    while (m_Queue.Count == 0)
                    {
                        System.Threading.Monitor.Wait(m_Lock);
                    }

                    while (m_Queue.Count > 0)
                    {
                        batch.Add(m_Queue.Dequeue());
                    }
                }

                QueuedPacket closing = null;
                foreach (QueuedPacket packet in batch)
                {
                    if (packet.Payload == null)
                    {
                        closing = packet;
                    }
                    else
                    {
                        Write(packet);
                    }
                }

                Commit(closing);
                foreach (QueuedPacket packet in batch)
                {
                    if (packet.Committed != null)
                    {
                        packet.Committed.Set();
                    }
                }

                if (closing != null)
                {
                    return;
                }
            }
        }

        private void Write(QueuedPacket packet)
        {
            if (m_Failed)
            {
                return;
            }

            try
            {
                m_Writer.WritePacket(packet.PacketType, packet.Payload, packet.RepeatInEachFile);
                if (packet.Message != null)
                {
                    m_Writer.CountMessage(packet.Message.Severity, packet.Message.Timestamp);
                }
            }
            catch (IOException)
            {
                // Logging must never stop the program: once the disk refuses, the session is no longer written.
                m_Failed = true;
            }
            catch (UnauthorizedAccessException)
            {
                m_Failed = true;
            }
        }

        private void Commit(QueuedPacket closing)
        {
            if (m_Failed == false)
            {
                try
                {
                    if (closing != null)
                    {
                        m_Writer.Close(closing.EndStatus);
                    }
                    else
                    {
                        m_Writer.Commit();
                    }
                }
                catch (IOException)
                {
                    m_Failed = true;
                }
                catch (UnauthorizedAccessException)
                {
                    m_Failed = true;
                }
            }

            m_Summary.Update(m_Header.Clone());
        }

        /// <summary>
        /// A packet waiting to be written, or (without payload) the end of the session.
        /// </summary>
        private sealed class QueuedPacket
        {
            public QueuedPacket(byte packetType, byte[] payload, bool repeatInEachFile)
            {
                PacketType = packetType;
                Payload = payload;
                RepeatInEachFile = repeatInEachFile;
            }

            public byte PacketType { get; private set; }

            public byte[] Payload { get; private set; }

            public bool RepeatInEachFile { get; private set; }

            public LogMessage Message { get; set; }

            public SessionStatus EndStatus { get; set; }

            public ManualResetEvent Committed { get; set; }
        }
    }
}
