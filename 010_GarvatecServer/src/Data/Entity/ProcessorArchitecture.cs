using System;

using Garvatec.Server.Data;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Lookup row for a processor architecture, used for both the runtime architecture and the
    /// operating system architecture of a session.
    /// </summary>
    public class ProcessorArchitecture
    {
        /// <summary>
        /// The unique ID for this processor architecture name
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The short name for this processor architecture
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// The user defined sequence in which processor architectures should be displayed
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// The caption for this processor architecture
        /// </summary>
        public String Caption { get; set; }

        /// <summary>
        /// The full description for this processor architecture
        /// </summary>
        public String Description { get; set; }
    }
}
