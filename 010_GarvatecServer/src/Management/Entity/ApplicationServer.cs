using System;

namespace Garvatec.Server.Management.Entity
{
    /// <summary>
    /// A server dedicated to running Garvatec Applications.
    /// </summary>
    public class ApplicationServer
    {
        /// <summary>
        /// The ID for the app server
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The name of the application server
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The cluster to which the server belongs
        /// </summary>
        public Guid ClusterId { get; set; }

        /// <summary>
        /// Whether this server supports serving transport
        /// </summary>
        public bool SupportsTransport { get; set; }

        /// <summary>
        /// Whether this server supports running background processes
        /// </summary>
        public bool SupportsBackgroundTasks { get; set; }

        /// <summary>
        /// The status of the server
        /// </summary>
        public Guid StatusId { get; set; }

        /// <summary>
        /// The parent cluster on which the server resides
        /// </summary>
        public virtual Cluster Cluster { get; set; }
       
        /// <summary>
        /// The server status for this cluster
        /// </summary>
        public virtual ServerStatus Status { get; set; }
    }
}
