namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// The scope in which a credential is stored
    /// </summary>
    public enum StoredCredentialScope
    {
        /// <summary>
        /// Stored for the current user
        /// </summary>
        User,
        /// <summary>
        /// Stored for the machine
        /// </summary>
        Machine,
        /// <summary>
        /// Stored remotely
        /// </summary>
        Remote,
        /// <summary>
        /// The Hub's own key, on the server: the key its add-ins' hub credentials (<see cref="Remote"/>) are kept with
        /// </summary>
        Hub = Remote
    }
}
