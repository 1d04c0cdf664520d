/*
 * Keeps an index's data version, its count of changes since the last optimize and its last
 * optimize time, and round-trips them through the commit user data dictionary under the single key
 * "Metadata". ToCommitUserData writes the three values joined by '|'; FromCommitUserData splits
 * them back and keeps the defaults for any part that is missing or fails to parse.
 */
using System;
using System.Collections.Generic;

namespace Garvatec.Server.Indexing.Internal
{
    /// <summary>
    /// Internal, used to compare index status
    /// </summary>
    internal class IndexStatus
    {
        public IndexStatus()
        {
            // The defaults are version 0.0 and DateTimeOffset.MinValue, which FromCommitUserData
            // keeps when the data lacks them.
            DataVersion = new Version();
            LastOptimization = DateTimeOffset.MinValue;
        }

        public Version DataVersion { get; set; }

        public int ChangesSinceLastOptimize { get; set; }

        public DateTimeOffset LastOptimization { get; set; }

        public static IndexStatus FromCommitUserData(IDictionary<string, string> commitData)
        {
            IndexStatus result = new IndexStatus() { DataVersion = new Version() };

            string data;
            string[] parts;
            Version version;
            int intValue;
            DateTimeOffset dateStamp;

            if (commitData.TryGetValue("Metadata", out data) && !string.IsNullOrEmpty(data))
            {
                parts = data.Split(new[] { '|' });

                // Each part is parsed on its own, so "1.2|5" gives version 1.2 and 5 changes while
                // LastOptimization stays MinValue.
                if (parts.Length >= 1 && Version.TryParse(parts[0], out version))
                {
                    result.DataVersion = version;
                }

                if (parts.Length >= 2 && int.TryParse(parts[1], out intValue))
                {
                    result.ChangesSinceLastOptimize = intValue;
                }

                if (parts.Length >= 3 && DateTimeOffset.TryParse(parts[2], out dateStamp))
                {
                    result.LastOptimization = dateStamp;
                }
            }

            return result;
        }

        public IDictionary<string, string> ToCommitUserData()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            result["Metadata"] = string.Format("{0}|{1}|{2}", DataVersion, ChangesSinceLastOptimize, LastOptimization.ToString("o")); // Use ISO 8601 date

            return result;
        }
    }
}
