using System;

namespace Garvatec.Data
{
    /// <summary>
    /// Provides a message from a database upgrade module to a listener.
    /// </summary>
    public class DatabaseUpgradeEventArgs : AsyncTaskResultEventArgs
    {
        /// <summary>
        /// Create an instance of the event args.
        /// </summary>
        public DatabaseUpgradeEventArgs(Version currentVersion, Version upgradeVersion, AsyncTaskResult result,
                                        string message, Exception exception)
            : base(result, message, exception)
        {
            // CurrentVersion holds the starting version of the upgrade, not the version reached.
            CurrentVersion = currentVersion;
            UpgradeVersion = upgradeVersion;
        }

        /// <summary>
        /// The current version of the database we're upgrading
        /// </summary>
        public Version CurrentVersion { get; private set; }

        /// <summary>
        /// The version of the database we're upgrading toward.
        /// </summary>
        public Version UpgradeVersion { get; private set; }  
    }
}
