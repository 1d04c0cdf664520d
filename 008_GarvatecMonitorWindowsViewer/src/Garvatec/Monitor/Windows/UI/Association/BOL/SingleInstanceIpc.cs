using System;
using System.IO;

namespace Garvatec.Monitor.Windows.UI.Association.BOL
{
    /// <summary>
    /// The object the first running copy of the program publishes so that later copies can hand it
    /// their command line before they exit.
    /// </summary>
    public class SingleInstanceIpc : MarshalByRefObject
    {
        private static readonly object s_Lock = new object();
        private static FileStream s_InstanceLock;

        private readonly Action<string[]> m_NewInstanceStarted;

        /// <summary>
        /// Creates the object the first copy publishes.
        /// </summary>
        /// <param name="newInstanceStarted">Called with the command line of each later copy, on a remoting thread.</param>
        public SingleInstanceIpc(Action<string[]> newInstanceStarted)
        {
            m_NewInstanceStarted = newInstanceStarted;
        }

        /// <summary>
        /// Tells the first copy that another one started, with that copy's command line.
        /// </summary>
        public void SignalNewInstance(string[] args)
        {
            if (m_NewInstanceStarted != null)
            {
                m_NewInstanceStarted(args);
            }
        }

        /// <summary>
        /// Keeps the published object for the life of the program rather than for the default lease,
        /// so a copy started hours later still reaches it.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Claims the first-copy role for this process through a lock on a file of the user's, held
        /// until the process ends.
        /// </summary>
        /// <remarks>Named mutexes reach across processes on Windows but stay inside one process on
        /// Mono; the file lock tells copies apart on both.</remarks>
        /// <param name="name">The program's name for its single instance objects.</param>
        /// <returns>False when another running process holds the claim.</returns>
        public static bool ClaimFirstInstance(string name)
        {
            lock (s_Lock)
            {
                if (s_InstanceLock != null)
                {
                    return true;
                }

                string path = Path.Combine(Path.GetTempPath(), name + "-" + Environment.UserName + ".lock");
                FileStream stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                try
                {
                    stream.Lock(0, 1);
                }
                catch (IOException)
                {
                    stream.Dispose();
                    return false;
                }

                s_InstanceLock = stream;
                return true;
            }
        }
    }
}
