using System;
using System.Security.Cryptography;
using System.Text;

namespace Garvatec.Licensing
{
    /// <summary>
    /// A license key as a customer types it: 25 characters in five groups of five, carrying the
    /// product, application and feature it is for, its kind and a checksum.
    /// </summary>
    /// <remarks>
    /// The 25 characters are base 32, 125 bits in all: product code (4 bits), application code
    /// (8), feature code (8), key flags (4), serial (77) and a checksum over those (24). A key
    /// whose checksum holds is only a well-typed key: it counts for nothing until the license
    /// service has activated it.
    /// </remarks>
    public class ApplicationFeatureKey
    {
        /// <summary>
        /// The number of characters of a key without separators.
        /// </summary>
        private const int KeyLength = 25;

        /// <summary>
        /// The number of characters in one group of a formatted key.
        /// </summary>
        private const int GroupLength = 5;

        /// <summary>
        /// The characters a key is written in. Letters and digits that are easily mistaken for one
        /// another (I, O, 0, 1) are left out.
        /// </summary>
        private const string Base32Alphabet = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        private const char GroupSeparator = '-';

        private const int ProductBits = 4;
        private const int ApplicationBits = 8;
        private const int FeatureBits = 8;
        private const int FlagBits = 4;
        private const int SerialBits = 77;
        private const int ChecksumBits = 24;
        private const int PayloadBits = ProductBits + ApplicationBits + FeatureBits + FlagBits + SerialBits;

        private readonly string m_Key;
        private readonly int m_ProductCode;
        private readonly int m_ApplicationCode;
        private readonly int m_FeatureCode;
        private readonly LicenseKeyFlags m_Flags;
        private readonly bool m_HasValidChecksum;

        /// <summary>
        /// Reads a key, formatted or not.
        /// </summary>
        /// <exception cref="ArgumentException">The text is not 25 key characters.</exception>
        public ApplicationFeatureKey(string key)
        {
            if (IsValidKey(key) == false)
                throw new ArgumentException("The text is not a license key.", "key");

            m_Key = TrimKey(key);

            byte[] bits = Base32ToBits(m_Key);
            int position = 0;
            m_ProductCode = ReadBits(bits, ref position, ProductBits);
            m_ApplicationCode = ReadBits(bits, ref position, ApplicationBits);
            m_FeatureCode = ReadBits(bits, ref position, FeatureBits);
            m_Flags = (LicenseKeyFlags)ReadBits(bits, ref position, FlagBits);
            position += SerialBits;
            int storedChecksum = ReadBits(bits, ref position, ChecksumBits);

            m_HasValidChecksum = (storedChecksum == CalculateChecksum(bits));
        }

        /// <summary>
        /// The key without separators, in upper case.
        /// </summary>
        public string Key { get { return m_Key; } }

        /// <summary>
        /// The key in five dash-separated groups.
        /// </summary>
        internal string FormattedKey { get { return FormatKey(m_Key); } }

        /// <summary>
        /// The product code the key was issued for.
        /// </summary>
        public int ProductCode { get { return m_ProductCode; } }

        /// <summary>
        /// The application code the key was issued for.
        /// </summary>
        public int ApplicationCode { get { return m_ApplicationCode; } }

        /// <summary>
        /// The feature code the key unlocks.
        /// </summary>
        public int FeatureCode { get { return m_FeatureCode; } }

        /// <summary>
        /// True for an evaluation key.
        /// </summary>
        public bool IsTrial { get { return (m_Flags & LicenseKeyFlags.Trial) == LicenseKeyFlags.Trial; } }

        /// <summary>
        /// True for a time-limited key.
        /// </summary>
        internal bool IsExpiring { get { return (m_Flags & LicenseKeyFlags.Expiring) == LicenseKeyFlags.Expiring; } }

        /// <summary>
        /// True for a key the production license service activates (others go to the test service).
        /// </summary>
        internal bool IsProduction { get { return (m_Flags & LicenseKeyFlags.Production) == LicenseKeyFlags.Production; } }

        /// <summary>
        /// True when the checksum carried in the key matches the rest of the key, which catches
        /// typing mistakes. It says nothing about whether the key was ever issued.
        /// </summary>
        public bool HasValidChecksum { get { return m_HasValidChecksum; } }

        /// <summary>
        /// The key with all but its first group hidden, for logs.
        /// </summary>
        internal string SafeDisplayKey { get { return MakeSafeDisplayKey(m_Key); } }

        /// <summary>
        /// True when the text, once separators and white space are taken out, is exactly 25 key
        /// characters (in either case).
        /// </summary>
        public static bool IsValidKey(string key)
        {
            if (string.IsNullOrEmpty(key))
                return false;

            string trimmedKey = TrimKey(key);
            if (trimmedKey.Length != KeyLength)
                return false;

            foreach (char character in trimmedKey)
            {
                if (Base32Alphabet.IndexOf(character) < 0)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Takes separators, white space and quotes out of a key and upper-cases it.
        /// </summary>
        private static string TrimKey(string key)
        {
            int start = 0;
            int end = (key == null) ? 0 : key.Length;
            return TrimKey(key, ref start, ref end);
        }

        /// <summary>
        /// Takes separators, white space and quotes out of a key and upper-cases it, moving two
        /// positions in the text given (such as a selection) to the same places in the result.
        /// </summary>
        /// <param name="key">The text as entered.</param>
        /// <param name="start">A position in the text; on return, the position in the trimmed key.</param>
        /// <param name="end">A second position in the text; on return, the position in the trimmed key.</param>
        public static string TrimKey(string key, ref int start, ref int end)
        {
            if (string.IsNullOrEmpty(key))
            {
                start = 0;
                end = 0;
                return string.Empty;
            }

            StringBuilder trimmedKey = new StringBuilder(key.Length);
            int trimmedStart = 0;
            int trimmedEnd = 0;
            for (int index = 0; index < key.Length; index++)
            {
                // A position counts the characters kept before it, so it lands on the same
                // character of the trimmed key.
                if (index == start)
                    trimmedStart = trimmedKey.Length;
                if (index == end)
                    trimmedEnd = trimmedKey.Length;

                char character = key[index];
                if (IsIgnoredCharacter(character) == false)
                    trimmedKey.Append(char.ToUpperInvariant(character));
            }

            if (start >= key.Length)
                trimmedStart = trimmedKey.Length;
            if (end >= key.Length)
                trimmedEnd = trimmedKey.Length;

            start = trimmedStart;
            end = trimmedEnd;
            return trimmedKey.ToString();
        }

        /// <summary>
        /// Puts a trimmed key (complete or partly typed) into dash-separated groups of five.
        /// </summary>
        public static string FormatKey(string key)
        {
            if (string.IsNullOrEmpty(key))
                return string.Empty;

            StringBuilder formattedKey = new StringBuilder(key.Length + key.Length / GroupLength);
            for (int index = 0; index < key.Length; index++)
            {
                // A separator goes in only before a following character, so a partly typed key
                // never ends in a dash.
                if (index > 0 && (index % GroupLength) == 0)
                    formattedKey.Append(GroupSeparator);

                formattedKey.Append(key[index]);
            }

            return formattedKey.ToString();
        }

        /// <summary>
        /// Moves a position in a trimmed key of the given length to the same place in its formatted form.
        /// </summary>
        public static int CalculateFormattedPosition(int trimmedPosition, int keyLength)
        {
            if (trimmedPosition <= 0)
                return 0;

            if (trimmedPosition > keyLength)
                trimmedPosition = keyLength;

            // A position at the start of a group follows the dash before that group, except at the
            // end of the key, where FormatKey writes no dash.
            int separators = (trimmedPosition < keyLength) ? trimmedPosition / GroupLength : (trimmedPosition - 1) / GroupLength;
            return trimmedPosition + separators;
        }

        /// <summary>
        /// Writes bytes in the key alphabet, five bits to a character, most significant bit first.
        /// </summary>
        public static string ArrayToBase32(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            int totalBits = data.Length * 8;
            StringBuilder result = new StringBuilder((totalBits + 4) / 5);
            for (int bitIndex = 0; bitIndex < totalBits; bitIndex += 5)
            {
                int value = 0;
                for (int offset = 0; offset < 5; offset++)
                {
                    value <<= 1;
                    int index = bitIndex + offset;
                    if (index < totalBits && (data[index / 8] & (0x80 >> (index % 8))) != 0)
                        value |= 1;
                }

                result.Append(Base32Alphabet[value]);
            }

            return result.ToString();
        }

        internal static string MakeSafeDisplayKey(string key)
        {
            if (string.IsNullOrEmpty(key))
                return string.Empty;

            string formattedKey = FormatKey(key);
            int firstSeparator = formattedKey.IndexOf(GroupSeparator);
            if (firstSeparator < 0)
                return formattedKey;

            StringBuilder safeKey = new StringBuilder(formattedKey.Substring(0, firstSeparator));
            for (int index = firstSeparator; index < formattedKey.Length; index++)
            {
                safeKey.Append(formattedKey[index] == GroupSeparator ? GroupSeparator : 'X');
            }

            return safeKey.ToString();
        }

        private static bool IsIgnoredCharacter(char character)
        {
            return character == GroupSeparator || character == '"' || character == '\'' || char.IsWhiteSpace(character);
        }

        /// <summary>
        /// The 125 bits of a key, most significant bit first, in 16 bytes.
        /// </summary>
        private static byte[] Base32ToBits(string trimmedKey)
        {
            byte[] bits = new byte[(trimmedKey.Length * 5 + 7) / 8];
            int bitIndex = 0;
            foreach (char character in trimmedKey)
            {
                int value = Base32Alphabet.IndexOf(character);
                for (int offset = 4; offset >= 0; offset--)
                {
                    if ((value & (1 << offset)) != 0)
                        bits[bitIndex / 8] |= (byte)(0x80 >> (bitIndex % 8));
                    bitIndex++;
                }
            }

            return bits;
        }

        private static int ReadBits(byte[] bits, ref int position, int count)
        {
            int value = 0;
            for (int index = 0; index < count; index++, position++)
            {
                value <<= 1;
                if ((bits[position / 8] & (0x80 >> (position % 8))) != 0)
                    value |= 1;
            }

            return value;
        }

        /// <summary>
        /// The first 24 bits of the SHA-1 hash of the key's bits before the checksum (the bits after
        /// them cleared).
        /// </summary>
        private static int CalculateChecksum(byte[] bits)
        {
            byte[] payload = (byte[])bits.Clone();
            for (int index = PayloadBits; index < payload.Length * 8; index++)
            {
                payload[index / 8] &= (byte)~(0x80 >> (index % 8));
            }

            byte[] hash;
            using (SHA1 sha1 = SHA1.Create())
            {
                hash = sha1.ComputeHash(payload);
            }

            return (hash[0] << 16) | (hash[1] << 8) | hash[2];
        }
    }
}
