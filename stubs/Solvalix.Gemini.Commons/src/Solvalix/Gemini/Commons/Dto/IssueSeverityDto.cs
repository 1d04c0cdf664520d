// Stand-in for a Gemini data transfer object (the Gemini data library is not served).
using Solvalix.Gemini.Commons.Meta;

namespace Solvalix.Gemini.Commons.Dto
{
    /// <summary>
    /// An issue severity as the server returns it.
    /// </summary>
    public class IssueSeverityDto
    {
        /// <summary>
        /// Starts with an empty entity to fill in.
        /// </summary>
        public IssueSeverityDto()
        {
            Entity = new IssueSeverity();
        }

        /// <summary>The wrapped entity.</summary>
        public IssueSeverity Entity { get; set; }
    }
}
