using System;
using System.Security.Cryptography;
using System.Text;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// A random token issued to an owner and used as the shared secret when computing request
    /// hashes.
    /// </summary>
    public class AuthorizationToken
    {
        internal AuthorizationToken(Guid ownerId, string ownerPublicKey)
        {
            OwnerId = ownerId;

            // 20 random bytes encode to a 28-character Base64 string.
            Byte[] tokenBytes = new Byte[20];

            s_RNG.GetBytes(tokenBytes);  //get a cryptographically strong string.

            Token = Convert.ToBase64String(tokenBytes);

            AddedDt = DateTimeOffset.Now;

            // EncryptedToken holds the same value as Token, and the ownerPublicKey argument is not
            // used.
            EncryptedToken = Token;
        }

        /// <summary>
        /// Who is this token for?
        /// </summary>
        public Guid OwnerId { get; private set; }
        /// <summary>
        /// The cleartext authorization password token, only known by owner of this password in plain text.
        /// </summary>
        public string Token { get; private set; }
        public string EncryptedToken { get; private set; }
        public DateTimeOffset LastAccessDt { get; set; }
        /// <summary>
        /// When was this key created.
        /// </summary>
        public DateTimeOffset AddedDt { get; private set; }
        public DateTimeOffset LastClientTimestamp { get; set; }

        /// <summary>
        /// Calculates the authorization hash for the privatetoken given the specified cleartext salt. The privatetoken never leaves the server.
        /// </summary>
        public string CalculateHash(string saltText)
        {
            // The hash is computed from the salt and the cleartext token, so the token itself
            // never has to be sent.
            return AuthorizationContext.CalculateHash(saltText, Token);
        }

        /// <summary>
        /// One shared generator is used for every token instead of creating a new one each time.
        /// </summary>
        private static readonly RNGCryptoServiceProvider s_RNG = new RNGCryptoServiceProvider();
    }
}
