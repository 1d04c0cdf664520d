// Stand-in for a Gemini data transfer object (the Gemini data library is not served).
using Solvalix.Gemini.Commons.Meta;

namespace Solvalix.Gemini.Commons.Dto
{
    /// <summary>
    /// An issue priority as the server returns it.
    /// </summary>
    public class IssuePriorityDto
    {
        /// <summary>
        /// Starts with an empty entity to fill in.
        /// </summary>
        public IssuePriorityDto()
        {
            Entity = new IssuePriority();
        }

        /// <summary>The wrapped entity.</summary>
        public IssuePriority Entity { get; set; }
    }
}
