using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using Garvatec.Analyst.Data;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// A store of sessions as add-ins see it.
    /// </summary>
    public interface IRepository
    {
        /// <summary>
        /// Raised when sessions are added to or removed from the repository.
        /// </summary>
        event CollectionChangeEventHandler CollectionChanged;

        /// <summary>
        /// The unique id of the repository.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// The unique name of the repository.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// A description of the repository.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// The display caption of the repository.
        /// </summary>
        string Caption { get; }

        /// <summary>
        /// True if sessions cannot be added to or removed from the repository.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// The products of the sessions in the repository, with their applications and versions.
        /// </summary>
        IList<IRepositoryProduct> Products { get; }

        /// <summary>
        /// The summaries of the sessions in the repository.
        /// </summary>
        ISessionSummaryCollection Sessions { get; }

        /// <summary>
        /// Loads a complete session.
        /// </summary>
        ISession LoadSession(Guid sessionId);

        /// <summary>
        /// Opens the stored data of a session.
        /// </summary>
        Stream LoadSessionStream(Guid sessionId);

        /// <summary>
        /// Checks whether the repository knows a session.
        /// </summary>
        bool SessionExists(Guid sessionId);

        /// <summary>
        /// Checks whether the repository holds the data of a session.
        /// </summary>
        bool SessionDataExists(Guid sessionId);

        /// <summary>
        /// Checks whether the repository holds the data of a file of a session.
        /// </summary>
        bool SessionDataExists(Guid sessionId, Guid fileId);
    }
}
