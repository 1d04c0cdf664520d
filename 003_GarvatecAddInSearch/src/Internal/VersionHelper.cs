/*
 * Parses dotted version strings of up to four numeric parts, where "*" or a missing trailing part
 * is a wildcard, and compares two of them. Each part is stored as an int, with -1 for a wildcard;
 * bad input raises ArgumentException, which IsValid turns into false.
 */
using System;

namespace Garvatec.AddIn.Search.Internal
{
    /// <summary>
    /// System.Version is not equipped to handle wildcards:  
    /// http://msdn.microsoft.com/en-us/library/system.version.aspx
    /// This class allows wildcards in version strings in order to
    /// compare against a range of versions.
    /// </summary>
    internal class VersionHelper
    {
        private readonly int[] values;

        public static void Validate(string version)
        {
            // Constructing is the whole check; the instance is discarded.
            VersionHelper ver = new VersionHelper(version);
        }

        public static bool IsValid(string version)
        {
            try
            {
                Validate(version);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        public static bool Equivalent(string a, string b)
        {
            return Equivalent(new VersionHelper(a), new VersionHelper(b));
        }

        private int this[int index]
        {
            get { return this.values[index]; }
        }

        private VersionHelper(string version)
        {
            // Every slot starts as -1, so a null or empty string matches any version and "1.2"
            // leaves its last two parts open.
            this.values = new int[] { -1, -1, -1, -1 };

            if (string.IsNullOrEmpty(version) == true)
            {
                return;
            }

            string[] tokens = version.Split('.');

            if (tokens.Length < 1 || tokens.Length > 4)
            {
                ReportInvalidVersion(version);
            }

            try
            {
                for (int i = 0; i < tokens.Length; i++)
                {
                    if (tokens[i] != "*")
                    {
                        // A negative, non-numeric or empty part, as in "1..2", fails, and the
                        // catch below reports every such failure as ArgumentException naming the
                        // input.
                        this.values[i] = int.Parse(tokens[i]);
                        if (this.values[i] < 0)
                        {
                            ReportInvalidVersion(version);
                        }
                    }
                }
            }
            catch (Exception)
            {
                ReportInvalidVersion(version);
            }
        }

        private static void ReportInvalidVersion(string version)
        {
            throw new ArgumentException("Invalid version string: " + version);
        }

        private static bool Equivalent(VersionHelper a, VersionHelper b)
        {
            for (int i = 0; i < 4; i++)
            {
                if (a[i] >= 0 && b[i] >= 0)
                {
                    if (a[i] != b[i])
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
