using System.Collections.Generic;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// A set of session summaries, as a repository or a view holds them.
    /// </summary>
    public interface ISessionSummaryCollection : IList<ISessionSummary>
    {
    }
}
