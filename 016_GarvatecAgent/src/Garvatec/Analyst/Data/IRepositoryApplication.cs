using System.Collections.Generic;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// An application of a product whose sessions a repository holds.
    /// </summary>
    public interface IRepositoryApplication
    {
        /// <summary>The application's name.</summary>
        string Name { get; }

        /// <summary>The product the application belongs to.</summary>
        IRepositoryProduct Product { get; }

        /// <summary>The application's versions with sessions in the repository.</summary>
        IList<IRepositoryApplicationVersion> Versions { get; }
    }
}
