using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Garvatec.Monitor;
using Garvatec.Analyst.Data;

//Terminology:
//Observer - The thing performing an action based on an event.
//Subject - The thing causing the action
//Subscriber - notified about the event and wants to perform an action in response.
//Publisher - manages the subscription.

//Features of a good Observer Pattern:
//.. Subject make any number of observers
//.. Observers can be added/removed dynamically
//.. Observers can have their own customization requirements (about which events they listen for/handle).
//.. Observer identities can be mocked for testing purposes.
//.. Observer implementation can be changed in a backward-compatible way.
// .. Subject does not depend on the structure or implementation of the observer
// .. Observers do not depend on the structure or implementation of the subject
//.. All communications go through a common interface.
//.. Observers are independent of form and physical location.

namespace Garvatec.Server.Notifications
{
    /// <summary>
    /// Provides the central logic operated by the Loupe.Notifications host for looking for events and dispatching
    /// notifications or triggers.  This class can be safely used multi-threaded.
    /// </summary>
    public class EventQueueDispatcher : IDisposable,IQueuedEventPublisher
    {
        private readonly object m_Lock = new object();
        private volatile bool m_IsShuttingDown;
        private volatile bool m_IsRunning;

        private readonly Data.ServerContext m_ServerContext;
        private readonly EventQueue m_EventQueue;
        private readonly List<IQueuedEventSubscriber> m_EventSubscribers = new List<IQueuedEventSubscriber>();
        /// <summary>
        /// Both levels compare keys ignoring case, so "Issue"/"issueUpdate" and
        /// "issue"/"IssueUpdate" reach the same subscriber list.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, List<IQueuedEventSubscriber>>> m_EventSubscriptions = new Dictionary<string, Dictionary<string, List<IQueuedEventSubscriber>>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Capacity of one means the poller hands over at most one event at a time and blocks in
        /// Add until a consumer takes it, so events stay in the repository queue rather than piling
        /// up in memory.
        /// </summary>
        private BlockingCollection<QueuedEvent> m_PendingEvents = new BlockingCollection<QueuedEvent>(1);
        private CancellationTokenSource m_CancellationTokenSource = new CancellationTokenSource();
        private Task m_EventProducerTask;
        private readonly Task[] m_EventConsumerTasks;

        private readonly object m_PollSignalLock = new object();
        /// <summary>
        /// Set by WakeUp and cleared by the poller before each dequeue, so a wake-up that arrives
        /// while a dequeue is in progress still causes another poll instead of a wait.
        /// </summary>
        private bool m_ForcePoll; //protected by the m_PollSignalLock - need to broaden if it gets used by anywhere else.

        public EventQueueDispatcher(Server.Data.ServerContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            m_ServerContext = context;
            m_EventQueue = new EventQueue(m_ServerContext);

            // Any change to the repository queue cuts short the poller's idle wait.
            m_EventQueue.QueueChanged += delegate { WakeUp(); };

            // One long-running consumer per processor, plus one producer, so events can be
            // processed in parallel up to the core count.
            var processorCount = Environment.ProcessorCount;
            m_EventConsumerTasks = new Task[processorCount];
            for (var index = 0; index < m_EventConsumerTasks.Length; index++)
            {
                // Tasks are only created here; Start runs them. A Task can be started only once,
                // so Start after Stop makes new ones.
                m_EventConsumerTasks[index] = new Task(AsyncProcessEvent, m_CancellationTokenSource.Token,
                                                       TaskCreationOptions.LongRunning);
            }

            m_EventProducerTask = new Task(AsyncPollQueue, m_CancellationTokenSource.Token, TaskCreationOptions.LongRunning);
        }

        public bool IsRunning
        {
            get { return m_IsRunning; }
        }

        public Data.ServerContext Context
        {
            get { return m_ServerContext; }
        }

        //documented on IQueuedEventPublisher.Register
        void IQueuedEventPublisher.Register(IQueuedEventSubscriber subscriber, string sourceName, string eventName)
        {
            IList<IQueuedEventSubscriber> subscribers = GetSubscribers(sourceName, eventName);
            if (!subscribers.Contains(subscriber))
                subscribers.Add(subscriber);
        }

        /// <summary>
        /// Starts the event queue dispatcher. Has no effect if you're already running.
        /// </summary>
        public void Start()
        {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Events.Dispatcher", "Event Queue Dispatcher Start Requested", null);

            lock (m_Lock)
            {
                if (m_IsRunning)
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Events.Dispatcher", "Ignoring Event Queue Start request because queue is already running", null);
                }
                else
                {
                    //we need to reset the shutdown in here in case we were never shut down but stopped via a Stop.
                    m_IsShuttingDown = false;

                    // The event queue is opened before subscribers initialize, since Initialize
                    // may use the publisher and its context.
                    m_EventQueue.Start();

                    //now we have the event queue open in order to register subscribers with it.
                    RegisterSubscribers();

                    // A stop cancelled the token, completed the buffer and ran the tasks, none of
                    // which can be used again, so a restart gets new ones.
                    if (m_CancellationTokenSource.IsCancellationRequested)
                    {
                        m_CancellationTokenSource = new CancellationTokenSource();
                        m_PendingEvents = new BlockingCollection<QueuedEvent>(1);
                        for (var index = 0; index < m_EventConsumerTasks.Length; index++)
                        {
                            m_EventConsumerTasks[index] = new Task(AsyncProcessEvent, m_CancellationTokenSource.Token, TaskCreationOptions.LongRunning);
                        }

                        m_EventProducerTask = new Task(AsyncPollQueue, m_CancellationTokenSource.Token, TaskCreationOptions.LongRunning);
                    }

                    //now fire up our own sweep.
                    foreach (var consumer in m_EventConsumerTasks.Concat(new []{ m_EventProducerTask}))
                    {
                        consumer.Start();
                    }

                    // Set only after the tasks are started, so IsRunning never reports true before
                    // they exist.
                    m_IsRunning = true;
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Events.Dispatcher", "Event Queue Dispatcher Start Completed", null);
                }

                System.Threading.Monitor.PulseAll(m_Lock);
            }
        }

        /// <summary>
        /// Stops the event queue dispatcher. Has understandable behavior if you're not running.
        /// </summary>
        public void Stop()
        {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Events.Dispatcher", "Event Queue Dispatcher Shutdown Requested",
                "Current shutdown status is {0}, it will be set to true.", m_IsShuttingDown);

            lock (m_Lock)
            {
                if (m_IsRunning)
                {
                    m_IsShuttingDown = true;
                    // Completing adding ends GetConsumingEnumerable for consumers once the buffer
                    // is empty, in addition to the cancellation below.
                    m_PendingEvents.CompleteAdding(); //this lets the dispatch engine know that it doesn't need to block - our queue isn't going to change anymore.
                    m_CancellationTokenSource.Cancel();

                    //wait for the event to stop processing given the cancellation notification.
                    Task.WaitAll(m_EventConsumerTasks, 1000);

                    // Stopped after the consumers get their chance to finish, so events already
                    // handed out can still be completed against an open queue.
                    m_EventQueue.Stop();
                    m_IsRunning = false;
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Events.Dispatcher", "Event Queue Dispatcher Shutdown Completed", null);
                }
            }
        }

        public void WakeUp()
        {
            lock (m_PollSignalLock)
            {
                m_ForcePoll = true;
                System.Threading.Monitor.PulseAll(m_PollSignalLock); //signal any waiters that we're in trouble...
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Stop();

            //dispose of the thread we started...
            for (var index = 0; index < m_EventConsumerTasks.Length; index++)
            {
                Task cleaner = m_EventConsumerTasks[index];
                // Only finished tasks are disposed, because disposing a task that is still running
                // throws.
                if (cleaner.IsCompleted)
                    cleaner.Dispose();
            }

            m_CancellationTokenSource.Dispose();

            m_PendingEvents.Dispose();

            //lets suppress the garbage collector cleanup.
            GC.SuppressFinalize(this);
        }

        #endregion


        private void AsyncProcessEvent(object state)
        {
            try
            {
                // Ends by OperationCanceledException on Stop, or normally once adding is complete
                // and the buffer is drained.
                foreach (QueuedEvent request in m_PendingEvents.GetConsumingEnumerable(m_CancellationTokenSource.Token))
                {
                    // Marks the start so ProcessingDuration in the metric covers only subscriber
                    // work, not the wait in the queue.
                    request.StartProcessing();

                    // Lookup adds empty entries for unknown source/event pairs, so an unsubscribed
                    // event still completes and is removed with zero subscribers.
                    var subscribers = GetSubscribers(request.Source, request.EventName);

                    var anyFailures = false;
                    foreach (IQueuedEventSubscriber subscriber in subscribers)
                    {
                        try
                        {
                            // One subscriber failing does not stop the others; the failure only
                            // marks the event unsuccessful.
                            subscriber.Process(request);
                        }
                        catch (Exception ex)
                        {
                            anyFailures = true;
                            Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex,
                                "Loupe.Server.Events.Dispatcher",
                                string.Format("{0} {1} Event processing failed due to {3} exception in {2}", request.Source, request.EventName, subscriber.GetType(), ex.GetType()),
                                @"While asking the subscriber to process the event it threw an exception.  This will be considered a permanent failure for the event and will not be retried.
Event: {0}
{1}: {2}", request, ex.GetType(), ex.Message);
                        }
                    }

                    request.CompleteProcessing();
                    RecordEventMetric(request, subscribers.Count, success: !anyFailures);

                    //we can remove the event now from the pending queue. Note - eventually, we probably want to add logic to
                    //mark them as processed successfully...
                    request.Remove();
                }
            }
            catch (OperationCanceledException ocex)
            {
                Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ocex, "Loupe.Server.Events.Dispatcher",
                    "Event Task exiting due to shutdown",
                    "Received operation canceled exception, task thread will exit.");
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Events.Dispatcher",
                    "Error While Performing Indexing", null);
            }
        }

        private void AsyncPollQueue(object state)
        {
            // Kept from the start, so a poller still finishing after Stop ends there rather than
            // going on with the token and buffer of the next Start.
            CancellationToken cancellationToken = m_CancellationTokenSource.Token;
            BlockingCollection<QueuedEvent> pendingEvents = m_PendingEvents;
            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    // Cleared before the dequeue, so a WakeUp that arrives during the dequeue is
                    // kept.
                    m_ForcePoll = false;

                    QueuedEvent request = m_EventQueue.DequeueEvent();
                    if (request == null)
                    {
                        //If we got nothing we have to wait for either our event queue to be signalled (dispatch wakeup) or our queue to be pulsed.
                        var waitUntil = DateTimeOffset.UtcNow.AddMinutes(5);
                        lock (m_PollSignalLock)
                        {
                            while (!m_ForcePoll && !cancellationToken.IsCancellationRequested &&  DateTimeOffset.UtcNow < waitUntil)
                            {
                                //see https://msdn.microsoft.com/en-us/library/vstudio/system.threading.monitor.wait(v=vs.100).aspx
                                //particularly the idiomatic use that you have to already hold the lock in order to call wait, which is why we didn't
                                //use the utility method (which doesn't guarantee the lock).
                                System.Threading.Monitor.Wait(m_PollSignalLock, 1000);
                            }
                        }

                        // Loops back to check cancellation and dequeue again, whether the wait
                        // ended by signal or by timeout.
                        continue;
                    }

                    //once we have one, we can just yield to add it.
                    pendingEvents.Add(request, cancellationToken);
                }
            }
            catch (OperationCanceledException ocex)
            {
                Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ocex, "Loupe.Server.Events.Dispatcher",
                    "Event Displatcher Task exiting due to shutdown",
                    "Received operation canceled exception, task dispatcher thread will exit.");
            }
            catch (Exception ex)
            {
                // Any other error ends polling for good; consumers stay idle until restarted.
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Events.Dispatcher",
                    "Event Dispatcher Poll Failed due to " + ex.GetType(),
                    "We aren't able to continue dispatching events for the repository because of an exception ({0}): {1}",
                    ex.GetType().FullName, ex.Message);
            }
        }

        /// <summary>
        /// Creates missing entries as a side effect. The dictionaries are plain, so access is
        /// locked because consumers call this concurrently with each other.
        /// </summary>
        private IList<IQueuedEventSubscriber> GetSubscribers(string sourceName, string eventName)
        {
            lock (m_EventSubscriptions)
            {
                Dictionary<string, List<IQueuedEventSubscriber>> sourceSubscribers;
                if (!m_EventSubscriptions.TryGetValue(sourceName, out sourceSubscribers))
                {
                    sourceSubscribers = new Dictionary<string, List<IQueuedEventSubscriber>>(StringComparer.OrdinalIgnoreCase);
                    m_EventSubscriptions.Add(sourceName, sourceSubscribers);
                }

                List<IQueuedEventSubscriber> subscribers;
                if (!sourceSubscribers.TryGetValue(eventName, out subscribers))
                {
                    subscribers = new List<IQueuedEventSubscriber>();
                    sourceSubscribers.Add(eventName, subscribers);
                }

                return subscribers;
            }
        }

        private void DisposeSubscribers()
        {
            var existing = m_EventSubscribers.ToArray();
            // Cleared before disposing, so a subscriber that calls back into the dispatcher during
            // Dispose does not see itself listed.
            m_EventSubscribers.Clear();
            //make sure we remove them before we dispose since there are re-entrant.
            foreach (IQueuedEventSubscriber subscriber in existing)
            {
                var subDispose = subscriber as IDisposable;
                if (subDispose != null)
                    subDispose.Dispose();
            }
        }

        private void RegisterSubscribers()
        {
            // Start can run again after Stop, so earlier instances are disposed and their
            // subscriptions dropped before new ones are made, or each event would reach both.
            DisposeSubscribers();
            lock (m_EventSubscriptions)
                m_EventSubscriptions.Clear();

            /*
             * Your new producer/subscriber should be registered here...
             */
            
            //issue open notifications
            m_EventSubscribers.Add(new NotificationEventProcessor());

            //index updating
            m_EventSubscribers.Add(new IndexingEventProcessor());

            //calculated values
            m_EventSubscribers.Add(new CalculatedValuesEventProcessor());

            //session analysis.
            m_EventSubscribers.Add(new SessionAnalysisProcessor());

            //Profiles -- most profiles process immediately, but a handful rely on incoming events to then calculate something based
            //on other parts of the repository (i.e. Application Sessions). This needs to happen after log events are processed.
            m_EventSubscribers.Add(new ProfilesEventProcessor());

            //AddIn configuration
            m_EventSubscribers.Add(new AddInConfigurationProcessor());

            foreach (IQueuedEventSubscriber subscriber in m_EventSubscribers)
            {
                try
                {
                    // A failing subscriber is logged and kept; any registrations made before the
                    // exception stay active.
                    subscriber.Initialize(this);
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex,
                        "Loupe.Server.Events.Dispatcher", string.Format("Event subscriber registration for {0} due to a {1}", subscriber.GetType(), ex.GetType()),
                        @"While asking the subscriber to register for its events it threw an exception.  It will still be used for any events it managed to register.
{0}: {1}", ex.GetType(), ex.Message);
                }
            }
        }

        //so most of this class is fairly easy to read, but I thought I'd explain these two helper methods.  The reason they both *do not* operate on a class member
        //are because they are both static themselves, which means that they add a tiny bit of overhead, but within that, what's happening is that those metrics exist
        //repository-wide, WITHOUT duplication of the same definition.  This class may be instantiated per repository, and even if the metric has already been registered
        //by another repository, we still want to avoid duplicating it - to do that, we check within our own namespace to find out if another repository already registered
        //the metric.  This keeps rarely-used metrics from appearing in every repository.

        private static CustomSampledMetric s_QueueDepthMetric;

        private static void RecordQueueLength(int queueLength)
        {
            // The shared metrics lock ensures only one definition is created, even when several
            // dispatchers race to register the same metric.
            lock (Log.Metrics.Lock) //this is generally bad... we'd like to have this be lockless for efficiency sake... but this path is infrequently executed.
            {
                if (s_QueueDepthMetric == null)
                {
                    string metricKey = CustomSampledMetricDefinition.GetKey("Garvatec", "Loupe.Server.Events.Dispatcher", "Queue Length");
                    IMetricDefinition mdef;
                    // Reuses a definition another repository may already have registered under the
                    // same key, so it is not duplicated.
                    if (!Log.Metrics.TryGetValue(metricKey, out mdef))
                        mdef = new CustomSampledMetricDefinition("Garvatec", "Loupe.Server.Events.Dispatcher", "Queue Length", MetricSampleType.TotalCount, "Sessions",
                                                                 "The number of sessions waiting to be analyzed");

                    var mdefSampled = (CustomSampledMetricDefinition) mdef;
                    CustomSampledMetric sampled;
                    // A null instance name stands for the single default metric under the
                    // definition.
                    if (!mdefSampled.Metrics.TryGetValue(null, out sampled))
                        sampled = mdefSampled.Metrics.Add(null);
                    s_QueueDepthMetric = sampled;
                }
            }

            // Sampled outside the lock; the cached metric is never reset once set.
            Log.Write(s_QueueDepthMetric.CreateSample(queueLength));
        }

        private static EventMetric s_QueueEventMetric; //the instance.

        private static void RecordEventMetric(QueuedEvent request, int subscribers, bool success)
        {
            lock (Log.Metrics.Lock)
            {
                if (s_QueueEventMetric == null)
                {
                    EventMetricDefinition mdef2;
                    string metricKey = EventMetricDefinition.GetKey("Garvatec", "Loupe.Server.Events.Dispatcher", "Queue");
                    IMetricDefinition mdef;
                    if (!Log.Metrics.TryGetValue(metricKey, out mdef))
                    {
                        mdef = new EventMetricDefinition("Garvatec", "Loupe.Server.Events.Dispatcher", "Queue");
                        mdef2 = (EventMetricDefinition)mdef;
                        EventMetricValueDefinitionCollection values = mdef2.Values;
                        // Value types come from the first request's properties, so every later
                        // request must supply values of the same types.
                        values.Add("QueuedTimestamp", request.EntryDateTime.GetType(), "Queued Timestamp", null);
                        values.Add("Latency", request.Latency.GetType(), "Latency", "How long the request waited in the queue" );
                        // Processing time is the default value charted for this metric.
                        mdef2.DefaultValue = values.Add("Processing", request.ProcessingDuration.GetType(), "Processing Time", "How long the request took to process");
                        values.Add("Source", typeof (string), "Source",
                                   "The type of souce of the event (e.g. issue, application event, session, etc.)");
                        values.Add("Event", typeof (string), "Event", "The event that was raised");
                        values.Add("ItemId", typeof (Guid), "Item Id", "The number of tasks that subscribed to this event");
                        values.Add("Subscribers", typeof (int), "Subscribers", "The number of subscribers to the event");
                        values.Add("Success", typeof (bool), "Success", "True if the event was processed successfully");
                        // Register returns the definition actually in use, which may be a matching
                        // one registered elsewhere first, so that return value is what gets kept.
                        mdef = mdef2.Register();
                    }

                    mdef2 = (EventMetricDefinition)mdef;
                    s_QueueEventMetric = EventMetric.AddOrGet(mdef2, null);
                }
            }

            EventMetricSample sample = s_QueueEventMetric.CreateSample();
            // Value names here must match those defined above or the sample cannot be set.
            sample.SetValue("QueuedTimestamp", request.EntryDateTime);
            sample.SetValue("Latency", request.Latency);
            sample.SetValue("Processing", request.ProcessingDuration);
            sample.SetValue("Source", request.Source);
            sample.SetValue("Event", request.EventName);
            sample.SetValue("Subscribers", subscribers);
            sample.SetValue("ItemId", request.ItemId);
            sample.SetValue("Success", success);
            Log.Write(sample);
        }
    }
}
