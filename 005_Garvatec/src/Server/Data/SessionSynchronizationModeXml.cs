using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// How a subscription synchronizes sessions, named as the client's SessionSynchronizationMode names it.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    public enum SessionSynchronizationModeXml
    {
        /// <summary>
        /// Sessions are synchronized on request.
        /// </summary>
        Manual,
        /// <summary>
        /// Only session summaries are synchronized.
        /// </summary>
        SummaryOnly,
        /// <summary>
        /// Sessions are synchronized automatically.
        /// </summary>
        Automatic,
        /// <summary>
        /// Sessions are not synchronized.
        /// </summary>
        None,
        /// <summary>
        /// Summaries and session data are synchronized.
        /// </summary>
        Full,
        /// <summary>
        /// Sessions are uploaded to the hub.
        /// </summary>
        Upload
    }
}
