namespace Garvatec.Serialization
{
    /// <summary>
    /// The kinds of packets that follow the header of a session file. Each packet is stored as
    /// its type (one byte), the length of its payload (four bytes) and the payload, so that a
    /// reader can step over a kind it does not know. Further kinds (e.g. metric definitions and
    /// samples) take new values here, a name in <see cref="PacketTypeNames"/>, and a case where
    /// <c>Session</c> reads packets.
    /// </summary>
    internal enum PacketType : byte
    {
        /// <summary>A thread of the program (<c>ThreadInfo</c>).</summary>
        Thread = 1,

        /// <summary>An assembly loaded in the program (<c>SessionAssemblyInfo</c>).</summary>
        Assembly = 2,

        /// <summary>A log message with its exception chain (<c>LogMessage</c>).</summary>
        LogMessage = 3
    }
}
