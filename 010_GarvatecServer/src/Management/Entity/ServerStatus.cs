using System;
using Garvatec.Server.Data;

namespace Garvatec.Server.Management.Entity
{
    /// <summary>
    /// The various status values for servers in the Garvatec system
    /// </summary>
    public class ServerStatus
    {
        private Garvatec.Server.Management.ServerStatus m_Value;

        /// <summary>
        /// The primary name of the server status
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// The sequence in which this value will be sorted
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// The brief (one-line) caption of the status
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// The full description of the status
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The unique ID for the server status
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        ///  The strongly typed value
        /// </summary>
        public Garvatec.Server.Management.ServerStatus Value
        {
            get
            {
                // The lock makes the lazy parse and its assignment a single step for concurrent
                // readers of one instance.
                lock (this)
                {
                    // Unknown serves as the marker for "not parsed yet". If Name parses to
                    // Unknown, it is parsed again on every read. A Name that matches no member
                    // makes Enum.Parse throw. Matching ignores case.
                    if (m_Value == Garvatec.Server.Management.ServerStatus.Unknown)
                        m_Value = (Garvatec.Server.Management.ServerStatus)Enum.Parse(typeof(Garvatec.Server.Management.ServerStatus), Name, true);

                    return m_Value;
                }
            }
        }
    }
}
