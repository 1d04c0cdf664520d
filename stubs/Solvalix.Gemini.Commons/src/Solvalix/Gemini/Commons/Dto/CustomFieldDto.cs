// Stand-in for a Gemini data transfer object (the Gemini data library is not served).
using Solvalix.Gemini.Commons.Entity;

namespace Solvalix.Gemini.Commons.Dto
{
    /// <summary>
    /// A custom field definition as the server returns it.
    /// </summary>
    public class CustomFieldDto
    {
        /// <summary>
        /// Starts with an empty entity to fill in.
        /// </summary>
        public CustomFieldDto()
        {
            Entity = new CustomField();
        }

        /// <summary>The wrapped entity.</summary>
        public CustomField Entity { get; set; }
    }
}
