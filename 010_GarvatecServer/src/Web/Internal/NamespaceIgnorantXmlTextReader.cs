using System;
using System.Xml;
using System.IO;

namespace Garvatec.Server.Web.Internal
{
    /// <summary>
    /// A new NamespaceIgnorantXmlTextReader whose sole purpose in life is to remove namespace references during XML searching.
    /// </summary>
    internal class NamespaceIgnorantXmlTextReader : XmlTextReader
    {
        /// <summary>
        /// Instantiate the namespaceless text reader for a specific TextReader.
        /// </summary>
        /// <param name="reader">The TextReader to read.</param>
        public NamespaceIgnorantXmlTextReader(TextReader reader)
            : base(reader)
        {
            // Setting XmlResolver to null stops the reader from resolving external resources such
            // as DTDs while parsing.
            XmlResolver = null;
            return;
        }

        /// <summary>
        /// Returns String.Empty.
        /// </summary>
        // ReSharper disable RedundantOverridenMember
        public override string NamespaceURI                         // = string.Empty
            {
                // Every node reports an empty namespace, so searches can match elements by local
                // name without namespace managers.
                get
                {
                    return string.Empty;
                }
            }
        // ReSharper restore RedundantOverridenMember
    }
}
