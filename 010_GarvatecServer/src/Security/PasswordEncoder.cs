/*
 * Central entry point for hashing and checking passwords: new hashes use the shared SHA-256
 * encoder with a 16-byte salt and 1000 rounds and are tagged with CurrentAlgorithm, while stored
 * hashes are checked by the encoder chosen from their saved algorithm number. Each item's Guid, as
 * a lower-case string, is mixed into the hash, so equal passwords for different items hash
 * differently. It also builds random alphanumeric strings.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Garvatec.Server.Security
{
    /// <summary>
    /// A static class that constructs password hashes.
    /// </summary>
    public static class PasswordEncoder
    {
        /// <summary>
        /// The algorithm that should be used for hashing when creating a new password.  Value is the AlgorithmType enum value.
        /// </summary>
        public const int CurrentAlgorithm = 1;

        /// <summary>
        /// One instance, including its random number generator, is shared by every call through
        /// this class.
        /// </summary>
        static readonly IPasswordEncoder CurrentEncoder = new Sha256PasswordEncoder(16, 1000);

        static readonly char[] Charset = CreateCharset();

        /// <summary>
        /// Callers must store the algorithm, salt and hashedPassword together, because
        /// VerifyPassword needs all three plus the same itemId.
        /// </summary>
        public static void HashPassword(Guid itemId, string password, out int algorithm, out byte[] salt, out string hashedPassword)
        {
            IPasswordEncoder encoder = CurrentEncoder;

            salt = encoder.GenerateSalt();
            algorithm = CurrentAlgorithm;

            hashedPassword = encoder.HashPassword(salt, ConvertIdToString(itemId), password);
        }

        public static string HashPassword(int algorithm, byte[] salt, Guid itemId, string password)
        {
            IPasswordEncoder encoder = GetEncoderForAlgorithm(algorithm);

            return encoder.HashPassword(salt, ConvertIdToString(itemId), password);
        }

        public static bool VerifyPassword(int algorithm, byte[] salt, Guid itemId, string hashedPassword, string password)
        {
            IPasswordEncoder encoder = GetEncoderForAlgorithm(algorithm);

            return encoder.VerifyPassword(salt, ConvertIdToString(itemId), hashedPassword, password);
        }

        /// <summary>
        /// Each character reads four random bytes as an unsigned integer and takes it modulo 62;
        /// for example, 100 % 62 = 38 selects 'm'. A length of 0 yields an empty string.
        /// </summary>
        public static string GenerateRandomAlphanumeric(int length)
        {
            var chars = new char[length];
            using (var rng = new RNGCryptoServiceProvider())
            {
                var buffer = new byte[4];
                for (int i = 0; i < length; ++i)
                {
                    rng.GetBytes(buffer);
                    chars[i] = Charset[BitConverter.ToUInt32(buffer, 0) % (uint)Charset.Length];
                }
            }

            return new string(chars);
        }

        static IPasswordEncoder GetEncoderForAlgorithm(int algorithm)
        {
            switch ((AlgorithmType)algorithm)
            {
                case AlgorithmType.Current:
                    return CurrentEncoder;
                case AlgorithmType.Rfc2898:
                    return new Rfc2898PasswordEncoder();
                default:
                    // An algorithm number with no matching case throws instead of falling back to
                    // another encoder.
                    throw new IndexOutOfRangeException("There is no encoder for the specified algorithm");
            }
        }

        static char[] CreateCharset()
        {
            var charList = new List<char>();
            for (int i = 'A'; i <= 'Z'; ++i)
            {
                charList.Add((char)i);
            }
            for (int i = 'a'; i <= 'z'; ++i)
            {
                charList.Add((char)i);
            }
            for (int i = '0'; i <= '9'; ++i)
            {
                charList.Add((char)i);
            }

            return charList.ToArray();
        }

        /// <summary>
        /// Guid.ToString gives the hyphenated 36-character form, and forcing lower case keeps the
        /// bytes fed to the hash identical between hashing and verifying.
        /// </summary>
        static string ConvertIdToString(Guid id)
        {
            return id.ToString().ToLowerInvariant();
        }
    }
}
