using System;
using System.Collections.Generic;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// The messages of a session, by position and by id.
    /// </summary>
    public interface ILogMessageCollection : IList<ILogMessage>
    {
        /// <summary>
        /// The message with the id given.
        /// </summary>
        ILogMessage this[Guid id] { get; }
    }
}
