using System;
using Garvatec.Analyst.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// Represents an application version value in the sessions used in the indexed data for this repository.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Name} Product: {Application.Product.Name} Application: {Application.Name}")]
    public class RepositoryApplicationVersion : IRepositoryApplicationVersion
    {
        /// <summary>
        /// new Version(name) throws on null or on text that is not a dotted numeric version, so a
        /// row with an unparsable version name fails the whole refresh.
        /// </summary>
        internal RepositoryApplicationVersion(RepositoryApplication application, string name)
        {
            Name = name;
            Application = application;
            Version = new Version(name);
        }

        /// <summary>
        /// The full name of this application version
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Accessor returns the version value of the application name, as stored in the session file
        /// header.  This value is a managed .NET Framework type and will not parse all versions found or
        /// used. Pre-release application versions may be parsed incorrectly or some release types lost.
        /// </summary>
        public Version Version { get; private set; }

        /// <summary>
        /// Accessor returns the parent application object for this item
        /// </summary>
        public IRepositoryApplication Application { get; private set; }
    }
}
