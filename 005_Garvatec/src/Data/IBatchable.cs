using System;

namespace Garvatec.Data
{
    /// <summary>
    /// Implemented by objects that can be used in explicit batch operations where many database operations are 
    /// performed in a single transaction.
    /// </summary>
    public interface IBatchable
    {
        /// <summary>
        /// If is a batch is in progress, this event will be raised when a new batch operation is about to start.
        /// </summary>
        /// <remarks><para>During a batch operation many operations on this object occur within a single transaction.
        /// </para><para>The databases may impose limits on how many operations (such as database updates) can occur
        /// in a single transaction.  If your host imposes such a limit (for example, VistaDB appears to have an undocumented
        /// limit of around 30,000 commands per transaction) you can use the BatchOperationStart and BatchOperationEnd
        /// events to commit the batch (close the transaction) when the number of operations gets close to the host's
        /// limits.</para></remarks>
        event EventHandler BatchOperationStart;

        /// <summary>
        /// If is a batch is in progress, this event will be raised when a current batch operation is about to end.
        /// </summary>
        /// <remarks>During a batch operation many operations on this object occur within a single transaction
        /// The host (such as some versions of VistaDB) may impose a limit on how many operations (such as an insert statement) can occur
        /// in a single transaction.  If it doesn't appear that your host imposes such a limit you can simply use the starting and
        /// ending of the batch to manage everything.  Otherwise you can use the BatchOperationStart and BatchOperationEnd
        /// events to commit the batch (close the transaction) when the number of operations gets something that is
        /// hopefully just shy of the host's limits.</remarks>
        event EventHandler BatchOperationEnd;

        /// <summary>
        /// Begins an explicit batch operation that will span multiple database operations in a single transaction.  For hosts that impose a 
        /// limit on the number of operations per transaction you may use the BatchOperationStart and BatchOperationEnd events to
        /// mark the time where you want to perform a commit on the batch.
        /// </summary>
        /// <returns></returns>
        BatchOperation BatchStart();

        /// <summary>
        /// Returns true if this object is in a batch operation.
        /// </summary>
        bool InBatch { get; }
    }
}
