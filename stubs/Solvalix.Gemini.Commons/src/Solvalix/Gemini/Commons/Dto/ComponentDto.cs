// Stand-in for a Gemini data transfer object (the Gemini data library is not served).
using Solvalix.Gemini.Commons.Entity;

namespace Solvalix.Gemini.Commons.Dto
{
    /// <summary>
    /// A project component as the server returns it.
    /// </summary>
    public class ComponentDto
    {
        /// <summary>
        /// Starts with an empty entity to fill in.
        /// </summary>
        public ComponentDto()
        {
            Entity = new Component();
        }

        /// <summary>The wrapped entity.</summary>
        public Component Entity { get; set; }
    }
}
