using System;

namespace Garvatec.AddIn.SolvaLix
{
    /// <summary>
    /// Helper class for working with version numbers.
    /// </summary>
    public class VersionHelper
    {
        // Indexed by major, minor, build, and revision.
        private readonly int[] values;

        /// <summary>
        /// Tests whether the version string is valid.
        /// </summary>
        /// <param name="version">The version string. Can be null or empty.</param>
        /// <exception cref="ArgumentException">If the version string is invalid.</exception>
        public static void Validate(string version)
        {
            // The instance is discarded; it is built only for the exception the constructor throws
            // on bad input.
            new VersionHelper(version);
        }

        /// <summary>
        /// Tests whether the version string is valid.
        /// </summary>
        /// <param name="version">The version string. Can be null or empty.</param>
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

        /// <summary>
        /// Checks whether the version strings are equivalent.
        /// </summary>
        public static bool Equivalent(string a, string b)
        {
            return Equivalent(new VersionHelper(a), new VersionHelper(b));
        }

        private int this[int index]
        {
            get { return values[index]; }
        }

        /// <summary>
        /// Each part holds a non-negative number, or -1 for unspecified. A null or empty string, a
        /// "*" part, or a part past the end stays -1.
        /// </summary>
        private VersionHelper(string version)
        {
            // Set empty values (minus one).
            values = new[] { -1, -1, -1, -1 };

            if (string.IsNullOrEmpty(version))
                return; // no values

            string[] strings = version.Split('.');
            // Only four slots exist, so "1.2.3.4.5" is invalid.
            if (strings.Length < 1 || strings.Length > 4)
                ReportInvalidVersion(version);
            try
            {
                for (int i = 0; i < strings.Length; i++)
                {
                    // Ignore wildcards ("*" is never a valid version string).
                    if (strings[i] != "*")
                    {
                        values[i] = int.Parse(strings[i]);
                        // A negative part is rejected because -1 is reserved for unspecified.
                        if (values[i] < 0)
                            ReportInvalidVersion(version);
                    }
                }
            }
            catch (Exception)
            {
                // Parse failures, such as an empty part in "1..2", a non-number, or overflow,
                // become ArgumentException, which IsValid catches.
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
                if (a[i] >= 0 && b[i] >= 0 && a[i] != b[i])
                    return false;
            }
            return true;
        }
    }
}
