using System.Collections.Generic;

namespace Garvatec.Serialization
{
    /// <summary>
    /// How the files of a session use their space: by file and by kind of packet.
    /// </summary>
    public class FileStorageSummary
    {
        private readonly List<PacketTypeStorageSummary> m_PacketList = new List<PacketTypeStorageSummary>();
        private readonly List<FragmentStorageSummary> m_FragmentList = new List<FragmentStorageSummary>();
        private readonly Dictionary<byte, PacketTypeStorageSummary> m_PacketsByType = new Dictionary<byte, PacketTypeStorageSummary>();

        /// <summary>The total size of the session's files in bytes.</summary>
        public long TotalRawFileSize { get; private set; }

        /// <summary>The packets by kind.</summary>
        public List<PacketTypeStorageSummary> PacketList
        {
            get { return m_PacketList; }
        }

        /// <summary>The files of the session.</summary>
        public List<FragmentStorageSummary> FragmentList
        {
            get { return m_FragmentList; }
        }

        /// <summary>
        /// Notes a file read into the session.
        /// </summary>
        internal void AddFragment(FragmentStorageSummary fragment)
        {
            m_FragmentList.Add(fragment);
            TotalRawFileSize += fragment.FragmentSize;
        }

        /// <summary>
        /// Notes a packet read from a file of the session.
        /// </summary>
        internal void AddPacket(byte packetType, long size)
        {
            PacketTypeStorageSummary summary;
            if (m_PacketsByType.TryGetValue(packetType, out summary) == false)
            {
                string typeName;
                string qualifiedTypeName;
                PacketTypeNames.GetNames(packetType, out typeName, out qualifiedTypeName);
                summary = new PacketTypeStorageSummary(typeName, qualifiedTypeName);
                m_PacketsByType.Add(packetType, summary);
                m_PacketList.Add(summary);
            }

            summary.PacketCount++;
            summary.PacketSize += size;
        }
    }
}
