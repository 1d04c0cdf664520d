// Stand-in for a Gemini data transfer object (the Gemini data library is not served).
using Solvalix.Gemini.Commons.Entity;

namespace Solvalix.Gemini.Commons.Dto
{
    /// <summary>
    /// A user as the server returns it.
    /// </summary>
    public class UserDto
    {
        /// <summary>
        /// Starts with an empty entity to fill in.
        /// </summary>
        public UserDto()
        {
            Entity = new User();
        }

        /// <summary>The wrapped entity.</summary>
        public User Entity { get; set; }

        /// <summary>The user's full name.</summary>
        public string Fullname { get; set; }
    }
}
