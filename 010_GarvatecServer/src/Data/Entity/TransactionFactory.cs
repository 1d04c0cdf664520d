using System.Transactions;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// A boilerplate factory for creating interoperable transactions
    /// </summary>
    public class TransactionFactory : ITransactionFactory
    {
        /// <summary>
        /// Create a new interoperable transaction according to the given parameters.
        /// </summary>
        /// <param name="isolationLevel">The isolation level for the transaction.  Defaults to <see cref="IsolationLevel.ReadCommitted" /></param>
        public TransactionScope Create(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted)
        {
            // RequiresNew always starts a separate transaction and never joins an ambient one, so
            // this work commits or rolls back independently of any outer scope. Callers must call
            // Complete and Dispose.
            return new TransactionScope(TransactionScopeOption.RequiresNew, new TransactionOptions { IsolationLevel = isolationLevel });
        }
    }
}
