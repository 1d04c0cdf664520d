namespace Garvatec.Server.Client
{
    /// <summary>
    /// A category of configuration value
    /// </summary>
    public enum AddInConfigurationCategory
    {
        /// <summary>
        /// A value that applies to all levels and users.
        /// </summary>
        Common,
        /// <summary>
        /// A value that is captured at an overall hub level rather than per-machine or per-user
        /// </summary>
        Hub,
        /// <summary>
        /// A value that is specific to the machine, not to a user environment
        /// </summary>
        Machine,
        /// <summary>
        /// A value stored for a specific user
        /// </summary>
        User
    }
}
