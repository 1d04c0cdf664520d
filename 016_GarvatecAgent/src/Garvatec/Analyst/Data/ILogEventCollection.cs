using System.Collections.Generic;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// The log events of a session's analysis.
    /// </summary>
    public interface ILogEventCollection : ICollection<ILogEvent>
    {
    }
}
