using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The status of a session, named as the session model names it.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    public enum SessionStatusXml
    {
        /// <summary>
        /// The status is not known.
        /// </summary>
        Unknown,
        /// <summary>
        /// The session is still running.
        /// </summary>
        Running,
        /// <summary>
        /// The session ended normally.
        /// </summary>
        Normal,
        /// <summary>
        /// The session ended in a crash.
        /// </summary>
        Crashed,
        /// <summary>
        /// The session is active.
        /// </summary>
        Active,
        /// <summary>
        /// The session lost its connection.
        /// </summary>
        Disconnected,
        /// <summary>
        /// The session closed with errors.
        /// </summary>
        ClosedWithErrors
    }
}
