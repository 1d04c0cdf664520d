// Stand-in Gemini server: a user account with the credentials the server checks.
using Solvalix.Gemini.Commons.Dto;

namespace GeminiServer
{
    /// <summary>
    /// A user and the secrets it may log in with; the secrets never leave the server.
    /// </summary>
    public class UserAccount
    {
        /// <summary>The user as the server returns it.</summary>
        public UserDto User { get; set; }

        /// <summary>The account's password.</summary>
        public string Password { get; set; }

        /// <summary>The account's API key, accepted in the password's place; null for none.</summary>
        public string ApiKey { get; set; }

        /// <summary>
        /// True when the secret is the account's password or its API key.
        /// </summary>
        public bool Accepts(string secret)
        {
            return secret == Password || (!string.IsNullOrEmpty(ApiKey) && secret == ApiKey);
        }
    }
}
