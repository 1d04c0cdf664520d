/*
 * Runs the test agent to get a session file, loads it into a throwaway repository through
 * analysis, and drives a RepositoryIndexWriter over that repository's Lucene index. Each test
 * starts the writer, queues a session event or an issue for indexing, and polls the index with
 * WaitForFirstHit until a committed document answers a term query on the Keywords and Type fields.
 * Stop sits in a finally block, so a failed assertion leaves no running writer behind the disposed
 * repository. The last test checks that calls made after Stop end in cancellation instead of
 * blocking.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Garvatec.Server.Data;
using Garvatec.Server.Data.Entity;
using Garvatec.Server.Indexing;
using Garvatec.Server.Tests;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Xunit;

namespace Garvatec.Server.Service.Tests
{
    public class IndexingTests
    {
        [Fact]
        public void AnalysedSessionEventIsIndexedAndFound()
        {
            string sessionFile = AgentProgram.Run();
            Garvatec.Monitor.SessionHeader header = Garvatec.Monitor.LocalRepository.LoadSessionHeader(sessionFile);

            using (TestRepository hub = new TestRepository())
            {
                hub.AddAnalysedSession(sessionFile, header.Id);

                Guid sessionEventId;
                using (IDbContext context = hub.Repository.GetContext())
                {
                    // Single throws unless exactly one log event of this session links to a
                    // session event captioned "Upload failed", so the session's data must hold
                    // that failure once.
                    sessionEventId = context.Set<LogEvent>().Where(e => e.SessionId == header.Id && e.SessionEvent.Caption == "Upload failed").Select(e => e.SessionEvent.Id).Single();
                }

                // The writer the server context starts once licensing lets it, started here behind the refusal.
                RepositoryIndexWriter writer = new RepositoryIndexWriter(hub.Context);
                writer.Start();
                // The server's startup starts it again when a later step failed and it tries once more.
                writer.Start();
                try
                {
                    // The call queues the event, and the document appears in the index only after
                    // the writer commits, so the result is polled rather than read at once.
                    writer.AddUpdateSessionEvent(hub.Repository, sessionEventId);
                    BooleanQuery query = new BooleanQuery();
                    // TermQuery does not run the analyser, so this lowercase term must equal the
                    // token the indexer stored for the caption word "Upload".
                    query.Add(new TermQuery(new Term("Keywords", "upload")), Occur.MUST);
                    // The Type field holds the enum member's name as ToString gives it, so only
                    // session event documents can match.
                    query.Add(new TermQuery(new Term("Type", IndexType.SessionEvent.ToString())), Occur.MUST);
                    // WaitForFirstHit returns null at its deadline, which fails this comparison
                    // instead of hanging the test.
                    Assert.Equal(sessionEventId.ToString(), WaitForFirstHit(hub.Repository, query));
                }
                finally
                {
                    writer.Stop();
                }
            }
        }

        /// <summary>
        /// The notes of an issue are among its keywords, so an issue is found by a word of a note a user gave it.
        /// </summary>
        [Fact]
        public void IssueIsFoundByAWordOfItsNote()
        {
            string sessionFile = AgentProgram.Run();
            Garvatec.Monitor.SessionHeader header = Garvatec.Monitor.LocalRepository.LoadSessionHeader(sessionFile);

            using (TestRepository hub = new TestRepository())
            {
                hub.AddAnalysedSession(sessionFile, header.Id);

                Guid sessionEventId;
                using (IDbContext context = hub.Repository.GetContext())
                {
                    sessionEventId = context.Set<SessionEvent>().Single(e => e.Caption == "Upload failed").Id;
                }

                Guid userId = Guid.NewGuid();
                Guid issueId = Issue.Add(hub.Repository, new[] { sessionEventId }, true, "Uploads fail", null, null, false, null, null, null, "Opened", null, userId);
                // The word searched for below comes only from this note and not from the caption
                // "Uploads fail", so a hit shows the note reached the issue's keywords.
                Issue.ReOpen(hub.Repository, issueId, "Reopened", "The proxy refuses uploads over ten megabytes", userId);

                RepositoryIndexWriter writer = new RepositoryIndexWriter(hub.Context);
                writer.Start();
                try
                {
                    writer.AddUpdateIssue(hub.Repository, issueId);
                    BooleanQuery query = new BooleanQuery();
                    query.Add(new TermQuery(new Term("Keywords", "megabytes")), Occur.MUST);
                    query.Add(new TermQuery(new Term("Type", IndexType.Issue.ToString())), Occur.MUST);
                    Assert.Equal(issueId.ToString(), WaitForFirstHit(hub.Repository, query));
                }
                finally
                {
                    writer.Stop();
                }
            }
        }

        /// <summary>
        /// Once the writer is stopped nothing takes the documents the indexing calls queue, so more of them than its queue
        /// holds must end in the cancellation rather than wait for ever.
        /// </summary>
        [Fact]
        public void IndexingAfterStopEndsWhenTheWritersQueueIsFull()
        {
            string sessionFile = AgentProgram.Run();
            Garvatec.Monitor.SessionHeader header = Garvatec.Monitor.LocalRepository.LoadSessionHeader(sessionFile);

            using (TestRepository hub = new TestRepository())
            {
                hub.AddAnalysedSession(sessionFile, header.Id);

                Guid sessionEventId;
                using (IDbContext context = hub.Repository.GetContext())
                {
                    sessionEventId = context.Set<SessionEvent>().Single(e => e.Caption == "Upload failed").Id;
                }

                // Stopped once it has written a document, so it was running.
                RepositoryIndexWriter writer = new RepositoryIndexWriter(hub.Context);
                writer.Start();
                writer.AddUpdateSessionEvent(hub.Repository, sessionEventId);
                // Waiting for the hit makes sure the writer had processed a document before Stop.
                Assert.Equal(sessionEventId.ToString(), WaitForFirstHit(hub.Repository, new TermQuery(new Term("Type", IndexType.SessionEvent.ToString()))));
                writer.Stop();

                // Runs on a pool thread so a call that blocks cannot hang the test thread; the
                // loop makes 201 calls, for request 0 through 200.
                Task indexing = Task.Run(() =>
                {
                    for (int request = 0; request <= 200; request++)
                        writer.AddUpdateSessionEvent(hub.Repository, sessionEventId);
                });
                // WhenAny returns whichever task finishes first, and it is the indexing task only
                // when that task ended within the minute.
                Assert.Same(indexing, Task.WhenAny(indexing, Task.Delay(TimeSpan.FromMinutes(1))).Result);
                // A faulted Task.Run task wraps its exception in an AggregateException, so the
                // cancellation is read from InnerException.
                Assert.IsAssignableFrom<OperationCanceledException>(indexing.Exception.InnerException);
            }
        }

        /// <summary>
        /// Searches the repository's index until the writer has committed a match, whose Id it returns, or half a
        /// minute has passed.
        /// </summary>
        private static string WaitForFirstHit(CentralRepository repository, Query query)
        {
            DateTime giveUp = DateTime.UtcNow.AddSeconds(30);
            while (true)
            {
                // The store and reader are opened anew on each pass so every search sees the
                // commits made since the last one.
                using (Lucene.Net.Store.Directory store = repository.GetIndexStore())
                {
                    // Until the writer's first commit there is no index to open, so the loop keeps
                    // waiting.
                    if (DirectoryReader.IndexExists(store))
                    {
                        using (DirectoryReader reader = DirectoryReader.Open(store))
                        {
                            IndexSearcher searcher = new IndexSearcher(reader);
                            // Only the top-scoring of at most ten hits is read; its stored Id
                            // field is the entity's Guid as text.
                            ScoreDoc[] hits = searcher.Search(query, 10).ScoreDocs;
                            if (hits.Length > 0)
                                return searcher.Doc(hits[0].Doc).Get("Id");
                            if (DateTime.UtcNow > giveUp)
                                return null;
                        }
                    }
                    else if (DateTime.UtcNow > giveUp)
                    {
                        return null;
                    }
                }

                // Polls five times a second, about 150 passes before the 30-second deadline.
                Thread.Sleep(200);
            }
        }
    }
}
