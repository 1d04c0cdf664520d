using Garvatec.Monitor;
using Garvatec.Server.Data;

namespace Garvatec.Server.Notifications
{
  /// <summary>
  /// Defines the required features of a consumer of queued events
  /// </summary>
  public interface IQueuedEventSubscriber
  {
    /// <summary>
    /// On instantiation, initializes new instances with the publisher
    /// </summary>
    /// <param name="publisher">The publisher for new subscribers</param>
    void Initialize(IQueuedEventPublisher publisher);

    /// <summary>
    /// On event available, process the queued event
    /// </summary>
    /// <param name="queuedEvent">The event to process</param>
    void Process(QueuedEvent queuedEvent);
  }

  /// <summary>
  /// A publisher of queued events.
  /// </summary>
  public interface IQueuedEventPublisher
  {
    /// <summary>
    /// Subscribe to a new event, indicating the event source category and event name
    /// </summary>
    /// <param name="subscriber">The subscriber</param>
    /// <param name="sourceName">The event source name to subscribe to</param>
    /// <param name="eventName">The event name of the event to subscribe to</param>
    void Register(IQueuedEventSubscriber subscriber, string sourceName, string eventName);


    /// <summary>
    /// The static context for this publisher
    /// </summary>
    Data.ServerContext Context { get; }
  }
}
