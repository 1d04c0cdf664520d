using System.IO;

using Garvatec.Analyst.AddIn;

namespace Garvatec.Data
{
    /// <summary>
    /// An simplified interface for repositories representing multiple sessions that do not require itemized details.
    /// </summary>
    public interface ISessionStore : IRepository, IBatchable
    {
        /// <summary>
        /// Adds the specified session to this repository using a file source.
        /// </summary>
        /// <remarks>If the session is already in the local repository it will not be added.  Modifications to sessions
        /// imported from a file will never be made to the source file.</remarks>
        /// <returns>True if the session was added to the repository.</returns>
        bool AddSession(Stream sessionStream);

        /// <summary>
        /// Adds the specified session to this repository using a file source.
        /// </summary>
        /// <remarks>If the session is already in the local repository it will not be added.  Modifications to sessions
        /// imported from a file will never be made to the source file.</remarks>
        /// <returns>True if the session was added to the repository.</returns>
        bool AddSession(Garvatec.Server.Data.SessionXml session);
    }
}
