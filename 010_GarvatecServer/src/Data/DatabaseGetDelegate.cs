namespace Garvatec.Server.Data
{
  /// <summary>
  /// Returns the relational store of a repository
  /// </summary>
  internal delegate Internal.RepositoryRelationalStore DatabaseGetDelegate();
}
