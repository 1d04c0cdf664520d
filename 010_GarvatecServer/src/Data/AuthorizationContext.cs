using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// This class serves to manage all authentication for the context of this instance of the server.
    /// </summary>
    /// <remarks>In the future, if we need to source this authentication from a more global source,
    /// the entire class can be replaced so consumers don't need to be concerned with where the
    /// authentication is checked.</remarks>
    public class AuthorizationContext
    {
        //made these constant for now, we can make it configurable later if needed.
        private readonly Dictionary<Guid, AuthorizationToken> m_PreAuthTokens = new Dictionary<Guid, AuthorizationToken>(256);
        private readonly Dictionary<Guid, AuthorizationToken> m_AuthTokens = new Dictionary<Guid, AuthorizationToken>(256);

        /// <summary>
        /// Attempt to retrieve a pre-auth token for the specified owner id.
        /// </summary>
        /// <param name="ownerId">The owner to check for</param>
        /// <param name="token">The AuthorizationToken if one is found</param>
        /// <returns>True if found, false if not found</returns>
        public bool TryGetPreAuthToken(Guid ownerId, out AuthorizationToken token)
        {
            // Dictionary is not thread-safe, so every access locks on the dictionary itself.
            lock (m_PreAuthTokens)
            {
                return m_PreAuthTokens.TryGetValue(ownerId, out token);
            }
        }

        /// <summary>
        /// Attempt to retrieve an active token for the specified owner id.
        /// </summary>
        /// <param name="ownerId">The owner to check for</param>
        /// <param name="token">The AuthorizationToken if one is found</param>
        /// <returns>True if found, false if not found</returns>
        public bool TryGetAuthToken(Guid ownerId, out AuthorizationToken token)
        {
            lock (m_AuthTokens)
            {
                return m_AuthTokens.TryGetValue(ownerId, out token);
            }
        }

        public AuthorizationToken AddOrGetPreAuthToken(Guid ownerId, string ownerPublicKey)
        {
            AuthorizationToken token;

            lock (m_PreAuthTokens)
            {
                // An existing pre-auth token is returned as is, and the public key passed in is
                // ignored.
                if (!m_PreAuthTokens.TryGetValue(ownerId, out token))
                {
                    token = new AuthorizationToken(ownerId, ownerPublicKey);
                    m_PreAuthTokens.Add(token.OwnerId, token);
                }
            }

            return token;
        }

        public void AuthorizeToken(AuthorizationToken token)
        {
            AuthorizationToken inToken;

            //remove the pre-auth token, but only if it's the same token as the one we have right now.
            lock (m_PreAuthTokens)
            {
                if (m_PreAuthTokens.TryGetValue(token.OwnerId, out inToken))
                {
                    // Only this exact instance is removed. A different pre-auth token stored for
                    // the same owner stays in place.
                    if (ReferenceEquals(inToken, token))
                    {
                        m_PreAuthTokens.Remove(token.OwnerId);
                    }
                }
            }

            lock (m_AuthTokens)
            {
                //replace any token we already had for this owner.
                m_AuthTokens.Remove(token.OwnerId);
                // Dictionary.Add throws on a duplicate key, so the Remove above has to run first.
                m_AuthTokens.Add(token.OwnerId, token);
            }
        }

        public void DeauthorizeToken(Guid ownerId)
        {
            lock (m_AuthTokens)
            {
                // Removing an owner with no active token does nothing.
                m_AuthTokens.Remove(ownerId);
            }
        }

        public bool IsAuthenticated(Guid ownerId, string authenticationHash, string salt, DateTimeOffset clientDateTime)
        {
            bool isAuthenticated = false;
            AuthorizationToken token;

            lock (m_AuthTokens)
            {
                //Determine what tokens we actually know about these days...
                lock (m_PreAuthTokens)
                {
                    bool foundAuth = false;
                    // Both locks are already held here. TryGetAuthToken and TryGetPreAuthToken
                    // take them again, which works because C# locks can be re-entered by the same
                    // thread.
                    if (TryGetAuthToken(ownerId, out token))
                    {
                        //found it, but if the hash doesn't match then they're dead to us
                        string authHash = token.CalculateHash(salt);
                        // An active token accepts timestamps down to one second before the last
                        // one it saw. If the last was 10.0s, then 9.0s passes and 8.9s fails. A
                        // passing timestamp becomes the new last one, even if it is earlier.
                        if (authHash.Equals(authenticationHash, StringComparison.Ordinal))
                        {
                            // Hash matches, this token has the correct secret key, so this *should be* a legit client that's continuing.
                            foundAuth = true;

                            //if the timestamp is at least -1s from the last time received then we're good.
                            if (clientDateTime >= token.LastClientTimestamp.AddSeconds(-1))
                            {
                                //client has a fresh timestamp. victory!
                                isAuthenticated = true;

                                //Update the token's timestamps while we hold the lock
                                token.LastClientTimestamp = clientDateTime;
                            }
                        }
                    }

                    // foundAuth is true whenever the hash matched an active token, even if the
                    // timestamp was stale. So a stale request fails here instead of falling back
                    // to a pre-auth token.
                    if (!foundAuth && TryGetPreAuthToken(ownerId, out token))
                    {
                        //found a pre-auth token, but we have to check the authentication hash to be sure nobody is deviant...
                        string authHash = token.CalculateHash(salt);
                        // On a match the token is moved to the active set while both locks are
                        // still held. AuthorizeToken takes them again on this same thread.
                        if (authHash.Equals(authenticationHash, StringComparison.Ordinal))
                        {
                            //we have a match with what we expect
                            //this is the first thing we know for sure that this is a legit client

                            //Update the token's timestamps while we hold the lock
                            token.LastClientTimestamp = clientDateTime;

                            //authorize it
                            AuthorizeToken(token);
                            isAuthenticated = true;
                        }
                    }
                }
            }

            return isAuthenticated;
        }

        /// <summary>
        /// Calculate the hash for a particular key and our defined salt.
        /// </summary>
        /// <param name="salt"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string CalculateHash(string salt, string key)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            // The key comes first, then the salt. Key "ab" with salt "cd" hashes the UTF-8 bytes
            // of "abcd". The 20-byte SHA-1 digest becomes a 28-character Base64 string.
            byte[] inputBytes = encoding.GetBytes(key + salt);
            using (System.Security.Cryptography.SHA1CryptoServiceProvider sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider())
            {
                byte[] algorithmBytes = sha1.ComputeHash(inputBytes);
                return Convert.ToBase64String(algorithmBytes);
            }
        }        
    }
}
