using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Garvatec.Server.Data;
using Garvatec.Server.Data.Entity;
using Garvatec.Server.Indexing.Internal;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;
using LogEvent = Garvatec.Server.Data.Entity.LogEvent;
using Environment = System.Environment;
using LogMessageSeverity = Garvatec.Analyst.Data.LogMessageSeverity;

namespace Garvatec.Server.Indexing
{
    /// <summary>
    /// The Loupe Repository Index Writer
    /// </summary>
    public class RepositoryIndexWriter : IDisposable
    {
        /// <summary>
        /// Indicates that the indexer should auto-optimize if we reach more than this many changes since last optimization
        /// </summary>
        private const int ChangesBeforeAutoOptimize = 10000;

        /// <summary>
        /// The maximum number of indexing requests that can be queued before attempting to commit the queue to the 
        /// async writer.
        /// </summary>
        /// <remarks>This number is important because together with MaxPendingDocuments, it drives Server memory utilization.</remarks>
        private const int MaxPendingRequests = 1000;

        /// <summary>
        /// The maximum number of session events that can be queued before attempting to commit the queue to the 
        /// async writer.
        /// </summary>
        /// <remarks>This number is important because together with MaxPendingRequests, it drives Server memory utilization.</remarks>
        private const int MaxPendingDocuments = 200;
        
        private readonly ServerContext m_ServerContext;

        /// <summary>
        /// Bounded at MaxPendingDocuments (200), so Add blocks once 200 built documents are waiting
        /// for the writer task. This holds back the indexing workers until the writer catches up,
        /// which keeps memory use in check.
        /// </summary>
        private readonly BlockingCollection<DocumentWriteRequest> m_PendingDocuments = new BlockingCollection<DocumentWriteRequest>(new ConcurrentQueue<DocumentWriteRequest>(), MaxPendingDocuments); 

        private readonly CancellationTokenSource m_CancellationTokenSource = new CancellationTokenSource();
        private readonly Task m_IndexWriterTask;

        /// <summary>This represents the current version of the search index data format.</summary>
        public readonly Version CurrentDataVersion = new Version(1, 1);

        /// <summary>
        /// The Keywords field: analyzed for full-text search and stored (the index format compresses
        /// stored fields), with term vectors holding positions and offsets.
        /// </summary>
        private static readonly FieldType KeywordsFieldType = new FieldType(TextField.TYPE_STORED)
        {
            StoreTermVectors = true,
            StoreTermVectorPositions = true,
            StoreTermVectorOffsets = true
        };

        /// <summary>Initializes a new instance of the <see cref="RepositoryIndexWriter"/> class.</summary>
        public RepositoryIndexWriter(ServerContext context)
        {
            m_ServerContext = context;

            //create the async writer as soon as we're created
            m_IndexWriterTask = new Task(WriteToIndex, m_CancellationTokenSource.Token, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Start the indexer
        /// </summary>
        public void Start()
        {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Indexing", "Repository Index Writer Start Requested", null);
            // The server's startup starts its engines again when a later step fails, and a task
            // starts only once.
            if (m_IndexWriterTask.Status == TaskStatus.Created)
                m_IndexWriterTask.Start();
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Indexing", "Repository Index Writer Start Completed", null);
        }

        /// <summary>
        /// Stop the indexer
        /// </summary>
        public void Stop()
        {
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Indexing", "Repository Index Writer Shutdown Requested", null);

            m_CancellationTokenSource.Cancel();
            // The timeout argument is MaxPendingRequests used as milliseconds, so Stop returns
            // after at most 1000 ms even if the writer task is still finishing a batch.
            m_IndexWriterTask.Wait(MaxPendingRequests);
            
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Indexing", "Repository Index Writer Shutdown Completed", null);
        }

        /// <summary>
        /// Performs cleanup on this object.
        /// </summary>
        public void Dispose()
        {
            // This releases only the pending document queue; cancellation and the writer task are
            // handled by Stop.
            if (m_PendingDocuments != null)
                m_PendingDocuments.Dispose();

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs some optimization on all indexes
        /// </summary>
        /// <param name="repository">The repository to optimize</param>
        public void PerformMaintenance(CentralRepository repository)
        {
           try
            {
                // Opens its own IndexWriter on the store, separately from the background writer in
                // WriteToIndex.
                using (Lucene.Net.Store.Directory store = repository.GetIndexStore())
                {
                    Analyzer analyzer = new StandardAnalyzer(Lucene.Net.Util.LuceneVersion.LUCENE_48);

                    using (IndexWriter writer = new IndexWriter(store, new IndexWriterConfig(Lucene.Net.Util.LuceneVersion.LUCENE_48, analyzer)))
                    {
                        Log.Write(LogMessageSeverity.Information, "Loupe.Server.Indexing", "Optimizing full text search index",
                                    "The index may be offline while this optimization is performed");
                        // Optimize merges the index segments; as the log text says, searches may
                        // be unavailable while it runs.
                        writer.ForceMerge(1);
                        writer.Commit();
                        Log.Write(LogMessageSeverity.Information, "Loupe.Server.Indexing", "Successfully completed full text search index optimization", null);
                    }
                }

            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers cannot tell a failed optimization
                // from a successful one.
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Indexing", "Unable to complete optimizing the full text search index due to " + ex.GetType() + " exception", "While performing our optimization of the index an exception was thrown.  The index is in an unknown state.\r\n{0}", ex.Message);
            }
        }

        /// <summary>
        /// Queues all entities in the given repository for reindexing
        /// </summary>
        /// <param name="repository">The repository name to queue all items for indexing</param>
        /// <param name="rebuildEvenIfCurrent">Indicates if build all the indexes even though the index is current</param>
        public void RebuildIndex(CentralRepository repository, bool rebuildEvenIfCurrent)
        {
            try
            {
                // When the index has no readable status, GetIndexMetadata returns a new
                // IndexStatus, and that default data version is what gets compared below.
                IndexStatus status = m_ServerContext.IndexWriter.GetIndexMetadata(repository);
                // A rebuild runs only when forced or when the stored data version is older than
                // CurrentDataVersion, e.g. a stored 1.0 against 1.1.
                if (rebuildEvenIfCurrent || status.DataVersion < m_ServerContext.IndexWriter.CurrentDataVersion)
                {
                    Log.Write(LogMessageSeverity.Information, "Loupe.Server.Indexing", "Rebuilding search index for repository" ,"The current index has data version {0} which is less than the current data version of {1} so we are going to rebuild the whole index.", 
                                    status.DataVersion, m_ServerContext.IndexWriter.CurrentDataVersion);

                    // Bounded at MaxPendingRequests (1000). The Queue* loops below block on Add
                    // once 1000 ids are waiting, so a large repository never holds every request
                    // at once.
                    BlockingCollection<IndexingRequest> pendingRequests = new BlockingCollection<IndexingRequest>(new ConcurrentQueue<IndexingRequest>(), MaxPendingRequests);

                    // One worker per two processors, capped at 4 and never fewer than 1. For
                    // example, 8 cores give 4, 2 cores give 1, 1 core gives 0 and is raised to 1,
                    // and 16 cores give 4.
                    int numberOfASyncProcesses = Math.Max(1, Math.Min(Environment.ProcessorCount/2, 4));
                    Task[] asyncTasks = new Task[numberOfASyncProcesses];

                    for (int i = 0; i < asyncTasks.Length; i++)
                    {
                        // Each worker drains pendingRequests and loads one entity per request. The
                        // resulting documents go to the bounded m_PendingDocuments, so both queues
                        // can block when the writer task is slow.
                        asyncTasks[i] = Task.Factory.StartNew(AsyncPerformIndexing, pendingRequests, m_CancellationTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
                    }

                    // Issues, then application events, then log events are queued. Each step
                    // catches its own errors, so a failure in one type does not stop the others
                    // from being queued, but it keeps the index from being marked current.
                    bool queuedAll = QueueIssuesForIndexing(pendingRequests, repository);
                    queuedAll &= QueueSessionEventsForIndexing(pendingRequests, repository);
                    queuedAll &= QueueLogEventsForIndexing(pendingRequests, repository );

                    //Signal that we are done adding items to the queue for processing.
                    pendingRequests.CompleteAdding();

                    //Lets wait for all our worker tasks to complete before we Exit.  What could possibly go wrong?
                    Task.WaitAll(asyncTasks, m_CancellationTokenSource.Token);

                    // Marked only now that every worker has queued its documents, so the marker
                    // reaches the writer after all of them; a marker queued to the workers could be
                    // taken by one while others still build their last documents.
                    if (queuedAll)
                        m_ServerContext.IndexWriter.MarkIndexCurrent(repository);

                    Log.Write(LogMessageSeverity.Information, "Loupe.Server.Indexing", "All rebuild index tasks have completed for repository " + repository.Id, "Once processed this will update the index to data version {0}.",
                    m_ServerContext.IndexWriter.CurrentDataVersion);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Indexing", "While Queueing Objects for indexing a " + ex.GetType() + " exception was thrown", "Repository: {0}", repository.Id);
            }
        }

        /// <summary>
        /// Queues the log event specified for updating in the repository index
        /// </summary>
        /// <param name="repository">The source repository where we should find the log event we want to index</param>
        /// <param name="id">The database ID fo the log event to index</param>
        public void AddUpdateLogEvent(CentralRepository repository, Guid id)
        {
            if (repository == null)
                throw new ArgumentNullException("repository");

            using (IDbContext context = repository.GetContext())
            {
                // The context is used only for reading, so change tracking, lazy loading and
                // proxies are turned off. As a result, related data must be loaded explicitly with
                // Include.
                context.Configuration.AutoDetectChangesEnabled = false;
                context.Configuration.LazyLoadingEnabled = false;
                context.Configuration.ProxyCreationEnabled = false;

                // These Includes are required because lazy loading is off. SessionEvent is
                // dereferenced for ApplicationId and IssueId, and Exceptions and MethodSourceInfo
                // are read in BuildKeywords.
                LogEvent logEvent = context.Set<LogEvent>().Include(e => e.Exceptions).Include(e => e.MethodSourceInfo).Include(e => e.Severity).Include(e => e.SessionEvent).FirstOrDefault(e => e.Id == id);

                // The entity may have been deleted between being queued and being loaded; in that
                // case it is logged and skipped rather than treated as a failure.
                if (logEvent == null)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Indexing", "Log Event Not Found", "Could not find log event {0} while attempting to index", id);
                    return;
                }

                IEnumerable<string> keywords = BuildKeywords(logEvent);

                Document doc = new Document();

                // Id and Type are stored unanalyzed so WriteToIndex can match them exactly when
                // deleting older copies of this document.
                doc.Add(new StringField("Id", logEvent.Id.ToString(), Field.Store.YES));
                doc.Add(new StringField("ApplicationId", logEvent.SessionEvent.ApplicationId.ToString(), Field.Store.YES));
                doc.Add(new StringField("Type", IndexType.LogEvent.ToString(), Field.Store.YES));
                // The date part only, in sortable "s" form, so the time is always 00:00:00 and
                // documents from the same day compare equal.
                doc.Add(new StringField("LastModified", logEvent.LastOccurrence.Date.ToString("s"), Field.Store.YES));
                // Distinct removes repeated strings before joining. The field is analyzed for
                // full-text search and stored compressed with positions and offsets.
                doc.Add(new Field("Keywords", String.Join(" ", keywords.Distinct()), KeywordsFieldType));
                doc.Add(new StringField("SessionEventId", logEvent.SessionEventId.ToString(), Field.Store.YES));

                // IssueId is added only when the application event is linked to an issue;
                // otherwise documents carry no IssueId field at all.
                if (logEvent.SessionEvent.IssueId != null)
                    doc.Add(new StringField("IssueId", logEvent.SessionEvent.IssueId.ToString(), Field.Store.YES));

                // Blocks when 200 documents are already pending, which throttles the caller to the
                // writer's pace; Stop ends the wait, since the writer takes no more documents then.
                m_PendingDocuments.Add(new DocumentWriteRequest(repository, doc), m_CancellationTokenSource.Token);
            }
        }

        /// <summary>
        /// Queue the session event specified for updating in the repository index
        /// </summary>
        /// <param name="repository">The source repository where we should find the session event we want to index</param>
        /// <param name="id">The database ID fo the session event to index</param>
        public void AddUpdateSessionEvent(CentralRepository repository, Guid id)
        {
            if (repository == null)
                throw new ArgumentNullException("repository");

            using (IDbContext context = repository.GetContext())
            {
                context.Configuration.AutoDetectChangesEnabled = false;
                context.Configuration.LazyLoadingEnabled = false;
                context.Configuration.ProxyCreationEnabled = false;

                // No Include is used here because BuildKeywords for an application event reads
                // only its Caption.
                SessionEvent sessionEvent = context.Set<SessionEvent>().FirstOrDefault(e => e.Id == id);

                if (sessionEvent == null)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Indexing", "Application Event Not Found", "Could not find application event {0} while attempting to index", id);
                    return;
                }

                IEnumerable<string> keywords = BuildKeywords(sessionEvent);


                Document doc = new Document();

                doc.Add(new StringField("Id", sessionEvent.Id.ToString(), Field.Store.YES));
                doc.Add(new StringField("ApplicationId", sessionEvent.ApplicationId.ToString(), Field.Store.YES));
                doc.Add(new StringField("Type", IndexType.SessionEvent.ToString(), Field.Store.YES));
                doc.Add(new StringField("LastModified", sessionEvent.LastOccurredOn.Date.ToString("s"), Field.Store.YES));
                doc.Add(new Field("Keywords", String.Join(" ", keywords.Distinct()), KeywordsFieldType));

                if (sessionEvent.IssueId != null)
                    doc.Add(new StringField("IssueId", sessionEvent.IssueId.ToString(), Field.Store.YES));

                m_PendingDocuments.Add(new DocumentWriteRequest(repository, doc), m_CancellationTokenSource.Token);
            }
        }

        /// <summary>
        /// Queue the issue with the specified ID for (re)indexing
        /// </summary>
        /// <param name="repository">The source repository where we should find the issue we want to index</param>
        /// <param name="id">The database ID fo the issue to index</param>
        public void AddUpdateIssue(CentralRepository repository, Guid id)
        {
            if (repository == null)
                throw new ArgumentNullException("repository");

            using (IDbContext context = repository.GetContext())
            {
                context.Configuration.AutoDetectChangesEnabled = false;
                context.Configuration.LazyLoadingEnabled = false;
                context.Configuration.ProxyCreationEnabled = false;

                // BuildKeywords for an issue also walks Notes, so they are Included while lazy
                // loading is off. Links stay the issue's own empty set: no table holds them.
                Issue issue = context.Set<Issue>().Include(i => i.Notes).FirstOrDefault(i => i.Id == id);

                if (issue == null)
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Server.Indexing", "Issue Not Found", "Could not find issue {0} while attempting to index", id);
                    return;
                }

                IEnumerable<string> keywords = BuildKeywords(issue);


                Document doc = new Document();

                doc.Add(new StringField("Id", issue.Id.ToString(), Field.Store.YES));
                doc.Add(new StringField("ApplicationId", issue.ApplicationId.ToString(), Field.Store.YES));
                doc.Add(new StringField("Type", IndexType.Issue.ToString(), Field.Store.YES));
                doc.Add(new StringField("LastModified", issue.UpdatedOn.Date.ToString("s"), Field.Store.YES));
                doc.Add(new Field("Keywords", String.Join(" ", keywords.Distinct()), KeywordsFieldType));


                m_PendingDocuments.Add(new DocumentWriteRequest(repository, doc), m_CancellationTokenSource.Token);
            }
        }

        /// <summary>Marks the index as current with the lastest index data version for the given repository</summary>
        /// <param name="repository">The repository to mark as current.</param>
        public void MarkIndexCurrent(CentralRepository repository)
        {
            //we'll use a special document for this reason
            m_PendingDocuments.Add(new DocumentWriteRequest(repository, CurrentDataVersion), m_CancellationTokenSource.Token);            
        }
        
        /// <summary>
        /// Gets the index status for the index in the specified repository.
        /// </summary>
        /// <param name="repository">The repository whose status we want to know about</param>
        internal IndexStatus GetIndexMetadata(CentralRepository repository)
        {
            using (Lucene.Net.Store.Directory store = repository.GetIndexStore())
            {
                try
                {
                    // The status is read from the commit user data of the last commit, the same
                    // data WriteToIndex writes with each Commit.
                    return IndexStatus.FromCommitUserData(DirectoryReader.ListCommits(store).Last().UserData);
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Server.Indexing", "No index status information found in index.", "This typically indicates the index was never made or has been damaged and needs to be rebuilt.\r\n{0}: {1}", ex.GetType(), ex.Message);
                    // Any failure, including an index that does not exist yet, yields a fresh
                    // status, so callers always get a non-null value.
                    return new IndexStatus();
                }
            }
        }

        private bool QueueLogEventsForIndexing(BlockingCollection<IndexingRequest> pendingRequests, CentralRepository repository)
        {
            Stopwatch sw = Stopwatch.StartNew();
            Log.Write(LogMessageSeverity.Information, "Loupe.Server.Indexing", "Queueing all log events for reindexing", "Queueing log events for indexing from repository '{0}'", repository);
            int count = 0;
            try
            {
                Guid[] logEvents;

                using (IDbContext context = repository.GetContext())
                {
                    // Only ids are fetched, oldest first by day, and the context is closed before
                    // queueing. This way the slow, blocking queueing loop does not hold a database
                    // context open.
                    logEvents = context.Set<LogEvent>().AsNoTracking().OrderBy(e => e.LastOccurrence.Date).Select(e => e.Id).ToArray();
                }

                foreach (Guid id in logEvents)
                {
                    // Checked for each id so a shutdown stops queueing promptly. The thrown
                    // exception is caught below and logged as Information, not as an error.
                    if (m_CancellationTokenSource.IsCancellationRequested)
                        throw new OperationCanceledException("The indexing engine has been shut down");

                    QueueForIndexing(pendingRequests, repository, IndexType.LogEvent, id);
                    count++;
                }
                sw.Stop();
                Log.Write(LogMessageSeverity.Information, "Loupe.Server.Indexing", "All log events have been queued for reindexing.", "Queued {2} log events for indexing from repository '{0}' in {1}", repository, sw.Elapsed, count);
                return true;

            }
            catch (OperationCanceledException ex)
            {
                Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ex, "Loupe.Server.Indexing", "Unable to complete queueing pending log events for indexing because the indexing system shut down", "We detected the indexing engine was shut down after queuing {0:N0} items.\r\n{1} Exception:\r\n{2}", count, ex.GetType(), ex.Message);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Indexing", "Unable to complete queueing all log events for indexing", "While queueing events an exception was thrown after queueing {0:N0} items.\r\n{1} Exception:\r\n{2}", count, ex.GetType(), ex.Message);
            }
            return false;
        }

        private bool QueueSessionEventsForIndexing(BlockingCollection<IndexingRequest> pendingRequests, CentralRepository repository)
        {
            Stopwatch sw = Stopwatch.StartNew();
            Log.Write(LogMessageSeverity.Information, "Loupe.Server.Indexing", "Queueing all application events for indexing", "Queueing application events for indexing from repository '{0}'", repository);
            int count = 0;
            try
            {
                Guid[] sessionEvents;

                using (IDbContext context = repository.GetContext())
                {
                    sessionEvents = context.Set<SessionEvent>().AsNoTracking().OrderBy(e => e.LastOccurredOn.Date).Select(e => e.Id).ToArray();
                }

                foreach (Guid id in sessionEvents)
                {

                    if (m_CancellationTokenSource.IsCancellationRequested)
                        throw new OperationCanceledException("The indexing engine has been shut down");

                    QueueForIndexing(pendingRequests, repository, IndexType.SessionEvent, id);
                    count++;
                }
                sw.Stop();
                Log.Write(LogMessageSeverity.Information, "Loupe.Server.Indexing", "All pending session events have been queued for indexing.", "Queued {2} application events for indexing from repository '{0}' in {1}", repository, sw.Elapsed, count);
                return true;

            }
            catch (OperationCanceledException ex)
            {
                Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ex, "Loupe.Server.Indexing", "Unable to complete queueing pending application events for indexing because the indexing system shut down", "We detected the indexing engine was shut down after queuing {0:N0} items.\r\n{1} Exception:\r\n{2}", count, ex.GetType(), ex.Message);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Indexing", "Unable to complete queueing pending application events for indexing", "While queueing events an exception was thrown after queueing {0:N0} items.\r\n{1} Exception:\r\n{2}", count, ex.GetType(), ex.Message);
            }
            return false;
        }

        private bool QueueIssuesForIndexing(BlockingCollection<IndexingRequest> pendingRequests, CentralRepository repository)
        {
            Stopwatch sw = Stopwatch.StartNew();
            Log.Write(LogMessageSeverity.Information, "Loupe.Server.Indexing", "Queueing all issues for reindexing", "Rebuilding the index for repository '{0}'", repository);
            int count = 0;
            try
            {
                Guid[] issues;

                using (IDbContext context = repository.GetContext())
                {
                    issues = context.Set<Issue>().AsNoTracking().OrderBy(i => i.UpdatedOn.Date).Select(i => i.Id).ToArray();
                }

                foreach (Guid id in issues)
                {
                    if (m_CancellationTokenSource.IsCancellationRequested)
                        throw new OperationCanceledException("The indexing engine has been shut down");

                    QueueForIndexing(pendingRequests, repository, IndexType.Issue, id);

                    count++;
                }
                sw.Stop();

                Log.Write(LogMessageSeverity.Information, "Loupe.Server.Indexing", "All issues have been queued for reindexing.", "Queued {2} issues for indexing from repository '{0}' in {1}", repository, sw.Elapsed, count);
                return true;

            }
            catch (OperationCanceledException ex)
            {
                Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ex, "Loupe.Server.Indexing", "Unable to complete queueing pending issues for indexing because the indexing system shut down", "We detected the indexing engine was shut down after queuing {0:N0} items.\r\n{1} Exception:\r\n{2}", count, ex.GetType(), ex.Message);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Indexing", "Unable to complete queueing pending issues for indexing", "While queueing issues an exception was thrown after queueing {0:N0} items.\r\n{1} Exception:\r\n{2}", count, ex.GetType(), ex.Message);
            }
            return false;
        }

        private void QueueForIndexing(BlockingCollection<IndexingRequest> pendingRequests, CentralRepository repository, IndexType type, Guid id)
        {
            // Skips the add once CompleteAdding has been called, because Add would throw on a
            // completed collection. Stop ends a wait on a full queue, since the workers then
            // take no more requests.
            if (!pendingRequests.IsAddingCompleted)
            {
                pendingRequests.Add(new IndexingRequest(repository, type, id), m_CancellationTokenSource.Token);
            }            
        }

        #region Async Indexing

        private void AsyncPerformIndexing(object state)
        {
            BlockingCollection<IndexingRequest> pendingRequests = (BlockingCollection<IndexingRequest>)state;
            bool complete = false;

            do
            {
                try
                {
                    // Ends normally after CompleteAdding once the queue is drained, or throws
                    // OperationCanceledException when Stop cancels the token.
                    foreach (IndexingRequest pendingRequest in pendingRequests.GetConsumingEnumerable(m_CancellationTokenSource.Token))
                    {
                        // A null Status marks an entity request; a non-null Status asks to mark
                        // the index current.
                        if (pendingRequest.Status == null)
                        {
                            switch (pendingRequest.Type)
                            {
                                case IndexType.LogEvent:
                                    // These calls go through m_ServerContext.IndexWriter rather
                                    // than this instance, so documents land in that writer's
                                    // m_PendingDocuments queue.
                                    m_ServerContext.IndexWriter.AddUpdateLogEvent(pendingRequest.Repository, pendingRequest.Id);
                                    break;
                                case IndexType.SessionEvent:
                                    m_ServerContext.IndexWriter.AddUpdateSessionEvent(pendingRequest.Repository, pendingRequest.Id);
                                    break;
                                case IndexType.Issue:
                                    m_ServerContext.IndexWriter.AddUpdateIssue(pendingRequest.Repository, pendingRequest.Id);
                                    break;
                                default:
                                    // An unknown type falls into the general catch below, so the
                                    // worker pauses and then resumes consuming rather than dying.
                                    throw new ArgumentOutOfRangeException();
                            }
                        }
                        else
                        {
                            m_ServerContext.IndexWriter.MarkIndexCurrent(pendingRequest.Repository);
                        }
                    }

                    complete = true;
                }
                catch (OperationCanceledException)
                {
                    //this is ok.
                    complete = true;

                }
                catch (Exception ex)
                {
                    // After an unexpected error the loop repeats and re-enters
                    // GetConsumingEnumerable, continuing with the requests still queued. The
                    // failed request is not retried.
                    Log.RecordException(0, ex, null, "Loupe.Server.Indexing", true);                    
                    Log.Write(LogMessageSeverity.Information, "Loupe.Server.Indexing", "Indexing task sleeping before retry", "Due to an exception we stopped indexing.  We'll wait a minute before attempting to start indexing again.  Original Exception:\r\n{0}: {1}", ex.GetType(), ex.Message);
                    // The pause returns early on cancellation, and the next consume attempt then
                    // ends the loop through OperationCanceledException.
                    m_CancellationTokenSource.SleepUnlessCanceled(60);
                }
            } while (!complete);
        }


        #endregion

        #region Keyword Extraction

        private IEnumerable<string> BuildKeywords(Issue issue)
        {
            // Issue Version information is already exposed as a FacetField

            List<string> keywords = new List<string>
                        {
                            StringReference.GetReference(issue.Name),
                            StringReference.GetReference(issue.Caption),
                            StringReference.GetReference(issue.Description),
                            StringReference.GetReference(issue.PublicCaption),
                            StringReference.GetReference(issue.PublicDescription),
                            StringReference.GetReference(issue.PublicWorkaround),
                            StringReference.GetReference(issue.Workaround)
                        };

            // Links and Notes are copied to lists before keywords are added.
            IEnumerable<IssueLink> links = issue.Links.ToList();

            foreach (IssueLink link in links)
            {
                keywords.Add(StringReference.GetReference(link.Caption));
                keywords.Add(StringReference.GetReference(link.Value));
            }

            IEnumerable<IssueNote> notes = issue.Notes.ToList();

            foreach (IssueNote note in notes)
            {
                keywords.Add(StringReference.GetReference(note.Note));
            }

            return keywords;
        }

        /// <summary>
        /// The optional list lets a caller append these keywords to an existing list instead of
        /// starting a new one.
        /// </summary>
        private IEnumerable<string> BuildKeywords(SessionEvent sessionEvent, List<string> keywords = null)
        {
            keywords = keywords ?? new List<string>();

            keywords.Add(StringReference.GetReference(sessionEvent.Caption));

            return keywords;
        }

        private IEnumerable<string> BuildKeywords(LogEvent logEvent, List<string> keywords = null)
        {
            keywords = keywords ?? new List<string>();

            keywords.Add(StringReference.GetReference(logEvent.Caption));
            keywords.Add(StringReference.GetReference(logEvent.Category));
            keywords.Add(StringReference.GetReference(logEvent.Class));
            keywords.Add(StringReference.GetReference(logEvent.Description));
            keywords.Add(StringReference.GetReference(logEvent.DetailXml));

            foreach (ExceptionInfo exceptionInfo in logEvent.Exceptions)
            {
                keywords.Add(StringReference.GetReference(exceptionInfo.TypeName));
                keywords.Add(StringReference.GetReference(exceptionInfo.Message));
                keywords.Add(StringReference.GetReference(exceptionInfo.Source));
                keywords.Add(StringReference.GetReference(exceptionInfo.StackTrace));
            }

            // MethodSourceInfo is optional, so its keywords are added only when present.
            // Exceptions, by contrast, are always enumerated.
            MethodSourceInfo sourceInfo = logEvent.MethodSourceInfo;
            if (sourceInfo != null)
            {
                keywords.Add(StringReference.GetReference(sourceInfo.Class));
                keywords.Add(StringReference.GetReference(sourceInfo.FileName));
                keywords.Add(StringReference.GetReference(sourceInfo.Method));
            }
            return keywords;
        }

        #endregion

        #region Index Writing

        private void WriteToIndex()
        {
            // Uses the same analyzer version as PerformMaintenance so every writer tokenizes the
            // Keywords field the same way.
            Analyzer standardAnalyzer = new StandardAnalyzer(Lucene.Net.Util.LuceneVersion.LUCENE_48);

            while (true)
            {
                IGrouping<CentralRepository, DocumentWriteRequest>[] documentRequests = null;
                try
                {
                    // Cancellation is checked only here, between batches, so a batch already taken
                    // is finished before the loop exits.
                    if (m_CancellationTokenSource.IsCancellationRequested)
                    {
                        // we're canceled
                        Log.Write(LogMessageSeverity.Information, "Loupe.Server.Indexing", "Index writing task exiting due to cancellation request", "This should mean the indexing engine is being stopped.");
                        break;
                    }

                    //time out after 5 seconds... 
                    CancellationTokenSource queueCancellationTokenSource = new CancellationTokenSource();
                    // The token is cancelled after 5 seconds, which bounds how long Take waits.
                    // This makes the cancellation check above run at least every 5 seconds even
                    // when the queue is idle.
                    using (queueCancellationTokenSource.WithTimeout(TimeSpan.FromSeconds(5)))
                    {
                        // Requests are grouped by repository so each repository's batch opens its
                        // store and IndexWriter once and commits once.
                        documentRequests = m_PendingDocuments.Take(queueCancellationTokenSource.Token, MaxPendingRequests).GroupBy(d => d.Repository).ToArray();

                        // An empty batch means nothing arrived before the timeout, so the loop
                        // goes back to check for cancellation.
                        if (!documentRequests.Any()) //it timed out... no documents available.
                            continue;
                    }

                    foreach (IGrouping<CentralRepository, DocumentWriteRequest> repositoryDocumentRequests in documentRequests)
                    {
                        // Each repository is handled separately, so a failure in one group is
                        // logged and the others are still written.
                        try
                        {
                            CentralRepository repository = repositoryDocumentRequests.Key;
                            // The status is read before the writer opens, and it is updated in
                            // memory while the batch is processed.
                            IndexStatus status = GetIndexMetadata(repository);

                            using (Lucene.Net.Store.Directory store = repository.GetIndexStore())
                            using (IndexWriter writer = new IndexWriter(store, new IndexWriterConfig(Lucene.Net.Util.LuceneVersion.LUCENE_48, standardAnalyzer)))
                            {
                                Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Indexing", "Adding Documents to Index", "Adding {0} documents to the index",
                                            repositoryDocumentRequests.Count());

                                bool bumpIndexVersion = false;

                                //Update docs
                                foreach (DocumentWriteRequest request in repositoryDocumentRequests)
                                {
                                    // A null Document is the marker from MarkIndexCurrent. It
                                    // changes only the stored data version and adds no document.
                                    if (request.Document == null)
                                    {
                                        //no document means we just need to mark the data version as current (done to the index status).
                                        Log.Write(LogMessageSeverity.Information, "Loupe.Server.Indexing", "Marking index status as being caught up to current version", "Repository: {0}\r\nPrevious Version: {1}\r\nNew Version: {2}", repository.Id, status.DataVersion, request.Version);
                                        status.DataVersion = request.Version;
                                        // Marking the index current also forces the counter reset
                                        // and optimization below.
                                        bumpIndexVersion = true;
                                    }
                                    else
                                    {
                                        Guid id = Guid.Parse(request.Document.Get("Id"));
                                        var type = (IndexType)Enum.Parse(typeof(IndexType), request.Document.Get("Type"));

                                        //The Query is used to ensure we delete ONLY the documents matching this ID and TYPE.
                                        BooleanQuery query = new BooleanQuery();
                                        // Both Id and Type must match, so an issue and an event
                                        // that share a Guid never delete each other.
                                        query.Add(new TermQuery(new Term("Id", request.Document.Get("Id"))), Occur.MUST);
                                        query.Add(new TermQuery(new Term("Type", request.Document.Get("Type"))), Occur.MUST);

                                        //Delete any previous versions of this document.
                                        writer.DeleteDocuments(query);

                                        //Add the document
                                        writer.AddDocument(request.Document);
                                        // Counts every written document toward the auto-optimize
                                        // threshold. Deletes are not counted separately.
                                        status.ChangesSinceLastOptimize = status.ChangesSinceLastOptimize + 1;
                                    }
                                }                                

                                //Do index bookkeeping on our status.
                                int changes = status.ChangesSinceLastOptimize;
                                // The index is optimized automatically only when all of these
                                // hold: the queue is empty, or the server is multitenant; at least
                                // 10000 changes have accumulated; and the last optimization was
                                // more than a day ago. For example, 12000 changes with the last
                                // optimization 30 hours ago and an empty queue optimizes now,
                                // while 12000 changes with the last optimization 20 hours ago
                                // waits.
                                if (!bumpIndexVersion && ((m_PendingDocuments.Count == 0) || m_ServerContext.Multitenant)
                                    && (status.ChangesSinceLastOptimize >= ChangesBeforeAutoOptimize) && (status.LastOptimization.AddDays(1) < DateTimeOffset.UtcNow))
                                {
                                    bumpIndexVersion = true;
                                }
                                if (bumpIndexVersion)
                                {
                                    // The counter and timestamp are reset before the commit, so
                                    // they are saved in the commit user data together with the
                                    // documents.
                                    status.ChangesSinceLastOptimize = 0;
                                    status.LastOptimization = DateTimeOffset.UtcNow;
                                }

                                //Write the index status to the userdata in the index we just committed
                                writer.SetCommitData(status.ToCommitUserData());
                                writer.Commit();

                                // changes is the count taken before any reset, so this log shows
                                // the total that may have triggered the optimization.
                                Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Indexing", "Added Documents to Index", "Added {0:N0} documents to the index for repository {2}.  It has been {1:N0} changes since we last optimized the index.", repositoryDocumentRequests.Count(), changes, repository.Id);

                                if (bumpIndexVersion)
                                {
                                    //do our optimize.  We do this up because if it takes excessively long, we can fail
                                    //to write the status and then,  well, we'd have to start over.
                                    Stopwatch swOptimize = Stopwatch.StartNew();
                                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Indexing.Optimize", "Optimizing index", "We've exceeded our threshold of {0:N0}.", ChangesBeforeAutoOptimize);
                                    // Optimize runs after the commit, so the documents and status
                                    // are already stored even if the optimization is slow or
                                    // fails.
                                    writer.ForceMerge(1);
                                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Server.Indexing.Optimize", "Search index optimization complete", "The optimization took {0:N0}ms.", swOptimize.ElapsedMilliseconds);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Only the documents of the failed repository group are listed;
                            // version markers have no Type or Id and are left out.
                            List<string> documents = new List<string>();
                            foreach (DocumentWriteRequest request in repositoryDocumentRequests)
                            {
                                if (request.Document != null)
                                    documents.Add(string.Format("{0}:{1}", request.Document.Get("Type"), request.Document.Get("Id")));
                            }

                            Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server.Indexing",
                                                 ex.GetType() + "exception while adding documents to Index", "One or more documents were not processed by the indexing engine. Affected documents: {0}", string.Join(Environment.NewLine, documents));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An error outside the per-repository handling drops the whole batch taken by
                    // Take, then the loop pauses and resumes.
                    Log.Write(LogMessageSeverity.Information, "Loupe.Server.Indexing", "Indexing writng task sleeping before retry", "Due to an exception we stopped writing to the index.  We'll wait a minute before attempting to start indexing again.  Original Exception:\r\n{0}: {1}", ex.GetType(), ex.Message);
                    m_CancellationTokenSource.SleepUnlessCanceled(60);
                }
            }
        }
        #endregion
    }
}
