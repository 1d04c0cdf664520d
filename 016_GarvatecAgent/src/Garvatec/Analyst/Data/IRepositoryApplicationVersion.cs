using System;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// A version of an application whose sessions a repository holds.
    /// </summary>
    public interface IRepositoryApplicationVersion
    {
        /// <summary>The version's name as shown.</summary>
        string Name { get; }

        /// <summary>The version.</summary>
        Version Version { get; }

        /// <summary>The application the version belongs to.</summary>
        IRepositoryApplication Application { get; }
    }
}
