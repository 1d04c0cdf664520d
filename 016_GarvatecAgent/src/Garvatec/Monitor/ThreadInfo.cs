using System.IO;
using System.Threading;
using Garvatec.Serialization;

namespace Garvatec.Monitor
{
    /// <summary>
    /// A thread of the recording program that logged at least one message.
    /// </summary>
    public class ThreadInfo
    {
        /// <summary>
        /// Creates the record of a thread.
        /// </summary>
        public ThreadInfo(int threadId, string threadName, bool isBackground, bool isThreadPoolThread)
        {
            ThreadId = threadId;
            ThreadName = threadName;
            IsBackground = isBackground;
            IsThreadPoolThread = isThreadPoolThread;
        }

        /// <summary>The thread's managed id within its process.</summary>
        public int ThreadId { get; private set; }

        /// <summary>The thread's name, or null if it had none.</summary>
        public string ThreadName { get; private set; }

        /// <summary>True for a background thread.</summary>
        public bool IsBackground { get; private set; }

        /// <summary>True for a thread of the thread pool.</summary>
        public bool IsThreadPoolThread { get; private set; }

        /// <summary>The thread's name, or its id when it had no name, and what kind of thread it was.</summary>
        public string Description
        {
            get
            {
                string name = string.IsNullOrEmpty(ThreadName) ? "Thread " + ThreadId : ThreadName;
                if (IsThreadPoolThread)
                {
                    return name + " (thread pool)";
                }

                return IsBackground ? name + " (background)" : name;
            }
        }

        /// <summary>
        /// Describes the thread a call runs on.
        /// </summary>
        internal static ThreadInfo FromCurrentThread()
        {
            Thread thread = Thread.CurrentThread;
            return new ThreadInfo(thread.ManagedThreadId, thread.Name, thread.IsBackground, thread.IsThreadPoolThread);
        }

        /// <summary>
        /// Writes the thread as a packet payload.
        /// </summary>
        internal void Write(BinaryWriter writer)
        {
            writer.Write(ThreadId);
            BinaryFormat.WriteString(writer, ThreadName);
            writer.Write(IsBackground);
            writer.Write(IsThreadPoolThread);
        }

        /// <summary>
        /// Reads a thread written by <see cref="Write"/>.
        /// </summary>
        internal static ThreadInfo Read(BinaryReader reader)
        {
            return new ThreadInfo(reader.ReadInt32(), BinaryFormat.ReadString(reader), reader.ReadBoolean(), reader.ReadBoolean());
        }

        /// <summary>
        /// The description, so that lists show the thread by name.
        /// </summary>
        public override string ToString()
        {
            return Description;
        }
    }
}
