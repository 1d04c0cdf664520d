using System.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// Returns the session products of a repository.
    /// </summary>
    public delegate DataSet RepositoryGetSessionProducts();
}
