namespace Garvatec.Serialization
{
    /// <summary>
    /// The kinds of packets a session file holds for metrics, numbered apart from
    /// <see cref="PacketType"/>'s kinds.
    /// </summary>
    internal enum MetricPacketType : byte
    {
        /// <summary>A metric definition, with its values for an event metric.</summary>
        MetricDefinition = 20,

        /// <summary>A metric: one instance of a definition.</summary>
        Metric = 21,

        /// <summary>One sample of a metric.</summary>
        MetricSample = 22
    }
}
