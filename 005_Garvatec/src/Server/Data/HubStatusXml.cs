using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The status a Hub reports in its configuration document.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    public enum HubStatusXml
    {
        /// <summary>
        /// The hub accepts and serves data.
        /// </summary>
        Available,
        /// <summary>
        /// The hub is in maintenance and refuses requests.
        /// </summary>
        Maintenance,
        /// <summary>
        /// The hub's licence has expired, so data can't be exchanged.
        /// </summary>
        Expired,
        /// <summary>
        /// The hub is reachable but its repository can't be used.
        /// </summary>
        Inert,
        /// <summary>
        /// The hub's service has ended, so clients must not exchange data with it.
        /// </summary>
        Disabled,
        /// <summary>
        /// The hub's server has started and is about to become available.
        /// </summary>
        Ready,
        /// <summary>
        /// The hub's server failed to start.
        /// </summary>
        Failed,
        /// <summary>
        /// The hub has no licence.
        /// </summary>
        Unlicensed
    }
}
