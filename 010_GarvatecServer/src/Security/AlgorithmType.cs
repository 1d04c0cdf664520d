namespace Garvatec.Server.Security
{
    /// <summary>
    /// The password hashing algorithms, by the number stored beside each hashed password.
    /// </summary>
    public enum AlgorithmType
    {
        /// <summary>
        /// Older passwords hashed with RFC 2898 key derivation, the salt inside the hashed text.
        /// </summary>
        Rfc2898 = 0,

        /// <summary>
        /// The algorithm new passwords use (<see cref="PasswordEncoder.CurrentAlgorithm"/>).
        /// </summary>
        Current = PasswordEncoder.CurrentAlgorithm
    }
}
