namespace Garvatec.Data
{
    /// <summary>
    /// Returns the index manager of a repository.
    /// </summary>
    public delegate IndexManager RepositoryIndex();
}
