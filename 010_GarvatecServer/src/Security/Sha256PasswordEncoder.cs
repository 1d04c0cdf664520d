/*
 * Hashes a password by concatenating the UTF-16 bytes of a per-user value, a random salt and the
 * password, then applies SHA-256 repeatedly for the configured number of iterations and
 * Base64-encodes the 32-byte result. The salt is returned separately and must be stored and passed
 * back unchanged for verification. Each instance owns a random number generator for salts, which
 * Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Garvatec.Server.Security
{
    /// <summary>
    /// Password encoder that uses 256 bit SHA to hash the combined password and salt.
    /// </summary>
    public class Sha256PasswordEncoder
        : IPasswordEncoder
        , IDisposable
    {
        readonly int m_SaltLength;
        readonly int m_Iterations;
        /// <summary>
        /// Shared by every GenerateSalt call on this instance and released only by Dispose.
        /// </summary>
        readonly RNGCryptoServiceProvider m_Rng = new RNGCryptoServiceProvider();

        public Sha256PasswordEncoder(int saltLength, int iterations)
        {
            if (saltLength <= 0)
            {
                throw new ArgumentOutOfRangeException("saltLength", "The salt must be at least 1 byte long");
            }

            if (iterations <= 0)
            {
                throw new ArgumentOutOfRangeException("iterations", "The number of hashing iterations must be at least 1");
            }

            m_SaltLength = saltLength;
            m_Iterations = iterations;
        }

        /// <summary>
        /// Returns exactly m_SaltLength random bytes, the only salt length HashPasswordRaw accepts
        /// on this instance.
        /// </summary>
        public byte[] GenerateSalt()
        {
            byte[] salt = new byte[m_SaltLength];
            m_Rng.GetBytes(salt);
            return salt;
        }

        public void HashPassword(string userUniqueValue, string password, out byte[] salt, out string hashedPassword)
        {
            salt = GenerateSalt();
            hashedPassword = HashPassword(salt, userUniqueValue, password);
        }

        public string HashPassword(byte[] salt, string userUniqueValue, string password)
        {
            byte[] hash = HashPasswordRaw(salt, userUniqueValue, password);
            return Convert.ToBase64String(hash);
        }

        public bool VerifyPassword(byte[] salt, string userUniqueValue, string hashedPassword, string password)
        {
            // A null password counts as a mismatch here, whereas HashPasswordRaw throws for it.
            if (ReferenceEquals(password, null))
            {
                return false;
            }

            byte[] actual = HashPasswordRaw(salt, userUniqueValue, password);
            byte[] expected = Convert.FromBase64String(hashedPassword);
            return expected.SequenceEqual(actual);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool releaseManagedResources)
        {
            if (releaseManagedResources)
            {
                m_Rng.Dispose();
            }
        }

        byte[] HashPasswordRaw(byte[] salt, string userUniqueValue, string password)
        {
            if (salt == null || salt.Length == 0)
            {
                throw new ArgumentNullException("salt");
            }

            // A salt made for an encoder with a different length throws instead of reporting a
            // mismatch, so a stored hash must be verified by an encoder with the same salt length.
            if (salt.Length != m_SaltLength)
            {
                throw new InvalidOperationException(string.Format("The provided salt doesn't match the salt length of the current encoder.  Expected: {0} bytes, Received {1} bytes",
                    m_SaltLength,
                    salt.Length));
            }

            if (ReferenceEquals(password, null))
            {
                throw new ArgumentNullException("password");
            }

            // A null user value hashes the same as an empty one.
            userUniqueValue = userUniqueValue ?? string.Empty;

            var passBytes = Encoding.Unicode.GetBytes(password);
            var uniqueBytes = Encoding.Unicode.GetBytes(userUniqueValue);

            // The order is user value, then salt, then password; for example, a 36-character id
            // (72 bytes), a 16-byte salt and the password "abc" (6 bytes) give a 94-byte input.
            var hashBuilder = new List<byte>(salt.Length + passBytes.Length + uniqueBytes.Length);
            hashBuilder.AddRange(uniqueBytes);
            hashBuilder.AddRange(salt);
            hashBuilder.AddRange(passBytes);

            byte[] hash = hashBuilder.ToArray();

            using (var sha = new SHA256CryptoServiceProvider())
            {
                // The first round hashes the whole input, and each later round hashes the previous
                // 32-byte digest, so verification must use the same iteration count that was used
                // when hashing.
                for (int i = 0; i < m_Iterations; ++i)
                {
                    hash = sha.ComputeHash(hash);
                }
            }

            return hash;
        }
    }
}
