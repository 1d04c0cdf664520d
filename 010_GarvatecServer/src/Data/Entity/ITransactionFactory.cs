using System.Transactions;

namespace Garvatec.Server.Data.Entity
{
  /// <summary>
  /// Describes a factory to obtain transaction scopes used for accessing entities.
  /// </summary>
  public interface ITransactionFactory
  {
    /// <summary>Creates a new transaction scope with the specified isolation level.</summary>
    /// <param name="isolationLevel">The isolation level of the transaction.</param>
    /// <returns>A new transaction scope.</returns>
    TransactionScope Create(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted);
  } //End ITransactionFactory
} //End namespace
