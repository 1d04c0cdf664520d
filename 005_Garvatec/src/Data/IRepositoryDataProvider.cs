using System;

namespace Garvatec.Data
{
    /// <summary>
    /// Implemented by objects that provide the data of a persistent repository.
    /// </summary>
    public interface IRepositoryDataProvider
    {
        /// <summary>
        /// Raised when the provider has been closed.
        /// </summary>
        event EventHandler Closed;

        /// <summary>
        /// Initializes the provider for the specified repository.
        /// </summary>
        /// <param name="repository">The repository using this provider.</param>
        /// <param name="index">Returns the index manager of the repository.</param>
        void Initialize(IPersistentRepository repository, RepositoryIndex index);

        /// <summary>
        /// Closes the provider.
        /// </summary>
        void Close();
    }
}
