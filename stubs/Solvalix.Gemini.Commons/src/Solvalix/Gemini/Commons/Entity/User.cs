// Stand-in for the Gemini user entity (the Gemini data library is not served).
namespace Solvalix.Gemini.Commons.Entity
{
    /// <summary>
    /// A Gemini account, without its credentials.
    /// </summary>
    public class User
    {
        /// <summary>Server-assigned id.</summary>
        public int Id { get; set; }

        /// <summary>Log-in name.</summary>
        public string Username { get; set; }

        /// <summary>Whether the account may be used.</summary>
        public bool Active { get; set; }

        /// <summary>Whether the account may create issues.</summary>
        public bool CanCreate { get; set; }

        /// <summary>Whether the account may change issues.</summary>
        public bool CanEdit { get; set; }

        /// <summary>
        /// True when the account is active and allowed to create issues.
        /// </summary>
        public bool IsValidForCreate()
        {
            return Active && CanCreate;
        }

        /// <summary>
        /// True when the account is active and allowed to change issues.
        /// </summary>
        public bool IsValidForEdit()
        {
            return Active && CanEdit;
        }
    }
}
