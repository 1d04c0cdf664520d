namespace Garvatec.Server.Security
{
    /// <summary>
    /// The outcome of registering a user profile.
    /// </summary>
    public enum RegistrationStatus
    {
        /// <summary>
        /// The profile was registered.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The profile could not be registered.
        /// </summary>
        Failed = 1
    }
}
