// Stand-in for a Gemini data transfer object (the Gemini data library is not served).
using Solvalix.Gemini.Commons.Entity;

namespace Solvalix.Gemini.Commons.Dto
{
    /// <summary>
    /// A project as the server returns it.
    /// </summary>
    public class ProjectDto
    {
        /// <summary>
        /// Starts with an empty entity to fill in.
        /// </summary>
        public ProjectDto()
        {
            Entity = new Project();
        }

        /// <summary>The wrapped entity.</summary>
        public Project Entity { get; set; }
    }
}
