// Stand-in for a Gemini data transfer object (the Gemini data library is not served).
using Solvalix.Gemini.Commons.Meta;

namespace Solvalix.Gemini.Commons.Dto
{
    /// <summary>
    /// An issue status as the server returns it.
    /// </summary>
    public class IssueStatusDto
    {
        /// <summary>
        /// Starts with an empty entity to fill in.
        /// </summary>
        public IssueStatusDto()
        {
            Entity = new IssueStatus();
        }

        /// <summary>The wrapped entity.</summary>
        public IssueStatus Entity { get; set; }
    }
}
