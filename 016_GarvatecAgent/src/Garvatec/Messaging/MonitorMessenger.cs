using System;
using System.Collections.Generic;
using Garvatec.Analyst.Data;

namespace Garvatec.Messaging
{
    /// <summary>
    /// Keeps the latest messages the running program logged in its current session, so the program
    /// can show them itself (e.g. on a status page) without reading its session files.
    /// </summary>
    public static class MonitorMessenger
    {
        /// <summary>How many messages are kept; older ones are dropped as new ones come.</summary>
        internal const int BufferSize = 1000;

        private static readonly object s_Lock = new object();
        private static readonly Queue<ILogMessage> s_Buffer = new Queue<ILogMessage>(BufferSize);

        /// <summary>
        /// The kept messages that pass the filter, oldest first.
        /// </summary>
        /// <param name="filter">The test a message must pass, or null for every kept message.</param>
        /// <returns>A new array the caller may change.</returns>
        public static ILogMessage[] GetMessageBuffer(Predicate<ILogMessage> filter)
        {
            ILogMessage[] messages;
            lock (s_Lock)
            {
                messages = s_Buffer.ToArray();
            }

            return filter == null ? messages : Array.FindAll(messages, filter);
        }

        /// <summary>
        /// Keeps a message the session recorded, dropping the oldest once the buffer is full.
        /// </summary>
        internal static void Add(ILogMessage message)
        {
            lock (s_Lock)
            {
                if (s_Buffer.Count == BufferSize)
                {
                    s_Buffer.Dequeue();
                }

                s_Buffer.Enqueue(message);
            }
        }
    }
}
