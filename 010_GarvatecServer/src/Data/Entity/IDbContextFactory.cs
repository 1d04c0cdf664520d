namespace Garvatec.Server.Data.Entity
{
  /// <summary>
  /// Describes a context factory to obtain a context used for accessing entities.
  /// </summary>
  public interface IDbContextFactory
  {
    /// <summary>Gets the current context (including SessionEvent) initialized for accessing the data store.</summary>
    /// <returns>The current context initialized for accessing the data store.</returns>
    IDbContext GetCurrent();
  } //End IDbContextFactory
} //End namespace
