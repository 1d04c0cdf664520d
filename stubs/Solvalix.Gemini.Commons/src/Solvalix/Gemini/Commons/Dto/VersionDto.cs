// Stand-in for a Gemini data transfer object (the Gemini data library is not served).
using Solvalix.Gemini.Commons.Entity;

namespace Solvalix.Gemini.Commons.Dto
{
    /// <summary>
    /// A project version as the server returns it.
    /// </summary>
    public class VersionDto
    {
        /// <summary>
        /// Starts with an empty entity to fill in.
        /// </summary>
        public VersionDto()
        {
            Entity = new Version();
        }

        /// <summary>The wrapped entity.</summary>
        public Version Entity { get; set; }
    }
}
