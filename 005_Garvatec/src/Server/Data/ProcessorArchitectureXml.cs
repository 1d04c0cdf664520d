using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// A processor architecture, named as System.Reflection.ProcessorArchitecture names it.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    public enum ProcessorArchitectureXml
    {
        /// <summary>
        /// No or an unknown architecture.
        /// </summary>
        None,
        /// <summary>
        /// Neutral with respect to processor.
        /// </summary>
        MSIL,
        /// <summary>
        /// 32-bit Intel.
        /// </summary>
        X86,
        /// <summary>
        /// 64-bit Itanium.
        /// </summary>
        IA64,
        /// <summary>
        /// 64-bit AMD and Intel.
        /// </summary>
        Amd64,
        /// <summary>
        /// ARM.
        /// </summary>
        Arm
    }
}
