/*
 * Hashes passwords with PBKDF2 through Rfc2898DeriveBytes and packs a zero version byte, a random
 * 16-byte salt and a 32-byte subkey into one Base64 string. Because the salt travels inside that
 * string, the salt and user-value parameters of the interface methods are ignored and GenerateSalt
 * supplies none.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

using Convert = System.Convert;

namespace Garvatec.Server.Security
{
	/// <summary>
	/// A password encoder that uses an <see cref="Rfc2898DeriveBytes"/> algorithm.
	/// </summary>
	public class Rfc2898PasswordEncoder
		: IPasswordEncoder
	{
		const int Pbkdf2Count = 1000;
		const int Pbkdf2SubkeyLength = 32;
		const int SaltSize = 16; // 128 bits

		public byte[] GenerateSalt()
		{
			return null;
		}

		public void HashPassword(string userUniqueValue, string password, out byte[] salt, out string hashedPassword)
		{
			salt = null;
			hashedPassword = HashPassword(password);
		}

		public string HashPassword(byte[] salt, string userUniqueValue, string password)
		{
			return HashPassword(password);
		}

		public bool VerifyPassword(byte[] salt, string userUniqueValue, string hashedPassword, string password)
		{
			return VerifyPassword(hashedPassword, password);
		}

		static string HashPassword(string password)
		{
			if (password == null)
			{
				throw new ArgumentNullException("password");
			}

			byte[] salt, subkey;
			// This constructor generates a fresh random salt of SaltSize bytes, so hashing the
			// same password twice gives different strings.
			using (var derivedBytes = new Rfc2898DeriveBytes(password, SaltSize, Pbkdf2Count))
			{
				salt = derivedBytes.Salt;
				subkey = derivedBytes.GetBytes(Pbkdf2SubkeyLength);
			}

			const int outputBytes = 1 /* explicitly zero for version */ + SaltSize + Pbkdf2SubkeyLength;
			var outputArray = new byte[outputBytes];
			// Skip the first byte as a version identifier (8-bits) -- supposed to be zero
			Buffer.BlockCopy(salt, 0, outputArray, 1, SaltSize);
			Buffer.BlockCopy(subkey, 0, outputArray, 1 + SaltSize, Pbkdf2SubkeyLength);
			// 1 + 16 + 32 = 49 bytes, which encode to 68 Base64 characters.
			return Convert.ToBase64String(outputArray);
		}

		static bool VerifyPassword(string hashedPassword, string password)
		{
			if (hashedPassword == null)
			{
				throw new ArgumentNullException("hashedPassword");
			}

			if (password == null)
			{
				throw new ArgumentNullException("password");
			}

			// A string that is not valid Base64 throws FormatException here; one that decodes to
			// anything other than 49 bytes with a leading zero returns false.
			byte[] hashedPasswordBinary = Convert.FromBase64String(hashedPassword);
			//quick check to verify there is no hash versioning and the length is correct
			if (hashedPasswordBinary.Length != 49 || hashedPasswordBinary[0] != 0x00)
			{
				return false;
			}

			byte[] salt = new byte[SaltSize];
			Buffer.BlockCopy(hashedPasswordBinary, 1, salt, 0, SaltSize);
			byte[] actualSubkey = new byte[Pbkdf2SubkeyLength];
			Buffer.BlockCopy(hashedPasswordBinary, 1 + SaltSize, actualSubkey, 0, Pbkdf2SubkeyLength);

			byte[] expectedSubkey;
			// Re-derives the subkey from the salt read from bytes 1 to 16 with the same iteration
			// count; the password matches only when all 32 bytes agree.
			using (var derivedBytes = new Rfc2898DeriveBytes(password, salt, Pbkdf2Count))
			{
				expectedSubkey = derivedBytes.GetBytes(Pbkdf2SubkeyLength);
			}
			return actualSubkey.SequenceEqual(expectedSubkey);
		}
	}
}
