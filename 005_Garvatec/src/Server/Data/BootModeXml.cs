using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The mode a computer started in, named as System.Windows.Forms.BootMode names it.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    public enum BootModeXml
    {
        /// <summary>
        /// Started normally.
        /// </summary>
        Normal,
        /// <summary>
        /// Started in safe mode.
        /// </summary>
        FailSafe,
        /// <summary>
        /// Started in safe mode with networking.
        /// </summary>
        FailSafeWithNetwork
    }
}
