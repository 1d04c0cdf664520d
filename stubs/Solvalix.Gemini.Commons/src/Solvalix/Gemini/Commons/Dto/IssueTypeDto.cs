// Stand-in for a Gemini data transfer object (the Gemini data library is not served).
using Solvalix.Gemini.Commons.Meta;

namespace Solvalix.Gemini.Commons.Dto
{
    /// <summary>
    /// An issue type as the server returns it.
    /// </summary>
    public class IssueTypeDto
    {
        /// <summary>
        /// Starts with an empty entity to fill in.
        /// </summary>
        public IssueTypeDto()
        {
            Entity = new IssueType();
        }

        /// <summary>The wrapped entity.</summary>
        public IssueType Entity { get; set; }
    }
}
