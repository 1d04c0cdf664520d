namespace Garvatec.Serialization
{
    /// <summary>
    /// How many packets of one kind a session's files hold and how many bytes they take.
    /// </summary>
    public class PacketTypeStorageSummary
    {
        /// <summary>
        /// Creates an empty summary for a kind of packet.
        /// </summary>
        internal PacketTypeStorageSummary(string typeName, string qualifiedTypeName)
        {
            TypeName = typeName;
            QualifiedTypeName = qualifiedTypeName;
        }

        /// <summary>The short name of the type the packets hold.</summary>
        public string TypeName { get; private set; }

        /// <summary>The full name of the type the packets hold.</summary>
        public string QualifiedTypeName { get; private set; }

        /// <summary>The number of packets.</summary>
        public int PacketCount { get; internal set; }

        /// <summary>The bytes the packets take, including their type and length prefixes.</summary>
        public long PacketSize { get; internal set; }

        /// <summary>The mean size of a packet in bytes.</summary>
        public long AveragePacketSize
        {
            get { return PacketCount == 0 ? 0 : PacketSize / PacketCount; }
        }
    }
}
