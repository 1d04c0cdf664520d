using System;
using System.Collections.Generic;
using Garvatec.Monitor;

namespace Garvatec.Serialization
{
    /// <summary>
    /// The names a storage summary shows for each kind of packet.
    /// </summary>
    internal static class PacketTypeNames
    {
        private static readonly Dictionary<byte, Type> s_Types = new Dictionary<byte, Type>
        {
            { (byte)PacketType.Thread, typeof(ThreadInfo) },
            { (byte)PacketType.Assembly, typeof(SessionAssemblyInfo) },
            { (byte)PacketType.LogMessage, typeof(LogMessage) },
            { (byte)MetricPacketType.MetricDefinition, typeof(MetricDefinition) },
            { (byte)MetricPacketType.Metric, typeof(Metric) },
            { (byte)MetricPacketType.MetricSample, typeof(Garvatec.Analyst.Data.IMetricSample) }
        };

        /// <summary>
        /// The short and full names of the type a packet kind holds; a kind this version does not
        /// know is named by its number.
        /// </summary>
        public static void GetNames(byte packetType, out string typeName, out string qualifiedTypeName)
        {
            Type type;
            if (s_Types.TryGetValue(packetType, out type))
            {
                typeName = type.Name;
                qualifiedTypeName = type.FullName;
            }
            else
            {
                typeName = "Packet type " + packetType;
                qualifiedTypeName = typeName;
            }
        }
    }
}
