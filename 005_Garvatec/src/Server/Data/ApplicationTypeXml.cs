using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The kind of application a session ran, named as the session model names it.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    public enum ApplicationTypeXml
    {
        /// <summary>
        /// The kind of application is not known.
        /// </summary>
        Unknown,
        /// <summary>
        /// A console application.
        /// </summary>
        Console,
        /// <summary>
        /// A Windows desktop application.
        /// </summary>
        Windows,
        /// <summary>
        /// A service.
        /// </summary>
        Service,
        /// <summary>
        /// A web application.
        /// </summary>
        AspNet
    }
}
