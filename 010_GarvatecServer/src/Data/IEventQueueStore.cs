using System;

namespace Garvatec.Server.Data
{
  /// <summary>
  /// The published API to access the Garvatec event queue store
  /// </summary>
  public interface IEventQueueStore
  {
#pragma warning disable 67
    /// <summary>
    /// Occurs when changes to the list of queued events are made
    /// </summary>
    event EventHandler QueueChanged;
#pragma warning restore 67

    /// <summary>
    /// Adds the event parameters to the specified repository queue
    /// </summary>
    /// <param name="repositoryId"></param>
    /// <param name="sourceName">Name of the source generating the event</param>
    /// <param name="eventName">The name of the event for the consumer</param>
    /// <param name="sourceItemId">The event's source item identifier</param>
    /// <param name="sourceUserId">The user profile associated with the event</param>
    /// <param name="allowDuplicateEvent">Whether to force queuing the event even if its identical to a pending event</param>
    long AddQueuedEvent(Guid repositoryId, string sourceName, string eventName, Guid? sourceItemId, Guid? sourceUserId, bool allowDuplicateEvent = false);

    /// <summary>
    /// Dequeues and returns the specified event, returning null if no events available
    /// </summary>
    /// <param name="processingHost"></param>
    /// <param name="processingPid"></param>
    /// <param name="eventIdent">The unique event identifier</param>
    /// <param name="repositoryId">The repository identifier the event came from</param>
    /// <param name="sourceName">The name of the source provider that raised the event</param>
    /// <param name="eventName">The name of the event for the consumer</param>
    /// <param name="sourceItemId">The event's source item identifier</param>
    /// <param name="sourceUserId">The user profile associated with the event</param>
    /// <param name="queueEntryDt">When the event was queued for processing</param>
    void DequeueEvent(string processingHost, int processingPid, out long? eventIdent, out Guid? repositoryId, out string sourceName, out string eventName, out Guid? sourceItemId, out Guid? sourceUserId, out DateTime? queueEntryDt);

    /// <summary>
    /// Marks the event as safely done and removes it from the queue
    /// </summary>
    /// <param name="eventIdent">The unique event identifier</param>
    void RemoveQueuedEvent(long eventIdent);

    /// <summary>
    /// Requeues all items that are currently assigned
    /// </summary>
    /// <param name="processingHost"></param>
    /// <param name="processingPid"></param>
    void RequeueEvents(string processingHost, int processingPid);

    /// <summary>
    /// Requeues all items that are currently assigned for the specified repositoy
    /// </summary>
    /// <param name="repositoryId"></param>
    void RequeueEvents(Guid repositoryId);

    /// <summary>
    /// Clears a currently assigned event and returns it to the pending state
    /// </summary>
    /// <param name="eventIdent">The unique event identifier</param>
    void PendEvent(long eventIdent);

    /// <summary>
    /// Starts any services needed by this queue for operation
    /// </summary>
    void Start();

    /// <summary>
    /// Stops any services needed by this queue for operation
    /// </summary>
    void Stop();
  } //End Interface
}
