/*
 * Carries one queued index write for a repository: the first constructor sets a Lucene document,
 * the second an index version, and the other stays null. RepositoryId is copied from repository.Id
 * when built, so a null repository throws at construction.
 */
using System;
using Garvatec.Server.Data;
using Lucene.Net.Documents;

namespace Garvatec.Server.Indexing.Internal
{
    /// <summary>
    /// Internal, used to queue document write requests
    /// </summary>
    internal class DocumentWriteRequest
    {
        public DocumentWriteRequest(CentralRepository repository, Document document)
        {
            RepositoryId = repository.Id;
            Repository = repository;
            Document = document;
        }

        public DocumentWriteRequest(CentralRepository repository, System.Version indexVersion)
        {
            RepositoryId = repository.Id;
            Repository = repository;
            Version = indexVersion;
        }

        public Guid RepositoryId { get; private set; }
        public CentralRepository Repository { get; private set; }
        public Document Document { get; private set; }
        public System.Version Version { get; private set; }

    }
}
