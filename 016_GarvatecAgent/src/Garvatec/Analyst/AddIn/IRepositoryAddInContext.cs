using System;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// What the host offers the parts of an add-in that work on one repository.
    /// </summary>
    public interface IRepositoryAddInContext : IAddInContext
    {
        /// <summary>
        /// The repository being worked on.
        /// </summary>
        IRepository Repository { get; }

        /// <summary>
        /// Asks the host to show a session of this repository.
        /// </summary>
        void DisplaySession(Guid sessionId, object state);
    }
}
