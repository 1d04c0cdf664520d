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
        /// The version is read from the leading dotted numeric part of the name; a name with no usable
        /// numeric part yields an empty (0.0) version rather than failing the whole refresh.
        /// </summary>
        internal RepositoryApplicationVersion(RepositoryApplication application, string name)
        {
            Name = name;
            Application = application;
            Version = ParseVersion(name);
        }

        private static Version ParseVersion(string name)
        {
            Version version;
            if (Version.TryParse(name, out version)) return version;
            if (name == null) return new Version();
            int length = 0;
            while (length < name.Length && ((name[length] >= '0' && name[length] <= '9') || name[length] == '.')) length++;
            string prefix = name.Substring(0, length).TrimEnd('.');
            if (prefix.Length > 0 && prefix.IndexOf('.') < 0) prefix += ".0";
            return Version.TryParse(prefix, out version) ? version : new Version();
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
