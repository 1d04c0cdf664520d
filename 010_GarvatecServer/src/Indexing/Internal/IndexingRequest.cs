using System;
using Garvatec.Server.Data;

namespace Garvatec.Server.Indexing.Internal
{
    /// <summary>
    /// A request to the indexer for notification - we use this to localize to the right repository and get onto the right thread
    /// </summary>
    internal class IndexingRequest
    {
        /// <summary>
        /// Only one constructor's fields are set per instance. A status request leaves Type at its
        /// default and Id at Guid.Empty, and an instance request leaves Status null.
        /// </summary>
        private readonly CentralRepository m_Repository;
        private readonly IndexStatus m_Status;
        private readonly IndexType m_Type;
        private readonly Guid m_Id;

        /// <summary>
        /// Create an indexing request for a status change notification
        /// </summary>
        public IndexingRequest(CentralRepository repository, IndexStatus status)
        {
            // Both constructors reject a null repository, so Repository is never null. Status,
            // however, may still be null.
            if(repository == null)
                throw new ArgumentNullException("repository");

            m_Repository = repository;
            m_Status = status;
        }

        /// <summary>
        /// Create an index request for an instance change notification
        /// </summary>
        public IndexingRequest(CentralRepository repository, IndexType type, Guid id)
        {
            if(repository == null)
                throw new ArgumentNullException("repository");

            m_Repository = repository;
            m_Type = type;
            m_Id = id;
        }

        /// <summary>
        /// The status of indexing for the specified repository
        /// </summary>
        public IndexStatus Status
        {
            // This is null for requests built with the instance-change constructor.
            get { return m_Status; }
        }

        /// <summary>
        /// The repository for which indexing is requested.
        /// </summary>
        public CentralRepository Repository
        {
            get { return m_Repository; }
        }

        /// <summary>
        /// The index type of the object that has changed
        /// </summary>
        public IndexType Type
        {
            get { return m_Type; }
        }

        /// <summary>
        /// The ID of the object that has changed.
        /// </summary>
        public Guid Id
        {
            // This is Guid.Empty for requests built with the status-change constructor.
            get { return m_Id; }
        }

    }
}
